/*
 * Shows a preview by creating a new PreviewDialog for each call and disposing it after its
 * ShowPreview call returns.
 */
using System.Windows.Forms;

namespace BEHRxGenerator.Templates.Swf
{
    public class PreviewView : IPreviewView
    {
        public void ShowPreview(IPrintable printable, Template template)
        {
            PreviewDialog dialog = new PreviewDialog();
            dialog.ShowPreview(printable, template);
            dialog.Dispose();
        }

    }
}
