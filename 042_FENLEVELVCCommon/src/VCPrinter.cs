/*
 * Shows plain report text in a window built in code, either modally or modelessly, and prints that
 * text page by page after a print dialog. The Print button, enabled only when allowPrint is true,
 * calls Print with the same text and title that the window shows. Print splits the text into lines
 * and lets its PrintPage handler consume them across pages through a shared line counter.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace FENLEVEL.VC.Common
{
    /// <summary>The report box: a window that shows report text, with Print (when allowed) and Close.</summary>
    public class VCPrinter
    {
        public static void ModalReportBox(string text, string title, bool allowPrint)
        {
            CreateReportBox(text, title, allowPrint, true);
        }

        public static Form CreateReportBox(string text, string title, bool allowPrint, bool modal)
        {
            Form frm = new Form();
            frm.Name = "frmReportBox";
            frm.Text = title;
            frm.Size = new Size(640, 480);
            frm.StartPosition = FormStartPosition.CenterParent;

            TextBox txtReport = new TextBox();
            txtReport.Name = "txtReport";
            txtReport.Multiline = true;
            txtReport.ReadOnly = true;
            txtReport.ScrollBars = ScrollBars.Both;
            txtReport.WordWrap = false;
            txtReport.Font = new Font(FontFamily.GenericMonospace, 9F);
            txtReport.Dock = DockStyle.Fill;
            txtReport.Text = text;

            Panel pnlButtons = new Panel();
            pnlButtons.Dock = DockStyle.Bottom;
            pnlButtons.Height = 34;

            Button btnClose = new Button();
            btnClose.Name = "btnClose";
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // Positions come from the panel's width before docking resizes it; the right anchor
            // then keeps each button the same distance from the panel's right edge as the window
            // is sized.
            btnClose.Location = new Point(pnlButtons.Width - 85, 5);
            btnClose.Click += delegate { frm.Close(); };

            Button btnPrint = new Button();
            btnPrint.Name = "btnPrint";
            btnPrint.Text = "Print";
            btnPrint.Enabled = allowPrint;
            btnPrint.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnPrint.Location = new Point(pnlButtons.Width - 170, 5);
            btnPrint.Click += delegate { Print(text, title); };

            pnlButtons.Controls.Add(btnPrint);
            pnlButtons.Controls.Add(btnClose);
            frm.Controls.Add(txtReport);
            // The bottom panel, added last, docks first, so the text box fills only the space
            // above it.
            frm.Controls.Add(pnlButtons);
            frm.CancelButton = btnClose;

            if (modal)
            {
                // A modal box is disposed here and null is returned. A modeless box is returned
                // while still open and is left with the caller.
                frm.ShowDialog();
                frm.Dispose();
                return null;
            }
            frm.Show();
            return frm;
        }

        /// <summary>Prints the text on the printer the user picks, a page at a time.</summary>
        public static void Print(string text, string title)
        {
            // Null text prints as a single empty line, so one blank page is produced.
            string[] lines = (text ?? "").Replace(Utility.CRLF, Utility.LF).Split('\n');
            // next lives outside the handler, so each PrintPage call resumes at the first line
            // that the previous page could not fit.
            int next = 0;
            PrintDocument doc = new PrintDocument();
            doc.DocumentName = title;
            doc.PrintPage += delegate (object sender, PrintPageEventArgs e)
            {
                using (Font font = new Font(FontFamily.GenericMonospace, 9F))
                {
                    float y = e.MarginBounds.Top;
                    float height = font.GetHeight(e.Graphics);
                    // Lines are drawn from the top margin until the next one would cross the
                    // bottom margin. With a 900-unit margin area and 15-unit lines a page holds
                    // 60, so 130 lines print as 60, 60 and 10. Each line is drawn at a point and
                    // does not wrap.
                    while (next < lines.Length && y + height <= e.MarginBounds.Bottom)
                    {
                        e.Graphics.DrawString(lines[next++], font, Brushes.Black, e.MarginBounds.Left, y);
                        y += height;
                    }
                }
                e.HasMorePages = next < lines.Length;
            };
            using (PrintDialog dlg = new PrintDialog())
            {
                dlg.Document = doc;
                if (dlg.ShowDialog() == DialogResult.OK)
                    doc.Print();
            }
        }
    }
}
