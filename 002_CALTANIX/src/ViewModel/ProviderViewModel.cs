/*
 * Holds a provider's type and name as plain settable strings.
 */
namespace CALTANIX.ViewModel
{
    public class ProviderViewModel
    {
        public string ProviderType { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
