/*
 * A modal form filled by a PreviewBox above a Close button. ShowPreview loads the printable and
 * the template into the box, then blocks until the form is closed.
 */
using System.Windows.Forms;
using BEHRxGenerator.UI.Swf;

namespace BEHRxGenerator.Templates.Swf
{
    /// <summary>Shows a printable laid out by a template, until closed.</summary>
    public class PreviewDialog : Form
    {
        private PreviewBox previewBox;

        public PreviewDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Name = "PreviewDialog";
            Text = "Preview";
            Size = new System.Drawing.Size(860, 700);
            StartPosition = FormStartPosition.CenterScreen;
            previewBox = new PreviewBox { Name = "previewBox", Dock = DockStyle.Fill };
            Controls.Add(previewBox);
            DialogLayout.Buttons(this, DialogLayout.Button("btnClose", "Close", (s, e) => Close()));
        }

        public void ShowPreview(IPrintable printable, Template template)
        {
            previewBox.Load(printable, template);
            ShowDialog();
        }
    }
}
