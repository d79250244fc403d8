/*
 * Shows a one-row strip of six bordered labels with the current patient's name, sex, date of
 * birth, age, HRN and SSN, placed near the bottom of the form passed to the constructor. The
 * constructor gets a session and a patient object from the CSS server. The Load event then runs
 * InitControl, which clears the labels, lays them out with SizeControl against the parent's size,
 * and either fills them from the patient or shows a no-patient notice. blControlLoadedOK reports
 * whether patient data was shown, and Dispose releases both server objects.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SELNONEX;
using CSS_Patient;

namespace GalvoZa.BEH.MDAO.FORMS {
	public class ctlIBHPatientHeader : System.Windows.Forms.UserControl {
        /// <summary>
        /// Prefix for every error message this control reports, so the message names the control
        /// and then the failing method.
        /// </summary>
        private const string ModuleName = "GalvoZa.COMMON.CONTROLS.ctlIBHPatientHeader";

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblSex;
        private System.Windows.Forms.Label lblDOB;
        private System.Windows.Forms.Label lblAge;
        private System.Windows.Forms.Label lblHRN;
        private System.Windows.Forms.Label lblSSN;
        /// <summary>
        /// Created once in the constructor and held until Dispose releases them; both stay null if
        /// the server call throws, and xPatient is also null when the found service is not an
        /// ICSS_Patient.
        /// </summary>
        SELNONEX.ICSS_Session xSession;
        CSS_Patient.ICSS_Patient xPatient;
        /// <summary>
        /// Set true only after InitControl fills the labels from a patient with a positive handle;
        /// it stays false in the no-patient case and is set false when InitControl throws.
        /// </summary>
        public bool blControlLoadedOK = false;

        //********************************************************************************
        //
        //  NAME: Dispose
        //
        //  DESCRIPTION:
        //      This is Microsoft's version of destructor for the form.
        //********************************************************************************
        
        protected override void Dispose(bool disposing)
        {
            //Force the local xSession object to be de-assigned from the CSS40 server rot

            if (xSession != null)
            {
                // The release and nulling run whether or not disposing is true. The IsComObject
                // check matters because ReleaseComObject throws when given an object that is not a
                // COM object.
                if (System.Runtime.InteropServices.Marshal.IsComObject(xSession)) System.Runtime.InteropServices.Marshal.ReleaseComObject(xSession);
                xSession = null;
            }


            if (xPatient != null)
            {
                if (System.Runtime.InteropServices.Marshal.IsComObject(xPatient)) System.Runtime.InteropServices.Marshal.ReleaseComObject(xPatient);
                xPatient = null;
            }


            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            System.GC.Collect();
        }


        //********************************************************************************
        //
        //  NAME: InitializeComponent
        //
        //  DESCRIPTION:    Microsoft's version of the form constructor that is generated
        //                  when someone puts controls on the form.
        //********************************************************************************

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.lblSex = new System.Windows.Forms.Label();
            this.lblDOB = new System.Windows.Forms.Label();
            this.lblAge = new System.Windows.Forms.Label();
            this.lblHRN = new System.Windows.Forms.Label();
            this.lblSSN = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.BackColor = System.Drawing.Color.Khaki;
            this.lblName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblName.Location = new System.Drawing.Point(0, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(248, 32);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "NAME";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSex
            // 
            this.lblSex.BackColor = System.Drawing.Color.Khaki;
            this.lblSex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblSex.Location = new System.Drawing.Point(248, 0);
            this.lblSex.Name = "lblSex";
            this.lblSex.Size = new System.Drawing.Size(48, 32);
            this.lblSex.TabIndex = 1;
            this.lblSex.Text = "SEX";
            this.lblSex.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblDOB
            // 
            this.lblDOB.BackColor = System.Drawing.Color.Khaki;
            this.lblDOB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblDOB.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblDOB.Location = new System.Drawing.Point(296, 0);
            this.lblDOB.Name = "lblDOB";
            this.lblDOB.Size = new System.Drawing.Size(120, 32);
            this.lblDOB.TabIndex = 2;
            this.lblDOB.Text = "DOB 01/01/2001";
            this.lblDOB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAge
            // 
            this.lblAge.BackColor = System.Drawing.Color.Khaki;
            this.lblAge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblAge.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblAge.Location = new System.Drawing.Point(416, 0);
            this.lblAge.Name = "lblAge";
            this.lblAge.Size = new System.Drawing.Size(72, 32);
            this.lblAge.TabIndex = 3;
            this.lblAge.Text = "AGE 999";
            this.lblAge.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblHRN
            // 
            this.lblHRN.BackColor = System.Drawing.Color.Khaki;
            this.lblHRN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblHRN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblHRN.Location = new System.Drawing.Point(488, 0);
            this.lblHRN.Name = "lblHRN";
            this.lblHRN.Size = new System.Drawing.Size(112, 32);
            this.lblHRN.TabIndex = 4;
            this.lblHRN.Text = "HRN: 1234567";
            this.lblHRN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSSN
            // 
            this.lblSSN.BackColor = System.Drawing.Color.Khaki;
            this.lblSSN.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSSN.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblSSN.Location = new System.Drawing.Point(600, 0);
            this.lblSSN.Name = "lblSSN";
            this.lblSSN.Size = new System.Drawing.Size(136, 32);
            this.lblSSN.TabIndex = 5;
            this.lblSSN.Text = "SSN 123-45-6789";
            this.lblSSN.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ctlIBHPatientHeader
            // 
            this.BackColor = System.Drawing.Color.Lime;
            this.Controls.Add(this.lblSSN);
            this.Controls.Add(this.lblHRN);
            this.Controls.Add(this.lblAge);
            this.Controls.Add(this.lblDOB);
            this.Controls.Add(this.lblSex);
            this.Controls.Add(this.lblName);
            this.Name = "ctlIBHPatientHeader";
            this.Size = new System.Drawing.Size(735, 32);
            this.Load += new System.EventHandler(this.ctlIBHPatientHeader_Load);
            this.ResumeLayout(false);
        }


        //********************************************************************************
        //
        //  NAME: ctlIBHPatientHeader
        //
        //  DESCRIPTION:
        //      This is the constructor for the control.
        //      It pulls patient information from the CSS_Patient object.
        //
        //  PARAMETERS:
        //      frmParent   - The form object calling this control.
        //
        //********************************************************************************

        System.Windows.Forms.Form fParentForm = new System.Windows.Forms.Form();

        /// <summary>
        /// frmParent becomes the form that SizeControl measures, so it must already have its final
        /// size when the header loads.
        /// </summary>
        public ctlIBHPatientHeader(System.Windows.Forms.Form frmParent) {
            InitializeComponent();
            try {
                xSession = new CSS_Server().Session;
                // The as cast gives null instead of throwing when the service is not an
                // ICSS_Patient; InitControl then fails on xPatient.Handle and reports the error
                // through its own handler.
                xPatient = xSession.FindServiceByProgID(
                    "CSS_Patient.Patient") as ICSS_Patient;
                // Assigned last, so if either server call throws, fParentForm stays the blank Form
                // created at its declaration and SizeControl measures that form instead.
                fParentForm = frmParent;
            } catch(Exception ex) {
                string msg = ModuleName + ": ctlIBHPatientHeader: " + ex.Message;
                FENLEVEL.VC.Common.Utility.ShowError(msg);
                // The exception is reported and not rethrown, so the caller still gets a hidden
                // instance.
                this.Hide();
            }
        }


        //********************************************************************************
        //
        //  NAME: InitControl
        //
        //  DESCRIPTION:    This method refreshes the patient information in the bar
        //                  across the bottom of the screen.
        //********************************************************************************

        private void InitControl() {
            try {
                // Clearing first removes the designer placeholder text, so a read that throws
                // partway leaves empty columns and no sample values.
                ClearLabels();
                SizeControl();
                // A handle of zero or less means no patient is selected; only a positive handle
                // fills the labels.
                if (xPatient.Handle <= 0) {
                    SetNoPatientContext();
                } else {
                    lblName.Text = xPatient.Name;
                    lblSex.Text = xPatient.Sex;
                    lblDOB.Text = "DOB " +
                        xPatient.DOB.ToShortDateString();
                    // ToShortDateString uses the current culture's short date format; "##0" prints
                    // at least one digit with no leading zeros, e.g. an age of 7 shows as "Age 7".
                    lblAge.Text = "Age " +
                        xPatient.Age.ToString("##0");
                    lblHRN.Text = "HRN " + xPatient.HRN;
                    lblSSN.Text = "SSN " + xPatient.SSN;
                    // ResizeRedraw repaints the whole control on later size changes; Refresh
                    // repaints at once with the new text.
                    this.ResizeRedraw = true;
                    this.Refresh();
                    blControlLoadedOK = true;
                }
            } catch (Exception ex) {
                string msg = ModuleName + ": InitControl: " + ex.Message;
                FENLEVEL.VC.Common.Utility.ShowError(msg);
                blControlLoadedOK = false;
            }
        }


        //********************************************************************************
        //
        //  NAME: SizeControl
        //
        //  DESCRIPTION:    This method sets the control bounds depending on the size of 
        //                  the parent form and the number of columns in the control.
        //********************************************************************************

        public void SizeControl() {
            System.Drawing.Rectangle r;
            double dblWidthSize = 0;
            int iName, iSex, iDOB, iAge, iHRN, iSSN;
            int left, top;
            
            // These reads sit outside the try, so an exception here goes to the caller's handler,
            // InitControl's when called from there.
            int fp_bottom = fParentForm.Bottom;
            int fp_width = fParentForm.Width;
            int fp_height = fParentForm.Height;
            int fp_top = fParentForm.Top;

            try {

                // The strip is 32 high and spans the parent's width less 2, and its top is 64
                // pixels above the parent's outer height, which includes the title bar and
                // borders; e.g. a parent 737 wide gives a control 735 wide.
                r = new System.Drawing.Rectangle(0, fParentForm.Height - 64, fParentForm.Width - 2, 32);
                this.Bounds = r;
                dblWidthSize = Convert.ToDouble(this.Width);

                // Column widths are fixed fractions of the control width that sum to 1.0003,
                // rounded to the nearest integer. At 735 wide they give 248, 48, 120, 72, 112 and
                // 136, the designer's sizes, which total 736, one pixel past the edge.
                iName = Convert.ToInt32(dblWidthSize * .337);
                iSex = Convert.ToInt32(dblWidthSize * .0654);
                iDOB = Convert.ToInt32(dblWidthSize * .163);
                iAge = Convert.ToInt32(dblWidthSize * .0979);
                iHRN = Convert.ToInt32(dblWidthSize * .152);
                iSSN = Convert.ToInt32(dblWidthSize * .185);

                left = 0;
                top = 0;
                r = new Rectangle(left, top, iName, 32);
                lblName.Bounds = r;
                lblName.Refresh();
                // Each next label starts at the actual Width just set on the previous one, so the
                // columns touch with no gaps.
                left = left + lblName.Width;

                r = new Rectangle(left, top, iSex, 32);
                lblSex.Bounds = r;
                lblSex.Refresh();
                left = left + lblSex.Width;

                r = new Rectangle(left, top, iDOB, 32);
                lblDOB.Bounds = r;
                lblDOB.Refresh();
                left = left + lblDOB.Width;

                r = new Rectangle(left, top, iAge, 32);
                lblAge.Bounds = r;
                lblAge.Refresh();
                left = left + lblAge.Width;

                r = new Rectangle(left, top, iHRN, 32);
                lblHRN.Bounds = r;
                lblHRN.Refresh();
                left = left + lblHRN.Width;

                r = new Rectangle(left, top, iSSN, 32);
                lblSSN.Bounds = r;
                lblSSN.Refresh();
                this.Refresh();
            } catch(Exception ex) {
                string msg = ModuleName + ": SizeControl: " + ex.Message;
                FENLEVEL.VC.Common.Utility.ShowError(msg);
            }
        }

        //********************************************************************************
        //
        //  NAME: SetNoPatientContext
        //
        //  DESCRIPTION:    This method erases the patient identification section of the
        //                  control.
        //********************************************************************************
        
        private void SetNoPatientContext() {
            try {
                ClearLabels();
                // Only the name column carries the notice; the other five columns stay empty.
                lblName.Text = "*NO PATIENT CONTEXT";

            } catch (Exception ex) {
                string msg = ModuleName + ": " +
                             "SetNoPatientContext: " + ex.Message;
                FENLEVEL.VC.Common.Utility.ShowError(msg);
            }
        }


        //********************************************************************************
        //
        //  NAME: ClearLabels
        //
        //  DESCRIPTION:  This method sets all the label captions to empty strings.
        //********************************************************************************
        
        private void ClearLabels() {
            try {
                lblName.Text = "";
                lblSex.Text = "";
                lblDOB.Text = "";
                lblAge.Text = "";
                lblHRN.Text = "";
                lblSSN.Text = "";
            } catch (Exception ex) {
                string msg = ModuleName + ": ClearLabels: " + ex.Message;
                FENLEVEL.VC.Common.Utility.ShowError(msg);
            }
        }


        /// <summary>
        /// In this class this handler is the only caller of InitControl, so the labels are filled
        /// once, when the control loads.
        /// </summary>
        private void ctlIBHPatientHeader_Load(object sender, System.EventArgs e) {
            try {
                InitControl();
            } catch (Exception ex) {
                string msg = ModuleName + ": " +
                             "ctlIBHPatientHeader_Load: " + ex.Message;
                FENLEVEL.VC.Common.Utility.ShowError(msg);
            }
        }
	}
}
