/*
 * Lists and prints the encounter forms or records for one or more visits, showing each report line
 * as a text item in a list view. The constructor takes a browser type and a non-empty array of
 * visit IENs, and InitForm sets up the controls for that type and adds the list's single column.
 * Display calls GetEncounterData or GetMHSSRECORDData, which send one RPC per IEN through
 * MDAOFunctions, then writes each returned collection as a block, with FORM banners when there is
 * more than one. Print stays disabled until a display succeeds, and changing the report option
 * clears the list and disables Print again. Print fetches its data again itself and does not reuse
 * DataToDisplay.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using FENLEVEL.VC.Common;

namespace GalvoZa.BEH.MDAO.FORMS
{
	/// <summary>
	/// The form has no control box, a fixed dialog border and a centered start position, so
	/// btnClose is the way to dismiss it.
	/// </summary>
	public class frmVisitBrowser : System.Windows.Forms.Form
	{
		/// <summary>
		/// Prefixes every error message this form shows, and is also assigned as the form's Name in
		/// InitializeComponent.
		/// </summary>
		const string ModuleName = "frmVisitBrowser";

		/// <summary>
		/// Holds the three report radio buttons and the two copy counters; InitForm hides the whole
		/// group for the record view.
		/// </summary>
		private System.Windows.Forms.GroupBox grpEncounter;
		private System.Windows.Forms.RadioButton optENCFullEncounterForm;
		private System.Windows.Forms.RadioButton optENCSuppress;
		private System.Windows.Forms.RadioButton optENCBoth;
		/// <summary>
		/// Copies printed per full form; InitForm sets its range to 0 to 99 and starts it at 1.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudENCFullCopies;
		/// <summary>
		/// Copies printed per suppressed form, with the same 0 to 99 range and starting value of 1
		/// as the full counter.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudENCSuppressedCopies;
		/// <summary>
		/// Each item is one line of report text added by DisplayData, shown in a single wide
		/// column.
		/// </summary>
		private System.Windows.Forms.ListView lvVisitBrowser;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button btnPrint;
		private System.Windows.Forms.Button btnDisplay;
		private System.Windows.Forms.Label lblSuppressedCopies;
		private System.Windows.Forms.Label lblFullCopies;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// IENs supplied by the caller; one RPC is sent per entry, and their order sets the order
		/// of the forms on screen and on paper.
		/// </summary>
		private string[] VisitIENs;
		/// <summary>
		/// Chooses the title, the visible controls and which RPC the Display and Print buttons use.
		/// </summary>
		private CommonFormFunctions.VisitBrowserTypes VisitType;
		/// <summary>
		/// Written only by SetDataLoaded, together with the Print button's Enabled state.
		/// </summary>
		private bool DisplayDataLoaded;
		/// <summary>
		/// Result of the last display fetch: one StringCollection per form, each holding that
		/// form's lines in order.
		/// </summary>
		private StringCollection[] DataToDisplay;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			GC.Collect();
		}


		/// <summary>
		/// Designer layout; the three radio buttons and the three buttons are wired to their
		/// handlers here, so setting a radio button's Checked in code later runs its handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpEncounter = new System.Windows.Forms.GroupBox();
			this.nudENCSuppressedCopies = new System.Windows.Forms.NumericUpDown();
			this.lblSuppressedCopies = new System.Windows.Forms.Label();
			this.nudENCFullCopies = new System.Windows.Forms.NumericUpDown();
			this.lblFullCopies = new System.Windows.Forms.Label();
			this.optENCBoth = new System.Windows.Forms.RadioButton();
			this.optENCSuppress = new System.Windows.Forms.RadioButton();
			this.optENCFullEncounterForm = new System.Windows.Forms.RadioButton();
			this.lvVisitBrowser = new System.Windows.Forms.ListView();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnPrint = new System.Windows.Forms.Button();
			this.btnDisplay = new System.Windows.Forms.Button();
			this.grpEncounter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudENCSuppressedCopies)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudENCFullCopies)).BeginInit();
			this.SuspendLayout();
			// 
			// grpEncounter
			// 
			this.grpEncounter.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.nudENCSuppressedCopies,
																					   this.lblSuppressedCopies,
																					   this.nudENCFullCopies,
																					   this.lblFullCopies,
																					   this.optENCBoth,
																					   this.optENCSuppress,
																					   this.optENCFullEncounterForm});
			this.grpEncounter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.grpEncounter.ForeColor = System.Drawing.Color.Firebrick;
			this.grpEncounter.Location = new System.Drawing.Point(8, 8);
			this.grpEncounter.Name = "grpEncounter";
			this.grpEncounter.Size = new System.Drawing.Size(672, 104);
			this.grpEncounter.TabIndex = 0;
			this.grpEncounter.TabStop = false;
			this.grpEncounter.Text = "Encounter Form";
			// 
			// nudENCSuppressedCopies
			// 
			this.nudENCSuppressedCopies.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.nudENCSuppressedCopies.Location = new System.Drawing.Point(608, 48);
			this.nudENCSuppressedCopies.Name = "nudENCSuppressedCopies";
			this.nudENCSuppressedCopies.Size = new System.Drawing.Size(56, 22);
			this.nudENCSuppressedCopies.TabIndex = 3;
			// 
			// lblSuppressedCopies
			// 
			this.lblSuppressedCopies.Location = new System.Drawing.Point(424, 48);
			this.lblSuppressedCopies.Name = "lblSuppressedCopies";
			this.lblSuppressedCopies.Size = new System.Drawing.Size(184, 23);
			this.lblSuppressedCopies.TabIndex = 5;
			this.lblSuppressedCopies.Text = "Suppressed Copies to Print:";
			// 
			// nudENCFullCopies
			// 
			this.nudENCFullCopies.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.nudENCFullCopies.Location = new System.Drawing.Point(608, 24);
			this.nudENCFullCopies.Name = "nudENCFullCopies";
			this.nudENCFullCopies.Size = new System.Drawing.Size(56, 22);
			this.nudENCFullCopies.TabIndex = 1;
			// 
			// lblFullCopies
			// 
			this.lblFullCopies.Location = new System.Drawing.Point(472, 24);
			this.lblFullCopies.Name = "lblFullCopies";
			this.lblFullCopies.Size = new System.Drawing.Size(136, 23);
			this.lblFullCopies.TabIndex = 3;
			this.lblFullCopies.Text = "Full Copies to Print:";
			// 
			// optENCBoth
			// 
			this.optENCBoth.Location = new System.Drawing.Point(24, 72);
			this.optENCBoth.Name = "optENCBoth";
			this.optENCBoth.Size = new System.Drawing.Size(304, 24);
			this.optENCBoth.TabIndex = 4;
			this.optENCBoth.Text = "Both Full and Suppressed";
			this.optENCBoth.CheckedChanged += new System.EventHandler(this.optENCBoth_CheckedChanged);
			// 
			// optENCSuppress
			// 
			this.optENCSuppress.Location = new System.Drawing.Point(24, 48);
			this.optENCSuppress.Name = "optENCSuppress";
			this.optENCSuppress.Size = new System.Drawing.Size(384, 24);
			this.optENCSuppress.TabIndex = 2;
			this.optENCSuppress.Text = "Suppress S/O/A/P and Chief Complaint for Confidentiality";
			this.optENCSuppress.CheckedChanged += new System.EventHandler(this.optENCSuppress_CheckedChanged);
			// 
			// optENCFullEncounterForm
			// 
			this.optENCFullEncounterForm.Location = new System.Drawing.Point(24, 24);
			this.optENCFullEncounterForm.Name = "optENCFullEncounterForm";
			this.optENCFullEncounterForm.Size = new System.Drawing.Size(168, 24);
			this.optENCFullEncounterForm.TabIndex = 0;
			this.optENCFullEncounterForm.Text = "Full Encounter Form";
			this.optENCFullEncounterForm.CheckedChanged += new System.EventHandler(this.optENCFullEncounterForm_CheckedChanged);
			// 
			// lvVisitBrowser
			// 
			this.lvVisitBrowser.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lvVisitBrowser.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.lvVisitBrowser.Location = new System.Drawing.Point(8, 120);
			this.lvVisitBrowser.Name = "lvVisitBrowser";
			this.lvVisitBrowser.Size = new System.Drawing.Size(672, 456);
			this.lvVisitBrowser.TabIndex = 1;
			this.lvVisitBrowser.UseCompatibleStateImageBehavior = false;
			this.lvVisitBrowser.View = System.Windows.Forms.View.Details;
			// 
			// btnClose
			// 
			this.btnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnClose.Location = new System.Drawing.Point(568, 584);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(110, 32);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnPrint
			// 
			this.btnPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPrint.Location = new System.Drawing.Point(448, 584);
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size(110, 32);
			this.btnPrint.TabIndex = 2;
			this.btnPrint.Text = "&Print";
			this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
			// 
			// btnDisplay
			// 
			this.btnDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnDisplay.Location = new System.Drawing.Point(328, 584);
			this.btnDisplay.Name = "btnDisplay";
			this.btnDisplay.Size = new System.Drawing.Size(110, 32);
			this.btnDisplay.TabIndex = 1;
			this.btnDisplay.Text = "&Display";
			this.btnDisplay.Click += new System.EventHandler(this.btnDisplay_Click);
			// 
			// frmVisitBrowser
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(688, 622);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDisplay,
																		  this.btnPrint,
																		  this.btnClose,
																		  this.lvVisitBrowser,
																		  this.grpEncounter});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = ModuleName;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Visit Browser";
			this.grpEncounter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudENCSuppressedCopies)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudENCFullCopies)).EndInit();
			this.ResumeLayout(false);

		}

		/// <summary>
		/// RPC gateway used by both data fetchers; InitForm assigns a new instance before any fetch
		/// can run.
		/// </summary>
		MDAOFunctions MDAOLib = new MDAOFunctions();

		/// <summary>
		/// strVisitIENs must hold at least one entry. On a null or empty array, or any other
		/// failure, the error is shown and Close is called from inside the constructor.
		/// </summary>
		public frmVisitBrowser(CommonFormFunctions.VisitBrowserTypes VBType, string[] strVisitIENs)
		{
			// Runs before the try so the controls exist even when validation fails and the form is
			// closed.
			InitializeComponent();
			try
			{
				// GetUpperBound(0) is -1 for a zero-length array, so this test rejects both null
				// and empty input.
				if(strVisitIENs == null || strVisitIENs.GetUpperBound(0) < 0)
				{
					throw new Exception("Visit IENs cannot be null or blank");
				}

				VisitType = VBType;
				VisitIENs = strVisitIENs;
				// Starts with Print disabled; only a DisplayData run that finishes without error
				// enables it.
				SetDataLoaded(false);

				//Call Form Initialization Logic
				InitForm();
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": frmVisitBrowser: " + exc.Message);
				this.Close();
			}
		}

		/// <summary>
		/// The three encounter types get the same setup apart from the title. The record type hides
		/// the whole encounter group because it has no report choice or copy counts. Any other
		/// value throws, and the form is closed.
		/// </summary>
		private void InitForm()
		{
			//Inits the form UI and logic
			try
			{
				MDAOLib = new MDAOFunctions();

				switch(VisitType)
				{
					case CommonFormFunctions.VisitBrowserTypes.IBHGroupVisit:
						this.Text = "Group Entry";
						this.grpEncounter.Enabled = true;
						this.grpEncounter.Visible = true;
						this.lvVisitBrowser.Enabled = true;
						this.btnClose.Visible = true;
						this.btnPrint.Visible = true;
						this.btnClose.Enabled = true;
						this.btnPrint.Enabled = true;
						this.btnDisplay.Visible = true;
						this.btnDisplay.Enabled = true;
						// Checking this button fires optENCFullEncounterForm_CheckedChanged, which
						// hides the suppressed-copy controls, enables Display and disables Print.
						this.optENCFullEncounterForm.Checked = true;
						// A value of 1 lies inside the default NumericUpDown range, so setting it
						// before Minimum and Maximum does not throw.
						this.nudENCFullCopies.Value = 1;
						this.nudENCSuppressedCopies.Value = 1;
						this.nudENCSuppressedCopies.Minimum = 0;
						this.nudENCSuppressedCopies.Maximum = 99;
						this.nudENCFullCopies.Minimum = 0;
						this.nudENCFullCopies.Maximum = 99;
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHAdminEntry:
						this.Text = "Admin Entry";
						this.grpEncounter.Enabled = true;
						this.grpEncounter.Visible = true;
						this.lvVisitBrowser.Enabled = true;
						this.btnClose.Visible = true;
						this.btnPrint.Visible = true;
						this.btnClose.Enabled = true;
						this.btnPrint.Enabled = true;
						this.btnDisplay.Visible = true;
						this.btnDisplay.Enabled = true;
						this.optENCFullEncounterForm.Checked = true;
						this.nudENCFullCopies.Value = 1;
						this.nudENCSuppressedCopies.Value = 1;
						this.nudENCSuppressedCopies.Minimum = 0;
						this.nudENCSuppressedCopies.Maximum = 99;
						this.nudENCFullCopies.Minimum = 0;
						this.nudENCFullCopies.Maximum = 99;
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHVisitEncounter:
						this.Text = "Patient Encounter";
						this.grpEncounter.Enabled = true;
						this.grpEncounter.Visible = true;
						this.lvVisitBrowser.Enabled = true;
						this.btnClose.Visible = true;
						this.btnPrint.Visible = true;
						this.btnClose.Enabled = true;
						this.btnPrint.Enabled = true;
						this.btnDisplay.Visible = true;
						this.btnDisplay.Enabled = true;
						this.optENCFullEncounterForm.Checked = true;
						this.nudENCFullCopies.Value = 1;
						this.nudENCSuppressedCopies.Value = 1;
						this.nudENCSuppressedCopies.Minimum = 0;
						this.nudENCSuppressedCopies.Maximum = 99;
						this.nudENCFullCopies.Minimum = 0;
						this.nudENCFullCopies.Maximum = 99;
						break;

					// No radio button is checked for this type, so the option handlers never run;
					// printing later forces one full copy instead.
					case CommonFormFunctions.VisitBrowserTypes.IBHVisitRecord:
						this.Text = "Record Display";
						this.grpEncounter.Enabled = false;
						this.grpEncounter.Visible = false;
						this.lvVisitBrowser.Enabled = true;
						this.optENCBoth.Visible = false;
						this.optENCBoth.Enabled = false;
						this.optENCFullEncounterForm.Visible = false;
						this.optENCFullEncounterForm.Enabled = false;
						this.optENCSuppress.Visible = false;
						this.optENCSuppress.Enabled = false;
						this.nudENCFullCopies.Visible = false;
						this.nudENCFullCopies.Enabled = false;
						this.nudENCSuppressedCopies.Enabled = false;
						this.nudENCSuppressedCopies.Visible = false;
						this.btnClose.Visible = true;
						this.btnPrint.Visible = true;
						this.btnClose.Enabled = true;
						this.btnPrint.Enabled = true;
						this.btnDisplay.Visible = true;
						this.btnDisplay.Enabled = true;
						break;

					default:
						throw new Exception("Invalid Visit Type");
				}

				// The column is added once the type is known; a failure in FormatLV is reported
				// there and does not close the form.
				FormatLV();
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": InitForm: " + exc.Message);
				this.Close();
			}
		}

		/// <summary>
		/// Every valid type gets one untitled, left-aligned column 5000 pixels wide in Details
		/// view, so long report lines fit on one row; an unknown type only shows an error.
		/// </summary>
		private void FormatLV()
		{
			try
			{
				switch(VisitType)
				{
					case CommonFormFunctions.VisitBrowserTypes.IBHGroupVisit:
						lvVisitBrowser.Columns.Add("", 5000, HorizontalAlignment.Left);
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHAdminEntry:
						lvVisitBrowser.Columns.Add("", 5000, HorizontalAlignment.Left);
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHVisitEncounter:
						lvVisitBrowser.Columns.Add("", 5000, HorizontalAlignment.Left);
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHVisitRecord:
						lvVisitBrowser.Columns.Add("", 5000, HorizontalAlignment.Left);
						break;

					default:
						throw new Exception("Invalid visit type");
				}					
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": FormatLV: " + exc.Message);
			}
		}

		/// <summary>
		/// All four branches render the same way: fetch the collections, clear the list, then add
		/// each collection's lines in order. Only the record type uses GetMHSSRECORDData and
		/// ignores the radio buttons. A fetcher error is shown twice, once inside the fetcher and
		/// again here as "No data to display", because the fetcher returns null.
		/// </summary>
		private void DisplayData()
		{
			string ReportType = null;
			string Separator = null;
			// strTemp pads both sides of each FORM banner.
			string strTemp = Utility.StrDup(28, "=");
			string strLine = null;
			// Counts the collections shown, so banner numbers start at 1.
			int FormCt = 0;

			try
			{
				//Clear pre-existing data if any, so you don't display the same data twice
				SetDataLoaded(false);

				switch(VisitType)
				{
					case CommonFormFunctions.VisitBrowserTypes.IBHGroupVisit:
						// Maps the checked radio button to the RPC code F, S or B; if none is
						// checked, ReportType stays null and GetEncounterData rejects it.
						if(this.optENCSuppress.Checked)
						{
							ReportType = "S";
						}
						if(this.optENCFullEncounterForm.Checked)
						{
							ReportType = "F";
						}
						if(this.optENCBoth.Checked)
						{
							ReportType = "B";
						}
						// For B the array holds every full form followed by every suppressed form,
						// so with two IENs FORM 1 and FORM 2 are full and FORM 3 and FORM 4 are
						// suppressed.
						DataToDisplay = GetEncounterData(ReportType);

						if(DataToDisplay == null || DataToDisplay.GetUpperBound(0) < 0)
						{
							throw new Exception("No data to display");
						}

						lvVisitBrowser.Items.Clear();

						for(int EncCt = 0; EncCt <= DataToDisplay.GetUpperBound(0); EncCt++)
						{
							FormCt++;
							// Banners appear only when there are at least two collections (upper
							// bound above 0); a single form is listed without one. For FORM 1 the
							// banner is strTemp, then " FORM 1" (seven characters), then strTemp
							// again, and strLine is built to that same length, above and below it.
							if(DataToDisplay.GetUpperBound(0) > 0)
							{
								Separator = strTemp + " FORM " + FormCt.ToString() + strTemp;
								strLine = Utility.StrDup(Separator.Length, "=");
								lvVisitBrowser.Items.Add(strLine);
								lvVisitBrowser.Items.Add(Separator);
								lvVisitBrowser.Items.Add(strLine);
							}

							for(int ReportCt = 0; ReportCt <= DataToDisplay[EncCt].Count - 1; ReportCt++)
							{
								lvVisitBrowser.Items.Add(DataToDisplay[EncCt][ReportCt]);
							}
						}
						//Disable the display button since you've displayed the data
						this.btnDisplay.Enabled = false;
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHAdminEntry:
						if(this.optENCSuppress.Checked)
						{
							ReportType = "S";
						}
						if(this.optENCFullEncounterForm.Checked)
						{
							ReportType = "F";
						}
						if(this.optENCBoth.Checked)
						{
							ReportType = "B";
						}
						DataToDisplay = GetEncounterData(ReportType);

						if(DataToDisplay == null || DataToDisplay.GetUpperBound(0) < 0)
						{
							throw new Exception("No data to display");
						}

						lvVisitBrowser.Items.Clear();

						for(int EncCt = 0; EncCt <= DataToDisplay.GetUpperBound(0); EncCt++)
						{
							FormCt++;
							if(DataToDisplay.GetUpperBound(0) > 0)
							{
								Separator = strTemp + " FORM " + FormCt.ToString() + strTemp;
								strLine = Utility.StrDup(Separator.Length, "=");
								lvVisitBrowser.Items.Add(strLine);
								lvVisitBrowser.Items.Add(Separator);
								lvVisitBrowser.Items.Add(strLine);
							}

							for(int ReportCt = 0; ReportCt <= DataToDisplay[EncCt].Count - 1; ReportCt++)
							{
								lvVisitBrowser.Items.Add(DataToDisplay[EncCt][ReportCt]);
							}
						}
						//Disable the display button since you've displayed the data
						this.btnDisplay.Enabled = false;
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHVisitEncounter:
						if(this.optENCSuppress.Checked)
						{
							ReportType = "S";
						}
						if(this.optENCFullEncounterForm.Checked)
						{
							ReportType = "F";
						}
						if(this.optENCBoth.Checked)
						{
							ReportType = "B";
						}
						DataToDisplay = GetEncounterData(ReportType);

						if(DataToDisplay == null || DataToDisplay.GetUpperBound(0) < 0)
						{
							throw new Exception("No data to display");
						}

						lvVisitBrowser.Items.Clear();

						for(int EncCt = 0; EncCt <= DataToDisplay.GetUpperBound(0); EncCt++)
						{
							FormCt++;
							if(DataToDisplay.GetUpperBound(0) > 0)
							{
								Separator = strTemp + " FORM " + FormCt.ToString() + strTemp;
								strLine = Utility.StrDup(Separator.Length, "=");
								lvVisitBrowser.Items.Add(strLine);
								lvVisitBrowser.Items.Add(Separator);
								lvVisitBrowser.Items.Add(strLine);
							}

							for(int ReportCt = 0; ReportCt <= DataToDisplay[EncCt].Count - 1; ReportCt++)
							{
								lvVisitBrowser.Items.Add(DataToDisplay[EncCt][ReportCt]);
							}
						}
						//Disable the display button since you've displayed the data
						this.btnDisplay.Enabled = false;
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHVisitRecord:
						// The record view ignores the radio buttons and fetches one record per
						// IEN.
						DataToDisplay = GetMHSSRECORDData();

						if(DataToDisplay == null || DataToDisplay.GetUpperBound(0) < 0)
						{
							throw new Exception("No data to display");
						}

						lvVisitBrowser.Items.Clear();

						for(int EncCt = 0; EncCt <= DataToDisplay.GetUpperBound(0); EncCt++)
						{
							FormCt++;
							if(DataToDisplay.GetUpperBound(0) > 0)
							{
								Separator = strTemp + " FORM " + FormCt.ToString() + strTemp;
								strLine = Utility.StrDup(Separator.Length, "=");
								lvVisitBrowser.Items.Add(strLine);
								lvVisitBrowser.Items.Add(Separator);
								lvVisitBrowser.Items.Add(strLine);
							}

							for(int ReportCt = 0; ReportCt <= DataToDisplay[EncCt].Count - 1; ReportCt++)
							{
								lvVisitBrowser.Items.Add(DataToDisplay[EncCt][ReportCt]);
							}
						}
						//Disable the display button since you've displayed the data
						this.btnDisplay.Enabled = false;
						break;

					default:
						throw new Exception("Invalid visit type");
				}

				// Reached only if every step above succeeded, and this enables Print; any
				// exception leaves Print disabled from the call at the top.
				SetDataLoaded(true);
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": DisplayData: " + exc.Message);
			}
		}

		/// <summary>
		/// Sets the loaded flag and the Print button's Enabled state together.
		/// </summary>
		private void SetDataLoaded(bool DataIsLoaded)
		{
			try
			{
				if(DataIsLoaded)
				{
					DisplayDataLoaded = true;
					this.btnPrint.Enabled = true;
				}
				else
				{
					DisplayDataLoaded = false;
					this.btnPrint.Enabled = false;
				}
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": SetDataLoaded: " + exc.Message);
			}
		}

		/// <summary>
		/// Returns one StringCollection per request, each taken from the first element of an RPC
		/// result. Any validation or RPC failure shows an error and returns null, so callers must
		/// test for null. Each parameter is the IEN, a caret and the report code; for example, IEN
		/// 123 with F gives 123^F.
		/// </summary>
		private StringCollection[] GetEncounterData(string ReportType)
		{
			StringCollection[] tempEncounter = null;
			string strRPC= "AMHBH ENCOUNTER FORM";
			string strBroker = null;
			StringCollection[] RPCResult = null;
			int EncounterCount = -1;
			int DataPosition = -1;
			string delimiter = "\r\n";

			try
			{
				if(ReportType == null || ReportType.Trim() == "")
				{
					throw new Exception("Report type cannot be null or blank, unable to retrieve group data");
				}
				// This check is case-sensitive, so a lowercase f is rejected here even though the
				// switch below uppercases the code.
				if(ReportType != "F" & ReportType != "S" & ReportType != "B")
				{
					throw new Exception("Report Type '" + ReportType + "' is invalid.  The value must be 'F', 'S', or 'B'.");
				}
				if(VisitIENs == null || VisitIENs.GetUpperBound(0) < 0)
				{
					throw new Exception("Visit IENs are required to retrieve the group data.");
				}
				// Number of IENs; B mode needs twice this many slots.
				EncounterCount = VisitIENs.GetUpperBound(0) + 1;

				switch(ReportType.ToUpper())
				{
					case "F":
						tempEncounter = new StringCollection[EncounterCount];

						//Get the data
						for(int EncCt = 0; EncCt <= VisitIENs.GetUpperBound(0); EncCt++)
						{
							strBroker = VisitIENs[EncCt] + "^" + ReportType;
							RPCResult = null;
							// Passes "~" and CRLF to RPCGlobal and casts the result; only index 0
							// is kept for this IEN.
							RPCResult = (StringCollection[]) MDAOLib.RPCGlobal(strRPC, strBroker, "~", delimiter);
							// A null result or a null first element aborts the whole fetch, and
							// forms already read are discarded.
							if(RPCResult == null || RPCResult[0] == null || RPCResult[0].Count < 0)
							{
								throw new Exception("No data returned from RPC " + strRPC + " (" + strBroker + ")");
							}
							else
							{
								tempEncounter[EncCt] = RPCResult[0];
							}
						}
						break;

					case "S":
						tempEncounter = new StringCollection[EncounterCount];

						//Get the data
						for(int EncCt = 0; EncCt <= VisitIENs.GetUpperBound(0); EncCt++)
						{
							strBroker = VisitIENs[EncCt] + "^" + ReportType;
							RPCResult = null;
							RPCResult = (StringCollection[]) MDAOLib.RPCGlobal(strRPC, strBroker, "~", delimiter);
							if(RPCResult == null || RPCResult[0] == null || RPCResult[0].Count < 0)
							{
								throw new Exception("No data returned from RPC " + strRPC + " (" + strBroker + ")");
							}
							else
							{
								tempEncounter[EncCt] = RPCResult[0];
							}
						}
						break;

					case "B":
						// Slots 0 to N-1 hold the full forms in IEN order and slots N to 2N-1 hold
						// the suppressed ones. DataPosition starts at -1 and is incremented before
						// each write, so the first write lands at 0 and the count carries on
						// across both loops.
						tempEncounter = new StringCollection[EncounterCount * 2];

						//Get the full version first
						for(int EncCt = 0; EncCt <= VisitIENs.GetUpperBound(0); EncCt++)
						{
							DataPosition++;
							strBroker = VisitIENs[EncCt] + "^F";
							RPCResult = null;
							RPCResult = (StringCollection[]) MDAOLib.RPCGlobal(strRPC, strBroker, "~", delimiter);
							if(RPCResult == null || RPCResult[0] == null || RPCResult[0].Count < 0)
							{
								throw new Exception("No data returned from RPC " + strRPC + " (" + strBroker + ")");
							}
							else
							{
								tempEncounter[DataPosition] = RPCResult[0];
							}
						}

						//Get the suppressed version second
						for(int EncCt = 0; EncCt <= VisitIENs.GetUpperBound(0); EncCt++)
						{
							DataPosition++;
							strBroker = VisitIENs[EncCt] + "^S";
							RPCResult = null;
							RPCResult = (StringCollection[]) MDAOLib.RPCGlobal(strRPC, strBroker, "~", delimiter);
							if(RPCResult == null || RPCResult[0] == null || RPCResult[0].Count < 0)
							{
								throw new Exception("No data returned from RPC " + strRPC + " (" + strBroker + ")");
							}
							else
							{
								tempEncounter[DataPosition] = RPCResult[0];
							}
						}
						break;

					default:
						throw new Exception("Report type '" + ReportType + "' is invalid");
				}

				return(tempEncounter);
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": GetEncounterData: " + exc.Message);
				return(null);
			}
		}

		/// <summary>
		/// Fetches the record display for each IEN, sending the bare IEN as the parameter. The
		/// first returned collection is stored at that IEN's own index, so the output order matches
		/// VisitIENs.
		/// </summary>
		private StringCollection[] GetMHSSRECORDData()
		{
			StringCollection[] tempEncounter = null;
			string strRPC= "AMHBH RECORD DISPLAY";
			string strBroker = null;
			StringCollection[] RPCResult = null;
			int EncounterCount = -1;
			string delimiter = "\r\n";

			try
			{
				if(this.VisitIENs == null || this.VisitIENs.GetUpperBound(0) < 0)
				{
					throw new Exception("The form's VisitIENs are invalid");
				}

				EncounterCount = this.VisitIENs.GetUpperBound(0) + 1;
				tempEncounter = new StringCollection[EncounterCount];
				// Overwritten by the first RPC result in the loop.
				RPCResult = new StringCollection[1];
				//Request each Visit/MHSS Form individually because the data does not come back in the order passed
				for(int EncCt = 0; EncCt <= EncounterCount - 1; EncCt++)
				{
					RPCResult = (StringCollection[]) MDAOLib.RPCGlobal(strRPC, this.VisitIENs[EncCt], "~", delimiter);
					// Only a null or empty result array aborts; the first element is stored as
					// returned.
					if(RPCResult == null || RPCResult.GetUpperBound(0) < 0)
					{
						throw new Exception("No data returned from RPC " + strRPC + " (" + strBroker + ")");
					}
					else
					{
						tempEncounter[EncCt] = RPCResult[0];
					}
				}
				return(tempEncounter);
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": GetMHSSRecordData: " + exc.Message);
				return(null);
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": btnClose_Click: " + exc.Message);
			}
		}

		/// <summary>
		/// DisplayData catches and reports its own errors, so this catch only sees failures outside
		/// it.
		/// </summary>
		private void btnDisplay_Click(object sender, System.EventArgs e)
		{
			try
			{
				DisplayData();
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": btnDisplay_Click: " + exc.Message);
			}
		}

		/// <summary>
		/// Checks the radio choice and copy counts, fetches the needed reports from the server
		/// again, joins each form's lines into one string, and sends each string to the print
		/// manager once per copy. The COM print manager is released in finally, whether printing
		/// succeeds, returns early or fails.
		/// </summary>
		private void btnPrint_Click(object sender, System.EventArgs e)
		{
			string[] EncounterData = null;
			string[] SuppressedData = null;
			string delimiter = "\r\n";
			vcPrint.vcPrintXClass VCPrintMNGR = new vcPrint.vcPrintXClass();
			StringCollection[] RPCData = null;
			StringCollection[] RPCData2 = null;
			// Last argument to Print2: 3 for the first Print2 call of a run and 0 for every call
			// after it.
			int ContCtrl = 0;

			try
			{
				//Make sure the user chose something to print and set the number of copies (don't print if the user didn't really specify anything):
				if(this.VisitType != CommonFormFunctions.VisitBrowserTypes.IBHVisitRecord)
				{
					// The non-short-circuit & evaluates all three tests; for these bool values the
					// result is the same as with &&.
					if(!this.optENCFullEncounterForm.Checked & !this.optENCBoth.Checked & !this.optENCSuppress.Checked)
					{
						MessageBox.Show(
							"No reports have been selected for print.  Select the desired reports, set the number of copies, then click the PRINT button again.", 
							"No reports selected",
							MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation);
						return;
					}

					if(this.optENCFullEncounterForm.Checked & this.nudENCFullCopies.Value < 1)
					{
						MessageBox.Show(
							"You selected the full report to print, but did not set the number of copies. Set the number of copies, then click the PRINT button again.", 
							"Number of copies not set",
							MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation);
						return;
					}
					if(this.optENCSuppress.Checked & this.nudENCSuppressedCopies.Value < 1)
					{
						MessageBox.Show(
							"You selected the suppressed report to print, but did not set the number of copies. Set the number of copies, then click the PRINT button again.", 
							"Number of copies not set",
							MessageBoxButtons.OK,
							MessageBoxIcon.Exclamation);
						return;
					}

					// For Both, printing goes ahead if at least one count is 1 or more; a zero
					// count just skips that kind.
					if(this.optENCBoth.Checked & (this.nudENCSuppressedCopies.Value < 1 & this.nudENCFullCopies.Value < 1 ))
					{
						MessageBox.Show(
							"You selected both (full and suppressed) reports to print, but did not set either number of copies. Set at least one number of copies, then click the PRINT button again.", 
							"Number of copies not set",
							MessageBoxButtons.OK, 
							MessageBoxIcon.Exclamation);
						return;
					}
				}
				//End of user report selection check (don't print if the user did not specify a report):

				//Call the routines to return the encounter data:
				switch(VisitType)
				{
					case CommonFormFunctions.VisitBrowserTypes.IBHGroupVisit:
						// Suppressed data is fetched before full data; a failed fetch shows a
						// message but does not stop the other kind from being fetched.
						if(this.optENCSuppress.Checked || this.optENCBoth.Checked)
						{
							RPCData2 = GetEncounterData("S");
							if(RPCData2 == null || RPCData2.GetUpperBound(0) < 0)
							{
								MessageBox.Show(this, 
									"No Suppressed Report data returned");
							}
						}
						if(this.optENCFullEncounterForm.Checked || this.optENCBoth.Checked)
						{
							RPCData = GetEncounterData("F");
							if(RPCData == null || RPCData.GetUpperBound(0) < 0)
							{
								MessageBox.Show(this, 
									"No Full Report data returned");
							}
						}
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHAdminEntry:
						if(this.optENCSuppress.Checked || this.optENCBoth.Checked)
						{
							RPCData2 = GetEncounterData("S");
							if(RPCData2 == null || RPCData2.GetUpperBound(0) < 0)
							{
								MessageBox.Show(this, 
									"No Suppressed Report data returned");
							}
						}
						if(this.optENCFullEncounterForm.Checked || this.optENCBoth.Checked)
						{
							RPCData = GetEncounterData("F");
							if(RPCData == null || RPCData.GetUpperBound(0) < 0)
							{
								MessageBox.Show(this, 
									"No Full Report data returned");
							}
						}
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHVisitEncounter:
						if(this.optENCSuppress.Checked || this.optENCBoth.Checked)
						{
							RPCData2 = GetEncounterData("S");
							if(RPCData2 == null || RPCData2.GetUpperBound(0) < 0)
							{
								MessageBox.Show(this, 
									"No Suppressed Report data returned");
							}
						}
						if(this.optENCFullEncounterForm.Checked || this.optENCBoth.Checked)
						{
							RPCData = GetEncounterData("F");
							if(RPCData == null || RPCData.GetUpperBound(0) < 0)
							{
								MessageBox.Show(this, 
									"No Full Report data returned");
							}
						}
						break;

					case CommonFormFunctions.VisitBrowserTypes.IBHVisitRecord:
						// The record type has no visible copy counter, so the full count is forced
						// to 1 and each record prints once.
						this.nudENCFullCopies.Value = 1;
						RPCData = GetMHSSRECORDData();
						if(RPCData == null || RPCData.GetUpperBound(0) < 0)
						{
							throw new Exception("No report data was returned");
						}
						break;
					default:
						throw new Exception("Invalid visit type");
				}

				// Joins each form's lines into one string with CRLF after every line. The slot
				// starts as null, and concatenating null with a string yields the string, so the
				// lines A and B become A, CRLF, B, CRLF.
				if(RPCData != null && RPCData.GetUpperBound(0) >= 0)
				{
					EncounterData = new string[RPCData.GetUpperBound(0) + 1];
					for(int EncCt = 0; EncCt <= RPCData.GetUpperBound(0); EncCt++)
					{
						for(int cnt = 0; cnt <= RPCData[EncCt].Count - 1; cnt++)
						{
							EncounterData[EncCt] = EncounterData[EncCt] + RPCData[EncCt][cnt] + delimiter;
						}
					}
				}

				if(RPCData2 != null && RPCData2.GetUpperBound(0) >= 0)
				{
					SuppressedData = new string[RPCData2.GetUpperBound(0) + 1];
					for(int EncCt = 0; EncCt <= RPCData2.GetUpperBound(0); EncCt++)
					{
						for(int cnt = 0; cnt <= RPCData2[EncCt].Count - 1; cnt++)
						{
							SuppressedData[EncCt] = SuppressedData[EncCt] + RPCData2[EncCt][cnt] + delimiter;
						}
					}
				}

				// Reset comes before the first Print2 call of this click.
				VCPrintMNGR.Reset();
				ContCtrl = 3;

				//Print all the Full encounters
				if(this.optENCBoth.Checked || this.optENCFullEncounterForm.Checked || this.VisitType == CommonFormFunctions.VisitBrowserTypes.IBHVisitRecord)
				{
					// Each form prints its full copy count before the next form: two forms at two
					// copies print form 1, form 1, form 2, form 2.
					for(int EncCt = 0; EncCt <= EncounterData.GetUpperBound(0); EncCt++)
					{
						for(int cnt = 1; cnt <= System.Convert.ToInt32(this.nudENCFullCopies.Value); cnt++)
						{
							VCPrintMNGR.Print2(EncounterData[EncCt], null, null, null, null, ContCtrl);
							ContCtrl = 0;
						}
					}
				}

				// With Both checked, ContCtrl is not set back to 3, so the suppressed forms
				// continue at 0 if any full copy was printed. Otherwise the suppressed run starts
				// at 3.
				if(!this.optENCBoth.Checked)
				{
					ContCtrl = 3;
				}

				//Print all the Suppressed encounters
				if(this.optENCBoth.Checked || this.optENCSuppress.Checked)
				{
					for(int EncCt = 0; EncCt <= SuppressedData.GetUpperBound(0); EncCt++)
					{
						for(int cnt = 1; cnt <= System.Convert.ToInt32(this.nudENCSuppressedCopies.Value); cnt++)
						{
							VCPrintMNGR.Print2(SuppressedData[EncCt], null, null, null, null, ContCtrl);
							ContCtrl = 0;
						}
					}
				}
				return;
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": btnPrint_Click: " + exc.Message);
				return;
			}
			finally
			{
				// Release the print manager that we created:
				if (System.Runtime.InteropServices.Marshal.IsComObject(VCPrintMNGR)) System.Runtime.InteropServices.Marshal.ReleaseComObject(VCPrintMNGR);
				VCPrintMNGR = null;
			}
		}

		/// <summary>
		/// Runs on both check and uncheck but acts only when this button becomes checked. It clears
		/// the list, enables Display and disables Print, so a new display is needed before
		/// printing, and it shows only the full copy counter.
		/// </summary>
		private void optENCFullEncounterForm_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(this.optENCFullEncounterForm.Checked == true)
				{
					this.lvVisitBrowser.Items.Clear();
					this.btnDisplay.Enabled = true;
					this.btnPrint.Enabled = false;
					this.lblSuppressedCopies.Visible = false;
					this.nudENCSuppressedCopies.Enabled = false;
					this.nudENCSuppressedCopies.Visible = false;
					this.lblFullCopies.Visible = true;
					this.nudENCFullCopies.Enabled = true;
					this.nudENCFullCopies.Visible = true;
				}
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": optENCFullEncounterForm_CheckedChanged: " + exc.Message);
			}
		}

		/// <summary>
		/// Same reset as the full option, but only the suppressed copy counter and its label stay
		/// visible.
		/// </summary>
		private void optENCSuppress_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(this.optENCSuppress.Checked == true)
				{
					this.lvVisitBrowser.Items.Clear();
					this.btnDisplay.Enabled = true;
					this.btnPrint.Enabled = false;
					this.lblFullCopies.Visible = false;
					this.nudENCFullCopies.Visible = false;
					this.nudENCFullCopies.Enabled = false;
					this.lblSuppressedCopies.Visible = true;
					this.nudENCSuppressedCopies.Enabled = true;
					this.nudENCSuppressedCopies.Visible = true;
				}
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": optENCSuppress_CheckedChanged: " + exc.Message);
			}
		}

		/// <summary>
		/// Same reset as the other options, with both copy counters and both labels shown and
		/// enabled.
		/// </summary>
		private void optENCBoth_CheckedChanged(object sender, System.EventArgs e)
		{
			try
			{
				if(this.optENCBoth.Checked == true)
				{
					this.lvVisitBrowser.Items.Clear();
					this.btnDisplay.Enabled = true;
					this.btnPrint.Enabled = false;
					this.nudENCFullCopies.Enabled = true;
					this.nudENCFullCopies.Visible = true;
					this.nudENCSuppressedCopies.Enabled = true;
					this.nudENCSuppressedCopies.Visible = true;
					this.lblFullCopies.Visible = true;
					this.lblSuppressedCopies.Visible = true;
				}
			}
			catch(Exception exc)
			{
				Utility.ShowError(ModuleName + ": optENCBoth_CheckedChanged: " + exc.Message);
			}
		}

	}
}
