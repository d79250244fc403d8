/*
 * Builds the example's main form: a strip of two buttons along the top, over a visit list that
 * fills the rest. The Notes button opens a new, separate window holding a NotesPane, and the
 * Controls button opens a new frmControls window. Both windows are shown modeless, and nothing
 * keeps a reference to them. As an ICSS_PatientEvents receiver, the form passes Committed on to
 * the visit list, ignores Canceled and reports nothing from Pending. VisitList fetches the
 * category codes and the current patient's visits, turns each raw visit into three display
 * columns, and on demand builds a text detail from a second RPC.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CSS_Patient;
using FENLEVEL.VC.ActiveForms;
using FENLEVEL.VC.Common;

namespace FrameworkExample
{
    /// <summary>
    /// The framework's example component: a vcButton that opens the visit note (a vcContainedForm),
    /// a vcButtonForm that opens the date and list controls, and the patient's visits (a vcCover).
    /// </summary>
    [ProgId("FrameworkExample.Example")]
    public class Example : TvcBaseForm, ICSS_PatientEvents
    {
        public TvcButton btnNotes;
        public TvcButtonForm btnControls;
        public VisitList lstVisits;

        public Example()
        {
            VCInit.ReleaseAll();
            HelpFile = "FrameworkExample.chm";
            btnNotes = new TvcButton();
            btnNotes.Name = "btnNotes";
            btnNotes.Caption = "Notes";
            // The bitmap is looked up in the folder of the loaded assembly, not the working
            // directory, so it is found wherever the program is started from.
            btnNotes.ImageFile = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "FrameworkExample.bmp");
            btnNotes.Button.ImageAlign = ContentAlignment.MiddleLeft;
            btnNotes.Size = new Size(120, 36);
            // The Click handler goes on the inner Button of btnNotes, while btnControls takes its
            // handler on the control itself.
            btnNotes.Button.Click += new EventHandler(btnNotes_Click);
            btnControls = new TvcButtonForm();
            btnControls.Name = "btnControls";
            btnControls.Caption = "Controls";
            btnControls.Size = new Size(120, 36);
            btnControls.Click += new EventHandler(btnControls_Click);
            // A height of 44 fits the 36-pixel buttons plus the panel's default child margin of 3
            // above and below (36 + 3 + 3 = 42).
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel();
            pnlButtons.Dock = DockStyle.Top;
            pnlButtons.Height = 44;
            pnlButtons.Controls.Add(btnNotes);
            pnlButtons.Controls.Add(btnControls);
            lstVisits = new VisitList();
            lstVisits.Dock = DockStyle.Fill;
            // WinForms docks the last-added control first. Adding the Fill list before the Top
            // panel lets the panel claim the top 44 pixels and the list fill only what remains,
            // instead of sliding under the buttons.
            Controls.Add(lstVisits);
            Controls.Add(pnlButtons);
        }

        private void btnNotes_Click(object sender, EventArgs e)
        {
            // Each click builds a fresh form, so several notes can be open at once. Show returns
            // at once, leaving the main form usable.
            Form frm = new Form();
            frm.Name = "frmNote";
            frm.Text = "Visit note";
            frm.Size = new Size(500, 320);
            NotesPane pane = new NotesPane();
            pane.Dock = DockStyle.Fill;
            frm.Controls.Add(pane);
            frm.Show();
        }

        private void btnControls_Click(object sender, EventArgs e)
        {
            new frmControls().Show();
        }

        public void Committed()
        {
            // The commit is only forwarded to the visit list. The form keeps no state of its own
            // to commit.
            lstVisits.Committed();
        }

        public void Canceled()
        {
        }

        /// <summary>
        /// Always reports nothing pending, whatever Silent is, so this form never holds up the
        /// host.
        /// </summary>
        public string Pending(bool Silent)
        {
            return "";
        }
    }

    /// <summary>
    /// The patient's visits (EXAMPLE VISITS, "ien^visit date^location^category"), newest first; a
    /// row's detail (EXAMPLE DETAIL) opens in the report box.
    /// </summary>
    public class VisitList : TvcCover
    {
        /// <summary>The category field's definition; its piece 8 is the code list.</summary>
        private string FCategories = "";

        /// <summary>
        /// The three headers line up with the three pieces that FormatData returns for each visit.
        /// </summary>
        public VisitList()
        {
            Setup("Visits", "", new string[] { "Date", "Location", "Category" }, -1);
            DetailTitle = "Visit";
            AllowPrint = true;
            // Registers this list with the session for the REFRESH event.
            VCInit.VCSession().EventSubscribe("REFRESH", this);
        }

        /// <summary>
        /// Builds the caption from the patient's name, the age formatted from the DOB, and the
        /// site. The category list is fetched synchronously before the visits call starts, so it is
        /// in place when FormatData reads it. The value returned is whatever CallRPCAsync returns.
        /// </summary>
        public override int GetList()
        {
            ICSS_Patient patient = VCInit.VCPatient();
            Caption = "Visits of " + patient.Name + " (" + DateFunctions.FormatAge(patient.DOB) + ") at " + Utility.GetSite();
            FCategories = VCInit.CallRPCStr("EXAMPLE CATEGORIES");
            return VCInit.VCSession().CallRPCAsync("EXAMPLE VISITS", new object[] { patient.Handle }, this, false);
        }

        /// <summary>Date (sortable), location and category name.</summary>
        protected override string FormatData(string data)
        {
            // Drops piece 1 (the ien) and keeps three pieces. For example, "12^D^Clinic^A" gives
            // the formatted date of D, then "^Clinic^", then the name that code A has in
            // FCategories. The year-first, zero-padded date sorts as text in time order.
            return DateFunctions.FormatFMDateTimeStr("yyyy-MM-dd HH:mm", MFunctions.Piece(data, MFunctions.U, 2)) + MFunctions.U +
                MFunctions.Piece(data, MFunctions.U, 3) + MFunctions.U + Utility.GetCodeValue(FCategories, MFunctions.Piece(data, MFunctions.U, 4));
        }

        /// <summary>
        /// The detail is a record count line, then "label^value^kind" records; kind HL7 or $H marks
        /// a date in that form.
        /// </summary>
        public override void GetDetail(int index2)
        {
            ListViewItem row = lvItems.Items[index2];
            // The row's last subitem holds a number that indexes ItemList, which is how the raw
            // visit line is recovered. int.Parse throws if that text is not a number. Piece 1 of
            // the line, the visit ien, is what EXAMPLE DETAIL receives.
            string visit = (string)ItemList[int.Parse(row.SubItems[row.SubItems.Count - 1].Text)];
            string data = VCInit.CallRPCStr("EXAMPLE DETAIL", MFunctions.Piece(visit, MFunctions.U));
            int count = Utility.GetRecordCount(data, Utility.CRLF);
            // The header line repeats the row's date, location and category, then the count, e.g.
            // "2024-01-05 14:30  Clinic  Annual  (3 entries)".
            string text = row.Text + "  " + row.SubItems[1].Text + "  " + row.SubItems[2].Text + "  (" + count + " entries)";
            foreach (string record in Utility.SplitRecords(Utility.StripRecordCount(data, Utility.CRLF), Utility.CRLF))
            {
                // Each record must parse into at least three fields: index 0 is the label, 1 the
                // value and 2 the kind.
                StringCollection fields = Utility.ParseData(record, MFunctions.U, Utility.CRLF, true);
                string value = fields[1];
                // Only the kinds "HL7" and "$H" are converted through a date. Any other kind shows
                // the value unchanged.
                if (fields[2] == "HL7")
                    value = DateFunctions.DefaultDateFormat(DateFunctions.HL7DateToDate(value));
                else if (fields[2] == "$H")
                    value = DateFunctions.DefaultDateFormat(DateFunctions.HODateToDate(value));
                // Padding the label to width 12 puts every value in one column under the header.
                text += Utility.CRLF + Utility.PadStringRight(fields[0] + ":", 12) + value;
            }
            // The report box is written once, after all records are appended.
            DetailView.Text = text;
        }
    }
}
