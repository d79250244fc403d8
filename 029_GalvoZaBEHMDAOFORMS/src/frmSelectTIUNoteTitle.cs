/*
 * Lets the user pick one TIU note title from a sorted drop-down and returns its name and IEN. The
 * constructor checks the session, keeps a reference to it and loads the titles at once through
 * TIUFunctions.GetTIUTitles. That call returns a dictionary whose values are shown as text and
 * whose keys carry the IEN. OK maps the chosen text back to its key by scanning the dictionary,
 * keeps only the characters FormatNumeric accepts, and stores both out values. A confirmed Cancel
 * clears them and sets blCancelled.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SELNONEX;
using CSS_User;


namespace GalvoZa.BEH.MDAO.FORMS
{
	public class frmSelectTIUNoteTitle : System.Windows.Forms.Form
	{
		private const string ModuleName = "frmSelectTIUNoteTitle";
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ComboBox cboTitles;
		private System.ComponentModel.Container components = null;
		
		private TIUFunctions TIULib = new TIUFunctions();
		private SELNONEX.ICSS_Session xSession = null;

		/// <summary>
		/// LoadCBO replaces this, and btnOK_Click reads it back, so it must hold the entries the
		/// combo shows.
		/// </summary>
		private HybridDictionary NoteTitles = new HybridDictionary();

		// "out" values
		public string SelectedNoteTitleName;
		/// <summary>
		/// Both stay null until OK succeeds; Cancel resets them to null.
		/// </summary>
		public string SelectedNoteTitleIEN;
		public bool blCancelled = false;

		private TIUFunctions.TIU_Note_Titles_ParameterField_Enum NoteType;

		public frmSelectTIUNoteTitle(ref SELNONEX.ICSS_Session SessionObject, TIUFunctions.TIU_Note_Titles_ParameterField_Enum enumNoteType)
		{
			InitializeComponent();
			try
			{
				// A SessionID of zero or less aborts before the session is stored. InitForm runs
				// here, so titles load before the form is shown.
				if(SessionObject.SessionID <= 0) throw new Exception("Passed session object is invalid");
				xSession = SessionObject;
				NoteType = enumNoteType;
				InitForm();
			}
			catch(Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmSelectTIUNoteTitle: frmSelectTIUNoteTitle: " + e.Message);
				Close();
			}
		} // frmSelectTIUNoteTitle

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if((object)TIULib != null) TIULib = null;
				if((object)xSession != null)
				{
					// The session is the caller's, so only this form's reference is dropped.
					xSession = null;
				}
				if(components != null) components.Dispose();
			}
			base.Dispose( disposing );
			GC.Collect();

		} // Dispose

		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.cboTitles = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnCancel.Location = new System.Drawing.Point(408, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(120, 32);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "&Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnOK.Location = new System.Drawing.Point(264, 40);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(120, 32);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// cboTitles
			// 
			this.cboTitles.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cboTitles.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.cboTitles.Location = new System.Drawing.Point(88, 8);
			this.cboTitles.Name = "cboTitles";
			this.cboTitles.Size = new System.Drawing.Size(456, 24);
			this.cboTitles.Sorted = true;
			this.cboTitles.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 23);
			this.label1.TabIndex = 3;
			this.label1.Text = "Note Title:";
			// 
			// frmSelectTIUNoteTitle
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(552, 78);
			this.ControlBox = false;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cboTitles);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = ModuleName;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Select a TIU Note Title";
			this.ResumeLayout(false);

		}
		
		private void InitForm()
		{
			try
			{
				SelectedNoteTitleName = null;
				SelectedNoteTitleIEN = null;
				blCancelled = false;
				LoadCBO();
			}
			catch(Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmSelectTIUNoteTitle: InitForm: " + e.Message);
			}
		} // InitForm

		private void LoadCBO()
		{
			try
			{
				NoteTitles = TIULib.GetTIUTitles(ref xSession, NoteType);
				// On a null or empty result the throw skips Items.Clear, so the combo keeps
				// whatever it held.
				if(NoteTitles == null  || NoteTitles.Count <= 0) throw new Exception("No note titles returned from GetTIUTitles");
				cboTitles.Items.Clear();
				foreach(DictionaryEntry DE in NoteTitles)
				{
					// Values are trimmed and the combo is Sorted, so combo order differs from
					// dictionary order; btnOK_Click therefore looks entries up by text, not by
					// index.
					cboTitles.Items.Add(DE.Value.ToString().Trim());
				}
			}
			catch(Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmSelectTIUNoteTitle: LoadCBO: " + e.Message);
			}
		} // LoadCBO

		/// <summary>
		/// Returns the characters of Number that Utility.IsNumeric accepts one at a time, in order.
		/// Returns null for null or blank input, or when no character is kept.
		/// </summary>
		private string FormatNumeric(string Number)
		{
			string sBuf = null;
			string strBuf = null;
			try
			{
				if(Number == null || Number.Trim() == "") return null;
				strBuf = "";
				for(int i=0;i<Number.Length;i++)
				{
					sBuf = Number.Substring(i, 1);
					if(FENLEVEL.VC.Common.Utility.IsNumeric(sBuf)) strBuf += sBuf;
				}
				if(strBuf == null || strBuf == "") return null;
				return strBuf;
			}
			catch(Exception e)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmSelectTIUNoteTitle: FormatNumeric: " + e.Message);
				return null;
			}
		} // FormatNumeric

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			string strBuf = null;
			try
			{
				if(cboTitles.SelectedIndex < 0)
				{
					MessageBox.Show("No title was selected.  Please select a title to continue, or click on the CANCEL button",
						"Nothing selected",
						MessageBoxButtons.OK,
						MessageBoxIcon.Exclamation);
					return;
				}
				// The loop does not stop at a match, so if two keys share the same trimmed title,
				// the last one enumerated supplies the IEN.
				foreach(DictionaryEntry DE in NoteTitles)
				{
					if(DE.Value.ToString().Trim() == cboTitles.Text) strBuf = FormatNumeric(DE.Key.ToString().Trim());
				}
				// Throwing here skips Close, so the form stays open with nothing stored.
				if(strBuf == null || strBuf == "") throw new Exception("Note Title IEN not found for '" + cboTitles.Text + "'");
				SelectedNoteTitleName = cboTitles.Text;
				SelectedNoteTitleIEN = strBuf;
				blCancelled = false;
				Close();
			}
			catch(Exception f)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmSelectTIUNoteTitle: btnOK_Click: " + f.Message);
			}
		} // btnOKClick

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Answering No keeps the form open and leaves the combo selection as it was.
				if(MessageBox.Show("Really cancel the note title selection and close this form?",
					"Confirm Cancel",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.No) return;
				blCancelled = true;
				SelectedNoteTitleName = null;
				SelectedNoteTitleIEN = null;
				Close();
			}
			catch(Exception f)
			{
				FENLEVEL.VC.Common.Utility.ShowError("frmSelectTIUNoteTitle: btnCancel_Click: " + f.Message);
			}
		}


	} // end of class
} // end of namespace
