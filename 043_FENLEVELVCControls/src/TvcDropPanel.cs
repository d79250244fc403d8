/*
 * A hidden, double-buffered panel that drops down from a TvcComboBox. When that combo has
 * CheckBoxes, the panel gets OK and Cancel buttons split across its bottom edge and laid out again
 * on every resize. Leaving the panel closes the combo's drop-down. Outside design mode its window
 * is created with altered styles and with the top-level control's handle as parent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

namespace FENLEVEL.VC.Controls
{
	[DesignTimeVisible(false)]
	public class TvcDropPanel : System.Windows.Forms.Panel
	{
		public TvcSpeedButton FOKButton;
		public TvcSpeedButton FCancelButton;

		public TvcDropPanel() :base()
		{
			InitializeComponent();
			BorderStyle = System.Windows.Forms.BorderStyle.None;
			DoubleBuffered = true;
			Visible = false;
			// Parent is still null during construction, so this does nothing until UpdateButtons
			// is called again once the panel sits in a combo.
			UpdateButtons();
		}

		private void BtnClicked(object sender, EventArgs e)
		{

		}

		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				// Demands unmanaged code permission before the window parameters are built.
				new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Demand();
				System.Windows.Forms.CreateParams result = base.CreateParams; 
				if (!DesignMode) 
				{ 
					// Bits are masked out of the default window style, so the masked bits are
					// cleared; design mode keeps the plain panel.
					result.Style &= unchecked((int)0xF9FCFFFF);
					result.ClassStyle |= 0x800; 
					// Reading TopLevelControl.Handle forces the form's window to be created.
					if (TopLevelControl != null) 
						result.Parent = TopLevelControl.Handle; 
				}
				return result;
			}
		}
		
		public void ResetButtons()
		{
			// Focus goes to each button's parent, which is this panel for buttons added by
			// UpdateButtons.
			if (FOKButton != null)
				FOKButton.Parent.Focus();
			if (FCancelButton != null)
				FCancelButton.Parent.Focus();

		}

		private void vcDropPanel_Resize(object sender, System.EventArgs e)
		{
			ResizePanel();
		}

		public Button CreateButton(string caption)
		{
			Button result;
			// The button is parented to this panel but not stored in FOKButton or FCancelButton,
			// so ResizePanel does not place it.
			Button _btn = new Button();
			_btn.Parent = this;
			_btn.Text = caption;
			_btn.Height = 21;
			result = _btn;
			result.Click += new EventHandler(BtnClicked);
			return result;
		}

		private void ResizePanel()
		{
			// Example: width 149 gives half 74, so OK has left 0 and width 74 and Cancel has left
			// 74 and width 75; both sit flush with the bottom.
			int half = Width/2;
			if (FOKButton != null)
			{
				FOKButton.Left = 0;
				FOKButton.Width = half;
				FOKButton.Top = Height - FOKButton.Height;
			}
			if (FCancelButton != null)
			{
				FCancelButton.Left = half;
				FCancelButton.Width = Width - half;
				FCancelButton.Top = Height - FCancelButton.Height;
			}
		}

		public void UpdateButtons()
		{
			TvcComboBox _combo;
			_combo = Parent as TvcComboBox;
			if ((_combo != null) && _combo.CheckBoxes)
			{
				// Both buttons are created together the first time, guarded by FOKButton, so later
				// calls only lay them out again.
				if (FOKButton == null)
				{
					FOKButton = new TvcSpeedButton("OK");
					FCancelButton = new TvcSpeedButton("Cancel");
					Controls.Add(FOKButton);
					Controls.Add(FCancelButton);
				}
				ResizePanel();
			}
		}

		private void vcDropPanel_Leave(object sender, System.EventArgs e)
		{
			TvcComboBox _combo;
			// Only acts when the parent is a combo box.
			_combo = Parent as TvcComboBox;
			if (_combo != null)
				_combo.DroppedDown = false;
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
			this.SuspendLayout();
			// 
			// vcDropPanel
			// 
			this.Size = new System.Drawing.Size(148, 148);
			this.Leave += new System.EventHandler(this.vcDropPanel_Leave);
			this.Resize += new System.EventHandler(this.vcDropPanel_Resize);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
