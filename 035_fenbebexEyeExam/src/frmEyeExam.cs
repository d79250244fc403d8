/*
 * Collects an eyeglass prescription for each eye, plus pupil distances, lens use and free-text
 * instructions, and saves it with the "BGOVEYE SET" remote call. Every entry control carries a Tag
 * that does two jobs: it picks the local rule in FormatValue and it names the field in the
 * "BGOVEYE1 VAL" server check, so changing a Tag changes both. On leaving a field,
 * Control_Validating trims the text, normalizes it through FormatValue, asks the server about any
 * non-empty value, and holds focus there if either check fails. When the form closes with any
 * result other than Cancel, frmEyeExam_FormClosing checks the patient and encounter and warns
 * about mismatched pupil distances. It then sends five caret-delimited lines and keeps the form
 * open if the reply reports an error.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.ActiveForms;


namespace fenbebexEyeExam
{
    public partial class frmEyeExam : Form
    {

        #region Members

        #region Properties
        /// <summary>
        /// Background of the control that has focus; Control_Enter and txtInstructions_Enter apply
        /// it and Control_Leave swaps it back.
        /// </summary>
        private Color HighLightColor = Color.PapayaWhip;
        /// <summary>
        /// Restored on leave, whatever background the control had before.
        /// </summary>
        private Color NormalColor = Color.White;

        /// <summary>
        /// Filled in by the caller; of these, only m_sIEN is read here, as the first piece of the
        /// saved header line.
        /// </summary>
        public string m_sIEN, m_sVisitDate, m_sFacility, m_sProviderIEN, m_sLocationIEN,
                        m_sDateEntered, m_sVisitIEN, m_sVisitCat;

        /// <summary>
        /// Write-only setters that put a caller's value straight into the prism combos. A
        /// ComboBox's Text can hold a value that is not in its list, so a loaded value does not
        /// need to match the generated 0.5 steps.
        /// </summary>
        public string RPrismH
        {
            set
            {
                cboRPrismH.Text = value;
            }
        }

        public string RPrismHD
        {
            set
            {
                cboRPrismHD.Text = value;
            }
        }

        public string RPrismV
        {
            set
            {
                cboRPrismV.Text = value;
            }
        }

        public string RPrismVD
        {
            set
            {
                cboRPrismVD.Text = value;
            }
        }

        public string LPrismH
        {
            set
            {
                cboLPrismH.Text = value;
            }
        }

        public string LPrismHD
        {
            set
            {
                cboLPrismHD.Text = value;
            }
        }

        public string LPrismV
        {
            set
            {
                cboLPrismV.Text = value;
            }
        }

        public string LPrismVD
        {
            set
            {
                cboLPrismVD.Text = value;
            }
        }

        public bool m_bIsLocked = false;

        #endregion

        #endregion

        #region  methods
        /// <summary>
        /// The designer sets the form's title to "New Eye Exam", and frmEyeExam_Load uses that
        /// title to decide whether to clear the fields.
        /// </summary>
        public frmEyeExam()
        {
            InitializeComponent();
        }

        //--------------------------------------------------------------------
        private void frmEyeExam_Load(object sender, EventArgs e)
        {
            // Only the four magnitude combos get generated items; the base-direction combos keep
            // the blank, BU, BD, BI and BO items set in the designer.
            LoadPrismCombo(cboLPrismV, 0.5, 0.5, 50.0);
            LoadPrismCombo(cboLPrismH, 0.5, 0.5, 50.0);
            LoadPrismCombo(cboRPrismH, 0.5, 0.5, 50.0);
            LoadPrismCombo(cboRPrismV, 0.5, 0.5, 50.0);
            // Fields are blanked and "Full Time Use" is checked only when the title starts with
            // "New". A caller that changes the title keeps the values it set through the
            // properties and public controls.
            if ((((Form)sender).Text).StartsWith("New")) Init();
        }

        //--------------------------------------------------------------------
        private void LoadPrismCombo(ComboBox cbo, double start, double inc, double end)
        {
            // Clearing first means a second load does not add the list twice.
            cbo.Items.Clear();
            // Builds the list by repeated addition. With start and step 0.5 and end 50.0 the sums
            // are exact in binary, so it yields 100 items, "0.5", "1.0" up to "50.0".
            for (double i = start; i <= end; i += inc)
                cbo.Items.Add(i.ToString("0.0"));
        }

        //--------------------------------------------------------------------
        private void Init()
        {
            // Resets both eyes, the lens use and the PD boxes to an empty prescription; the
            // right-eye and PD blocks below follow the same pattern.
            txtLSphere.Text = "";
            txtLCylinder.Text = "";
            txtLAxis.Text = "";
            cboLPrismH.Text = "";
            cboLPrismHD.Text = "";
            cboLPrismV.Text = "";
            cboLPrismVD.Text = "";
            txtLReading.Text = "";
            //----
            txtRSphere.Text = "";
            txtRCylinder.Text = "";
            txtRAxis.Text = "";
            cboRPrismH.Text = "";
            cboRPrismHD.Text = "";
            cboRPrismV.Text = "";
            cboRPrismVD.Text = "";
            txtRReading.Text = "";
            // Full Time Use is the default lens use for a new exam, so the saved fourth line
            // always has a label unless the user changes it.
            rbFullTimeUse.Checked = true;
            //----
            txtPDRght.Text = "";
            txtPDLeft.Text = "";
            txtPDNear.Text = "";
            txtPDDist.Text = "";
            txtInstructions.Text = "";
        }

        //--------------------------------------------------------------------
        private void txtInstructions_Enter(object sender, EventArgs e)
        {
            // Shows remaining room against MaxLength; with 220 allowed and 20 typed it reads
            // "chars left: 200 of 220".
            lblInstCount.Text = "chars left: " + (txtInstructions.MaxLength - txtInstructions.Text.Length).ToString() + " of " + txtInstructions.MaxLength.ToString();
            txtInstructions.BackColor = HighLightColor;
        }

        //--------
        private void txtInstructions_TextChanged(object sender, EventArgs e)
        {
            // Same count as on entry, refreshed on each edit; MaxLength stops typing past zero.
            lblInstCount.Text = "chars left: " + (txtInstructions.MaxLength - txtInstructions.Text.Length).ToString() + " of " + txtInstructions.MaxLength.ToString();
        }


        //--------------------------------------------------------------------
        private void frmEyeExam_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel closes at once with no checks and no save.
            if (((Form)sender).DialogResult == DialogResult.Cancel)
            {
                return;
            }

            // A zero patient handle stops the close without a message, so the dialog stays open.
            if (VCInit.VCPatient().Handle == 0)
            {
                e.Cancel = true;
                return;
            }
            // The encounter must prepare with both the patient and visit category options, or the
            // save is not attempted.
            if (!VCInit.VCEncounter().Prepare(CSS_Encounter.TxOptionFlags.PatientCategory | CSS_Encounter.TxOptionFlags.VisitCategory))
            {
                e.Cancel = true;
                return;
            }

            // final checks
            if ((txtPDLeft.Text == "" & txtPDRght.Text != "") || (txtPDLeft.Text != "" & txtPDRght.Text == ""))
            {
                // Only one of the right and left PD boxes filled; the user can confirm and go on
                // or go back.
                if (!Utility.Confirm("PD Right and PD Left are not both be defined.\r\n\r\n" +
                                "Do you still wish to continue?"))
                {
                    e.Cancel = true;
                    return;
                }
            }
            if ((txtPDDist.Text != "" & txtPDNear.Text != ""))
            {
                // For example, a near PD of 64 with a distance PD of 62 triggers the prompt.
                if (Convert.ToDouble(txtPDNear.Text) > Convert.ToDouble(txtPDDist.Text))
                {
                    if (!Utility.Confirm("PD Near is greater than PD Distance.\r\n\r\n" +
                                    "Do you still wish to continue?"))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }

      
            // save the data
            string header;

            // Header pieces in order: exam IEN (empty for a new exam unless the caller set it),
            // patient, encounter, user, today's date as converted by DateToFMDateStr, site, an
            // empty piece, and a literal 0.
            header = m_sIEN;
            header += "^" + VCInit.VCPatient().Handle.ToString();
            header += "^" + VCInit.VCEncounter().Handle.ToString();
            header += "^" + VCInit.VCUser().Handle.ToString();
            header += "^" + DateFunctions.DateToFMDateStr(DateTime.Today);
            header += "^" + VCInit.VCSite().Handle.ToString();
            header += "^";
            header += "^" + 0;

            // Left eye, eight pieces: sphere, cylinder, axis, horizontal prism, its base, vertical
            // prism, its base, near add. Empty fields still add their caret, so positions stay
            // fixed.
            string line1 = txtLSphere.Text;
            line1 += "^" + txtLCylinder.Text;
            line1 += "^" + txtLAxis.Text;
            line1 += "^" + cboLPrismH.Text;
            line1 += "^" + cboLPrismHD.Text;
            line1 += "^" + cboLPrismV.Text;
            line1 += "^" + cboLPrismVD.Text;
            line1 += "^" + txtLReading.Text;

            // Right eye, in the same eight-piece order as the left.
            string line2 = txtRSphere.Text;
            line2 += "^" + txtRCylinder.Text;
            line2 += "^" + txtRAxis.Text;
            line2 += "^" + cboRPrismH.Text;
            line2 += "^" + cboRPrismHD.Text;
            line2 += "^" + cboRPrismV.Text;
            line2 += "^" + cboRPrismVD.Text;
            line2 += "^" + txtRReading.Text;

            // "Y" only when Reading Only is chosen, then PD near, PD distance, left PD and right
            // PD. This order differs from the on-screen left-to-right order.
            string line3 = rbReadingOnly.Checked ? "Y" : "N";
            line3 += "^" + txtPDNear.Text;
            line3 += "^" + txtPDDist.Text;
            line3 += "^" + txtPDLeft.Text;
            line3 += "^" + txtPDRght.Text;

            // Radio buttons in one container are mutually exclusive, so at most one label is
            // added. With none checked the line starts with "~".
            string line4 = "";
            if (rbReadingOnly.Checked) line4 += "Reading Only";
            if (rbDistanceOnly.Checked) line4 += "Distance Only";
            if (rbFullTimeUse.Checked) line4 += "Full Time Use";
            line4 += "~" + txtInstructions.Text;

            // Header first, then left eye, right eye, PD line and lens-use line; position in this
            // array is what separates them.
            string[] aLine = new string[] { header, line1, line2, line3, line4 };

            // The whole array goes in as one parameter, so the call gets a single list argument
            // rather than five strings.
            object[] rpcplist = new object[1];
            rpcplist.SetValue(aLine, 0);

            // A non-empty reply is handed to ErrorCheck. If that reports an error, the close is
            // cancelled so the user can correct and save again.
            string r = VCInit.CallRPCStr("BGOVEYE SET", rpcplist);
            if (r != "" && r != null)
                if (ModShared.ErrorCheck(r, "Invalid value"))
                    e.Cancel = true;
        }

        //--------------------------------------------------------------------
        private void Control_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The trimmed text is written back first, so FormatValue's sign checks on the other
            // eye's box see the trimmed value of this box too.
            Control c = (Control)sender;
            c.Text = c.Text.Trim();
            string v = c.Text;
            // FormatValue edits v by reference. On failure focus stays on the control, and the
            // value it returns on that path is the trimmed input.
            if (!FormatValue(c, ref v))
            {
                e.Cancel = true;
                c.Text = v;
                return;
            }

            // Empty fields skip the server check, which lets a field be left blank.
            if (v == "") return;
            // Sends the Tag and the normalized value joined by MFunctions.U, for example "R
            // SPHERE" + U + "+1.50".
            string rest = VCInit.CallRPCStr("BGOVEYE1 VAL", new object[] { c.Tag + MFunctions.U + v });
            // A reply is treated as a possible error only when it starts with "-" and contains the
            // separator; ErrorCheck then decides whether to block.
            if (rest.StartsWith("-") && rest.IndexOf(MFunctions.U) > -1)
            {
                if (ModShared.ErrorCheck(rest, "Invalid Entry of " + c.Tag + " = " + c.Text))
                    e.Cancel = true;
            }
            // The normalized form, such as "-2.00" for "-2", replaces what was typed even when the
            // server rejected it.
            c.Text = v;
        }

        //--------------------------------------------------------------------
        private bool FormatValue(Control obj, ref string value)
        {
            // Returns false after showing a warning or declining a prompt. On success, value holds
            // the canonical text for the field named by the control's Tag.
            double dval = 0;
            int ival = 0;
            bool bPos;        // is value positive
            bool bNeg;        // is value negative


            // Tags not listed below fall through and are accepted unchanged.
            switch (obj.Tag.ToString())
            {
                case "R SPHERE":
                case "L SPHERE":
                    if (value == "") return true;
                    // Accepted in any letter case and stored in upper case.
                    if (value.ToUpper() == "PLANO")
                    {
                        value = "PLANO";
                        return true;
                    }
                    // An explicit sign is required. For example "1.5" is refused, while "+1.5"
                    // passes and becomes "+1.50".
                    bPos = value.StartsWith("+");
                    bNeg = value.StartsWith("-");
                    if (!bPos && !bNeg)
                    {
                        Utility.ShowWarning("Missing + or -", "Sign Error");
                        return false;
                    }
                    // Compares the current text of both sphere boxes, so the warning can come up
                    // while editing either eye once the other has the opposite sign.
                    if ((txtLSphere.Text.StartsWith("+") && txtRSphere.Text.StartsWith("-")) ||
                        (txtRSphere.Text.StartsWith("+") && txtLSphere.Text.StartsWith("-")))
                    {
                        if (!Utility.Confirm("Sphere values have - AND +.  Are you sure that is correct?"))
                            return false;
                    }
                    try
                    {
                        dval = Convert.ToDouble(value);
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowWarning(ex.Message, "Value Error");
                        return false;
                    }
                    // Quarter steps only; "+1.30" fails because 130 is not a multiple of 25.
                    if (IncrementInvalid(dval, 0.25)) return false;
                    // Formatting a double never adds a plus sign, so it is put back by hand; a
                    // minus comes from the number itself.
                    value = (bPos ? "+" : "") + dval.ToString("0.00");
                    break;
                case "R CYL":
                case "L CYL":
                    if (value == "") return true;
                    // Same sign, cross-eye and quarter-step rules as sphere, without the PLANO
                    // shortcut.
                    bPos = value.StartsWith("+");
                    bNeg = value.StartsWith("-");
                    if (!bPos && !bNeg)
                    {
                        Utility.ShowWarning("Missing + or -", "Sign Error");
                        return false;
                    }
                    if ((txtLCylinder.Text.StartsWith("+") && txtRCylinder.Text.StartsWith("-")) ||
                        (txtRCylinder.Text.StartsWith("+") && txtLCylinder.Text.StartsWith("-")))
                    {
                        if (!Utility.Confirm("Cylinder values have - AND +.  Are you sure that is correct?"))
                            return false;
                    }

                    try
                    {
                        dval = Convert.ToDouble(value);
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowWarning(ex.Message, "Value Error");
                        return false;
                    }
                    if (IncrementInvalid(dval, 0.25)) return false;
                    value = (bPos ? "+" : "") + dval.ToString("0.00");
                    break;
                case "R AXIS":
                case "L AXIS":
                    if (value == "") return true;
                    try
                    {
                        // Whole numbers that fit a 16-bit integer pass, so "90" gives "90" and
                        // "90.5" throws and is refused. The 0 to 180 range shown in the tooltip is
                        // not checked here.
                        ival = Convert.ToInt16(value);
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowWarning(ex.Message, "Value Error");
                        return false;
                    }
                    value = ival.ToString("0");
                    break;
                case "R PRISM H":
                case "L PRISM H":
                case "R PRISM V":
                case "L PRISM V":
                    // Half steps with one decimal, for example "2" becomes "2.0" and "1.25" is
                    // refused.
                    if (value == "") return true;
                    try
                    {
                        dval = Convert.ToDouble(value);
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowWarning(ex.Message, "Value Error");
                        return false;
                    }
                    if (IncrementInvalid(dval, 0.5)) return false;
                    value = dval.ToString("0.0");
                    break;

                // A base direction is required only while the matching magnitude combo has text.
                // This case checks the control's own text rather than value, and leaves value as
                // given.
                case "R BASE H":
                    if(cboRPrismH.Text!="")
                        if (obj.Text == "")
                        {
                            Utility.ShowWarning(obj.Tag.ToString() + " must have a value.");
                            return false;
                        }
                    break;
                // Left horizontal base, paired with cboLPrismH.
                case "L BASE H":
                    if(cboLPrismH.Text!="")
                        if (obj.Text == "")
                        {
                            Utility.ShowWarning(obj.Tag.ToString() + " must have a value.");
                            return false;
                        }
                    break;
                // Right vertical base, paired with cboRPrismV.
                case "R BASE V":
                    if (cboRPrismV.Text != "")
                        if (obj.Text == "")
                        {
                            Utility.ShowWarning(obj.Tag.ToString() + " must have a value.");
                            return false;
                        }
                    break;
                // Left vertical base, paired with cboLPrismV.
                case "L BASE V":
                    if (cboLPrismV.Text != "")
                        if (obj.Text == "")
                        {
                            Utility.ShowWarning(obj.Tag.ToString() + " must have a value.");
                            return false;
                        }
                    break;

                case "R READING":
                case "L READING":
                    // Quarter steps, two decimals and no forced sign, for example "2" becomes
                    // "2.00".
                    if (value == "") return true;
                    try
                    {
                        dval = Convert.ToDouble(value);
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowWarning(ex.Message, "Value Error");
                        return false;
                    }
                    if (IncrementInvalid(dval, 0.25)) return false;
                    value = dval.ToString("0.00");
                    break;
                case "PD NEAR":
                case "PD FAR":
                    // Formatting with "0" rounds to a whole number, for example "62.6" becomes
                    // "63". No increment check applies.
                    if (value == "") return true;
                    try
                    {
                        dval = Convert.ToDouble(value);
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowWarning(ex.Message, "Value Error");
                        return false;
                    }
                    value = dval.ToString("0");
                    break;
                case "RIGHT PD":
                case "LEFT PD":
                    // Monocular PDs get the same whole-number rounding as near and distance PD.
                    if (value == "") return true;
                    try
                    {
                        dval = Convert.ToDouble(value);
                    }
                    catch (Exception ex)
                    {
                        Utility.ShowWarning(ex.Message, "Value Error");
                        return false;
                    }
                    value = dval.ToString("0");
                    break;
            }
            return true;
        }

        //--------------------------------------------------------------------
        private bool IncrementInvalid(double dval, double incr)
        {
            // Works in hundredths: -1.75 with step 0.25 gives -175 and 25, remainder 0, so it is
            // valid. 2.1 gives 210 and 25, remainder 10, so it is rejected.
            int remainder;
            // The cast to int drops any fraction below a hundredth before the remainder is taken.
            Math.DivRem((int)(dval * 100), (int)(incr * 100), out remainder);
            if (Math.Abs(remainder) > 0)
            {
                // The step is shown without a leading zero, for example ".25" or ".50".
                Utility.ShowWarning("Value must be in increments of " + incr.ToString(".00") + ".", "Increment Error");
                return true;
            }
            return false;
        }

        //--------------------------------------------------------------------
        void Control_Enter(object sender, System.EventArgs e)
        {
            ((Control)sender).BackColor = HighLightColor;
        }

        //--------------------------------------------------------------------
        void Control_Leave(object sender, System.EventArgs e)
        {
            ((Control)sender).BackColor = NormalColor;
        }

        //--------------------------------------------------------------------
        private void cboPrismD_KeyDown(object sender, KeyEventArgs e)
        {
            ComboBox cbo = (ComboBox)sender;
            // Suppressing the key press keeps the letter itself from being typed into the combo
            // text.
            if (e.KeyCode == Keys.U || e.KeyCode == Keys.D || e.KeyCode == Keys.I || e.KeyCode == Keys.O)
                e.SuppressKeyPress = true;
            if (e.KeyCode == Keys.U) cbo.Text = "BU";
            if (e.KeyCode == Keys.D) cbo.Text = "BD";
            if (e.KeyCode == Keys.I) cbo.Text = "BI";
            if (e.KeyCode == Keys.O) cbo.Text = "BO";
        }

        //--------------------------------------------------------------------
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {
            // Shared by text boxes, prism magnitude combos and the lens-use radio buttons.
            Control c = (Control)sender;
            // The lens-use radio buttons share this handler and have no Tag.
            if (c.Tag != null && (c.Tag.ToString() == "L_SPHERE" || c.Tag.ToString() == "R_SPHERE" ||
                c.Tag.ToString() == "L SPHERE" || c.Tag.ToString() == "R SPHERE"))
                if (e.KeyCode == Keys.P)
                {
                    // Pressing P in a sphere box replaces its text with "PLANO" and does not type
                    // the letter. The cast to TextBox holds because only text boxes carry sphere
                    // tags.
                    e.SuppressKeyPress = true;
                    ((TextBox)sender).Text = "PLANO";
                }

            // Return moves focus forward in tab order, wrapping at the end. Leaving the control
            // this way raises its Validating check as Tab would.
            if (e.KeyCode == Keys.Return)
                SelectNextControl(c,true,true,false,true);  //move to the next control
           }
        #endregion

    }


  

}
