using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FENLEVEL.VC.Controls
{
	/// <summary>
	/// The edit box that the date controls build on: a masked text box that keeps its prompt
	/// hidden until the user types, with the flat look of a template field.
	/// </summary>
	[DesignTimeVisible(false)]
	public class TvcDateEdit : MaskedTextBox
	{
		public TvcDateEdit() : base()
		{
			HidePromptOnLeave = true;
		}
	}
}
