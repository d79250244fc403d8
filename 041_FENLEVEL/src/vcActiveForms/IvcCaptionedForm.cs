using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace vcActiveForms
{
	/// <summary>
	/// This interface describes a captioned form.
	/// </summary>
	[Guid("9226C751-7E74-4bd9-AAA4-D132B55AF8C9")]
	public interface IvcCaptionedForm : IvcBaseForm
	{
        /// <summary>
        /// Does a pixel-level fit to the container form.
        /// </summary>
        void AdjustView();

        /// <summary>
        /// Gets or sets the style of the border.
        /// </summary>
        Border3DStyle BorderStyler
        { get; set; }

        /// <summary>
        /// Gets or sets the view caption.
        /// </summary>
        string Caption
        { get; set; }

        /// <summary>
        /// Gets or sets the low intensity color of the caption background.
        /// </summary>
		int CaptionColor1
        { get; set; }

        /// <summary>
        /// Gets or sets the high intensity color of the caption background.
        /// </summary>
        int CaptionColor2
        { get; set; }

        /// <summary>
        /// Gets or sets the style of the caption bar.
        /// </summary>
        TXCaptionStyle CaptionStyle
        { get; set; }
    }
}
