// STAND-IN: Infragistics.Win (appearances and the shared enumerations) for the controls in this folder.
using System.Drawing;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
    public enum GradientStyle { Default, None, Vertical, Horizontal }
    public enum GradientAlignment { Default, Element, Form }
    public enum TextTrimming { Default, None, EllipsisCharacter }
    public enum UIElementBorderStyle { Default, None, Solid, Dotted }
    public enum HeaderStyle { Default, Standard, XPThemed, WindowsXPCommand }

    /// <summary>Colors and text settings of a part of a control.</summary>
    public class Appearance
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Color ForeColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public string TextHAlignAsString { get; set; }
        public TextTrimming TextTrimming { get; set; }

        public void ResetBackColor()
        {
            BackColor = Color.Empty;
        }
    }

    /// <summary>Selection with a pivot item that keyboard and shift selection start from.</summary>
    public interface ISelectionManager
    {
        void SetPivotItem(object item, bool shiftKeyDown);
    }
}

namespace Infragistics.Win.Layout
{
    /// <summary>038 names this namespace and uses nothing from it.</summary>
    internal interface ILayoutItem
    {
    }
}
