// STAND-IN: the host's print library vcPrint. Preview2 shows the text it is given in a modal
// preview window (title, header layout and text); Print2 writes the text to the print job, which
// the run prints as "PRINT ..." lines; Reset starts a new job. Called members only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using HostStandIn;

namespace vcPrint
{
    public interface IvcPrintX
    {
        void Preview2(string Text, string Title, string Layout, object Font, object Printer, int MaxColumns, bool AllowPrint, bool Modal);
        void Print2(string Text, object Title, object Layout, object Font, object Printer, int ContCtrl);
        void Reset();
    }

    [ComImport, Guid("7C3E2A10-5D4B-4E8F-A1B2-6F0D9C8E7A01"), CoClass(typeof(vcPrintXClass))]
    public interface vcPrintX : IvcPrintX { }

    public class vcPrintXClass : vcPrintX
    {
        /// <summary>Every text previewed, and the texts of the print job (read by runs and tests).</summary>
        public static readonly List<string> Previewed = new List<string>();
        public static readonly List<string> Printed = new List<string>();

        public void Preview2(string Text, string Title, string Layout, object Font, object Printer, int MaxColumns, bool AllowPrint, bool Modal)
        {
            Previewed.Add(Text);
            using (var form = new Form { Name = "frmPreview", Text = Title, Size = new Size(Math.Max(MaxColumns, 40) * 8 + 40, 500), StartPosition = FormStartPosition.CenterScreen })
            {
                var header = new Label { Name = "lblLayout", Text = Layout, Dock = DockStyle.Top };
                var text = new TextBox { Name = "txtPreview", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9), Text = Text };
                var close = new Button { Name = "btnClose", Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
                form.Controls.Add(text);
                form.Controls.Add(header);
                form.Controls.Add(close);
                form.CancelButton = close;
                if (AllowPrint)
                {
                    var print = new Button { Name = "btnPrint", Text = "Print", Dock = DockStyle.Bottom };
                    print.Click += delegate { Print2(Text, Title, Layout, Font, Printer, 3); form.Close(); };
                    form.Controls.Add(print);
                }
                form.ShowDialog();
            }
        }

        /// <summary>ContCtrl 3 starts a new document, 0 continues the one before.</summary>
        public void Print2(string Text, object Title, object Layout, object Font, object Printer, int ContCtrl)
        {
            Printed.Add(Text);
            if (RpcServer.Log != null)
                foreach (string line in (Text ?? "").Replace("\r\n", "\n").Split('\n'))
                    RpcServer.Log.WriteLine("PRINT " + line);
        }

        public void Reset()
        {
            Printed.Clear();
        }
    }
}
