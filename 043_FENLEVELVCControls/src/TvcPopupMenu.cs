/*
 * Gives a WinForms context menu a string of the caller's choosing, which starts as null and is
 * returned exactly as set.
 */
using System.Windows.Forms;

namespace FENLEVEL.VC.Controls
{
    public class TvcPopupMenu : ContextMenu
    {
        private string _Data;
        public string Data
        {
            get{ return _Data; }
            set{ _Data = value; }
        }
    }
}
