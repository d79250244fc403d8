using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;

namespace FENLEVEL.VC.Controls
{
	/// <summary>
	/// Text box that always uses a single-line fixed border.
	/// </summary>
	public class TvcAlignEdit : System.Windows.Forms.TextBox
	{
		public TvcAlignEdit() : base()
		{
			InitializeComponent();
			BorderStyle = BorderStyle.FixedSingle;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				{
					components.Dispose();
				}
				base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

	}
}
