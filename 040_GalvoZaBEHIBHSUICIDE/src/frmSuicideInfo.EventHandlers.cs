/*
 * Event handlers for the suicide form window. They keep two substance lists (overdose drugs and
 * substances used), keep related check boxes consistent with each other, track unsaved edits,
 * delete the displayed record on the server, print a report built by the server, and check a typed
 * date. Most handlers call SetDataChanged(true) so the form's shared changed flag follows every
 * edit, and the two Unknown handlers do nothing more while blDisplaying is set. Both lists use the
 * same six-column row layout, which the add, edit, delete and selection handlers all depend on.
 * Most handlers catch exceptions and show them with Utility.ShowError instead of passing them on.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Reflection;
using System.Linq;
using GalvoZa.BEH;
using System.Runtime.InteropServices;
using FENLEVEL.VC.Common;

namespace GalvoZa.BEH.IBH.SUICIDE
{
    public partial class frmSuicideInfo : System.Windows.Forms.Form
	{
        /// <summary>
        /// Groups three IEN strings that belong to one form: the provider, community and
        /// disposition chosen, written to the record on save.
        /// </summary>
        private struct FormIENsDefinition
        {
            public string ProviderIEN;
            public string CommunityIEN;
            public string DispositionIEN;
        }

        /// <summary>
        /// Opens a multi-select chooser of overdose drugs and appends each chosen entry to
        /// lvODUsing as a row whose columns are: index, IEN, display text, an empty column, the IEN
        /// again, and the free text for OTHER entries. Edit, delete and duplicate checks read
        /// columns 1, 2 and 5, so the order of the SubItems.Add calls must not change.
        /// </summary>
        private void btnODUsingAdd_Click(object sender, System.EventArgs e)
        {
            frmMChooser frm = new frmMChooser(MDAOFunctions.ChooserDataType.MHOverdosedOnDrugs, true);
            // One free-text dialog, limited to 80 characters, is reused for every OTHER entry in
            // the selection and is disposed only in the finally block.
            FENLEVEL.VC.Common.frmInputFreeText frmOther = new frmInputFreeText("", "Enter the substance name", "Enter other substances", 80);
            ListViewItem item = null;
            bool blAdd;
            bool blOther;
            string strOtherMed;
            try
            {
                // The chooser's Clear button is hidden, but blClear is still handled: it empties
                // the whole list and adds nothing.
                frm.ShowClearButton = false;
                frm.ShowDialog(this);
                if (frm.blCancelled) return;
                if (frm.blClear)
                {
                    lvODUsing.Items.Clear();
                    return;
                }
                // An empty selection returns before the changed flag is set, so a chooser closed
                // with nothing picked does not mark the form dirty.
                if (frm.SelectedItems == null || frm.SelectedItems.GetUpperBound(0) < 0) return;
                SetDataChanged(true);
                for (int i = 0; i <= frm.SelectedItems.GetUpperBound(0); i++)
                {
                    blAdd = true;
                    // An entry counts as OTHER when its first five characters, ignoring case, are
                    // "OTHER". The length check comes first so that Substring never gets a display
                    // text shorter than five characters.
                    blOther = frm.SelectedItems[i].Length >= 5 && frm.SelectedItems[i].Substring(0, 5).ToUpper() == "OTHER";
                    strOtherMed = "";
                    if (blOther)
                    {
                        frmOther.ShowDialog(this);
                        if (frmOther.UserInput == null || frmOther.UserInput.Trim() == "")
                        {
                            MessageBox.Show("You didn't enter anything, so the drug will NOT be added.  You must enter a drug name or description for all OTHER type drugs", "Cancelled", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // A blank entry for an OTHER drug ends the whole loop, so later
                            // selections in the same pick are not added; rows added earlier in the
                            // loop stay in the list.
                            break;
                        }
                        strOtherMed = frmOther.UserInput;
                    }
                    // Scans every existing row, so a duplicate warning appears once for each
                    // matching row. For example, an existing OTHER row with IEN 7 and text "A"
                    // blocks a new OTHER pick with IEN 7 and text "A", but allows IEN 7 with text
                    // "B". A non-OTHER pick is blocked by IEN alone.
                    for (int j = 0; j <= lvODUsing.Items.Count - 1; j++)
                    {
                        string strIEN = lvODUsing.Items[j].SubItems[1].Text;
                        string strDisp = lvODUsing.Items[j].SubItems[2].Text;
                        string strOtherTxt = lvODUsing.Items[j].SubItems[5].Text;
                        if (blOther)
                        {
                            if (frm.SelectedIENs[i] == strIEN && strOtherMed == strOtherTxt)
                            {
                                MessageBox.Show("The '" + strDisp + "' substance '" + strOtherMed + "' is already on the overdose drugs list and will not be duplicated.", "Duplicate item", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                blAdd = false;
                            }
                        }
                        else
                        {
                            if (frm.SelectedIENs[i] == strIEN)
                            {
                                MessageBox.Show("The substance '" + strDisp + "' is already on the overdose drugs list and will not be duplicated.", "Duplicate item", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                blAdd = false;
                            }
                        }
                    }
                    if (blAdd)
                    {
                        // The row text is the position in the chooser's selection, not in the
                        // list, so rows from separate adds can share the same first column.
                        item = lvODUsing.Items.Add(i.ToString());
                        item.SubItems.Add(frm.SelectedIENs[i]);
                        item.SubItems.Add(frm.SelectedItems[i]);
                        item.SubItems.Add("");
                        item.SubItems.Add(frm.SelectedIENs[i]);
                        item.SubItems.Add(strOtherMed);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
            finally
            {
                // Both dialogs are disposed on every exit path, including the early returns inside
                // the try block.
                frm.Dispose();
                frmOther.Dispose();
            }
        }

        /// <summary>
        /// Same flow as the overdose add handler, applied to lvSASubstances with the substance
        /// chooser and the same six-column row layout. Here the changed flag is set before the
        /// empty-selection check, so picking nothing still marks the form changed.
        /// </summary>
        private void btnSAAdd_Click(object sender, System.EventArgs e)
        {
            frmMChooser frm = new frmMChooser(MDAOFunctions.ChooserDataType.MHSubstances, true);
            FENLEVEL.VC.Common.frmInputFreeText frmOther = new frmInputFreeText("", "Enter the drug name", "Enter other drug types", 80);
            string strOtherMed = null;
            ListViewItem itm = null;
            bool blAdd;
            bool blOther;
            try
            {
                frm.ShowClearButton = false;
                frm.ShowDialog(this);
                if (frm.blCancelled) return;
                if (frm.blClear)
                {
                    lvSASubstances.Items.Clear();
                    return;
                }
                SetDataChanged(true);
                if (frm.SelectedItems == null || frm.SelectedItems.GetUpperBound(0) < 0) return;
                for (int i = 0; i <= frm.SelectedItems.GetUpperBound(0); i++)
                {
                    // The same five-character, case-insensitive OTHER prefix rule used in the
                    // overdose list.
                    blOther = frm.SelectedItems[i].Length >= 5 && frm.SelectedItems[i].Substring(0, 5).ToUpper() == "OTHER";
                    strOtherMed = "";
                    if (blOther)
                    {
                        frmOther.ShowDialog(this);
                        if (frmOther.UserInput == null || frmOther.UserInput.Trim() == "")
                        {
                            MessageBox.Show("You didn't enter anything, so the drug will NOT be added.  You must enter a drug name or description for all OTHER type drugs", "Cancelled", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Ends the loop as in the overdose handler: the remaining selections
                            // in this pick are skipped.
                            break;
                        }
                        strOtherMed = frmOther.UserInput;
                    }
                    // blAdd is reset for each selection, so one duplicate only drops its own
                    // entry.
                    blAdd = true;
                    for (int j = 0; j <= lvSASubstances.Items.Count - 1; j++)
                    {
                        string strIEN = lvSASubstances.Items[j].SubItems[1].Text;
                        string strDisp = lvSASubstances.Items[j].SubItems[2].Text;
                        string strOtherTxt = lvSASubstances.Items[j].SubItems[5].Text;
                        if (blOther)
                        {
                            if (frm.SelectedIENs[i] == strIEN && strOtherMed == strOtherTxt)
                            {
                                MessageBox.Show("The '" + strDisp + "' substance '" + strOtherMed + "' is already on the substances list and will not be duplicated.", "Duplicate item", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                blAdd = false;
                            }
                        }
                        else
                        {
                            if (frm.SelectedIENs[i] == strIEN)
                            {
                                MessageBox.Show("The substance '" + strDisp + "' is already on the substances list and will not be duplicated.", "Duplicate item", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                blAdd = false;
                            }
                        }
                    }
                    if (blAdd)
                    {
                        // The columns are filled in the order index, IEN, display, empty, IEN,
                        // other text, which must match the overdose list so that the shared column
                        // indexes stay valid.
                        itm = lvSASubstances.Items.Add(i.ToString());
                        itm.SubItems.Add(frm.SelectedIENs[i]);
                        itm.SubItems.Add(frm.SelectedItems[i]);
                        itm.SubItems.Add("");
                        itm.SubItems.Add(frm.SelectedIENs[i]);
                        itm.SubItems.Add(strOtherMed);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
            finally
            {
                frm.Dispose();
                frmOther.Dispose();
            }
        }

        /// <summary>
        /// Shows and enables the overdose detail group only while the Overdose method is checked.
        /// Unchecking only hides the group; the rows in lvODUsing are kept.
        /// </summary>
        private void chkMethodOverdose_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetDataChanged(true);
                if (chkMethodOverdose.Checked)
                {
                    grpOD.Visible = true;
                    grpOD.Enabled = true;
                    // CheckMethods is called only when a method becomes checked, which is the same
                    // pattern the other method check boxes follow.
                    CheckMethods();
                }
                else
                {
                    grpOD.Visible = false;
                    grpOD.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Unchecking Other clears its text box as well as hiding it, so text typed earlier is
        /// discarded and is not kept for save.
        /// </summary>
        private void chkMethodOther_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetDataChanged(true);
                if (chkMethodOther.Checked)
                {
                    txtMethodOther.ReadOnly = false;
                    txtMethodOther.Enabled = true;
                    txtMethodOther.Visible = true;
                    // Focus is moved so the user can type the other method at once.
                    txtMethodOther.Focus();
                    CheckMethods();
                }
                else
                {
                    txtMethodOther.Clear();
                    txtMethodOther.ReadOnly = true;
                    txtMethodOther.Enabled = false;
                    txtMethodOther.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// The substance-use group is shown only for Alcohol and Drugs. Checking it unchecks None
        /// and Unknown, which makes the three boxes mutually exclusive.
        /// </summary>
        private void chkSAAlcoholAndDrugs_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetDataChanged(true);
                if (chkSAAlcoholAndDrugs.Checked)
                {
                    grpSubstanceUse.Enabled = true;
                    grpSubstanceUse.Visible = true;
                    // Setting Checked here raises the CheckedChanged handlers of these boxes.
                    // Those handlers see Checked as false and only set the changed flag, so the
                    // handlers do not loop.
                    chkSANone.Checked = false;
                    chkSAUnknown.Checked = false;
                }
                else
                {
                    grpSubstanceUse.Enabled = false;
                    grpSubstanceUse.Visible = false;
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Checking None unchecks the other two boxes. Unchecking None changes nothing else, which
        /// allows all three to be unchecked at once.
        /// </summary>
        private void chkSANone_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetDataChanged(true);
                if (chkSANone.Checked)
                {
                    chkSAUnknown.Checked = false;
                    // Unchecking Alcohol and Drugs runs its own handler, which hides and disables
                    // the substance-use group.
                    chkSAAlcoholAndDrugs.Checked = false;
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Mirrors the None handler: checking Unknown clears None and Alcohol and Drugs.
        /// </summary>
        private void chkSAUnknown_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetDataChanged(true);
                if (chkSAUnknown.Checked)
                {
                    chkSANone.Checked = false;
                    chkSAAlcoholAndDrugs.Checked = false;
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Same show-and-clear pattern as the Other method box, applied to the other contributing
        /// factor text. CheckCF runs only when the box becomes checked.
        /// </summary>
        private void chkCFOther_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetDataChanged(true);
                if (chkCFOther.Checked)
                {
                    txtCFOther.ReadOnly = false;
                    txtCFOther.Visible = true;
                    txtCFOther.Enabled = true;
                    CheckCF();
                }
                else
                {
                    txtCFOther.Clear();
                    txtCFOther.ReadOnly = true;
                    txtCFOther.Visible = false;
                    txtCFOther.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// The list is emptied only after the user confirms. Answering No leaves both the list and
        /// the changed flag as they were.
        /// </summary>
        private void btnODUsingClear_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (MessageBox.Show("Really clear the Overdosed Using list?", "Confirm Clear", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                SetDataChanged(true);
                lvODUsing.Items.Clear();
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Same confirm-then-clear flow for the substances list.
        /// </summary>
        private void btnSAClear_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (MessageBox.Show("Really clear the Substance Used list?", "Confirm Clear", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                SetDataChanged(true);
                lvSASubstances.Items.Clear();
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Lets the user change the free text (column 5) of the selected overdose row, but only for
        /// OTHER rows. Other rows have no editable text. The selection handler enables this button
        /// only for OTHER rows.
        /// </summary>
        private void btnODUsingEdit_Click(object sender, System.EventArgs e)
        {
            // The dialog starts with the row's current other text and allows up to 255 characters,
            // a larger limit than the 80 used when the row was added.
            FENLEVEL.VC.Common.frmInputFreeText frm = new frmInputFreeText(lvODUsing.SelectedItems[0].SubItems[5].Text, "Enter the name of the overdose drug:", "Enter other overdose drug", 255);
            try
            {
                if (lvODUsing.SelectedItems.Count > 0)
                {
                    if (lvODUsing.SelectedItems[0].SubItems[2].Text.Length >= 5 && lvODUsing.SelectedItems[0].SubItems[2].Text.Trim().ToUpper().Substring(0, 5) == "OTHER")
                    {
                        frm.ShowDialog(this);
                        // A cancelled or blank entry leaves the row unchanged and does not mark
                        // the form changed.
                        if (frm.Cancelled == true || frm.UserInput == null || frm.UserInput.Trim() == "") return;
                        SetDataChanged(true);
                        lvODUsing.SelectedItems[0].SubItems[5].Text = frm.UserInput;
                        lvODUsing.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
            finally
            {
                frm.Dispose();
            }
        }

        /// <summary>
        /// Deletes the selected overdose row after confirmation. The name shown in the prompt
        /// includes the free text for OTHER rows.
        /// </summary>
        private void btnODUsingDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (lvODUsing.SelectedItems.Count <= 0)
                {
                    MessageBox.Show("You must select an item to delete", "Nothing selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                string strOD;
                // Example: an OTHER row with display "Other drug" and text "pills" is shown as
                // "Other drug: pills"; a non-OTHER row shows its display text only.
                if (lvODUsing.SelectedItems[0].SubItems[2].Text.Length >= 5 && lvODUsing.SelectedItems[0].SubItems[2].Text.Trim().ToUpper().Substring(0, 5) == "OTHER")
                {
                    strOD = lvODUsing.SelectedItems[0].SubItems[2].Text.Trim() + ": " + lvODUsing.SelectedItems[0].SubItems[5].Text.Trim();
                }
                else
                {
                    strOD = lvODUsing.SelectedItems[0].SubItems[2].Text.Trim();
                }
                if (MessageBox.Show("Really delete overdose drug '" + strOD + "' ?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                // Only the first selected row is removed, even if several rows are selected.
                lvODUsing.SelectedItems[0].Remove();
                SetDataChanged(true);
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Same edit flow as the overdose list: only the column 5 text of an OTHER row in
        /// lvSASubstances can be changed, up to 255 characters.
        /// </summary>
        private void btnSAEdit_Click(object sender, System.EventArgs e)
        {
            FENLEVEL.VC.Common.frmInputFreeText frm = new frmInputFreeText(lvSASubstances.SelectedItems[0].SubItems[5].Text, "Enter the name of the Substance Used:", "Enter other substance", 255);
            try
            {
                if (lvSASubstances.SelectedItems.Count > 0)
                {
                    if (lvSASubstances.SelectedItems[0].SubItems[2].Text.Length >= 5 && lvSASubstances.SelectedItems[0].SubItems[2].Text.Trim().ToUpper().Substring(0, 5) == "OTHER")
                    {
                        frm.ShowDialog(this);
                        if (frm.Cancelled == true || frm.UserInput == null || frm.UserInput.Trim() == "") return;
                        SetDataChanged(true);
                        lvSASubstances.SelectedItems[0].SubItems[5].Text = frm.UserInput;
                        lvSASubstances.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
            finally
            {
                frm.Dispose();
            }
        }

        /// <summary>
        /// Same confirm-and-remove flow as the overdose delete handler, using the substances list
        /// and its own prompt text.
        /// </summary>
        private void btnSADelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (lvSASubstances.SelectedItems.Count <= 0)
                {
                    MessageBox.Show("You must select an item to delete", "Nothing selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                string strOD;
                if (lvSASubstances.SelectedItems[0].SubItems[2].Text.Length >= 5 && lvSASubstances.SelectedItems[0].SubItems[2].Text.Trim().ToUpper().Substring(0, 5) == "OTHER")
                {
                    strOD = lvSASubstances.SelectedItems[0].SubItems[2].Text.Trim() + ": " + lvSASubstances.SelectedItems[0].SubItems[5].Text.Trim();
                }
                else
                {
                    strOD = lvSASubstances.SelectedItems[0].SubItems[2].Text.Trim();
                }
                if (MessageBox.Show("Really delete substance '" + strOD + "' ?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                lvSASubstances.SelectedItems[0].Remove();
                SetDataChanged(true);
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Keeps the buttons in step with the selection. Delete needs any selected row; Edit also
        /// needs that row to be an OTHER row, using the same prefix rule as the add and edit
        /// handlers.
        /// </summary>
        private void lvODUsing_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (lvODUsing.SelectedItems.Count > 0)
                {
                    btnODUsingDelete.Enabled = true;
                    if (lvODUsing.SelectedItems[0].SubItems[2].Text.Length >= 5 && lvODUsing.SelectedItems[0].SubItems[2].Text.Trim().ToUpper().Substring(0, 5) == "OTHER")
                    {
                        btnODUsingEdit.Enabled = true;
                    }
                    else
                    {
                        btnODUsingEdit.Enabled = false;
                    }
                }
                else
                {
                    // With no selection both buttons are disabled, which protects the edit and
                    // delete handlers that read SelectedItems[0].
                    btnODUsingEdit.Enabled = false;
                    btnODUsingDelete.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// The same button-state rule applied to the substances list and its Edit and Delete
        /// buttons.
        /// </summary>
        private void lvSASubstances_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
                if (lvSASubstances.SelectedItems.Count > 0)
                {
                    btnSADelete.Enabled = true;
                    if (lvSASubstances.SelectedItems[0].SubItems[2].Text.Length >= 5 && lvSASubstances.SelectedItems[0].SubItems[2].Text.Trim().ToUpper().Substring(0, 5) == "OTHER")
                    {
                        btnSAEdit.Enabled = true;
                    }
                    else
                    {
                        btnSAEdit.Enabled = false;
                    }
                }
                else
                {
                    btnSAEdit.Enabled = false;
                    btnSADelete.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Deletes the displayed form record from the server file. It first checks that exactly one
        /// record comes back for the form's IEN and that its IEN matches, then deletes, commits and
        /// closes the window.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            IHSCMDAOLib.IServer oCMServer = new IHSCMDAOLib.Server();
            IHSCMDAOLib.IMFile oCMFile = null;
            try
            {
                if (MessageBox.Show("Really delete the displayed suicide form?", "Confirm Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
                if (!oCMServer.Connect())
                {
                    throw new Exception("Unable to connect to server: " + oCMServer.LastError);
                }
                oCMFile = oCMServer.CreateFileObject();
                // Opens the record selected by IEN in the suicide forms file, with four fields
                // mapped by name to their field numbers. Only the IEN field is read afterwards.
                oCMFile.File = "MHSS SUICIDE FORMS";
                oCMFile.IEN = IEN;
                oCMFile.FieldAttributes = (true);
                oCMFile.set_Field("IEN", "IEN");
                oCMFile.set_Field("LCase", ".02");
                oCMFile.set_Field("Date", ".06");
                oCMFile.set_Field("Patient", ".04");
                if (!oCMFile.OpenFile())
                {
                    throw new Exception("Unable to open file MHSS SUICIDE FORMS");
                }
                // The record count must be exactly one. Zero or more than one stops the delete
                // with an error, so a delete never affects an unexpected set of records.
                if (oCMFile.RecordCount == 0)
                {
                    throw new Exception("No records returned for IEN " + IEN + ", unable to delete");
                }
                if (oCMFile.RecordCount > 1)
                {
                    throw new Exception("More than one (" + oCMFile.RecordCount + ") record was returned for IEN " + IEN);
                }
                oCMFile.MoveFirst();
                // get_Value("IEN") is checked for null before Trim is called on it, so a missing
                // value gives a clear message instead of a null reference error.
                if (oCMFile.get_Value("IEN") == null || oCMFile.get_Value("IEN").Trim() == "")
                {
                    throw new Exception("The returned record IEN is blank or null");
                }
                // This is an exact, case-sensitive string comparison with the form's IEN, so any
                // difference in formatting stops the delete.
                if (oCMFile.get_Value("IEN") != IEN)
                {
                    throw new Exception("The record IEN (" + oCMFile.get_Value("IEN") + ") does not match the selected item IEN (" + IEN + ")");
                }
                // LastError is checked after Delete and again after Update. An error in either
                // step throws before the flag is cleared and before the window closes, so the form
                // stays open.
                oCMFile.Delete();
                string strError = oCMFile.LastError;
                if (strError != "")
                {
                    throw new Exception(strError);
                }
                // Update follows Delete; the delete is applied through this call.
                oCMFile.Update();
                strError = oCMFile.LastError;
                if (strError != "")
                {
                    throw new Exception(strError);
                }

                // The changed flag is cleared only after the delete succeeds, so closing the form
                // does not then prompt to save a record that is gone.
                SetDataChanged(false);
                oCMFile.CloseFile();
                // Closing happens only on the success path; a failure leaves the user on the form
                // with the error shown.
                this.Close();
            }
            catch (Exception etop)
            {
                Utility.ShowError(etop.Message);
            }
            finally
            {
                // Both COM objects are released on every path. The file object is null-checked
                // because the failure can happen before CreateFileObject runs.
                if (oCMFile != null) if (Marshal.IsComObject(oCMFile)) Marshal.ReleaseComObject(oCMFile);
                if (Marshal.IsComObject(oCMServer)) Marshal.ReleaseComObject(oCMServer);
            }
        }

        /// <summary>
        /// Prints a report built by the server for the record's IEN, not the values on screen. That
        /// is why unsaved edits in EDIT mode trigger a warning first.
        /// </summary>
        private void btnPrint_Click(object sender, System.EventArgs e)
        {
            int intMaxCols = 80;
            vcPrint.IvcPrintX oPrint = new vcPrint.vcPrintX();
            try
            {
                // The warning appears only when the form is in EDIT mode, has changes and has not
                // been saved. Answering No cancels the print.
                if (strOp == "EDIT" && blDataChanged == true && blSaved == false)
                {
                    if (MessageBox.Show("You have not saved your changes.  In order for your changes to be reflected in the printed Suicide Form, you must save your changes before clicking the PRINT button.  Click YES to continue printing " +
                        "the Suicide Form without your changes, or click NO to cancel the print operation.", "Print Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) return;
                }
                // Get the data to print
                System.Collections.Specialized.StringCollection[] strData = _mdaoLib.RPCGlobal("AMHBH SUICIDE FORM DSP", IEN, "~", CRLF);

                // A null result, or an array with no elements, is treated as an error. Only the
                // first collection, strData[0], is printed.
                if (strData == null || strData.GetUpperBound(0) < 0) throw new Exception("No data returned");

                // Build the report layout
                string strLayout = @"&l &d &r &t";
                // The header is a confidentiality line centred in 80 columns, then a line of 80
                // underscores, each ending with CRLF.
                string strUnderline = FENLEVEL.VC.Common.Utility.StrDup(intMaxCols, "_");
                string strOutput = FENLEVEL.VC.Common.Utility.CenterPrintLine("*** CONFIDENTIAL PATIENT INFORMATION ***", intMaxCols) + CRLF;
                strOutput = strOutput + strUnderline + CRLF;
                // Build the document
                for (int i = 0; i <= strData[0].Count - 1; i++)
                {
                    // Blank or whitespace-only lines from the server are dropped; all other lines
                    // are appended as they are, without trimming.
                    if (strData[0][i].Trim() != "") strOutput = strOutput + (strData[0][i]) + CRLF;
                }
                oPrint.Preview2(strOutput, "IHS STANDARD SUICIDE FORM", strLayout, null, null, intMaxCols, true, true);
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
            finally
            {
                // The print object is released even when the print fails or is cancelled.
                if (Marshal.IsComObject(oPrint)) Marshal.ReleaseComObject(oPrint);
            }
        }
        #region " chkCFUnknown_CheckedChanged() "
        /// <summary>
        /// Checking Unknown when GetCFCount() is above 1 asks the user to confirm, then clears the
        /// other contributing factors. Declining unchecks Unknown again.
        /// </summary>
        private void chkCFUnknown_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetDataChanged(true);
                // SetDataChanged runs before this check, so even events raised while the record is
                // displayed mark the form changed. Only the confirmation and clearing steps are
                // skipped.
                if (blDisplaying) return; // if a display operation is underway, ignore this event
                if (chkCFUnknown.Checked && GetCFCount() > 1)
                {
                    if (MessageBox.Show("Selecting 'Unknown' will deselect all other contributing factors.  Are you sure you want to do this?", "Confirm 'UNKNOWN'", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        // Unchecking here raises this handler again with Checked false, which only
                        // sets the changed flag and then exits.
                        chkCFUnknown.Checked = false;
                        return;
                    }
                    UncheckAllCF(false);
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }
        #endregion

        #region " chkMethodUnknown_CheckedChanged() "
        /// <summary>
        /// Same confirm-and-clear rule as the contributing factor Unknown box, applied to the
        /// suicide methods and GetMethodCount().
        /// </summary>
        private void chkMethodUnknown_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                SetDataChanged(true);
                if (blDisplaying) return; // if a display operation is underway, ignore this event
                if (chkMethodUnknown.Checked && GetMethodCount() > 1)
                {
                    if (MessageBox.Show("Selecting 'Unknown' will deselect all other methods.  Are you sure you want to do this?", "Confirm 'UNKNOWN'", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        chkMethodUnknown.Checked = false;
                        return;
                    }
                    UncheckAllMethods(false);
                    // Unknown is set again after UncheckAllMethods(false), so it stays selected
                    // once the other methods are cleared.
                    chkMethodUnknown.Checked = true;
                }
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }
        #endregion

        #region " txtDisposition2_Leave(), txtCFOther_Leave(), txtMethodOther_Leave() "
        /// <summary>
        /// Reads the text, clears the box and sets the same text back. The content is unchanged,
        /// but each step raises TextChanged, whose handler marks the form changed.
        /// </summary>
        private void txtDisposition2_Leave(object sender, System.EventArgs e)
        {
            try
            {
                string strTemp = txtDisposition2.Text;
                txtDisposition2.Clear();
                txtDisposition2.Text = strTemp;
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// The same clear-and-restore step for the other contributing factor text box.
        /// </summary>
        private void txtCFOther_Leave(object sender, System.EventArgs e)
        {
            try
            {
                string strTemp = txtCFOther.Text;
                txtCFOther.Clear();
                txtCFOther.Text = strTemp;
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// The same clear-and-restore step for the other method text box. Here TextChanged also
        /// calls CheckMethods.
        /// </summary>
        private void txtMethodOther_Leave(object sender, System.EventArgs e)
        {
            try
            {
                string strTemp = txtMethodOther.Text;
                txtMethodOther.Clear();
                txtMethodOther.Text = strTemp;
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Runs the spell checker on a copy of the narrative and writes the checked text back.
        /// Assigning the text raises txtNarrative_TextChanged, which marks the form changed.
        /// </summary>
        private void btnSpellCheckNarrative_Click(object sender, System.EventArgs e)
        {
            try
            {
                SpellChecker.Text = txtNarrative.Text;
                SpellChecker.SpellCheck();
                txtNarrative.Text = SpellChecker.Text;
            }
            catch (Exception ex)
            {
                Utility.ShowError(ex.Message);
            }
        }

        #region " Checked Changed events for checkboxes "
        /// <summary>
        /// The handlers in this region set the changed flag on any edit. The method and
        /// contributing factor boxes also call CheckMethods or CheckCF, but only when a box becomes
        /// checked.
        /// </summary>
        private void txtCaseNumber_TextChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        private void txtProvider_TextChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        private void txtCommunity_TextChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        private void cboRelationshipStatus_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        private void cboEmploymentStatus_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        private void txtEduOther_TextChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        private void cboSelfDestructiveAct_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        private void cboPreviousAttempts_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        private void txtActLocation_TextChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        private void txtDisposition2_TextChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        /// <summary>
        /// CheckMethods runs only when a box becomes checked; unchecking only marks the form
        /// changed.
        /// </summary>
        private void chkMethodGunshot_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkMethodGunshot.Checked)
            {
                CheckMethods();
            }
            SetDataChanged(true);
        }

        private void chkMethodHanging_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkMethodHanging.Checked)
            {
                CheckMethods();
            }
            SetDataChanged(true);
        }

        private void chkMethodMotorVehicle_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkMethodMotorVehicle.Checked)
            {
                CheckMethods();
            }
            SetDataChanged(true);
        }

        private void chkMethodJumping_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkMethodJumping.Checked)
            {
                CheckMethods();
            }
            SetDataChanged(true);
        }

        private void chkMethodStabbing_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkMethodStabbing.Checked)
            {
                CheckMethods();
            }
            SetDataChanged(true);
        }

        private void chkMethodCarbonMonoxide_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkMethodCarbonMonoxide.Checked)
            {
                CheckMethods();
            }
            SetDataChanged(true);
        }

        /// <summary>
        /// Unlike the check boxes, this calls CheckMethods on every text change, including when the
        /// text is cleared.
        /// </summary>
        private void txtMethodOther_TextChanged(object sender, System.EventArgs e)
        {
            CheckMethods();
            SetDataChanged(true);
        }

        /// <summary>
        /// Contributing factor boxes follow the same rule as the method boxes: CheckCF only on
        /// becoming checked, and the changed flag always.
        /// </summary>
        private void chkCFSuicideFriendOrRelative_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFSuicideFriendOrRelative.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void chkCFDeathOfFriendOrRelative_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFDeathOfFriendOrRelative.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void chkCFVictimCurrent_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFVictimCurrent.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void chkCFVictimPast_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFVictimPast.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void chkCFOccEduProblem_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFOccEduProblem.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void chkCFSubstanceAbuse_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFSubstanceAbuse.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void chkCFDivorce_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFDivorce.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void chkCFFinancial_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFFinancial.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void chkCFMental_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFMental.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void chkCFPhysical_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFPhysical.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void chkCFLegal_CheckedChanged(object sender, System.EventArgs e)
        {
            if (chkCFLegal.Checked)
            {
                CheckCF();
            }
            SetDataChanged(true);
        }

        private void txtCFOther_TextChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        private void txtNarrative_TextChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }

        /// <summary>
        /// Marks the form changed when the date picker reports a new value.
        /// </summary>
        private void mdpDateOfAct_DateValueChanged(object sender, System.EventArgs e)
        {
            SetDataChanged(true);
        }
        #endregion

        private void cdsProvider_Load(object sender, System.EventArgs e)
        {

        }

        // Attempt to paste in an invalid date may result in a runtime exception before the DateValueChanged event fires
        private void mdpDateOfAct_Leave(object sender, EventArgs e)
        {
            // Finds the picker's inner text box, which is its first child control of type TextBox,
            // so the raw typed text can be checked. First throws if the picker has no TextBox
            // child.
            TextBox local = mdpDateOfAct.Controls.Cast<Control>().First(x => x is TextBox) as TextBox;
            DateTime postDate;
            // The text must contain exactly two '/' or '-' separators, must parse as a DateTime,
            // and must lie within the picker's MinDate and MaxDate. For example, "1-2" has one
            // separator and is rejected before it is parsed.
            if (local.Text.Count(x => x == '/' || x == '-') != 2 || !DateTime.TryParse(local.Text, out postDate) || postDate > mdpDateOfAct.MaxDate || postDate < mdpDateOfAct.MinDate)
            {
                Utility.ShowWarning("Date entered is invalid", "Invalid Date");
                // An invalid entry shows a warning and clears the picker, so no partial or
                // out-of-range date is kept.
                mdpDateOfAct.ClearDate();
                return;
            }
            // Setting DateValue from the parsed text stores the checked date in the picker.
            mdpDateOfAct.DateValue = postDate;
        }
	}
}
