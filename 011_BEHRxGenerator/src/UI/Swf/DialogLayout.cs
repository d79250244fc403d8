using System.Windows.Forms;

namespace BEHRxGenerator.UI.Swf
{
    /// <summary>Lays out a plain dialog: a table of labelled rows and a row of buttons at the bottom.</summary>
    internal static class DialogLayout
    {
        public static TableLayoutPanel Table(Form form)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            form.Controls.Add(table);
            return table;
        }

        /// <summary>Adds a row: the label (none when null) and the control.</summary>
        public static T Row<T>(TableLayoutPanel table, string label, T control) where T : Control
        {
            table.RowCount++;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            if (label != null) table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount - 1);
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            table.Controls.Add(control, 1, table.RowCount - 1);
            return control;
        }

        /// <summary>Adds the buttons at the bottom right, the first one rightmost.</summary>
        public static void Buttons(Form form, params Button[] buttons)
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            panel.Controls.AddRange(buttons);
            form.Controls.Add(panel);
        }

        public static Button Button(string name, string text, System.EventHandler click)
        {
            var button = new Button { Name = name, Text = text };
            button.Click += click;
            return button;
        }

        public static ComboBox Combo(string name)
        {
            return new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
        }
    }
}
