/*
 * Builds the visit note. NotesPane sets its caption and creates one frmNoteText through
 * CreateContainedForm, keeping the returned form as Note. frmNoteText is a borderless form with a
 * multi-line text box that fills it. Its menu's Print shows the text in a modal report box, and
 * its Insert items append a picked date/time or the site to the end of the text, each followed by
 * a space.
 */
using System;
using System.Windows.Forms;
using FENLEVEL.VC.ActiveForms;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.Controls;

namespace FrameworkExample
{
    /// <summary>The visit note: a vcContainedForm holding frmNoteText, whose menu becomes its toolbar.</summary>
    public class NotesPane : TvcContainedForm
    {
        public frmNoteText Note;

        public NotesPane()
        {
            Caption = "Visit note";
            // The returned form is cast back so the pane can reach txtNote through Note.
            Note = (frmNoteText)CreateContainedForm(new frmNoteText());
        }
    }

    /// <summary>The note's text, with the menus File (Print) and Insert (Date/time, Site).</summary>
    public class frmNoteText : ContainedFormClass
    {
        public TextBox txtNote;

        public frmNoteText()
        {
            // No border or caption of its own, since the form is shown inside the pane.
            FormBorderStyle = FormBorderStyle.None;
            txtNote = new TextBox();
            txtNote.Name = "txtNote";
            txtNote.Multiline = true;
            txtNote.Dock = DockStyle.Fill;
            Controls.Add(txtNote);
            Menu = new MainMenu(new MenuItem[] {
                new MenuItem("File", new MenuItem[] { new MenuItem("Print", new EventHandler(mnuPrint_Click)) }),
                new MenuItem("Insert", new MenuItem[] {
                    new MenuItem("Date/time", new EventHandler(mnuDateTime_Click)),
                    new MenuItem("Site", new EventHandler(mnuSite_Click)) }) });
        }

        private void mnuPrint_Click(object sender, EventArgs e)
        {
            VCPrinter.ModalReportBox(txtNote.Text, "Visit note", true);
        }

        private void mnuDateTime_Click(object sender, EventArgs e)
        {
            TvcDateTimeDlg dlg = new TvcDateTimeDlg();
            // The text only changes when Execute returns true. A cancelled dialog leaves the note
            // as it was.
            if (dlg.Execute())
                txtNote.AppendText(DateFunctions.DefaultDateFormat(dlg.FMDateTime) + " ");
        }

        private void mnuSite_Click(object sender, EventArgs e)
        {
            txtNote.AppendText(Utility.GetSite() + " ");
        }
    }
}
