/*
 * Shows one eyeglass prescription for the selected patient in read-only boxes and lets the user
 * create, edit, delete or print it. Form load, REFRESH session events and patient or encounter
 * commits all lead to GetEyeExam, and most of those paths call Init first to clear the display.
 * GetEyeExam calls the BGOVEYE GET RPC and spreads up to five result rows over the header fields
 * and text boxes, then UpdateControls enables buttons and menu items from security, patient,
 * encounter and the parsed flags. The header fields kept from the first row are handed to
 * frmEyeExam on edit, and m_sIEN names the record on delete; an OK from either dialog reloads the
 * data.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using SELNONEX;
using CSS_Encounter;
using CSS_Patient;

using FENLEVEL.VC.Common;
using FENLEVEL.VC.ActiveForms;

namespace fenbebexEyeExam
{
    /// <summary>
    /// Eyeglass Prescription
    /// </summary>
    [Guid("D1C64A19-3DCC-4b4c-B2CA-68C8A5030176")]
    [ProgId("ValleTor.fenbebexEyeExam")]
    public class EyeExam : TvcBaseForm, ICSS_SessionEvents, ICSS_EncounterEvents, ICSS_PatientEvents
    {
        /// <summary>
        /// Builds the designer controls, then points HelpFile at the help file that the F1 handler
        /// and the title label click both open.
        /// </summary>
        public EyeExam()
        {
            InitializeComponent(); //required by the windows form designer   
            HelpFile = "ValleTor.chm"; //set the path to the CHM that contains information about using the component		
        }//constructor

        #region Member Variables

        /// <summary>
        /// Set only when BGOVEYE GET returns at least one row. Edit, Delete and Print all require
        /// it.
        /// </summary>
        private bool m_bHasData = false;
        /// <summary>
        /// First piece of result row 0. It is the record id sent to BGOVEYE DEL and copied into the
        /// edit form.
        /// </summary>
        private string m_sIEN;
        /// <summary>
        /// Piece 2 of row 0, converted from a FileMan date string and kept as a short date.
        /// m_sDateEntered keeps the full date and time text of piece 6.
        /// </summary>
        private string m_sVisitDate;	
        private string m_sFacility;
        private string m_sProviderIEN;
        private string m_sLocationIEN;
        private string m_sDateEntered;       
        private string m_sVisitIEN;	
        private string m_sVisitCat;
        /// <summary>
        /// True when piece 9 of row 0 is exactly "1". Any other value, including an empty piece,
        /// leaves the record editable.
        /// </summary>
        private bool m_bIsLocked = false;
        /// <summary>
        /// Starts true, but GetEyeExam resets it to false before parsing. It becomes true again
        /// only when the record's provider id equals the current user's handle, so an empty result
        /// keeps Edit and Delete off.
        /// </summary>
        private bool m_bAllowEdit = true;

        #endregion

        #region Destructors

        /// <summary>
        /// The finalizer releases the shared VC objects, just as Dispose does, so ReleaseAll can
        /// run twice for one instance.
        /// </summary>
        ~EyeExam()
        {
            VCInit.ReleaseAll();
            return;
        } // destructor
        #endregion

        #region CSS Context Events

        /// <summary>
        /// Any event type that begins with "REFRESH" reloads the data, matching the subscription
        /// made in EyeExam_Load. Init is not called first, so a field with no row in the new result
        /// keeps its earlier text.
        /// </summary>
        void ICSS_SessionEvents.EventCallback(string EventType, string EventStub)
        {
            if (EventType.StartsWith("REFRESH"))
                GetEyeExam();
        }

        void ICSS_SessionEvents.RPCCallback(int Handle, string Data)
        {
			//unused - defined in interface
			return;
		}

		
        void ICSS_SessionEvents.RPCCallbackError(int Handle, int ErrorCode, string ErrorText)
        {
			//unused - defined in interface
			return;
		}
        #endregion

        #region CSS Encounter Events

        void ICSS_EncounterEvents.Canceled()
        {
            return ;
        } // ICSS_EventsEncounter.Canceled

        /// <summary>
        /// Reloads only when the committed encounter is prepared. Otherwise the display and button
        /// states are left as they were.
        /// </summary>
        void ICSS_EncounterEvents.Committed()
        {
            if (VCInit.VCEncounter().Prepared)
            {
                Init();
                GetEyeExam();
            }
        } // ICSS_EventsEncounter.Committed

        string ICSS_EncounterEvents.Pending(bool Silent)
        {
            return "";
        } // ICSS_EventsEncounter.Pending

        #endregion

        #region Patient Events

        void ICSS_PatientEvents.Canceled()
        {
			//unused - defined in interface
			return;
		}
        
		
        /// <summary>
        /// A patient change always clears the display before reloading, so no prior patient's
        /// values stay on screen.
        /// </summary>
        void ICSS_PatientEvents.Committed()
        {
            Init();
            GetEyeExam();
        }
		

        string ICSS_PatientEvents.Pending(bool Silent)
        {
			//unused - defined in interface
			return "";
		}
		
        #endregion

        /// <summary>
        /// The tooltip text is built on each hover from the product name and version.
        /// </summary>
        private void ID_MouseHover(object sender, System.EventArgs e)
        {IconToolTip.SetToolTip(picLogo, ProductName + " " + ProductVersion);}

        private void EyeExam_HelpRequested(object sender, HelpEventArgs hlpevent)
        {Help.ShowHelp(this, HelpFile);}

        #region Methods

        private void EyeExam_Load(object sender, EventArgs e)
        {
            // The subscription comes before the first load so later REFRESH events reach
            // EventCallback.
            VCInit.VCSession().EventSubscribe("REFRESH", this);
            Init();
            GetEyeExam();
        } // EyeExam_Load

        /// <summary>
        /// Resets every displayed value. The two sphere boxes get a single space rather than an
        /// empty string, and lblType shows "Unknown" until a fourth-index row supplies a type.
        /// </summary>
        private void Init()
        {
			txtLSphere.Text = " ";
            txtLCylinder.Text = "";
            txtLAxis.Text = "";
            txtLPrismH.Text = "";
            txtLPrismHD.Text = "";
            txtLPrismV.Text = "";
            txtLPrismVD.Text = "";
            txtLReading.Text = "";
			txtRSphere.Text = " ";
			txtRCylinder.Text = "";
			txtRAxis.Text = "";
			txtRPrismH.Text = "";
			txtRPrismHD.Text = "";
			txtRPrismV.Text = "";
			txtRPrismVD.Text = "";
			txtRReading.Text = "";
            lblType.Text = "Unknown";
            txtPDRght.Text = "";
            txtPDLeft.Text = "";
            txtPDNear.Text = "";
            txtPDDist.Text = "";
            txtInstructions.Text = "";
        } // Init

        private void UpdateControls()
        {
            // Uses non-short-circuit & on purpose or not, so CheckSecurity(true) and all the VC
            // lookups run every time. New RX needs security, a selected patient (handle > 0), and
            // a prepared, unlocked encounter.
            bool isEnabled = ModShared.CheckSecurity(true) & VCInit.VCPatient().Handle > 0 & VCInit.VCEncounter().Prepared & !VCInit.VCEncounter().Locked;
            btnNewRx.Enabled = isEnabled;
            // Example: patient selected, encounter prepared and unlocked, data present, record
            // unlocked but entered by another provider. New RX and Print are enabled; Edit and
            // Delete are disabled because m_bAllowEdit is false.
            btnEdit.Enabled = isEnabled && m_bHasData && !m_bIsLocked && m_bAllowEdit;
            btnDelete.Enabled = btnEdit.Enabled;
            btnPrint.Enabled = isEnabled && m_bHasData;
            // The context menu items copy the button states, so both entry points stay in step.
            mnuNewRX.Enabled = btnNewRx.Enabled;
            mnuPrint.Enabled = btnPrint.Enabled;
            mnuEdit.Enabled = btnEdit.Enabled;
            mnuDelete.Enabled = btnDelete.Enabled;
        } // UpdateControls

        private void GetEyeExam()
        {
            // Handle 0 means no patient is selected. The buttons are updated before returning, so
            // they are disabled.
            if (VCInit.VCPatient().Handle == 0)
            {
                UpdateControls();
                return; //if no patient, we're done
            }

	        // The RPC takes two arguments: the patient handle as text and an empty second
	        // argument.
	        string PatientIEN = VCInit.VCPatient().Handle.ToString();
	        string[] args = new string[2];
			ArrayList results = new ArrayList();
            int visitIEN = VCInit.VCEncounter().Handle;

			args.SetValue(PatientIEN, 0);
			args.SetValue("", 1);

            VCInit.CallRPCList("BGOVEYE GET", results, args);

            // Both flags are cleared before parsing. An empty result, or an error row, therefore
            // leaves Edit, Delete and Print disabled.
            m_bHasData = false;
            m_bAllowEdit = false;
			if (results.Count > 0) 
			{
                m_bHasData = true;
				// A row counts as an error only when it starts with "-" and contains the U
				// delimiter after the first character. A plain negative value such as "-1" with no
				// delimiter is parsed as data. When ErrorCheck reports the error, the buttons are
				// updated and the method returns.
				if ((results[0].ToString().StartsWith("-")) && (results[0].ToString().IndexOf(MFunctions.U) > 0))
					if (ModShared.ErrorCheck(results[0].ToString(), "Result Error")) { UpdateControls(); return; }

				try 
				{
					// Each row index has a fixed meaning: 0 header, 1 left eye (OS), 2 right eye
					// (OD), 3 pupil distances, 4 type and instructions. Rows past index 4 are
					// ignored, and a missing row leaves its fields as they were.
					for (int loop = 0; loop < results.Count; loop++) 
					{
						switch (loop) 
						{
							case 0: //Visit GO Data
                                // Piece with no index returns the first field. Row 0 carries nine
                                // U-separated fields, read as pieces 1 through 9.
                                m_sIEN = MFunctions.Piece(results[loop].ToString(), MFunctions.U);
                                m_sVisitDate = DateFunctions.FMDateStrToDate(MFunctions.Piece(results[loop].ToString(), MFunctions.U, 2)).ToShortDateString();
                                m_sFacility = MFunctions.Piece(results[loop].ToString(), MFunctions.U, 3);
                                m_sProviderIEN = MFunctions.Piece(results[loop].ToString(), MFunctions.U, 4);
                                m_sLocationIEN = MFunctions.Piece(results[loop].ToString(), MFunctions.U, 5);
                                // Both date pieces go through FMDateStrToDate. A bad value throws
                                // here and drops to the catch, so the rest of the rows are not
                                // loaded.
                                m_sDateEntered = DateFunctions.FMDateStrToDate(MFunctions.Piece(results[loop].ToString(), MFunctions.U, 6)).ToString();
                                m_sVisitIEN = MFunctions.Piece(results[loop].ToString(), MFunctions.U, 7);
                                m_sVisitCat = MFunctions.Piece(results[loop].ToString(), MFunctions.U, 8);
                                m_bIsLocked = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 9) == "1");
								// Compares the provider id text with the current user's handle as
								// a string, so "42" and "042" do not match.
								m_bAllowEdit = (m_sProviderIEN.Equals(VCInit.VCUser().Handle.ToString()));
                                break;
							case 1: //OS
                                txtLSphere.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U));
                                txtLCylinder.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 2));
                                txtLAxis.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 3));
                                txtLPrismH.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 4));
                                txtLPrismHD.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 5));
                                txtLPrismV.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 6));
                                txtLPrismVD.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 7));
                                txtLReading.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 8));
                            	break;
							case 2: //OD
                                txtRSphere.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U));
                                txtRCylinder.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 2));
                                txtRAxis.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 3));
                                txtRPrismH.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 4));
                                txtRPrismHD.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 5));
                                txtRPrismV.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 6));
                                txtRPrismVD.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 7));
                                txtRReading.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 8));
                            	break;
							case 3: //Distance
                                // Piece 1 of the distance row is skipped. Pieces 2 to 5 are near,
                                // distance, left and right, which differs from the left-to-right
                                // order of the boxes on screen.
                                txtPDNear.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 2));
                                txtPDDist.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 3));
                                txtPDLeft.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 4));
                                txtPDRght.Text = (MFunctions.Piece(results[loop].ToString(), MFunctions.U, 5));
                            	break;
							case 4: //Type and Instructions
                                // This row splits on "~" instead of U. The type text sits before
                                // the first "~" and the instructions are the second piece only, so
                                // text after a second "~" is not shown.
                                lblType.Text = (MFunctions.Piece(results[loop].ToString(), "~"));
                                txtInstructions.Text = (MFunctions.Piece(results[loop].ToString(), "~", 2));
                            	break;
						} // switch
					} // for
				} 
				catch (Exception Ex) 
				{
					// After a parse error m_bHasData stays true, and UpdateControls still runs
					// below. Rows already read remain displayed.
					Utility.ShowError("Error loading history data. " + Ex.Message);
				} // try/catch
                
			} // if

            UpdateControls();
        } // GetEyeExam

        /// <summary>
        /// Opens the entry dialog with no fields filled. The display is reloaded only when the
        /// dialog returns OK, and the form is disposed either way.
        /// </summary>
        private void btnNewRx_Click(object sender, EventArgs e)
        {
            frmEyeExam frm = new frmEyeExam();
            frm.Text = "New RX";

            if (frm.ShowDialog() == DialogResult.OK) 
                GetEyeExam();
            frm.Dispose();

        } // btnNewRx_Click

        /// <summary>
        /// Copies the header values kept from row 0 into the edit form. The server record is then
        /// fixed by m_sIEN and the visit fields, not by the patient currently on screen.
        /// </summary>
        public void btnEdit_Click(object sender, EventArgs e)
        {
            fenbebexEyeExam.frmEyeExam frm = new fenbebexEyeExam.frmEyeExam();

            frm.Text = "Edit Current";
            frm.m_sIEN = m_sIEN;
            frm.m_sVisitDate = m_sVisitDate;
            frm.m_sFacility = m_sFacility;
            frm.m_sProviderIEN = m_sProviderIEN;
            frm.m_sLocationIEN = m_sLocationIEN;
            frm.m_sDateEntered = m_sDateEntered;
            frm.m_sVisitIEN = m_sVisitIEN;
            frm.m_sVisitCat = m_sVisitCat;
            frm.m_bIsLocked = m_bIsLocked;

            frm.txtRSphere.Text = this.txtRSphere.Text;
			frm.txtRCylinder.Text = this.txtRCylinder.Text;
            frm.txtRAxis.Text = this.txtRAxis.Text;
            // Prism values go through form properties rather than straight into text boxes, unlike
            // sphere, cylinder, axis and reading.
            frm.RPrismH = this.txtRPrismH.Text;
            frm.RPrismHD = this.txtRPrismHD.Text;
            frm.RPrismV = this.txtRPrismV.Text;
            frm.RPrismVD = this.txtRPrismVD.Text;
            frm.txtRReading.Text = this.txtRReading.Text;
            frm.txtLSphere.Text = this.txtLSphere.Text;
            frm.txtLCylinder.Text = this.txtLCylinder.Text;
            frm.txtLAxis.Text = this.txtLAxis.Text;
            frm.LPrismH = this.txtLPrismH.Text;
            frm.LPrismHD = this.txtLPrismHD.Text;
            frm.LPrismV = this.txtLPrismV.Text;
            frm.LPrismVD = this.txtLPrismVD.Text;
            frm.txtLReading.Text = this.txtLReading.Text;

            frm.txtPDRght.Text = this.txtPDRght.Text;
            frm.txtPDLeft.Text = this.txtPDLeft.Text;
            frm.txtPDNear.Text = this.txtPDNear.Text;
            frm.txtPDDist.Text = this.txtPDDist.Text;

            // Only the three exact type strings check a radio button. "Unknown", or any other text
            // from the RPC, leaves all three unchecked.
            switch (lblType.Text)
            {
                case "Reading Only":
                    frm.rbReadingOnly.Checked = true;
                    break;

                case "Distance Only":
                    frm.rbDistanceOnly.Checked = true;
                    break;

                case "Full Time Use":
                    frm.rbFullTimeUse.Checked = true;
                    break;
            }
            frm.txtInstructions.Text = this.txtInstructions.Text;

            if (frm.ShowDialog() == DialogResult.OK)
                GetEyeExam();
            frm.Dispose();

        } // btnEdit_Click

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Deletes by m_sIEN after confirmation. If ErrorCheck reports the returned string as
            // an error, the display stays unchanged. Otherwise it is cleared and reloaded, which
            // should leave no data and disabled buttons.
            if (Utility.Confirm("Are you sure you want to delete the selected entry?"))
            {
                string results = VCInit.CallRPCStr("BGOVEYE DEL", m_sIEN);
                if (ModShared.ErrorCheck(results, "Error Deleting"))
                    return;
                Init();
                GetEyeExam();
            } // if
        } // btnDelete_Click

        private void btnPrint_Click(object sender, EventArgs e)
        {
            ArrayList Results = new ArrayList();

            //Print Parameters
            string[] param = new string[8];
            // An eight-slot parameter array where indexes 2 to 5 are left null. Index 1 names the
            // report; indexes 6 and 7 bound the date range.
            param.SetValue(VCInit.VCPatient().Handle.ToString(), 0);
            param.SetValue("BGOEYE:EYEGLASS PRESCRIPTION~;;0;20", 1);
            // The start date is 365 days before today, converted from its short date text into a
            // FileMan date string. Together with index 7 this gives a range of the past year
            // ending today.
            param.SetValue(DateFunctions.DateToFMDateStr(DateTime.Today.Subtract(TimeSpan.FromDays(365)).ToShortDateString(), false), 6);
            param.SetValue(DateFunctions.DateToFMDateStr(DateTime.Today.ToShortDateString(), false), 7);

            VCInit.CallRPCList("ORWRP PRINT WINDOWS REPORT", Results, param);

            //Format results for viewing
            string mValue = string.Empty;
            // Each returned line is followed by CRLF to form one block of text for the report box.
            foreach (string oItem in Results)
            {
                mValue += oItem.ToString() + "\r\n";
            }
            // Shows the joined text in a report viewer titled with the form heading. The two
            // trailing flags are passed as true.
            VCPrinter.CreateReportBox(mValue.ToString(), "Eyeglass Prescription", true, true);

        }// btnPrint_Click

        #endregion

        /// <summary>
        /// Clicking the heading opens the same help file as F1.
        /// </summary>
        private void lblEyeExam_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, HelpFile);
        }

        /// <summary>
        /// Disposes the designer components only on an explicit Dispose. ReleaseAll runs on both
        /// the disposing and the non-disposing path before the base class cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                    components.Dispose();
            VCInit.ReleaseAll();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlScroll;
        private System.Windows.Forms.TextBox txtRPrismHD;
        private System.Windows.Forms.TextBox txtLPrismH;
        private System.Windows.Forms.TextBox txtRPrismH;
        private System.Windows.Forms.TextBox txtRReading;
        private System.Windows.Forms.TextBox txtLReading;
        private System.Windows.Forms.Label lblPrism;
        private System.Windows.Forms.TextBox txtInstructions;
        private System.Windows.Forms.TextBox txtLPrismVD;
        private System.Windows.Forms.TextBox txtRPrismVD;
        private System.Windows.Forms.TextBox txtLPrismV;
        private System.Windows.Forms.TextBox txtRPrismV;
        private System.Windows.Forms.TextBox txtLPrismHD;
        private System.Windows.Forms.TextBox txtRAxis;
        private System.Windows.Forms.TextBox txtLAxis;
        private System.Windows.Forms.Panel pnlEyes;
        private System.Windows.Forms.Label lblReading;
        private System.Windows.Forms.ToolTip HeaderToolTip;
        private System.Windows.Forms.Label lblPrismVD;
        private System.Windows.Forms.Label lblPrismV;
        private System.Windows.Forms.Label lblPrismHD;
        private System.Windows.Forms.Label lblPrismH;
        private System.Windows.Forms.Label lblAxis;
        private System.Windows.Forms.Label lblCylinder;
        private System.Windows.Forms.Label lblSphere;
        private System.Windows.Forms.TextBox txtRCylinder;
        private System.Windows.Forms.TextBox txtLCylinder;
        private System.Windows.Forms.TextBox txtRSphere;
        private System.Windows.Forms.TextBox txtLSphere;
        private System.Windows.Forms.Label lblRightOD;
        private System.Windows.Forms.Label lblLeftOS;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.TextBox txtPDDist;
        private System.Windows.Forms.TextBox txtPDLeft;
        private System.Windows.Forms.TextBox txtPDNear;
        private System.Windows.Forms.TextBox txtPDRght;
        private System.Windows.Forms.Label lblPupilDistance;
        private System.Windows.Forms.Label lblInstructions;
        private System.Windows.Forms.ToolStripMenuItem mnuPrint;
        private System.Windows.Forms.Label lblPDNear;
        private System.Windows.Forms.Label lblPDDist;
        private System.Windows.Forms.Label lblPDLeft;
        private System.Windows.Forms.Label lblPDRght;
        private System.Windows.Forms.Button btnNewRx;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip cmsMainGrid;
        private System.Windows.Forms.ToolStripMenuItem mnuNewRX;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuDelete;
        public System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.ToolTip IconToolTip;
        private System.Windows.Forms.Panel pnl;
        private System.Windows.Forms.Label lblEyeExam;

        /// <summary>
        /// Designer-built layout: a top button panel, a panel holding the sphere, cylinder, axis,
        /// prism and near add grid, and the PD and instructions boxes below. Every value box is
        /// ReadOnly, so this form only displays data and all edits go through frmEyeExam. The
        /// buttons start disabled until UpdateControls runs, and the column headers carry range
        /// tooltips.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EyeExam));
            this.pnlScroll = new System.Windows.Forms.Panel();
            this.txtRPrismHD = new System.Windows.Forms.TextBox();
            this.txtLPrismH = new System.Windows.Forms.TextBox();
            this.txtRPrismH = new System.Windows.Forms.TextBox();
            this.txtRReading = new System.Windows.Forms.TextBox();
            this.txtLReading = new System.Windows.Forms.TextBox();
            this.lblPrism = new System.Windows.Forms.Label();
            this.txtInstructions = new System.Windows.Forms.TextBox();
            this.txtLPrismVD = new System.Windows.Forms.TextBox();
            this.txtRPrismVD = new System.Windows.Forms.TextBox();
            this.txtLPrismV = new System.Windows.Forms.TextBox();
            this.txtRPrismV = new System.Windows.Forms.TextBox();
            this.txtLPrismHD = new System.Windows.Forms.TextBox();
            this.txtRAxis = new System.Windows.Forms.TextBox();
            this.txtLAxis = new System.Windows.Forms.TextBox();
            this.pnlEyes = new System.Windows.Forms.Panel();
            this.lblReading = new System.Windows.Forms.Label();
            this.lblPrismVD = new System.Windows.Forms.Label();
            this.lblPrismV = new System.Windows.Forms.Label();
            this.lblPrismHD = new System.Windows.Forms.Label();
            this.lblPrismH = new System.Windows.Forms.Label();
            this.lblAxis = new System.Windows.Forms.Label();
            this.lblCylinder = new System.Windows.Forms.Label();
            this.lblSphere = new System.Windows.Forms.Label();
            this.txtRCylinder = new System.Windows.Forms.TextBox();
            this.txtLCylinder = new System.Windows.Forms.TextBox();
            this.txtRSphere = new System.Windows.Forms.TextBox();
            this.txtLSphere = new System.Windows.Forms.TextBox();
            this.lblRightOD = new System.Windows.Forms.Label();
            this.lblLeftOS = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.txtPDDist = new System.Windows.Forms.TextBox();
            this.txtPDLeft = new System.Windows.Forms.TextBox();
            this.txtPDNear = new System.Windows.Forms.TextBox();
            this.txtPDRght = new System.Windows.Forms.TextBox();
            this.lblPupilDistance = new System.Windows.Forms.Label();
            this.lblInstructions = new System.Windows.Forms.Label();
            this.mnuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.lblPDNear = new System.Windows.Forms.Label();
            this.lblPDDist = new System.Windows.Forms.Label();
            this.lblPDLeft = new System.Windows.Forms.Label();
            this.HeaderToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lblPDRght = new System.Windows.Forms.Label();
            this.btnNewRx = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cmsMainGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuNewRX = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.IconToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnl = new System.Windows.Forms.Panel();
            this.lblEyeExam = new System.Windows.Forms.Label();
            this.pnlEyes.SuspendLayout();
            this.cmsMainGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlScroll
            // 
            this.pnlScroll.AutoScroll = true;
            this.pnlScroll.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlScroll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlScroll.Location = new System.Drawing.Point(0, 0);
            this.pnlScroll.Name = "pnlScroll";
            this.pnlScroll.Size = new System.Drawing.Size(542, 345);
            this.pnlScroll.TabIndex = 112;
            // 
            // txtRPrismHD
            // 
            this.txtRPrismHD.BackColor = System.Drawing.SystemColors.Window;
            this.txtRPrismHD.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRPrismHD.Location = new System.Drawing.Point(304, 59);
            this.txtRPrismHD.Name = "txtRPrismHD";
            this.txtRPrismHD.ReadOnly = true;
            this.txtRPrismHD.Size = new System.Drawing.Size(55, 24);
            this.txtRPrismHD.TabIndex = 134;
            this.txtRPrismHD.Tag = "0";
            this.txtRPrismHD.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtLPrismH
            // 
            this.txtLPrismH.BackColor = System.Drawing.SystemColors.Window;
            this.txtLPrismH.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLPrismH.Location = new System.Drawing.Point(248, 84);
            this.txtLPrismH.Name = "txtLPrismH";
            this.txtLPrismH.ReadOnly = true;
            this.txtLPrismH.Size = new System.Drawing.Size(55, 24);
            this.txtLPrismH.TabIndex = 129;
            this.txtLPrismH.Tag = "0";
            this.txtLPrismH.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtRPrismH
            // 
            this.txtRPrismH.BackColor = System.Drawing.SystemColors.Window;
            this.txtRPrismH.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRPrismH.Location = new System.Drawing.Point(248, 59);
            this.txtRPrismH.Name = "txtRPrismH";
            this.txtRPrismH.ReadOnly = true;
            this.txtRPrismH.Size = new System.Drawing.Size(55, 24);
            this.txtRPrismH.TabIndex = 128;
            this.txtRPrismH.Tag = "0";
            this.txtRPrismH.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtRReading
            // 
            this.txtRReading.BackColor = System.Drawing.SystemColors.Window;
            this.txtRReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRReading.Location = new System.Drawing.Point(472, 59);
            this.txtRReading.Name = "txtRReading";
            this.txtRReading.ReadOnly = true;
            this.txtRReading.Size = new System.Drawing.Size(60, 24);
            this.txtRReading.TabIndex = 7;
            this.txtRReading.Tag = ".74";
            this.txtRReading.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtLReading
            // 
            this.txtLReading.BackColor = System.Drawing.SystemColors.Window;
            this.txtLReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLReading.Location = new System.Drawing.Point(472, 84);
            this.txtLReading.Name = "txtLReading";
            this.txtLReading.ReadOnly = true;
            this.txtLReading.Size = new System.Drawing.Size(60, 24);
            this.txtLReading.TabIndex = 15;
            this.txtLReading.Tag = ".74";
            this.txtLReading.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblPrism
            // 
            this.lblPrism.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPrism.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrism.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrism.Location = new System.Drawing.Point(248, 4);
            this.lblPrism.Name = "lblPrism";
            this.lblPrism.Size = new System.Drawing.Size(222, 24);
            this.lblPrism.TabIndex = 121;
            this.lblPrism.Text = "Prism";
            this.lblPrism.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtInstructions
            // 
            this.txtInstructions.BackColor = System.Drawing.SystemColors.Window;
            this.txtInstructions.Location = new System.Drawing.Point(280, 214);
            this.txtInstructions.MaxLength = 240;
            this.txtInstructions.Multiline = true;
            this.txtInstructions.Name = "txtInstructions";
            this.txtInstructions.ReadOnly = true;
            this.txtInstructions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInstructions.Size = new System.Drawing.Size(256, 100);
            this.txtInstructions.TabIndex = 120;
            // 
            // txtLPrismVD
            // 
            this.txtLPrismVD.BackColor = System.Drawing.SystemColors.Window;
            this.txtLPrismVD.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLPrismVD.Location = new System.Drawing.Point(415, 84);
            this.txtLPrismVD.Name = "txtLPrismVD";
            this.txtLPrismVD.ReadOnly = true;
            this.txtLPrismVD.Size = new System.Drawing.Size(55, 24);
            this.txtLPrismVD.TabIndex = 129;
            this.txtLPrismVD.Tag = "0";
            this.txtLPrismVD.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtRPrismVD
            // 
            this.txtRPrismVD.BackColor = System.Drawing.SystemColors.Window;
            this.txtRPrismVD.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRPrismVD.Location = new System.Drawing.Point(415, 59);
            this.txtRPrismVD.Name = "txtRPrismVD";
            this.txtRPrismVD.ReadOnly = true;
            this.txtRPrismVD.Size = new System.Drawing.Size(55, 24);
            this.txtRPrismVD.TabIndex = 130;
            this.txtRPrismVD.Tag = "0";
            this.txtRPrismVD.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtLPrismV
            // 
            this.txtLPrismV.BackColor = System.Drawing.SystemColors.Window;
            this.txtLPrismV.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLPrismV.Location = new System.Drawing.Point(360, 84);
            this.txtLPrismV.Name = "txtLPrismV";
            this.txtLPrismV.ReadOnly = true;
            this.txtLPrismV.Size = new System.Drawing.Size(55, 24);
            this.txtLPrismV.TabIndex = 131;
            this.txtLPrismV.Tag = "0";
            this.txtLPrismV.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtRPrismV
            // 
            this.txtRPrismV.BackColor = System.Drawing.SystemColors.Window;
            this.txtRPrismV.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRPrismV.Location = new System.Drawing.Point(360, 59);
            this.txtRPrismV.Name = "txtRPrismV";
            this.txtRPrismV.ReadOnly = true;
            this.txtRPrismV.Size = new System.Drawing.Size(55, 24);
            this.txtRPrismV.TabIndex = 132;
            this.txtRPrismV.Tag = "0";
            this.txtRPrismV.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtLPrismHD
            // 
            this.txtLPrismHD.BackColor = System.Drawing.SystemColors.Window;
            this.txtLPrismHD.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLPrismHD.Location = new System.Drawing.Point(304, 84);
            this.txtLPrismHD.Name = "txtLPrismHD";
            this.txtLPrismHD.ReadOnly = true;
            this.txtLPrismHD.Size = new System.Drawing.Size(55, 24);
            this.txtLPrismHD.TabIndex = 133;
            this.txtLPrismHD.Tag = "0";
            this.txtLPrismHD.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtRAxis
            // 
            this.txtRAxis.BackColor = System.Drawing.SystemColors.Window;
            this.txtRAxis.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRAxis.Location = new System.Drawing.Point(192, 59);
            this.txtRAxis.Name = "txtRAxis";
            this.txtRAxis.ReadOnly = true;
            this.txtRAxis.Size = new System.Drawing.Size(55, 24);
            this.txtRAxis.TabIndex = 2;
            this.txtRAxis.Tag = "0";
            this.txtRAxis.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtLAxis
            // 
            this.txtLAxis.BackColor = System.Drawing.SystemColors.Window;
            this.txtLAxis.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLAxis.Location = new System.Drawing.Point(192, 84);
            this.txtLAxis.Name = "txtLAxis";
            this.txtLAxis.ReadOnly = true;
            this.txtLAxis.Size = new System.Drawing.Size(55, 24);
            this.txtLAxis.TabIndex = 10;
            this.txtLAxis.Tag = "0";
            this.txtLAxis.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // pnlEyes
            // 
            this.pnlEyes.AutoScroll = true;
            this.pnlEyes.Controls.Add(this.txtLPrismVD);
            this.pnlEyes.Controls.Add(this.txtRPrismVD);
            this.pnlEyes.Controls.Add(this.txtLPrismV);
            this.pnlEyes.Controls.Add(this.txtRPrismV);
            this.pnlEyes.Controls.Add(this.txtLPrismHD);
            this.pnlEyes.Controls.Add(this.txtRPrismHD);
            this.pnlEyes.Controls.Add(this.txtLPrismH);
            this.pnlEyes.Controls.Add(this.txtRPrismH);
            this.pnlEyes.Controls.Add(this.txtRReading);
            this.pnlEyes.Controls.Add(this.txtLReading);
            this.pnlEyes.Controls.Add(this.lblReading);
            this.pnlEyes.Controls.Add(this.lblPrism);
            this.pnlEyes.Controls.Add(this.lblPrismVD);
            this.pnlEyes.Controls.Add(this.lblPrismV);
            this.pnlEyes.Controls.Add(this.lblPrismHD);
            this.pnlEyes.Controls.Add(this.lblPrismH);
            this.pnlEyes.Controls.Add(this.lblAxis);
            this.pnlEyes.Controls.Add(this.lblCylinder);
            this.pnlEyes.Controls.Add(this.lblSphere);
            this.pnlEyes.Controls.Add(this.txtRAxis);
            this.pnlEyes.Controls.Add(this.txtLAxis);
            this.pnlEyes.Controls.Add(this.txtRCylinder);
            this.pnlEyes.Controls.Add(this.txtLCylinder);
            this.pnlEyes.Controls.Add(this.txtRSphere);
            this.pnlEyes.Controls.Add(this.txtLSphere);
            this.pnlEyes.Controls.Add(this.lblRightOD);
            this.pnlEyes.Controls.Add(this.lblLeftOS);
            this.pnlEyes.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlEyes.Location = new System.Drawing.Point(0, 38);
            this.pnlEyes.Name = "pnlEyes";
            this.pnlEyes.Size = new System.Drawing.Size(542, 126);
            this.pnlEyes.TabIndex = 115;
            // 
            // lblReading
            // 
            this.lblReading.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblReading.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReading.Location = new System.Drawing.Point(472, 29);
            this.lblReading.Name = "lblReading";
            this.lblReading.Size = new System.Drawing.Size(60, 28);
            this.lblReading.TabIndex = 127;
            this.lblReading.Text = "Near Add";
            this.lblReading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblReading, "Range: .74 to 9.99");
            // 
            // lblPrismVD
            // 
            this.lblPrismVD.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPrismVD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrismVD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrismVD.Location = new System.Drawing.Point(416, 29);
            this.lblPrismVD.Name = "lblPrismVD";
            this.lblPrismVD.Size = new System.Drawing.Size(55, 28);
            this.lblPrismVD.TabIndex = 120;
            this.lblPrismVD.Text = "V Dir";
            this.lblPrismVD.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblPrismVD, "BU BD BI or BO");
            // 
            // lblPrismV
            // 
            this.lblPrismV.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPrismV.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrismV.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrismV.Location = new System.Drawing.Point(360, 29);
            this.lblPrismV.Name = "lblPrismV";
            this.lblPrismV.Size = new System.Drawing.Size(55, 28);
            this.lblPrismV.TabIndex = 119;
            this.lblPrismV.Text = "V";
            this.lblPrismV.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblPrismV, "Range .25 to 50");
            // 
            // lblPrismHD
            // 
            this.lblPrismHD.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPrismHD.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrismHD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrismHD.Location = new System.Drawing.Point(304, 29);
            this.lblPrismHD.Name = "lblPrismHD";
            this.lblPrismHD.Size = new System.Drawing.Size(55, 28);
            this.lblPrismHD.TabIndex = 118;
            this.lblPrismHD.Text = "H Dir";
            this.lblPrismHD.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblPrismHD, "BU BD BI or BO");
            // 
            // lblPrismH
            // 
            this.lblPrismH.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPrismH.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPrismH.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrismH.Location = new System.Drawing.Point(248, 29);
            this.lblPrismH.Name = "lblPrismH";
            this.lblPrismH.Size = new System.Drawing.Size(55, 28);
            this.lblPrismH.TabIndex = 117;
            this.lblPrismH.Text = "H";
            this.lblPrismH.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblPrismH, "Range .25 to 50");
            // 
            // lblAxis
            // 
            this.lblAxis.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblAxis.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblAxis.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAxis.Location = new System.Drawing.Point(192, 29);
            this.lblAxis.Name = "lblAxis";
            this.lblAxis.Size = new System.Drawing.Size(55, 28);
            this.lblAxis.TabIndex = 116;
            this.lblAxis.Text = "Axis";
            this.lblAxis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblAxis, "Range: 0 to 180");
            // 
            // lblCylinder
            // 
            this.lblCylinder.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblCylinder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblCylinder.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCylinder.Location = new System.Drawing.Point(131, 29);
            this.lblCylinder.Name = "lblCylinder";
            this.lblCylinder.Size = new System.Drawing.Size(60, 28);
            this.lblCylinder.TabIndex = 115;
            this.lblCylinder.Text = "Cylinder";
            this.lblCylinder.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblCylinder, "Range: -9.50 to +9.50");
            // 
            // lblSphere
            // 
            this.lblSphere.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblSphere.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblSphere.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSphere.Location = new System.Drawing.Point(70, 29);
            this.lblSphere.Name = "lblSphere";
            this.lblSphere.Size = new System.Drawing.Size(60, 28);
            this.lblSphere.TabIndex = 114;
            this.lblSphere.Text = "Sphere";
            this.lblSphere.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblSphere, "Range: -28.00 to +16.00 (include + or -) or PLANO");
            // 
            // txtRCylinder
            // 
            this.txtRCylinder.BackColor = System.Drawing.SystemColors.Window;
            this.txtRCylinder.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRCylinder.Location = new System.Drawing.Point(131, 59);
            this.txtRCylinder.Name = "txtRCylinder";
            this.txtRCylinder.ReadOnly = true;
            this.txtRCylinder.Size = new System.Drawing.Size(60, 24);
            this.txtRCylinder.TabIndex = 1;
            this.txtRCylinder.Tag = "0";
            this.txtRCylinder.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtLCylinder
            // 
            this.txtLCylinder.BackColor = System.Drawing.SystemColors.Window;
            this.txtLCylinder.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLCylinder.Location = new System.Drawing.Point(131, 84);
            this.txtLCylinder.Name = "txtLCylinder";
            this.txtLCylinder.ReadOnly = true;
            this.txtLCylinder.Size = new System.Drawing.Size(60, 24);
            this.txtLCylinder.TabIndex = 9;
            this.txtLCylinder.Tag = "0";
            this.txtLCylinder.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtRSphere
            // 
            this.txtRSphere.BackColor = System.Drawing.SystemColors.Window;
            this.txtRSphere.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtRSphere.Location = new System.Drawing.Point(70, 59);
            this.txtRSphere.Name = "txtRSphere";
            this.txtRSphere.ReadOnly = true;
            this.txtRSphere.Size = new System.Drawing.Size(60, 24);
            this.txtRSphere.TabIndex = 0;
            this.txtRSphere.Tag = "0.0";
            this.txtRSphere.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtLSphere
            // 
            this.txtLSphere.BackColor = System.Drawing.SystemColors.Window;
            this.txtLSphere.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLSphere.Location = new System.Drawing.Point(70, 84);
            this.txtLSphere.Name = "txtLSphere";
            this.txtLSphere.ReadOnly = true;
            this.txtLSphere.Size = new System.Drawing.Size(60, 24);
            this.txtLSphere.TabIndex = 8;
            this.txtLSphere.Tag = "0.0";
            this.txtLSphere.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblRightOD
            // 
            this.lblRightOD.AutoSize = true;
            this.lblRightOD.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRightOD.Location = new System.Drawing.Point(10, 64);
            this.lblRightOD.Name = "lblRightOD";
            this.lblRightOD.Size = new System.Drawing.Size(57, 13);
            this.lblRightOD.TabIndex = 2;
            this.lblRightOD.Text = "Right (OD)";
            // 
            // lblLeftOS
            // 
            this.lblLeftOS.AutoSize = true;
            this.lblLeftOS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLeftOS.Location = new System.Drawing.Point(10, 89);
            this.lblLeftOS.Name = "lblLeftOS";
            this.lblLeftOS.Size = new System.Drawing.Size(55, 13);
            this.lblLeftOS.TabIndex = 1;
            this.lblLeftOS.Text = "Left   (OS)";
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(111, 197);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(163, 17);
            this.lblType.TabIndex = 127;
            this.lblType.Text = "Reading Only";
            // 
            // txtPDDist
            // 
            this.txtPDDist.BackColor = System.Drawing.SystemColors.Window;
            this.txtPDDist.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPDDist.Location = new System.Drawing.Point(7, 254);
            this.txtPDDist.Name = "txtPDDist";
            this.txtPDDist.ReadOnly = true;
            this.txtPDDist.Size = new System.Drawing.Size(66, 24);
            this.txtPDDist.TabIndex = 119;
            this.txtPDDist.Tag = "40";
            this.txtPDDist.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPDLeft
            // 
            this.txtPDLeft.BackColor = System.Drawing.SystemColors.Window;
            this.txtPDLeft.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPDLeft.Location = new System.Drawing.Point(208, 254);
            this.txtPDLeft.Name = "txtPDLeft";
            this.txtPDLeft.ReadOnly = true;
            this.txtPDLeft.Size = new System.Drawing.Size(66, 24);
            this.txtPDLeft.TabIndex = 117;
            this.txtPDLeft.Tag = "25";
            this.txtPDLeft.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPDNear
            // 
            this.txtPDNear.BackColor = System.Drawing.SystemColors.Window;
            this.txtPDNear.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPDNear.Location = new System.Drawing.Point(74, 254);
            this.txtPDNear.Name = "txtPDNear";
            this.txtPDNear.ReadOnly = true;
            this.txtPDNear.Size = new System.Drawing.Size(66, 24);
            this.txtPDNear.TabIndex = 118;
            this.txtPDNear.Tag = "40";
            this.txtPDNear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtPDRght
            // 
            this.txtPDRght.BackColor = System.Drawing.SystemColors.Window;
            this.txtPDRght.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPDRght.Location = new System.Drawing.Point(141, 254);
            this.txtPDRght.Name = "txtPDRght";
            this.txtPDRght.ReadOnly = true;
            this.txtPDRght.Size = new System.Drawing.Size(66, 24);
            this.txtPDRght.TabIndex = 116;
            this.txtPDRght.Tag = "25";
            this.txtPDRght.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblPupilDistance
            // 
            this.lblPupilDistance.AutoSize = true;
            this.lblPupilDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPupilDistance.Location = new System.Drawing.Point(5, 215);
            this.lblPupilDistance.Name = "lblPupilDistance";
            this.lblPupilDistance.Size = new System.Drawing.Size(99, 13);
            this.lblPupilDistance.TabIndex = 121;
            this.lblPupilDistance.Text = "Pupil Distance (PD)";
            // 
            // lblInstructions
            // 
            this.lblInstructions.AutoSize = true;
            this.lblInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInstructions.Location = new System.Drawing.Point(280, 197);
            this.lblInstructions.Name = "lblInstructions";
            this.lblInstructions.Size = new System.Drawing.Size(61, 13);
            this.lblInstructions.TabIndex = 122;
            this.lblInstructions.Text = "Instructions";
            // 
            // mnuPrint
            // 
            this.mnuPrint.Name = "mnuPrint";
            this.mnuPrint.Size = new System.Drawing.Size(137, 22);
            this.mnuPrint.Text = "Print";
            // 
            // lblPDNear
            // 
            this.lblPDNear.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPDNear.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPDNear.Location = new System.Drawing.Point(74, 232);
            this.lblPDNear.Name = "lblPDNear";
            this.lblPDNear.Size = new System.Drawing.Size(66, 21);
            this.lblPDNear.TabIndex = 125;
            this.lblPDNear.Text = "Near";
            this.lblPDNear.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblPDNear, "Range: 40 to 80");
            // 
            // lblPDDist
            // 
            this.lblPDDist.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPDDist.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPDDist.Location = new System.Drawing.Point(7, 232);
            this.lblPDDist.Name = "lblPDDist";
            this.lblPDDist.Size = new System.Drawing.Size(66, 21);
            this.lblPDDist.TabIndex = 126;
            this.lblPDDist.Text = "Distance";
            this.lblPDDist.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblPDDist, "Range: 40 to 80");
            // 
            // lblPDLeft
            // 
            this.lblPDLeft.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPDLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPDLeft.Location = new System.Drawing.Point(208, 232);
            this.lblPDLeft.Name = "lblPDLeft";
            this.lblPDLeft.Size = new System.Drawing.Size(66, 21);
            this.lblPDLeft.TabIndex = 123;
            this.lblPDLeft.Text = "Left";
            this.lblPDLeft.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblPDLeft, "Range: 25 to 40");
            // 
            // lblPDRght
            // 
            this.lblPDRght.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.lblPDRght.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblPDRght.Location = new System.Drawing.Point(141, 232);
            this.lblPDRght.Name = "lblPDRght";
            this.lblPDRght.Size = new System.Drawing.Size(66, 21);
            this.lblPDRght.TabIndex = 124;
            this.lblPDRght.Text = "Right";
            this.lblPDRght.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.HeaderToolTip.SetToolTip(this.lblPDRght, "Range: 25 to 40");
            // 
            // btnNewRx
            // 
            this.btnNewRx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNewRx.AutoSize = true;
            this.btnNewRx.Enabled = false;
            this.btnNewRx.Location = new System.Drawing.Point(297, 7);
            this.btnNewRx.Name = "btnNewRx";
            this.btnNewRx.Size = new System.Drawing.Size(57, 24);
            this.btnNewRx.TabIndex = 55;
            this.btnNewRx.Text = "New RX";
            this.HeaderToolTip.SetToolTip(this.btnNewRx, "Create a new prescription");
            this.btnNewRx.UseVisualStyleBackColor = true;
            this.btnNewRx.Click += new System.EventHandler(this.btnNewRx_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(435, 7);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(50, 24);
            this.btnDelete.TabIndex = 54;
            this.btnDelete.Text = "Delete";
            this.HeaderToolTip.SetToolTip(this.btnDelete, "Delete a prescription (if not locked)");
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.AutoSize = true;
            this.btnEdit.Enabled = false;
            this.btnEdit.Location = new System.Drawing.Point(360, 7);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(72, 24);
            this.btnEdit.TabIndex = 2;
            this.btnEdit.Text = "Edit Current";
            this.HeaderToolTip.SetToolTip(this.btnEdit, "Edit an existing prescription (if it is not locked)");
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.Enabled = false;
            this.btnPrint.Location = new System.Drawing.Point(488, 7);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(50, 24);
            this.btnPrint.TabIndex = 1;
            this.btnPrint.Text = "Print";
            this.HeaderToolTip.SetToolTip(this.btnPrint, "Print current prescription");
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(134, 6);
            // 
            // cmsMainGrid
            // 
            this.cmsMainGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewRX,
            this.mnuEdit,
            this.mnuDelete,
            this.toolStripSeparator1,
            this.mnuPrint});
            this.cmsMainGrid.Name = "contextMenuStrip1";
            this.cmsMainGrid.Size = new System.Drawing.Size(138, 98);
            // 
            // mnuNewRX
            // 
            this.mnuNewRX.Name = "mnuNewRX";
            this.mnuNewRX.Size = new System.Drawing.Size(137, 22);
            this.mnuNewRX.Text = "New RX";
            // 
            // mnuEdit
            // 
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(137, 22);
            this.mnuEdit.Text = "Edit Current";
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(137, 22);
            this.mnuDelete.Text = "Delete";
            // 
            // picLogo
            // 
            this.picLogo.Image = ((System.Drawing.Image)(resources.GetObject("picLogo.Image")));
            this.picLogo.Location = new System.Drawing.Point(2, 2);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(32, 32);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLogo.TabIndex = 53;
            this.picLogo.TabStop = false;
            this.picLogo.MouseHover += new System.EventHandler(this.ID_MouseHover);
            // 
            // IconToolTip
            // 
            this.IconToolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // pnl
            // 
            this.pnl.BackColor = System.Drawing.SystemColors.Control;
            this.pnl.Controls.Add(this.btnNewRx);
            this.pnl.Controls.Add(this.btnDelete);
            this.pnl.Controls.Add(this.picLogo);
            this.pnl.Controls.Add(this.btnEdit);
            this.pnl.Controls.Add(this.btnPrint);
            this.pnl.Controls.Add(this.lblEyeExam);
            this.pnl.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl.Location = new System.Drawing.Point(0, 0);
            this.pnl.Name = "pnl";
            this.pnl.Size = new System.Drawing.Size(542, 38);
            this.pnl.TabIndex = 114;
            // 
            // lblEyeExam
            // 
            this.lblEyeExam.AutoSize = true;
            this.lblEyeExam.BackColor = System.Drawing.SystemColors.Control;
            this.lblEyeExam.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEyeExam.Location = new System.Drawing.Point(38, 5);
            this.lblEyeExam.Name = "lblEyeExam";
            this.lblEyeExam.Size = new System.Drawing.Size(160, 16);
            this.lblEyeExam.TabIndex = 42;
            this.lblEyeExam.Text = "Eyeglass Prescription";
            this.lblEyeExam.Click += new System.EventHandler(this.lblEyeExam_Click);
            // 
            // EyeExam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.txtInstructions);
            this.Controls.Add(this.pnlEyes);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.txtPDDist);
            this.Controls.Add(this.txtPDLeft);
            this.Controls.Add(this.txtPDNear);
            this.Controls.Add(this.txtPDRght);
            this.Controls.Add(this.lblPupilDistance);
            this.Controls.Add(this.lblInstructions);
            this.Controls.Add(this.lblPDNear);
            this.Controls.Add(this.lblPDDist);
            this.Controls.Add(this.lblPDLeft);
            this.Controls.Add(this.lblPDRght);
            this.Controls.Add(this.pnl);
            this.Controls.Add(this.pnlScroll);
            this.Name = "EyeExam";
            this.Size = new System.Drawing.Size(542, 345);
            this.Load += new System.EventHandler(this.EyeExam_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EyeExam_HelpRequested);
            this.pnlEyes.ResumeLayout(false);
            this.pnlEyes.PerformLayout();
            this.cmsMainGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.pnl.ResumeLayout(false);
            this.pnl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }//class

}//namespace
