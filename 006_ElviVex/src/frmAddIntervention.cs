/*
 * Collects one intervention entry (level, decision type, event date and four free-text fields) and
 * sends it to the server in a single "BGOVPHN SET" call from btnSave_Click. That call packs a
 * caret-delimited header line plus four prefixed text lines into one array parameter, reading the
 * radio-button groups through LevelOfIntervention and TypeDecisionMaking. Each multiline box shows
 * a "chars left" label only while it has focus, driven by its Enter, TextChanged and Leave
 * handlers. ms_VIEN is read when Save is clicked, so a caller must set it before then.
 */
using System;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using FENLEVEL.VC.Controls;
using System.Collections;

namespace ElviVex
{
    public partial class frmAddIntervention : Form
    {
        /// <summary>
        /// Created and configured in InitializeComponent, kept invisible, and set there as the
        /// form's AcceptButton, so pressing Enter is not bound to btnSave.
        /// </summary>
        public Button btnHidden;
        /// <summary>
        /// Becomes the second caret piece of the header line; stays empty unless a caller assigns
        /// it.
        /// </summary>
        public string ms_VIEN = "";

        public frmAddIntervention()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Returns silently when there is no patient handle or the encounter cannot be prepared, so
        /// nothing is sent in either case.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (VCInit.VCPatient().Handle == 0) return;
            if (!VCInit.VCEncounter().Prepare(
                CSS_Encounter.TxOptionFlags.aoRead |
                CSS_Encounter.TxOptionFlags.aoSelect |
                CSS_Encounter.TxOptionFlags.aoIgnorePreselect |
                CSS_Encounter.TxOptionFlags.aoForget |
                CSS_Encounter.TxOptionFlags.aoNoCreate))
                return;
            // Header pieces in order: D, ms_VIEN, level, decision type, patient, encounter, user,
            // date, site, an empty piece, then 0; with the default buttons and an empty ms_VIEN it
            // starts "D^^PRIMARY^@^".
            string inVal = "D";
            inVal += "^" + ms_VIEN;
            inVal += "^" + LevelOfIntervention;
            inVal += "^" + TypeDecisionMaking;

            inVal += "^" + VCInit.VCPatient().Handle.ToString();
            inVal += "^" + VCInit.VCEncounter().Handle.ToString();
            inVal += "^" + VCInit.VCUser().Handle.ToString();

            // Convert.ToDateTime throws on text it cannot parse, such as an empty date box, and
            // nothing here catches it.
            inVal += "^" + DateFunctions.DateToFMDateStr(Convert.ToDateTime(vcDateBox.Text));
            inVal += "^" + VCInit.VCSite().Handle.ToString();
            inVal += "^";
            inVal += "^0";

            // Slot 0 holds the header; slots 1 to 4 carry the text boxes tagged P, N, S and L. The
            // short-term goals (S) come before the long-term goals (L) even though the form shows
            // long-term first.
            string[] InValue = new string[5];
            InValue.SetValue(inVal, 0);
            InValue.SetValue("P^" + txtPSE.Text, 1);
            InValue.SetValue("N^" + txtNSG.Text, 2);
            InValue.SetValue("S^" + txtSTG.Text, 3);
            InValue.SetValue("L^" + txtLTG.Text, 4);

            // The whole string array is passed as the RPC's single parameter.
            object[] prm = new object[1];
            prm.SetValue(InValue, 0);

            string result = VCInit.CallRPCStr("BGOVPHN SET", prm);
            // A first caret piece of "-1" is treated as the same-day duplicate case; any other
            // non-empty reply goes to ErrorCheck.
            if (MFunctions.Piece(result, MFunctions.U) == "-1")
                Utility.ShowError("Cannot add Intervention when an Intervention already exists for the current day.");
            else if (result != "" && result != null)
                ErrorCheck(result, prm[0].ToString());

        }

        /// <summary>
        /// Returns true, after showing the message, only when msg starts with '-'; an empty msg
        /// returns false, and msg must not be null.
        /// </summary>
        public bool ErrorCheck(string msg, string data)
        {
            if (msg.Equals(""))
                return false;

            if (msg[0] == '-')
            {
                Utility.ShowError("Data: " + data + "  \n\n" + msg, "Error check");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads result[0] without a count check, so an empty reply list throws here.
        /// </summary>
        private void LoadComboLevels()
        {
            string[] param = { "9000010.32", ".05", "" };
            ArrayList result = new ArrayList();

            VCInit.CallRPCList("BGOUTL3 GETSET", result, param);

            if (ErrorCheck(result[0].ToString(), param.ToString())) return;            
        }

        /// <summary>
        /// The counter is MaxLength minus current length; with MaxLength 200 and 37 characters
        /// typed it reads "chars left: 163".
        /// </summary>
        private void txtPSE_Enter(object sender, EventArgs e)
        {
            lblPSEcount.Visible = true;
            lblPSEcount.Text = "chars left: " + (txtPSE.MaxLength - txtPSE.Text.Length);
        }

        private void txtPSE_TextChanged(object sender, EventArgs e)
        {
            lblPSEcount.Text = "chars left: " + (txtPSE.MaxLength - txtPSE.Text.Length);
        }

        private void txtPSE_Leave(object sender, EventArgs e)
        {
            lblPSEcount.Visible = false;
        }

        private void txtNSG_Enter(object sender, EventArgs e)
        {
            lblNSGcount.Visible = true;
            lblNSGcount.Text = "chars left: " + (txtNSG.MaxLength - txtNSG.Text.Length);
        }

        private void txtNSG_TextChanged(object sender, EventArgs e)
        {
            lblNSGcount.Text = "chars left: " + (txtNSG.MaxLength - txtNSG.Text.Length);
        }

        private void txtNSG_Leave(object sender, EventArgs e)
        {
            lblNSGcount.Visible = false;
        }

        private void txtLTG_Enter(object sender, EventArgs e)
        {
            lblLTGcount.Visible = true;
            lblLTGcount.Text = "chars left: " + (txtLTG.MaxLength - txtLTG.Text.Length);
        }

        private void txtLTG_TextChanged(object sender, EventArgs e)
        {
            lblLTGcount.Text = "chars left: " + (txtLTG.MaxLength - txtLTG.Text.Length);
        }

        private void txtLTG_Leave(object sender, EventArgs e)
        {
            lblLTGcount.Visible = false;
        }

        private void txtSTG_Enter(object sender, EventArgs e)
        {
            lblSTGcount.Visible = true;
            lblSTGcount.Text = "chars left: " + (txtSTG.MaxLength - txtSTG.Text.Length);
        }

        private void txtSTG_TextChanged(object sender, EventArgs e)
        {
            lblSTGcount.Text = "chars left: " + (txtSTG.MaxLength - txtSTG.Text.Length);
        }

        private void txtSTG_Leave(object sender, EventArgs e)
        {
            lblSTGcount.Visible = false;
        }

        /// <summary>
        /// Hides the form rather than closing it, so its field values remain available to whoever
        /// holds the instance.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        public string EventDate
        {
            get { return this.vcDateBox.Text; }
            set { this.vcDateBox.Text = value; }
        }

        /// <summary>
        /// The getter falls back to "PRIMARY" when no button is checked. The setter ignores
        /// unrecognised values and leaves the current selection.
        /// </summary>
        public string LevelOfIntervention
        {
            get 
            {
                if (rbPrimary.Checked)
                    return "PRIMARY";
                if (rbSecondary.Checked)
                    return "SECONDARY";
                if (rbTertiary.Checked)
                    return "TERTIARY";

                return "PRIMARY";
            }
            set 
            {
                if (value == "PRIMARY")
                    rbPrimary.Checked = true;
                if (value == "SECONDARY")
                    rbSecondary.Checked = true;
                if (value == "TERTIARY")
                    rbTertiary.Checked = true;
            }
        }

        /// <summary>
        /// The getter returns "@" for None, but the setter maps only "" to None, so assigning "@"
        /// changes nothing. The final "" return is reached only when no button in the group is
        /// checked.
        /// </summary>
        public string TypeDecisionMaking
        {
            get 
            {
                if (rbNone.Checked)
                    return "@";
                if (rbStraightforward.Checked)
                    return "STRAIGHTFORWARD";
                if (rbLowComplexity.Checked)
                    return "LOW COMPLEXITY";
                if (rbModerateComplexity.Checked)
                    return "MODERATE COMPLEXITY";
                if (rbHighComplexity.Checked)
                    return "HIGH COMPLEXITY";

                return "";
            }
            set 
            {
                if (value == "")
                    rbNone.Checked = true;
                if (value == "STRAIGHTFORWARD")
                    rbStraightforward.Checked = true;
                if (value == "LOW COMPLEXITY")
                    rbLowComplexity.Checked = true;
                if (value == "MODERATE COMPLEXITY")
                    rbModerateComplexity.Checked = true;
                if (value == "HIGH COMPLEXITY")
                    rbHighComplexity.Checked = true;
            }
        }
    }
}
