/*
 * Shows the current patient's name, sex, date of birth, age and HRN in a strip along the bottom of
 * a parent form. The constructor gets a session from a COM server object and looks up the patient
 * service by ProgID, and it keeps both until Dispose releases them. When the control loads,
 * InitControl checks the patient handle. With no positive handle it shows a no-patient message.
 * Otherwise SizeControl fills the labels and lays them out across the control's width. Most
 * methods report errors through Utility.ShowError instead of throwing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using FENLEVEL.VC.Common;

using SELNONEX;
using CSS_Patient;

namespace GalvoZa.BEH.MDAO.FORMS
{
	/// <summary>
	/// Footer control showing the current patient's name, sex, date of birth, age and HRN.
	/// </summary>
	public class ctlIBHPatientFooter : System.Windows.Forms.UserControl
	{
		private const string ModuleName = "GalvoZa.COMMON.CONTROLS.ctlIBHPatientForms";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Placeholder form, replaced by the caller's form only if the constructor's service lookup
		/// succeeds; SizeControl reads its Height and Width.
		/// </summary>
		private System.Windows.Forms.Form fParentForm = new System.Windows.Forms.Form();

		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblSex;
		private System.Windows.Forms.Label lblDOB;
		private System.Windows.Forms.Label lblAge;
		private System.Windows.Forms.Label lblHRN;

		private ICSS_Session		xSession;
		private ICSS_Patient		xPatient;

		/// <summary>
		/// Set true only when InitControl finishes with a patient present; it stays false when
		/// there is no patient context or InitControl fails.
		/// </summary>
		public	bool			blControlLoadedOK;

		private void InitializeComponent()
		{
			this.lblName = new System.Windows.Forms.Label();
			this.lblSex = new System.Windows.Forms.Label();
			this.lblDOB = new System.Windows.Forms.Label();
			this.lblAge = new System.Windows.Forms.Label();
			this.lblHRN = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblName.Location = new System.Drawing.Point(0, 0);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(248, 32);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSex
			// 
			this.lblSex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSex.Location = new System.Drawing.Point(248, 0);
			this.lblSex.Name = "lblSex";
			this.lblSex.Size = new System.Drawing.Size(48, 32);
			this.lblSex.TabIndex = 1;
			this.lblSex.Text = "Sex";
			this.lblSex.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblDOB
			// 
			this.lblDOB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblDOB.Location = new System.Drawing.Point(296, 0);
			this.lblDOB.Name = "lblDOB";
			this.lblDOB.Size = new System.Drawing.Size(120, 32);
			this.lblDOB.TabIndex = 2;
			this.lblDOB.Text = "DOB 01/01/2001";
			this.lblDOB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblAge
			// 
			this.lblAge.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAge.Location = new System.Drawing.Point(416, 0);
			this.lblAge.Name = "lblAge";
			this.lblAge.Size = new System.Drawing.Size(72, 32);
			this.lblAge.TabIndex = 3;
			this.lblAge.Text = "AGE 999";
			this.lblAge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblHRN
			// 
			this.lblHRN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblHRN.Location = new System.Drawing.Point(488, 0);
			this.lblHRN.Name = "lblHRN";
			this.lblHRN.Size = new System.Drawing.Size(210, 32);
			this.lblHRN.TabIndex = 4;
			this.lblHRN.Text = "HRN: 1234567";
			this.lblHRN.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlIBHPatientFooter
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.lblHRN);
			this.Controls.Add(this.lblAge);
			this.Controls.Add(this.lblDOB);
			this.Controls.Add(this.lblSex);
			this.Controls.Add(this.lblName);
			this.Name = "ctlIBHPatientFooter";
			this.Size = new System.Drawing.Size(700, 32);
			this.Load += new System.EventHandler(this.ctlIBHPatientFooter_Load);
			this.ResumeLayout(false);

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Each reference is released only if it is a COM object, and it is nulled so a second
			// Dispose call skips it.
			if(xSession != null)
			{
				if (System.Runtime.InteropServices.Marshal.IsComObject(xSession)) System.Runtime.InteropServices.Marshal.ReleaseComObject(xSession);
				xSession = null;
			}
			if(xPatient != null)
			{
				if (System.Runtime.InteropServices.Marshal.IsComObject(xPatient)) System.Runtime.InteropServices.Marshal.ReleaseComObject(xPatient);
				xPatient = null;
			}
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			System.GC.Collect();
		}



		public ctlIBHPatientFooter(System.Windows.Forms.Form frmParent)
		{
			InitializeComponent();

			try
			{
				CSS_Server xServer = new CSS_ServerClass();
				xSession = xServer.Session;

				// The "as" cast gives null if the service is not ICSS_Patient; InitControl's
				// Handle read then throws, and the error is caught and reported.
				xPatient = xSession.FindServiceByProgID("CSS_Patient.Patient") as ICSS_Patient;

				fParentForm = frmParent;
			}
			catch(Exception exc)
			{
				Utility.ShowError("GalvoZa.COMMON.CONTROLS.ctlIBHPatientForms: ctlIBHPatientFooter: " + exc.Message);
				// On failure the control hides itself, and fParentForm keeps the placeholder form.
				this.Hide();
				return;
			}
		}

		private void InitControl()
		{
			try
			{
				// A handle of zero or below is treated as no current patient.
				if(xPatient.Handle <= 0)
				{
					SetNoPatientContext();
					return;
				}

				// The labels are cleared first, and SizeControl then refills them from the
				// patient.
				ClearLabels();
				SizeControl();
				this.ResizeRedraw = true;
				this.Refresh();
				blControlLoadedOK = true;
			}
			catch(Exception exc)
			{
				Utility.ShowError("GalvoZa.COMMON.CONTROLS.ctlIBHPatientForms: InitControl: " + exc.Message);
				blControlLoadedOK = false;
				return;
			}
		}
		public void	SizeControl()
		{
			Rectangle sizeableform;

			double dblFormWidth = 0.0;
			int intName = 0;
			int intSex = 0;
			int intDOB = 0;
			int intAge = 0;
			int intHRN = 0;

			int intxPos = 0;				//used for placing label images
			int intyPos = 0;
			
			try
			{
				lblName.Text = xPatient.Name;
				lblSex.Text = xPatient.Sex;
				lblDOB.Text = "DOB " + xPatient.DOB.ToShortDateString();
				lblAge.Text = "Age " + xPatient.Age.ToString("##0");
				lblHRN.Text = "HRN " + xPatient.HRN;

				// The control sits 8 px in and 64 px above the parent's bottom edge. For example,
				// a 800x600 parent gives bounds (8, 536, 768, 32).
				sizeableform = new Rectangle(8,fParentForm.Height - 64,fParentForm.Width - 32,32);
				this.Bounds = sizeableform;

				dblFormWidth = Convert.ToDouble(this.Width);
				// The shares add up to 0.99 of the width. At width 768, Convert.ToInt32 rounds the
				// widths to 276, 54, 123, 77 and 230, so 760 px are used.
				intName = Convert.ToInt32(dblFormWidth * 0.36);
				intSex =  Convert.ToInt32(dblFormWidth * 0.07);
				intDOB =  Convert.ToInt32(dblFormWidth * 0.16);
				intAge =  Convert.ToInt32(dblFormWidth * 0.10);
				intHRN =  Convert.ToInt32(dblFormWidth * 0.30);

				int cnt = lblName.Text.Length;

				sizeableform = new Rectangle(intxPos,intyPos,intName,32);
				lblName.Bounds = sizeableform;
				lblName.Refresh();
				// Each label starts where the previous one ends, using the width the label
				// actually took.
				intxPos += lblName.Width;

				sizeableform = new Rectangle(intxPos,intyPos,intSex,32);
				lblSex.Bounds = sizeableform;
				lblSex.Refresh();
				intxPos += lblSex.Width;

				sizeableform = new Rectangle(intxPos,intyPos,intDOB,32);
				lblDOB.Bounds = sizeableform;
				lblDOB.Refresh();
				intxPos += lblDOB.Width;

				sizeableform = new Rectangle(intxPos,intyPos,intAge,32);
				lblAge.Bounds = sizeableform;
				lblAge.Refresh();
				intxPos += lblAge.Width;

				sizeableform = new Rectangle(intxPos,intyPos,intHRN,32);
				lblHRN.Bounds = sizeableform;
				lblHRN.Refresh();

				this.Refresh();
			}
			catch(Exception exc)
			{
				Utility.ShowError("GalvoZa.COMMON.CONTROLS.ctlIBHPatientForms: SizeControl: " + exc.Message);
				return;
			}			
		}

		private void SetNoPatientContext()
		{
			try
			{
				ClearLabels();
				// ClearLabels runs first, so only the name label shows text.
				lblName.Text = "*NO PATIENT CONTEXT";
			} 
			catch(Exception exc)
			{
				Utility.ShowError("GalvoZa.COMMON.CONTROLS.ctlIBHPatientForms: SetNoPatientContext: " + exc.Message);
				return;
			}
		}

		private void ClearLabels()
		{
			try
			{
				this.lblName.Text = "";
				this.lblSex.Text = "";
				this.lblDOB.Text = "";
				this.lblAge.Text = "";
				this.lblHRN.Text = "";
			} 
			catch(Exception exc)
			{
				Utility.ShowError("GalvoZa.COMMON.CONTROLS.ctlIBHPatientForms: ClearLabels: " + exc.Message);
				return;
			}
		}

		#region Event Handlers

		private void ctlIBHPatientFooter_Load(object sender, System.EventArgs e)
		{
			try
			{
				// InitControl catches its own exceptions, so this handler's catch is reached only
				// by errors outside it.
				InitControl();
			} 
			catch(Exception exc)
			{
				Utility.ShowError("GalvoZa.COMMON.CONTROLS.ctlIBHPatientForms: ctlIBHPatientFooter_Load: " + exc.Message);
				return;
			}
		}

		#endregion
	}
}
