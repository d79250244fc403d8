// STAND-IN: Infragistics.Win.Misc (UltraButton, UltraExpandableGroupBox) on WinForms controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    public enum GroupBoxHeaderPosition { Default, TopInsideBorder, RightInsideBorder, RightOnBorder }
    public enum GroupBoxVerticalTextOrientation { Default, VerticalFacingIn, VerticalFacingInwards }
    public enum GroupBoxBorderStyle { Default, Etched }
    public enum GroupBoxExpansionIndicator { Default, CheckBox }

    public class UltraButton : Button
    {
    }

    public class UltraExpandableGroupBoxPanel : Panel
    {
    }

    /// <summary>A group box that collapses to its header when it is clicked.</summary>
    public class UltraExpandableGroupBox : GroupBox, ISupportInitialize
    {
        private const int HeaderSize = 21;
        private bool expanded = true;

        public event EventHandler ExpandedStateChanged;

        public Appearance Appearance { get; set; }
        public Size ExpandedSize { get; set; }
        /// <summary>
        /// HeaderPosition, VerticalTextOrientation, BorderStyle and ExpansionIndicator are only
        /// stored in this stub, and the collapsed header is always 21 pixels, unlike Infragistics,
        /// which lays out the header by these settings.
        /// </summary>
        public GroupBoxHeaderPosition HeaderPosition { get; set; }
        public GroupBoxVerticalTextOrientation VerticalTextOrientation { get; set; }
        public GroupBoxBorderStyle BorderStyle { get; set; }
        public GroupBoxExpansionIndicator ExpansionIndicator { get; set; }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value) return;
                expanded = value;
                foreach (Control c in Controls) c.Visible = value;
                if (value) Size = ExpandedSize;
                else if (Dock == DockStyle.Left || Dock == DockStyle.Right) Width = HeaderSize;
                else Height = HeaderSize;
                if (ExpandedStateChanged != null) ExpandedStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>The panel fills the box, so a click on the box itself is on its header or border.</summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Expanded = !expanded;
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
