/*
 * Lets the user pick a print reason and type comments, and forwards each change to the observer.
 * The observer decides through SetOkSensitivity whether OK can be pressed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BEHRxGenerator.UI.Swf;

namespace BEHRxGenerator.Printing.Swf
{
    /// <summary>Asks why an item is printed: a reason from the list and a comment.</summary>
    public class PrintReasonChooserDialog : Form, IPrintReasonChooserDialog
    {
        private IPrintReasonChooserDialogObserver _observer;
        private ListBox lstReasons;
        private TextBox txtComments;
        /// <summary>
        /// The OK button is kept as a field so that SetOkSensitivity can enable or disable it.
        /// </summary>
        private Button btnOK;

        public PrintReasonChooserDialog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Name = "PrintReasonChooserDialog";
            Text = "Reason for printing";
            Size = new System.Drawing.Size(400, 300);
            StartPosition = FormStartPosition.CenterScreen;
            var table = DialogLayout.Table(this);
            lstReasons = DialogLayout.Row(table, "Reason:", new ListBox { Name = "lstReasons", Height = 100 });
            lstReasons.SelectedIndexChanged += (s, e) =>
            {
                if (lstReasons.SelectedItem != null) _observer.ReasonSelected((PrintReasonItem)lstReasons.SelectedItem);
                else _observer.ReasonUnselected();
            };
            txtComments = DialogLayout.Row(table, "Comments:", new TextBox { Name = "txtComments", Multiline = true, Height = 60 });
            txtComments.TextChanged += (s, e) => _observer.CommentsChanged(txtComments.Text);
            btnOK = DialogLayout.Button("btnOK", "OK", (s, e) => _observer.OkActivated());
            DialogLayout.Buttons(this, DialogLayout.Button("btnCancel", "Cancel", (s, e) => _observer.CancelActivated()), btnOK);
        }

        public void SetReasons(IEnumerable<PrintReasonItem> reasons)
        {
            // Reasons are shown by their ToString text, since no DisplayMember is set.
            lstReasons.Items.AddRange(reasons.Cast<object>().ToArray());
        }

        public void SetOkSensitivity(bool sensitive)
        {
            btnOK.Enabled = sensitive;
        }

        public void SetObserver(IPrintReasonChooserDialogObserver observer)
        {
            _observer = observer;
        }

        public void Run()
        {
            ShowDialog();
        }
    }
}
