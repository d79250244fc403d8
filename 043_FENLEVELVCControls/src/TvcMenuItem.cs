/*
 * Gives a WinForms menu item a string of the caller's choosing, which starts as null and is
 * returned exactly as set.
 */
using System.Windows.Forms;

namespace FENLEVEL.VC.Controls
{
    public class TvcMenuItem : MenuItem
    {
        private string _Data;
        public string Data
        {
            get{ return _Data; }
            set{ _Data = value; }
        }
    }
}
