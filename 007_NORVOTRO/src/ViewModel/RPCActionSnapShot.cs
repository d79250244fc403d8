/*
 * Records one change already sent to the server for a problem's care plans, goal notes, visit
 * instructions, OB notes, education records or provider text, and builds a command that reverses
 * it. The caller builds the snapshot with the cloned target, the action kind, the explanations,
 * the instruction type, the previous text and NewIEN. For some cases the caller must also set
 * OldPlanningInstruction or OldEducationRecord before calling SetUpRollbackOperation. That call
 * switches on InstructionType and then on ActionPerformed to one Setup method, which fills
 * RollbackParameter and RollbackCommand; Rollback later runs that command with that parameter.
 * Most commands call ProblemRepos to reverse the server change, patch the ProblemViewModel's
 * lists, reload the problem through PVM.MVM, rebuild the views and then invoke Callback when it is
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FENLEVEL.VC.Common;
using NORVOTRO.Model;
using NORVOTRO.Base;
using NORVOTRO.Command;
using NORVOTRO.ViewModel;
using System.Windows.Input;
using NORVOTRO.Model.Repository;

namespace NORVOTRO.ViewModel
{
    /// <summary>
    /// One undo entry. Nothing can be rolled back until SetUpRollbackOperation has run, and a
    /// second call to it replaces both RollbackParameter and RollbackCommand.
    /// </summary>
    public class RPCActionSnapShot : BaseViewModel
    {
        /// <summary>
        /// Each read constructs a new NewEncounter. Its IEN is passed when an education record is
        /// re-added, and its ProviderIEN decides whether an emptied provider list is refilled after
        /// a visit-instruction or OB-note add is undone.
        /// </summary>
        private NewEncounter Encounter { get { return new NewEncounter(); } }
        /// <summary>
        /// Each read asks VCInit for the session. Only HostDateTime is used here, to stamp restored
        /// education records and restored planning instructions.
        /// </summary>
        private SELNONEX.ICSS_Session Session { get { return VCInit.VCSession(); } }
        /// <summary>
        /// The problem view model that every command edits. Some commands check it for null and
        /// return before touching the view; the server call in those commands still runs before the
        /// check.
        /// </summary>
        public ProblemViewModel PVM { get; set; }
        public long OldIEN { get; set; }
        /// <summary>
        /// Copied into the parameter's EducationIEN for an education update and into CarePlanIEN or
        /// GoalNoteIEN for a replace. The replace and education-update commands use it to find and
        /// remove a record by IEN.
        /// </summary>
        public long NewIEN { get; set; }
        /// <summary>
        /// The text as it stood before the change. The update and inactivate rollbacks remove every
        /// CR-LF pair and trim the rest before writing it back, so "Walk daily\r\n " is sent as
        /// "Walk daily". The provider-text rollback restores it unchanged.
        /// </summary>
        public string PreviousText { get; set; }
        /// <summary>
        /// The second key of the dispatch in SetUpRollbackOperation. An action kind that has no
        /// case under the current InstructionType leaves RollbackCommand null.
        /// </summary>
        public RPCAction ActionPerformed { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// The setup methods cast this to PlanningInstruction, VisitInstruction or EducationRecord
        /// according to InstructionType. An object of another type throws InvalidCastException
        /// during setup, not when Rollback runs.
        /// </summary>
        public object ClonedTarget { get; set; }
        public IPLType TargetType { get; set; }
        public IPLType TargetPropertyType { get; set; }
        /// <summary>
        /// Required before setup for a care-plan or goal-note LogicalDelete or Replace. Those
        /// setups use this object itself rather than a copy, and they overwrite its IType.
        /// </summary>
        public PlanningInstruction OldPlanningInstruction { get; set; }
        public VisitInstruction OldVisitInstruction { get; set; }
        public VisitInstruction OldOBNote { get; set; }
        /// <summary>
        /// Required before setup for an education Update. The undo command puts this object back
        /// into the problem's Educations list after stamping its EducationDate.
        /// </summary>
        public EducationRecord OldEducationRecord { get; set; }
        /// <summary>
        /// Starts at None, which SetUpRollbackOperation leaves without a command.
        /// </summary>
        private InstructionType _instructionType = InstructionType.None;
        public InstructionType InstructionType
        {
            get { return _instructionType; }
            set { _instructionType = value; }
        }
        /// <summary>
        /// Explains the action that has been performed on a target for display purposes.
        /// </summary>
        public string ActionExplanation { get; set; }
        /// <summary>
        /// Explains the rollback action that will be performed on a target for display purposes.
        /// </summary>
        public string RollbackExplanation { get; set; }
        /// <summary>
        /// Method delegate passed to the RollbackCommand in order for the command to perform a callback
        /// after it has performed its function.
        /// </summary>
        public Action Callback { get; set; }
        /// <summary>
        /// Command to be executed on record the rollback on a target (ex: adding a carry-forward)
        /// </summary>
        public ICommand RollbackCommand { get; set; }
        /// <summary>
        /// The parameter which need to be passed to the RollbackCommand when Excute is called.
        /// </summary>
        public CVGCommandParameter RollbackParameter { get; set; }

        /// <summary>
        /// Only stores its arguments. OldIEN, the Old* records, IsSelected and the command pair
        /// keep their defaults until the caller or SetUpRollbackOperation sets them.
        /// </summary>
        public RPCActionSnapShot(ProblemViewModel pvm, Action callback, object clonedObject, RPCAction action,
            string explanation, string rollbackExplanation, IPLType target, IPLType propertyType, InstructionType instType,
            string previousText, long newIEN)
        {
            this.PVM = pvm;
            this.Callback = callback;
            this.ClonedTarget = clonedObject;
            this.ActionPerformed = action;
            this.ActionExplanation = explanation;
            this.RollbackExplanation = rollbackExplanation;
            this.TargetType = target;
            this.TargetPropertyType = propertyType;
            this.InstructionType = instType;
            this.NewIEN = newIEN;
            this.PreviousText = previousText;
        }
        /// <summary>
        /// Executes RollbackCommand with RollbackParameter being passed in.
        /// </summary>
        public void Rollback()
        {
            // When no setup has produced a command, for example for an unhandled instruction type,
            // Rollback does nothing and raises no error.
            if (this.RollbackCommand != null)
            {
                this.RollbackCommand.Execute(this.RollbackParameter);
            }
        }

        /// <summary>
        /// GoalNote and CarePlan share the planning-instruction path. Inside it, the commands
        /// branch on InstructionType to choose between the goal-note lists and the care-plan lists.
        /// Call this only after the Old* fields a case needs have been set, because setup reads
        /// them at once.
        /// </summary>
        public void SetUpRollbackOperation()
        {
            switch (this.InstructionType)
            {
                case InstructionType.GoalNote:
                case InstructionType.CarePlan:
                    SetupCPRollback();
                    break;
                case InstructionType.VisitIns:
                    SetupVIRollback();
                    break;
                case InstructionType.ProviderText:
                    SetupPTRollback();
                    break;
                case InstructionType.Education:
                    SetupEDRollback();
                    break;
                case InstructionType.OBNote:
                    SetupOBRollback();
                    break;
                // None and any other unlisted type leave RollbackParameter and RollbackCommand as
                // they were.
                default:
                    break;
            }
        }

        /// <summary>
        /// Only Update and Add have an undo for education records; every other action leaves the
        /// command unset.
        /// </summary>
        private void SetupEDRollback()
        {
            switch (this.ActionPerformed)
            {
                case RPCAction.Update:
                    this.SetupEDUpdateRollback();
                    break;
                case RPCAction.Add:
                    this.SetupEDAddRollback();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// For an education Add action, the command puts the cloned record back into the problem's
        /// Educations list and writes it to the server again for the current encounter.
        /// </summary>
        private void SetupEDAddRollback()
        {
            CVGCommandParameter parameter = new CVGCommandParameter()
            {
                TargetEducation = (EducationRecord)this.ClonedTarget
            };
            this.RollbackParameter = parameter;
            // The second lambda is the command's can-execute test. It always returns true here and
            // in every other command, so the command is never disabled.
            this.RollbackCommand = this.GetCommand("RollbackCommand", rollbackParameter =>
            {
                CVGCommandParameter param = rollbackParameter as CVGCommandParameter;

                // A parameter that is not a CVGCommandParameter makes the command return with no
                // change.
                if (param == null)
                    return;

                param.TargetEducation.IsSelected = true;
                this.PVM.Problem.Educations.Add(param.TargetEducation);

                // The record goes into a one-element array because AddVisitEducation takes an
                // array. Its IEN is set to 0 before the call.
                EducationRecord[] eds = new EducationRecord[] { param.TargetEducation };
                // Revert the data change done server
                eds[0].IEN = 0;
                NORVOTRO.Model.Repository.ProblemRepos.AddVisitEducation(this.PVM.Problem, eds, this.Encounter.IEN,null,null, 0, false);
                // Replaces PVM.Problem with a freshly loaded copy and then rebuilds the CVG views
                // from it. This reload-and-repopulate pair closes most commands in the class, and
                // the provider-text commands do only the reload.
                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();
                if (this.Callback != null)
                {
                    this.Callback();
                }
 
            }, rollbackParameter => { return true; });
        }
        /// <summary>
        /// Makes no repository call. Both branches only edit the problem's local Educations list
        /// before the reload. EducationIEN is set to NewIEN, so both branches search for the same
        /// IEN.
        /// </summary>
        private void SetupEDUpdateRollback()
        {
            CVGCommandParameter parameter = new CVGCommandParameter()
            {
                TargetEducation = this.OldEducationRecord,
                EducationIEN = this.NewIEN
            };
            this.RollbackParameter = parameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", rollbackParameter =>
            {
                CVGCommandParameter param = rollbackParameter as CVGCommandParameter;

                if (param == null)
                    return;
                if (PVM == null)
                    return;
                // A non-null Callback selects the carry-forward branch, which only drops the
                // record the action created. Without a Callback the old record is also put back.
                if (this.Callback != null) // to undo carry forward
                {
                    // FirstOrDefault returns null when no record has the IEN, and then nothing is
                    // removed.
                    var foundEd = this.PVM.Problem.Educations.FirstOrDefault<EducationRecord>(e => e.IEN == param.EducationIEN);
                    if (foundEd != null)
                        this.PVM.Problem.Educations.Remove(foundEd);
                }
                else // to undo update
                {
                    // Remove it before update action finished
                    var newEd = this.PVM.Problem.Educations.FirstOrDefault<EducationRecord>(ed => ed.IEN == NewIEN);
                    if (newEd != null)
                        // Remove the addictive created edcation instance.
                        this.PVM.Problem.Educations.Remove(newEd);
                    // The restored record is stamped with the session's host time before it is
                    // added again.
                    param.TargetEducation.EducationDate = this.Session.HostDateTime;
                    this.PVM.Problem.Educations.Add(param.TargetEducation);
                }

                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();
                if (this.Callback != null)
                {
                    this.Callback();
                }
            }, rollbackParameter => { return true; });
        }

        /// <summary>
        /// Handles six action kinds: Delete, Update, Replace, Add, Inactivate and LogicalDelete.
        /// Any other kind leaves the command unset.
        /// </summary>
        private void SetupCPRollback()
        {
            switch (this.ActionPerformed)
            {
                case RPCAction.Delete:
                    SetupCPDeleteRollback();
                    break;
                case RPCAction.Update:
                    SetupCPUpdateRollback();
                    break;
                case RPCAction.Replace:
                    SetupCPReplaceRollback();
                    break;
                case RPCAction.Add:
                    SetupCPAddRollback();
                    break;
                case RPCAction.Inactivate:
                    SetupCPInactivateRollback();
                    break;
                case RPCAction.LogicalDelete:
                    SetupCPLogicalDeleteRollback();
                    break;
            }           
        }

        /// <summary>
        /// Uses OldPlanningInstruction directly. If it is null, the IType assignment throws
        /// NullReferenceException during setup.
        /// </summary>
        private void SetupCPLogicalDeleteRollback()
        {
            CVGCommandParameter rollbackParameter = new CVGCommandParameter();
            PlanningInstruction pi = OldPlanningInstruction;
            // This changes IType on the caller's object, because no copy is made.
            pi.IType = this.InstructionType;
            rollbackParameter.TargetPI = pi;
            this.RollbackParameter = rollbackParameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", cmdParemater =>
            {
                CVGCommandParameter param = cmdParemater as CVGCommandParameter;
                if (param == null)
                    return;

                // The server restore runs before the PVM check, so a null PVM still gets the
                // server undo but no view update and no Callback.
                NORVOTRO.Model.Repository.ProblemRepos.LogicalDeleteRestorePlan(param.TargetPI);
                if (PVM == null)
                    return;
                if (this.InstructionType == Model.InstructionType.GoalNote)
                {
                    // Appends the restored note to the login provider's latest list. ProviderInfo
                    // takes that list's first entry only when ProviderInfo is empty. For example,
                    // latest [] and ProviderInfo [] become [N] and [N]; with ProviderInfo already
                    // [X], only latest changes.
                    this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.Add(param.TargetPI);
                    if (this.PVM.ProviderInfo.InUnitGoalNotes.Count == 0)
                    {
                        this.PVM.ProviderInfo.InUnitGoalNotes.Add(this.PVM.LoginProviderLatestInfo.InUnitGoalNotes[0]);
                    }
                }
                else
                {
                    // The same rule for care plans. Every type other than GoalNote takes this
                    // branch.
                    this.PVM.LoginProviderLatestInfo.InUnitCarePlans.Add(param.TargetPI);
                    if (this.PVM.ProviderInfo.InUnitCarePlans.Count == 0)
                    {
                        this.PVM.ProviderInfo.InUnitCarePlans.Add(this.PVM.LoginProviderLatestInfo.InUnitCarePlans[0]);
                    }
                }
                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();

                if (this.Callback != null)
                {
                    this.Callback();
                }
            }, cmdParemater => { return true; });
        }

        /// <summary>
        /// Works on a clone of ClonedTarget, so the stored snapshot object keeps its text.
        /// PreviousText is applied at setup and again when the command runs.
        /// </summary>
        private void SetupCPInactivateRollback()
        {
            CVGCommandParameter rollbackParameter = new CVGCommandParameter();
            PlanningInstruction pi = ((PlanningInstruction)this.ClonedTarget).Clone();
            pi.Texts.Value = this.PreviousText.Replace("\r\n", "").Trim();
            pi.IType = this.InstructionType;
            rollbackParameter.TargetPI = pi;
            this.RollbackParameter = rollbackParameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", cmdParemater =>
            {
                CVGCommandParameter param = cmdParemater as CVGCommandParameter;
                if (param == null)
                    return;
                // Applying the text again means the server gets PreviousText even if TargetPI's
                // text was changed after setup.
                param.TargetPI.Texts.Value = this.PreviousText.Replace("\r\n", "").Trim();
               
                NORVOTRO.Model.Repository.ProblemRepos.ReactivatePlan(param.TargetPI);
                if (PVM == null)
                    return;
                switch (this.InstructionType)
                {
                    case Model.InstructionType.GoalNote:
                        // Only index 0 of ProviderInfo's list is compared. If its IEN matches,
                        // that entry is swapped for the restored instance; otherwise the list is
                        // left alone. The list needs at least one entry for the index to succeed.
                        if (this.PVM.ProviderInfo.InUnitGoalNotes[0].IEN == param.TargetPI.IEN)
                        {
                            this.PVM.ProviderInfo.InUnitGoalNotes[0] = param.TargetPI;
                        }
                        break;
                    case Model.InstructionType.CarePlan:
                        if (this.PVM.ProviderInfo.InUnitCarePlans[0].IEN == param.TargetPI.IEN)
                        {
                            this.PVM.ProviderInfo.InUnitCarePlans[0] = param.TargetPI;
                        }
                        break;
                }
                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();
                if (this.Callback != null)
                {
                    this.Callback();
                }
            }, cmdParemater => { return true; });
        }

        /// <summary>
        /// Recreates the deleted instruction with AddCarePlan. Everything after the call runs only
        /// when StatusOk holds true, so a null or false status leaves the view lists and Callback
        /// untouched.
        /// </summary>
        private void SetupCPDeleteRollback()
        {
            CVGCommandParameter rollbackParameter = new CVGCommandParameter();
            PlanningInstruction pi = (PlanningInstruction)this.ClonedTarget;
            rollbackParameter.TargetPI = pi;
            this.RollbackParameter = rollbackParameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", cmdParemater =>
            {
                CVGCommandParameter param = cmdParemater as CVGCommandParameter;
                if (param == null)
                    return;
                OperationResult or = NORVOTRO.Model.Repository.ProblemRepos.AddCarePlan(param.TargetPI);
                if (or.StatusOk.HasValue)
                {
                    if (or.StatusOk.Value == true)
                    {
                        // The server's Code becomes the recreated record's IEN. Later lookups by
                        // IEN in the view lists depend on this value.
                        param.TargetPI.IEN = or.Code;

                        // The same fill rule as the logical-delete undo. ProviderInfo takes the
                        // first latest entry only when its own list is empty.
                        if (this.InstructionType == Model.InstructionType.GoalNote)
                        {
                            this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.Add(param.TargetPI);
                            if (this.PVM.ProviderInfo.InUnitGoalNotes.Count == 0)
                            {
                                this.PVM.ProviderInfo.InUnitGoalNotes.Add(this.PVM.LoginProviderLatestInfo.InUnitGoalNotes[0]);
                            }
                        }
                        else
                        {
                            this.PVM.LoginProviderLatestInfo.InUnitCarePlans.Add(param.TargetPI);
                            if (this.PVM.ProviderInfo.InUnitCarePlans.Count == 0)
                            {
                                this.PVM.ProviderInfo.InUnitCarePlans.Add(this.PVM.LoginProviderLatestInfo.InUnitCarePlans[0]);
                            }
                        }

                        this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                        this.PVM.RePopulateCVGs();
                        if (this.Callback != null)
                        {
                            this.Callback();
                        }
                    }
                }
            }, cmdParemater => { return true; });
        }

        /// <summary>
        /// Undoes an added care plan or goal note. It deletes the record on the server by the
        /// clone's IType and IEN, then removes it from three lists: the login provider's latest
        /// list, ProviderInfo's list and the displayed list.
        /// </summary>
        private void SetupCPAddRollback()
        {
            CVGCommandParameter rollbackParameter = new CVGCommandParameter();
            PlanningInstruction pi = (PlanningInstruction)this.ClonedTarget;
            rollbackParameter.TargetPI = pi;
            this.RollbackParameter = rollbackParameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", cmdParemater =>
            {
                CVGCommandParameter param = cmdParemater as CVGCommandParameter;
                if (param == null)
                    return;
                NORVOTRO.Model.Repository.ProblemRepos.DeleteInstruction(param.TargetPI.IType, param.TargetPI.IEN);
                // The server delete used the clone's IType, but this branch follows the snapshot's
                // InstructionType.
                if (this.InstructionType == Model.InstructionType.GoalNote)
                {
                    var item = this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.FirstOrDefault<PlanningInstruction>(g => g.IEN == param.TargetPI.IEN);
                    if (item != null)
                    {
                        this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.Remove(item);
                    }

                    var item2 = this.PVM.ProviderInfo.InUnitGoalNotes.FirstOrDefault<PlanningInstruction>(g => g.IEN == param.TargetPI.IEN);
                    if (item2 != null)
                    {
                        this.PVM.ProviderInfo.InUnitGoalNotes.Remove(item2) ;
                    }

                    // If removing the entry leaves ProviderInfo empty, its slot is refilled from
                    // the first remaining latest entry, and the Count test keeps index 0 from
                    // being read on an empty list. For example, ProviderInfo [A] and latest [A, B]
                    // become [] and [B], and then ProviderInfo becomes [B].
                    if (this.PVM.ProviderInfo.InUnitGoalNotes.Count == 0 && this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.Count != 0)
                    {
                        this.PVM.ProviderInfo.InUnitGoalNotes.Add(this.PVM.LoginProviderLatestInfo.InUnitGoalNotes[0]);
                    }

                    // The displayed GoalNotes list is cleaned last, after the provider lists.
                    var item3 = this.PVM.GoalNotes.FirstOrDefault<PlanningInstruction>(g => g.IEN == param.TargetPI.IEN);
                    if (item3 != null)
                    {
                        this.PVM.GoalNotes.Remove(item3);
                    }
                }
                else
                {
                    var item = this.PVM.LoginProviderLatestInfo.InUnitCarePlans.FirstOrDefault<PlanningInstruction>(c => c.IEN == param.TargetPI.IEN);
                    if (item != null)
                        this.PVM.LoginProviderLatestInfo.InUnitCarePlans.Remove(item);

                    var item2 = this.PVM.ProviderInfo.InUnitCarePlans.FirstOrDefault<PlanningInstruction>(c => c.IEN == param.TargetPI.IEN);
                    if (item2 != null)
                        this.PVM.ProviderInfo.InUnitCarePlans.Remove(item2);

                    // The same refill rule for care plans, guarded so that an empty latest list
                    // leaves ProviderInfo empty.
                    if (this.PVM.ProviderInfo.InUnitCarePlans.Count == 0 && this.PVM.LoginProviderLatestInfo.InUnitCarePlans.Count != 0)
                    {
                        this.PVM.ProviderInfo.InUnitCarePlans.Add(this.PVM.LoginProviderLatestInfo.InUnitCarePlans[0]);
                    }

                    var item3 = this.PVM.CarePlans.FirstOrDefault<PlanningInstruction>(c => c.IEN == param.TargetPI.IEN);
                    if (item3 != null)
                    {
                        this.PVM.CarePlans.Remove(item3);
                    }
                }
                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();
                if (this.Callback != null)
                {
                    this.Callback();
                }
            }, cmdParemater => { return true; });
        }

        /// <summary>
        /// Sends a clone that carries PreviousText to AddCarePlan. A non-null Callback then selects
        /// the carry-forward branch, which also deletes a record by the IEN held in the parameter
        /// and refreshes ProviderInfo's first entry. The other branch only moves the restored
        /// instance to the front of the login provider's list.
        /// </summary>
        private void SetupCPUpdateRollback()
        {
            CVGCommandParameter rollbackParameter = new CVGCommandParameter();
            PlanningInstruction pi = ((PlanningInstruction)this.ClonedTarget).Clone();
            pi.Texts.Value = this.PreviousText.Replace("\r\n", "").Trim();
            pi.IType = this.InstructionType;
            rollbackParameter.TargetPI = pi;
            this.RollbackParameter = rollbackParameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", cmdParemater =>
            {
                CVGCommandParameter param = cmdParemater as CVGCommandParameter;
                if (param == null)
                    return;
                param.TargetPI.Texts.Value = this.PreviousText.Replace("\r\n", "").Trim();
                // This server call runs before any PVM check, so the text is restored on the
                // server even when PVM is null.
                NORVOTRO.Model.Repository.ProblemRepos.AddCarePlan(param.TargetPI);
                if (this.Callback != null)
                {
                    if (param.TargetPI.IType ==  Model.InstructionType.GoalNote)
                    {
                        NORVOTRO.Model.Repository.ProblemRepos.DeleteInstruction(Model.InstructionType.GoalNote, param.GoalNoteIEN);
                    }
                    else if (param.TargetPI.IType == Model.InstructionType.CarePlan)
                    {
                        NORVOTRO.Model.Repository.ProblemRepos.DeleteInstruction(Model.InstructionType.CarePlan, param.CarePlanIEN);
                    }

                    if (PVM == null)
                        return;
                    switch (this.InstructionType)
                    {
                        case Model.InstructionType.GoalNote:
                            // Index 0 of ProviderInfo's list is replaced only when its IEN matches
                            // the restored instruction, and the list must have an entry for the
                            // index to succeed.
                            if (this.PVM.ProviderInfo.InUnitGoalNotes[0].IEN == param.TargetPI.IEN)
                            {
                                this.PVM.ProviderInfo.InUnitGoalNotes[0] = param.TargetPI;
                            }
                            break;
                        case Model.InstructionType.CarePlan:
                            if (this.PVM.ProviderInfo.InUnitCarePlans[0].IEN == param.TargetPI.IEN)
                            {
                                this.PVM.ProviderInfo.InUnitCarePlans[0] = param.TargetPI;
                            }
                            break;
                    }
                    this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                    this.PVM.RePopulateCVGs();
                    if (this.Callback != null)
                    {
                        this.Callback();
                    }
                }
                else
                {
                    if (PVM == null)
                        return;
                    switch (this.InstructionType)
                    {
                        case Model.InstructionType.GoalNote:
                            {
                                // Moves the restored instance to the front in place of the entry
                                // with the same IEN. For example, [X, T] becomes [T', X]. When no
                                // entry matches, the list is unchanged and the restored instance
                                // is not added.
                                var item = this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.FirstOrDefault<PlanningInstruction>(g => g.IEN == param.TargetPI.IEN);
                                if (item != null)
                                {
                                    this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.Remove(item);
                                    this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.Insert(0, param.TargetPI);
                                }
                            }
                            break;
                        case Model.InstructionType.CarePlan:
                            {
                                var item = this.PVM.LoginProviderLatestInfo.InUnitCarePlans.FirstOrDefault<PlanningInstruction>(c => c.IEN == param.TargetPI.IEN);
                                if (item != null)
                                {
                                    this.PVM.LoginProviderLatestInfo.InUnitCarePlans.Remove(item);
                                    this.PVM.LoginProviderLatestInfo.InUnitCarePlans.Insert(0, param.TargetPI);
                                }
                            }
                            break;
                    }
                    this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                    this.PVM.RePopulateCVGs();
                    if (this.Callback != null)
                    {
                        this.Callback();
                    }
                }
            }, cmdParemater => { return true; });
        }

        /// <summary>
        /// Uses OldPlanningInstruction itself and stamps its IType. NewIEN is copied into
        /// CarePlanIEN or GoalNoteIEN according to that type, so the command knows which record to
        /// delete; any other type sets neither field.
        /// </summary>
        private void SetupCPReplaceRollback()
        {
            CVGCommandParameter rollbackParameter = new CVGCommandParameter();
            PlanningInstruction pi = this.OldPlanningInstruction;
            pi.IType = this.InstructionType;
            rollbackParameter.TargetPI = pi;
            if (pi.IType == Model.InstructionType.CarePlan)
            {
                rollbackParameter.CarePlanIEN = this.NewIEN;
            }
            else if (pi.IType == Model.InstructionType.GoalNote)
            {
                rollbackParameter.GoalNoteIEN = this.NewIEN;
            }
            this.RollbackParameter = rollbackParameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", cmdParemater =>
            {
                CVGCommandParameter param = cmdParemater as CVGCommandParameter;
                if (param == null)
                    return;
                // Both branches reactivate the old instruction and delete the record at the stored
                // IEN on the server; they differ only in how the view lists are patched. With a
                // Callback, the old instruction is appended and the record at the stored IEN is
                // removed from both provider lists. Without one, only the latest list changes.
                if (this.Callback != null)
                {
                    NORVOTRO.Model.Repository.ProblemRepos.ReactivatePlan(param.TargetPI);

                    if (param.TargetPI.IType == Model.InstructionType.GoalNote)
                    {
                        NORVOTRO.Model.Repository.ProblemRepos.DeleteInstruction(Model.InstructionType.GoalNote, param.GoalNoteIEN);

                    }
                    else if (param.TargetPI.IType == Model.InstructionType.CarePlan)
                    {
                        NORVOTRO.Model.Repository.ProblemRepos.DeleteInstruction(Model.InstructionType.CarePlan, param.CarePlanIEN);
                    }
                    if (PVM == null)
                        return;
                    switch (this.InstructionType)
                    {
                        case Model.InstructionType.GoalNote:
                            // Appends the old instruction before removing the record at
                            // GoalNoteIEN. For example, latest [R] and ProviderInfo [R] become [R,
                            // O], then [O] and [], and ProviderInfo then takes O from the latest
                            // list.
                            this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.Add(param.TargetPI);
                            var item = this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.FirstOrDefault<PlanningInstruction>(g => g.IEN == param.GoalNoteIEN);
                            if (item != null)
                            {
                                this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.Remove(item);
                            }
                            var item2 = this.PVM.ProviderInfo.InUnitGoalNotes.FirstOrDefault<PlanningInstruction>(g => g.IEN == param.GoalNoteIEN);
                            if (item2 != null)
                            {
                                this.PVM.ProviderInfo.InUnitGoalNotes.Remove(item2);
                            }
                            if (this.PVM.ProviderInfo.InUnitGoalNotes.Count == 0)
                            {
                                this.PVM.ProviderInfo.InUnitGoalNotes.Add(this.PVM.LoginProviderLatestInfo.InUnitGoalNotes[0]);
                            }

                            break;
                        case Model.InstructionType.CarePlan:
                            // Mirrors the goal-note case, with CarePlanIEN selecting the record
                            // that is removed from both care-plan lists.
                            this.PVM.LoginProviderLatestInfo.InUnitCarePlans.Add(param.TargetPI);
                            var item1 = this.PVM.LoginProviderLatestInfo.InUnitCarePlans.FirstOrDefault<PlanningInstruction>(g => g.IEN == param.CarePlanIEN);
                            if (item1 != null)
                            {
                                this.PVM.LoginProviderLatestInfo.InUnitCarePlans.Remove(item1);
                            }
                            var item3 = this.PVM.ProviderInfo.InUnitCarePlans.FirstOrDefault<PlanningInstruction>(c => c.IEN == param.CarePlanIEN);
                            if (item3 != null)
                            {
                                this.PVM.ProviderInfo.InUnitCarePlans.Remove(item3);
                            }

                            if (this.PVM.ProviderInfo.InUnitCarePlans.Count == 0)
                            {
                                this.PVM.ProviderInfo.InUnitCarePlans.Add(this.PVM.LoginProviderLatestInfo.InUnitCarePlans[0]);
                            }
                            break;
                    }
                    this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                    this.PVM.RePopulateCVGs();
                    if (this.Callback != null)
                    {
                        this.Callback();
                    }
                }
                else
                {
                    NORVOTRO.Model.Repository.ProblemRepos.ReactivatePlan(param.TargetPI);

                    if (param.TargetPI.IType == Model.InstructionType.GoalNote)
                    {
                        NORVOTRO.Model.Repository.ProblemRepos.DeleteInstruction(Model.InstructionType.GoalNote, param.GoalNoteIEN);

                    }
                    else if (param.TargetPI.IType == Model.InstructionType.CarePlan)
                    {
                        NORVOTRO.Model.Repository.ProblemRepos.DeleteInstruction(Model.InstructionType.CarePlan, param.CarePlanIEN);
                    }

                    if (PVM == null)
                        return;
                    switch (this.InstructionType)
                    {
                        case Model.InstructionType.GoalNote:
                            // Here the record to remove is found by the snapshot's NewIEN, and
                            // ProviderInfo is not touched. The old instruction gets the host time
                            // as its SignedDate before it is appended.
                            var item = this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.FirstOrDefault<PlanningInstruction>(g => g.IEN == this.NewIEN);
                            if (item != null)
                            {
                                this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.Remove(item);
                            }
                            param.TargetPI.SignedDate = this.Session.HostDateTime;
                            this.PVM.LoginProviderLatestInfo.InUnitGoalNotes.Add(param.TargetPI);
                            break;
                        case Model.InstructionType.CarePlan:
                            var item1 = this.PVM.LoginProviderLatestInfo.InUnitCarePlans.FirstOrDefault<PlanningInstruction>(c => c.IEN == this.NewIEN);
                            if (item1 != null)
                            {
                                this.PVM.LoginProviderLatestInfo.InUnitCarePlans.Remove(item1);
                            }
                            param.TargetPI.SignedDate = this.Session.HostDateTime;
                            this.PVM.LoginProviderLatestInfo.InUnitCarePlans.Add(param.TargetPI);
                            break;
                    }
                    this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                    this.PVM.RePopulateCVGs();
                    if (this.Callback != null)
                    {
                        this.Callback();
                    }
                }
            }, cmdParemater => { return true; });
        }

        /// <summary>
        /// LogicalDelete and Delete share one undo, which recreates the instruction. Update and Add
        /// have their own undos, and any other kind leaves the command unset.
        /// </summary>
        private void SetupVIRollback()
        {
            switch (this.ActionPerformed)
            {
                case RPCAction.LogicalDelete:
                case RPCAction.Delete:
                    SetupVIDeleteRollback();
                    break;
                case RPCAction.Update:
                    SetupVIUpdateRollback();
                    break;
                case RPCAction.Add:
                    SetupVIAddRollback();
                    break;
            }
        }

        /// <summary>
        /// Undoes an added visit instruction. It deletes the record on the server by the clone's
        /// IEN, then removes it from the login provider's latest list, ProviderInfo's list and the
        /// displayed VisitInstructions.
        /// </summary>
        private void SetupVIAddRollback()
        {
            CVGCommandParameter parameter = new CVGCommandParameter();
            VisitInstruction vi = (VisitInstruction)this.ClonedTarget;
            parameter.TargetVI = vi;

            this.RollbackParameter = parameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", rollbackParameter =>
            {
                CVGCommandParameter param = rollbackParameter as CVGCommandParameter;

                if (param == null)
                    return;
                // First, delete it from database.
                NORVOTRO.Model.Repository.ProblemRepos.DeleteInstruction(Model.InstructionType.VisitIns, param.TargetVI.IEN);

                // Delete it from current ViewModel (VisitInstruction)
                var item = this.PVM.LoginProviderLatestInfo.InUnitVisitInstructions.FirstOrDefault<VisitInstruction>(v => v.IEN == param.TargetVI.IEN);
                if (item != null)
                {
                    this.PVM.LoginProviderLatestInfo.InUnitVisitInstructions.Remove(item);
                }
                var item2 = this.PVM.ProviderInfo.InUnitVisitInstructions.FirstOrDefault<VisitInstruction>(g => g.IEN == param.TargetVI.IEN);
                if (item2 != null)
                {
                    this.PVM.ProviderInfo.InUnitVisitInstructions.Remove(item2);
                }
                var item3 = this.PVM.VisitInstructions.FirstOrDefault<VisitInstruction>(g => g.IEN == param.TargetVI.IEN);
                if (item3 != null)
                {
                    this.PVM.VisitInstructions.Remove(item3);
                }

                // The refill check below runs between two reload-and-repopulate passes.
                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();

                // ProviderInfo is refilled with the first displayed instruction only when
                // ProviderInfo is empty, the displayed list has an entry, and that entry's
                // ProviderIEN equals the encounter's. For example, ProviderInfo [] and
                // VisitInstructions [V] with a matching provider give ProviderInfo [V].
                if (this.PVM.ProviderInfo.InUnitVisitInstructions.Count == 0 && this.PVM.VisitInstructions.Count > 0 && this.PVM.VisitInstructions[0].ProviderIEN == this.Encounter.ProviderIEN)
                {
                    this.PVM.ProviderInfo.InUnitVisitInstructions.Add(this.PVM.VisitInstructions[0]);
                }

                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();
    
                if (this.Callback != null)
                {
                    this.Callback();
                }
            }, rollbackParameter => { return true; });
        }

        private void SetupVIDeleteRollback()
        {
            CVGCommandParameter parameter = new CVGCommandParameter();
            VisitInstruction target = (VisitInstruction)this.ClonedTarget;
            parameter.TargetVI = target;

            this.RollbackParameter = parameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", rollbackParameter =>
            {
                CVGCommandParameter param = rollbackParameter as CVGCommandParameter;

                if (param == null)
                    return;

                // The IEN is cleared to 0 before the add and then set to the result's Code, so the
                // lists hold the IEN the server returns rather than the deleted one.
                VisitInstruction vi = param.TargetVI;
                vi.IEN = 0;
                OperationResult or = NORVOTRO.Model.Repository.ProblemRepos.AddVisitInstruction(vi);
                vi.IEN = or.Code;
                // The recreated instruction is inserted at index 0 of all three lists, ahead of
                // the existing entries.
                this.PVM.LoginProviderLatestInfo.InUnitVisitInstructions.Insert(0, vi);
                this.PVM.ProviderInfo.InUnitVisitInstructions.Insert(0, vi);
                this.PVM.VisitInstructions.Insert(0, vi);

                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();
                if (this.Callback != null)
                {
                    this.Callback();
                }
            }, rollbackParameter => { return true; });
        }

        private void SetupVIUpdateRollback()
        {
            // Clones the target, so the stored ClonedTarget keeps the changed text while the clone
            // carries the cleaned PreviousText.
            VisitInstruction vi = ((VisitInstruction)this.ClonedTarget).Clone();
            vi.Texts.Value = this.PreviousText.Replace("\r\n", "").Trim();

            CVGCommandParameter parameter = new CVGCommandParameter()
            {
                TargetVI = vi
            };

            this.RollbackParameter = parameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", rollbackParameter =>
            {
                CVGCommandParameter param = rollbackParameter as CVGCommandParameter;
                if (param == null)
                    return;
                param.TargetVI.Texts.Value = this.PreviousText.Replace("\r\n", "").Trim();

                // Unlike the delete undo, this call passes the clone with the target's IEN
                // unchanged. It runs before the PVM check.
                NORVOTRO.Model.Repository.ProblemRepos.AddVisitInstruction(param.TargetVI);
                if (PVM == null)
                    return;
                if (this.Callback != null)
                {
                    // In the Callback branch, only ProviderInfo's first entry is replaced, and
                    // only when its IEN matches; the list needs an entry for the index to succeed.
                    if (this.PVM.ProviderInfo.InUnitVisitInstructions[0].IEN == param.TargetVI.IEN)
                    {
                        this.PVM.ProviderInfo.InUnitVisitInstructions[0] = param.TargetVI;
                    }
                    this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                    this.PVM.RePopulateCVGs();
                    if (this.Callback != null)
                    {
                        this.Callback();
                    }
                }
                else
                {
                    // Without a Callback, the restored instance replaces the matching entry and
                    // moves to the front of the login provider's list; when nothing matches, the
                    // list stays as it is.
                    var item = this.PVM.LoginProviderLatestInfo.InUnitVisitInstructions.FirstOrDefault<VisitInstruction>(v => v.IEN == param.TargetVI.IEN);
                    if (item != null)
                    {
                        this.PVM.LoginProviderLatestInfo.InUnitVisitInstructions.Remove(item);
                        this.PVM.LoginProviderLatestInfo.InUnitVisitInstructions.Insert(0, param.TargetVI);
                    }
                    this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                    this.PVM.RePopulateCVGs();
                    if (this.Callback != null)
                    {
                        this.Callback();
                    }
                }
            }, rollbackParameter => { return true; });
        }

        /// <summary>
        /// Add is undone by clearing the provider text, while Replace and Delete are both undone by
        /// restoring PreviousText. Any other kind leaves the command unset.
        /// </summary>
        private void SetupPTRollback()
        {
            switch (this.ActionPerformed)
            {
                case RPCAction.Add:
                    SetupPTAddRollback();
                    break;
                case RPCAction.Replace:
                case RPCAction.Delete:
                    SetupPTDelete();
                    break;
            }
        }

        /// <summary>
        /// The parameter is empty and the command does not read its argument. It blanks
        /// ProviderText, saves the problem with UpdateProblem and reloads it, and it does not
        /// rebuild the CVG views.
        /// </summary>
        private void SetupPTAddRollback()
        {
            CVGCommandParameter parameter = new CVGCommandParameter();

            this.RollbackParameter = parameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", rollbackParameter =>
            {
                // First, delete it from database.
                this.PVM.ProviderText = "";
                NORVOTRO.Model.Repository.ProblemRepos.UpdateProblem(this.PVM.Problem);
                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                if (this.Callback != null)
                {
                    this.Callback();
                }
            }, rollbackParameter => { return true; });
        }

        /// <summary>
        /// Writes PreviousText back as stored, without the CR-LF removal and trimming the other
        /// text rollbacks apply. It then saves and reloads the problem.
        /// </summary>
        private void SetupPTDelete()
        {
            CVGCommandParameter parameter = new CVGCommandParameter();
            this.RollbackParameter = parameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", rollbackParameter =>
            {
                this.PVM.ProviderText = this.PreviousText;
                NORVOTRO.Model.Repository.ProblemRepos.UpdateProblem(this.PVM.Problem);
                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                if (this.Callback != null)
                {
                    this.Callback();
                }
            }, rollbackParameter => { return true; });
        }

        /// <summary>
        /// Mirrors the visit-instruction dispatch, but Delete and LogicalDelete are separate cases
        /// that both lead to the recreate undo. The OB commands call the OB-note repository methods
        /// and use the OB-note lists.
        /// </summary>
        private void SetupOBRollback()
        {
            switch(this.ActionPerformed)
                {
                case RPCAction.Update:
                    SetupOBUpdateRollback();
                    break;
                case RPCAction.Add:
                    SetupOBAddRollback();
                    break;
                case RPCAction.Delete:
                    SetupOBDeleteRollback();
                    break;
                case RPCAction.LogicalDelete:
                    SetupOBDeleteRollback();
                    break;
            }
        }

        /// <summary>
        /// Undoes an added OB note. It deletes the note on the server by the clone's IEN, then
        /// removes it from the login provider's latest list, ProviderInfo's list and OBNotes.
        /// </summary>
        private void SetupOBAddRollback()
        {
            CVGCommandParameter parameter = new CVGCommandParameter();
            VisitInstruction vi = (VisitInstruction)this.ClonedTarget;
            parameter.TargetOB = vi;

            this.RollbackParameter = parameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", rollbackParameter =>
            {
                CVGCommandParameter param = rollbackParameter as CVGCommandParameter;

                if (param == null)
                    return;
                // Delete it from database.
                NORVOTRO.Model.Repository.ProblemRepos.DeleteOBNote(param.TargetOB.IEN);

                // Delete it from current ViewModel (VisitInstruction)
                var item = this.PVM.LoginProviderLatestInfo.InUnitOBNotes.FirstOrDefault<VisitInstruction>(v => v.IEN == param.TargetOB.IEN);
                if (item != null)
                {
                    this.PVM.LoginProviderLatestInfo.InUnitOBNotes.Remove(item);
                }
                var item2 = this.PVM.ProviderInfo.InUnitOBNotes.FirstOrDefault<VisitInstruction>(g => g.IEN == param.TargetOB.IEN);
                if (item2 != null)
                {
                    this.PVM.ProviderInfo.InUnitOBNotes.Remove(item2);
                }
                var item3 = this.PVM.OBNotes.FirstOrDefault<VisitInstruction>(g => g.IEN == param.TargetOB.IEN);
                if (item3 != null)
                {
                    this.PVM.OBNotes.Remove(item3);
                }

                // The refill check below runs between two reload-and-repopulate passes, as in the
                // visit-instruction add undo.
                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();

                // ProviderInfo is refilled with the first OB note only when ProviderInfo is empty,
                // OBNotes has an entry, and that note's ProviderIEN equals that of a newly built
                // NewEncounter.
                if(this.PVM.ProviderInfo.InUnitOBNotes.Count == 0 && this.PVM.OBNotes.Count > 0 && this.PVM.OBNotes[0].ProviderIEN == this.Encounter.ProviderIEN)
                {
                    this.PVM.ProviderInfo.InUnitOBNotes.Add(this.PVM.OBNotes[0]);
                }

                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();

                if (this.Callback != null)
                {
                    this.Callback();
                }
            }, rollbackParameter => { return true; });
        }

        private void SetupOBDeleteRollback()
        {
            CVGCommandParameter parameter = new CVGCommandParameter();
            VisitInstruction target = (VisitInstruction)this.ClonedTarget;
            parameter.TargetOB = target;

            this.RollbackParameter = parameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", rollbackParameter =>
            {
                CVGCommandParameter param = rollbackParameter as CVGCommandParameter;

                if (param == null)
                    return;

                // The IEN is cleared to 0 before AddOBNote and then set to the returned Code, so
                // all three lists hold the new IEN at index 0.
                VisitInstruction vi = param.TargetOB;
                vi.IEN = 0;
                OperationResult or = NORVOTRO.Model.Repository.ProblemRepos.AddOBNote(vi);
                vi.IEN = or.Code;
                this.PVM.LoginProviderLatestInfo.InUnitOBNotes.Insert(0, vi);
                this.PVM.ProviderInfo.InUnitOBNotes.Insert(0, vi);
                this.PVM.OBNotes.Insert(0, vi);

                this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                this.PVM.RePopulateCVGs();
                if (this.Callback != null)
                {
                    this.Callback();
                }
            }, rollbackParameter => { return true; });
        }

        private void SetupOBUpdateRollback()
        {
            // Clones the target and gives the clone the cleaned PreviousText. The command applies
            // that text again just before AddOBNote.
            VisitInstruction vi = ((VisitInstruction)this.ClonedTarget).Clone();
            vi.Texts.Value = this.PreviousText.Replace("\r\n", "").Trim();

            CVGCommandParameter parameter = new CVGCommandParameter()
            {
                TargetOB = vi
            };

            this.RollbackParameter = parameter;
            this.RollbackCommand = this.GetCommand("RollbackCommand", rollbackParameter =>
            {
                CVGCommandParameter param = rollbackParameter as CVGCommandParameter;
                if (param == null)
                    return;
                param.TargetOB.Texts.Value = this.PreviousText.Replace("\r\n", "").Trim();
                // Runs with the clone's original IEN and before the PVM check, so the server
                // update happens even when PVM is null.
                NORVOTRO.Model.Repository.ProblemRepos.AddOBNote(param.TargetOB);
                if (PVM == null)
                    return;
                if (this.Callback != null)
                {
                    // In the Callback branch, ProviderInfo's first OB note is swapped for the
                    // restored one only when the IENs match, and the list needs an entry for the
                    // index to succeed.
                    if (this.PVM.ProviderInfo.InUnitOBNotes[0].IEN == param.TargetOB.IEN)
                    {
                        this.PVM.ProviderInfo.InUnitOBNotes[0] = param.TargetOB;
                    }
                    this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                    this.PVM.RePopulateCVGs();
                    if (this.Callback != null)
                    {
                        this.Callback();
                    }
                }
                else
                {
                    // Without a Callback, the restored note takes the place of the matching entry
                    // at the front of the login provider's list. If nothing matches, the list is
                    // unchanged.
                    var item = this.PVM.LoginProviderLatestInfo.InUnitOBNotes.FirstOrDefault<VisitInstruction>(v => v.IEN == param.TargetOB.IEN);
                    if (item != null)
                    {
                        this.PVM.LoginProviderLatestInfo.InUnitOBNotes.Remove(item);
                        this.PVM.LoginProviderLatestInfo.InUnitOBNotes.Insert(0, param.TargetOB);
                    }
                    this.PVM.Problem = PVM.MVM.LoadProblem(PVM.Problem);
                    this.PVM.RePopulateCVGs();
                    if (this.Callback != null)
                    {
                        this.Callback();
                    }
                }
            }, rollbackParameter => { return true; });
        }
    }
}
