/*
 * Pairs a section name with one entry string.
 */
using System.Security.Policy;

namespace CALTANIX.Service
{
    public class CcdaEntries
    {
        public string Section { get; set; }
        public string Entry { get; set; }

        public CcdaEntries() { }
    }
}
