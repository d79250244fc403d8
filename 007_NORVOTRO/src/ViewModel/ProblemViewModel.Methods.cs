/*
 * Keeps a problem's edit state in step with the problem repository and its bindings, covering care
 * plans and visit instructions, educations, qualifiers, SNOMED lookup and de-duplication.
 * Education and care-plan changes go through the repository and then call RePopulateCVGs, which
 * reloads care plan data, rebuilds the unit-info series and pushes SummaryAll into every info
 * object. A SNOMED lookup builds a candidate ProblemRecord, passes it to ChosenProblem for the
 * duplicate check, and then ProcessChosenProblem either switches to an existing problem or copies
 * the new coding onto the current one. Many methods end with NotifyPropertyChanged calls so that
 * WPF bindings re-read derived properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BEHESigService;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using NORVOTRO.Util;
using NORVOTRO.View;
using BEHSNMDSvc;
using SELNONEX;
using CSS_Encounter;
using CSS_Patient;
using CSS_User;
using FENLEVEL.VC.Common;

namespace NORVOTRO.ViewModel
{
    public partial class ProblemViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider, IComparable<ProblemViewModel>
    {
        public void GetInjuryForProblemViewModel()
        {
            // Only raises change notifications, so bound controls re-read the injury properties
            // after the problem's injury data has been changed elsewhere.
            this.NotifyPropertyChanged("IsInjury");
            this.NotifyPropertyChanged("ResolvedInjuryAssociatedWith");
            this.NotifyPropertyChanged("ResolvedInjuryDescription");
        }

        public void PopulateInstructions()
        {
            // The reload runs only if at least one of the four instruction collections already
            // holds items; when all four are empty nothing is fetched.
            if (CarePlans.Count == 0 && GoalNotes.Count == 0 && VisitInstructions.Count == 0 && OBNotes.Count == 0)
            {
                return;
            }
            var cvgData = ProblemRepos.GetCarePlanData(Problem.IEN, 999);
            if (cvgData.Count > 0)
            {
                // Problem.PopulateCVGs must run before UpdateUnitInfoSeries so that the series is
                // rebuilt from the data just loaded.
                Problem.PopulateCVGs(cvgData, VisitContext.Visit);
                UpdateUnitInfoSeries();
                return;
            }
        }

        public void RePopulateCVGs()
        {
            var cvgData = ProblemRepos.GetCarePlanData(Problem.IEN, 999);
            // When the repository returns no care plan data, the method returns here, so none of
            // the notifications or summary copies below take place.
            if (cvgData.Count <= 0) return;
            Problem.PopulateCVGs(cvgData, VisitContext.Visit);
            UpdateUnitInfoSeries();
            NotifyPropertyChanged("ProviderInfo");
            NotifyPropertyChanged("LoginProviderLatestInfo");
            NotifyPropertyChanged("SummaryAll");
            NotifyPropertyChanged("SummaryLatest");

            // Every info object gets the same SummaryAll text, so the default, all-provider and
            // per-provider views show identical care-planning activity.
            this.DefaultInfo.InUnitCarePlanningActivities = this.SummaryAll;
            this.AllInfo.InUnitCarePlanningActivities = this.SummaryAll;
            foreach (var pit in this.ProviderInfos)
            {
                pit.InUnitCarePlanningActivities = this.SummaryAll;
            }
        }

        private void AddQualifier(QualifierRecord qualifierRecord)
        {
            // A type "S" qualifier overwrites the first existing "S" entry in place, keeping that
            // slot instead of adding a second one. Any other type, or an "S" when none exists yet,
            // is appended as a new record.
            if (qualifierRecord.Type == "S")
            {
                foreach (QualifierRecord qr in Qualifiers)
                {
                    if (qr.Type == "S")
                    {
                        qr.IEN = qualifierRecord.IEN;
                        qr.SNOMEDConceptID = qualifierRecord.SNOMEDConceptID;
                        qr.SNOMEDDescID = qualifierRecord.SNOMEDDescID;
                        qr.Term = qualifierRecord.Term;
                        // Entered-by and entered-date are always reset to the current provider and
                        // the host time, converted to a date string, not taken from the incoming
                        // record.
                        qr.EnteredByIEN = Provider.Handle;
                        qr.EnteredDate = DateFunctions.DateToFMDateStr(Session.HostDateTime);
                        return;
                    }
                }
            }
            var qrNew = new QualifierRecord
            {
                Type = qualifierRecord.Type,
                IEN = qualifierRecord.IEN,
                SNOMEDConceptID = qualifierRecord.SNOMEDConceptID,
                SNOMEDDescID = qualifierRecord.SNOMEDDescID,
                Term = qualifierRecord.Term,
                EnteredByIEN = Provider.Handle,
                EnteredDate = DateFunctions.DateToFMDateStr(Session.HostDateTime),
                Delete = qualifierRecord.Delete
            };
            Qualifiers.Add(qrNew);
        }

        private void CheckTheBoxOnExistingQualifiers(List<QualifierRecord> dialogQualifiers)
        {
            // Merges the qualifiers already on the problem into the list returned by the dialog.
            // Matches are found by SNOMED concept ID plus type, and each matched dialog entry is
            // marked selected.
            foreach (QualifierRecord qr in Qualifiers)
            {
                var q = FindQualifier(qr, dialogQualifiers);
                if (q == null) continue;
                //since we're now going to overwrite what was returned with what we had, make sure nothing is lost.
                if (String.IsNullOrEmpty(q.SNOMEDDescID))
                {
                    q.SNOMEDDescID = qr.SNOMEDDescID;
                }
                if (String.IsNullOrEmpty(q.Term))
                {
                    q.Term = qr.Term;
                }
                // Zero and empty values count as "missing", so for example a dialog entry with IEN
                // 0 takes the stored IEN of the existing qualifier.
                if (q.EnteredByIEN == 0)
                {
                    q.EnteredByIEN = qr.EnteredByIEN;
                }
                if (String.IsNullOrEmpty(q.EnteredDate))
                {
                    q.EnteredDate = qr.EnteredDate;
                }
                if (q.IEN == 0)
                {
                    q.IEN = qr.IEN;
                }
                q.IsSelected = true;
            }
        }

        public void UpdateEducations(EducationRecord edu, bool value)
        {
            //Takes an education record to add or delete from the visit.
            //Then updates the CVG portion of the number line

            //Bool value is used either to add or delete.
            if (value)
            {
                // A new record is built instead of adding edu itself. IEN 0 marks it as not yet
                // stored, and the visit and provider fields stay 0 or empty while the encounter
                // has no IEN.
                if (edu != null)
                {
                    var eRecord = new EducationRecord
                                  {
                                      Topic = edu.Topic,
                                      EdMneumonic = edu.EdMneumonic,
                                      IEN = 0,
                                      VisitIEN = (Encounter.IEN == 0) ? 0 : Encounter.IEN,
                                      ProviderIEN = (Encounter.IEN == 0) ? 0 : Encounter.ProviderIEN,
                                      ProviderName = (Encounter.IEN == 0) ? "" : Encounter.ProviderName,
                                      ProblemIEN = Problem.IEN
                                  };
                    Problem.Educations.Add(eRecord);
                }
            }
            else
            {
                if (edu != null)
                {
                    // Removal is local first, then the stored education is deleted by its IEN; an
                    // entry added in this session still has IEN 0.
                    Problem.Educations.Remove(edu);
                    //edu.IEN is the identifier for the education that is to be deleted
                    ProblemRepos.DeleteVisitEducation(edu.IEN);
                }
            }
            NotifyPropertyChanged("HasAnyEducation");
            // The CVG part of the number line is rebuilt after either branch, even when edu was
            // null and nothing changed.
            RePopulateCVGs();
        }

        public void UpdateEducationsByMnemonic(string value, bool isSelected)
        {
            // The comparison ignores case through ToUpper. Educations already on the problem are
            // searched before EdSubtopics, so a match there takes priority.
            EducationRecord edu = Problem.Educations.FirstOrDefault(e => e.EdMneumonic.ToUpper() == value.ToUpper());
            if (edu == null) edu = EdSubtopics.FirstOrDefault(e => e.EdMneumonic.ToUpper() == value.ToUpper());
            if (edu != null)
                UpdateEducations(edu, isSelected);
        }

        public void UpdateEducationsByTopic(string value, bool isSelected)
        {
            // Works the same way as the mnemonic lookup, but matches on Topic, again ignoring
            // case.
            EducationRecord edu = Problem.Educations.FirstOrDefault(e => e.Topic.ToUpper() == value.ToUpper());
            if (edu == null) edu = EdSubtopics.FirstOrDefault(e => e.Topic.ToUpper() == value.ToUpper());
            if (edu != null)
                UpdateEducations(edu, isSelected);
        }

        public void UpdateProblemData()
        {
            // Only raises notifications, for callers that have changed the problem's planning data
            // directly.
            this.NotifyPropertyChanged("LoginProviderLatestInfo");
            this.NotifyPropertyChanged("GoalNotes");
            this.NotifyPropertyChanged("CarePlans");
            this.NotifyPropertyChanged("VisitInstructions");
            this.NotifyPropertyChanged("OBNotes");
            this.NotifyPropertyChanged("CarePlanningActivities");
            this.NotifyPropertyChanged("SummaryAll");
            this.NotifyPropertyChanged("SummaryLatest");
            this.NotifyPropertyChanged("Problem");
        }

        private void DeleteCarePlan(PlanningInstruction pi, bool logicalDelete, string deleteType, string otherReason)
        {
            // A logical delete marks the care plan as entered in error and keeps the reason, while
            // the other branch removes the instruction by type and IEN.
            var opResult = logicalDelete
                ? ProblemRepos.SetCarePlanEnteredInError(pi, deleteType, otherReason)
                : ProblemRepos.DeleteInstruction(pi.IType, pi.IEN);
            //If something was deleted then remove it from the local collection.
            if (opResult.StatusOk != null && opResult.StatusOk.Value)
            {
                if (pi.IType == InstructionType.CarePlan)
                {
                    CarePlans.Remove(pi);
                }
                else if (pi.IType == InstructionType.GoalNote)
                {
                    GoalNotes.Remove(pi);
                }

                //repopulate both the CarePlans and Visit Instructions
                Problem = MVM.LoadProblem(Problem);
                RePopulateCVGs();
            }
        }

        private bool FilterInfoUnit(object item)
        {
            var pi = item as ProblemUnitInfo;
            // An item passes when it is a ProblemUnitInfo whose Owner matches at least one
            // selected provider tab; non-matching types are hidden.
            return pi != null && ProviderInfos.Any(p => (p.Owner == pi.Owner) && p.IsSelected);
        }

        private void FilterProviderTabs()
        {
            // The filter attaches only when the default view is a ListCollectionView; otherwise
            // the series stays unfiltered.
            var cvInfo = CollectionViewSource.GetDefaultView(UnitInfoSeries) as ListCollectionView;
            if (cvInfo != null)
            {
                cvInfo.Filter = FilterInfoUnit;
            }
        }

        private bool FilterUnitInfoSeries(object item)
        {
            var pi = item as ProblemUnitInfo;
            return pi != null && pi.IsSelected;
        }

        private QualifierRecord FindQualifier(QualifierRecord qualifier, List<QualifierRecord> qualifiers)
        {
            // Qualifiers match on SNOMED concept ID and type together, so the same concept under
            // another type does not match. The first match is returned, or null if there is none.
            return qualifiers.Find(qr => (qr.SNOMEDConceptID == qualifier.SNOMEDConceptID) && (qr.Type == qualifier.Type));
        }

        private WordProcessingField GetEducationDetail()
        {
            var result = new WordProcessingField();

            return result;
        }

        private bool GetSNOMED(string snomedHint)
        {
            var snmd = (SNMDSVC)Session.FindServiceByProgID(@"BEHSNMDSVC.SNMDSVC");
            string snomedRes = snmd.ExecuteLaterality(snomedHint, true);
            // The lookup result is a caret-delimited string that must have at least three pieces.
            // Fewer pieces shows a message and stops the lookup.
            if (snomedRes.PieceCount("^") < 3)
            {
                ShowMessage("APELON: Execute() returned: " + snomedRes +", should return ( SNOMEDDescID ^ SNOMEDConceptID ^ SNOMEDDesc ).", "Not enough data from APELON : Execute()");
                return false;
            }

            // Pieces 1 and 2 (description ID and concept ID) must both be present; if either is
            // empty the lookup ends quietly.
            if (snomedRes.Piece("^", 1) == "" || snomedRes.Piece("^", 2) == "")
            {
                return false;
            }

            var prob = new ProblemRecord
            {
                SNOMEDDescID = snomedRes.Piece("^", 1),
                SNOMEDConceptID = snomedRes.Piece("^", 2),
                SNOMEDDesc = snomedRes.Piece("^", 3),
                ICD = snomedRes.Piece("^", 4),
                RequireLaterality = snomedRes.Piece("^", 5) != "~",
                DisplayLaterality = snomedRes.Piece("^", 6) == "1",
                DefaultStatus = ProblemStatus.FromCode(snomedRes.Piece("^", 7)),
                RequireEpisodicity = snomedRes.Piece("^", 8) == "1"
            };
            // In edit mode the candidate takes the current IEN, so the duplicate check can tell
            // the problem apart from itself.
            if (InEditMode)
                prob.IEN = Problem.IEN;
            var latRcd = new LateralityRecord(snomedRes.Piece("^", 5));
            prob.Laterality = latRcd.SNOMEDConceptID;

            string action;
            LatDupRecord chosenProblem = ChosenProblem(prob, out action, false);
            return ProcessChosenProblem(prob, chosenProblem, action);
        }

        public LatDupRecord ChosenProblem(ProblemRecord problem, out string action, bool isSave)
        {
            // No duplicate gives null, exactly one is used directly, and two or more open the
            // selection dialog.
            var dup = ProblemRepos.CheckForDuplication(problem, problem.IEN);
            action = "";
            var chosenProblem = dup.Count > 1 ? DisplayDupDialog(dup, "De-Duplicate Problem") : dup.FirstOrDefault();
            if (chosenProblem == null)
            {
                // With no match or a cancelled dialog the view model is reset, and a save is
                // blocked by setting the action to "DO NOT SAVE".
                InitPVM();
                if (isSave)
                    action = "DO NOT SAVE";
                return null;
            }
            action = chosenProblem.Action;
            // During a save, an exact match that belongs to another problem blocks the save. For
            // example, saving IEN 10 when IEN 12 is an exact match gives "DO NOT SAVE".
            if (chosenProblem.ExactMatch && (chosenProblem.IEN != problem.IEN) && isSave)
            {
                AutoClosingMessageBox.Show(problem.SNOMEDDesc + " already exists, can not Save.", "De-Duplicate Problem", 5000);
                action = "DO NOT SAVE";
                return chosenProblem;
            }
            // A positive IEN on the chosen record is copied back onto the candidate, so later
            // steps refer to the stored problem.
            if (chosenProblem.IEN > 0)
            {
                problem.IEN = chosenProblem.IEN;
            }
            if (chosenProblem.ExactMatch && chosenProblem.IEN > 0 && !isSave)
            {
                AutoClosingMessageBox.Show(problem.SNOMEDDesc + " already exists, using existing Problem.", "De-Duplicate Problem", 5000);

            }
            return chosenProblem;
        }

        private bool ProcessChosenProblem(ProblemRecord prob, LatDupRecord chosenProblem, string action)
        {
            bool keepGoing = true;

            // The return value is true only when the chosen record has a positive IEN; null ends
            // with false.
            if (chosenProblem == null)
            {
                return false;
            }
            var newProb = chosenProblem.IEN > 0;
            // For "Select/Edit" on another stored problem, the record is taken from the loaded
            // view models first and then from the repository. It replaces Problem and the new
            // coding is not applied. On the same problem, the coding is applied only if the match
            // is not exact.
            if ((chosenProblem.IEN > 0) && (action == "Select/Edit"))
            {
                if (chosenProblem.IEN != Problem.IEN)
                {
                    ProblemRecord p = null;
                    ProblemViewModel pvm = MVM.AllProblems.FirstOrDefault(pv => pv.Problem.IEN == chosenProblem.IEN);
                    if (pvm != null)
                    {
                        p = pvm.Problem;
                    }

                    if (p == null)
                    {
                        p = ProblemRepos.GetProblemRecord(chosenProblem.IEN, false);
                    }

                    if (p == null) return false;
                    Problem = p;
                    Problem.DefaultStatus = prob.DefaultStatus;
                    keepGoing = false;
                }
                else
                    keepGoing = !chosenProblem.ExactMatch;
            }
            if (keepGoing)
            {
                Problem.SNOMEDDescID = prob.SNOMEDDescID;
                SNOMEDConceptID = prob.SNOMEDConceptID;
                SNOMEDDesc = prob.SNOMEDDesc;
                Problem.ICD = prob.ICD;
                Problem.RequireLaterality = prob.RequireLaterality;
                Problem.Laterality = prob.Laterality;
                Problem.DisplayLaterality = prob.DisplayLaterality;
                Problem.Status = prob.DefaultStatus;
                Problem.RequireEpisodicity = prob.RequireEpisodicity;

                // Asthma status is only re-checked when an ICD is present; otherwise
                // IsAsthmaRelated keeps its earlier value.
                if (Problem.ICD != null)
                {
                    IsAsthmaRelated = ProblemRepos.IsAsthmaCode(Problem.ICD, Problem.SNOMEDDescID);
                }
                //if the description changed we need to reset the fracture table since it might be stale.
                var zero = new ObservableCollection<HealingRecord>();
                Problem.FractureHealings = zero;
            }

            NotifyPropertyChanged("SNOMEDDescPseudo");//wasn't updating Problem Narrative label.
            NotifyPropertyChanged("ProviderNarrative");//wasn't updating Provider Narrative box.
            NotifyPropertyChanged("ProviderText");//wasn't updating Provider Text box.
            NotifyPropertyChanged("Problem");
            NotifyPropertyChanged("HasFractureHealings");//was changing other binding property.
            NotifyPropertyChanged("FractureSummary");//wasn't notifying for a new summary
            NotifyPropertyChanged("FractureHealings");
            return newProb;
        }

        private LatDupRecord DisplayDupDialog(List<LatDupRecord> latlist, string title)
        {
            LatDupRecord selectedLat = null;
            var duplicateLatContext = new DuplicateLatViewModel
            {
                Title = title,
                LatList = latlist
            };
            var duplicateLatView = new DuplicateLatView
            {
                Context = duplicateLatContext
            };
            // The callback closes the window and keeps the choice. Because ShowDialog blocks,
            // selectedLat is set before the return below, and it stays null if the dialog closes
            // without a selection.
            duplicateLatContext.CloseCallback = selected =>
            {
                duplicateLatView.Close();
                if (selected != null)
                    selectedLat = selected;
            };
            duplicateLatView.ShowDialog();
            return selectedLat;
        }

        public ProblemRecord POVEquivalentProblems(ProblemRecord problem)
        {
            var equivalentProblems = ProblemRepos.GetLateralityEquivalents(problem);
            // Works like the duplicate check, but on laterality equivalents. An IEN of 0 means the
            // equivalent does not exist yet, so a new problem is created from its coding, and null
            // is returned if that fails.
            var dupProblem = equivalentProblems.Count > 1
                ? DisplayDupDialog(equivalentProblems, "De-Duplicate Problem for POV")
                : equivalentProblems.FirstOrDefault();
            if (dupProblem == null)
                return null;
            if (dupProblem.IEN == 0)
            {
                ItemRecord irec = new ItemRecord { MappedICD = dupProblem.ICD, SNOMEDConceptID = dupProblem.SNOMEDConceptID, SNOMEDDesc = dupProblem.Desc, SNOMEDDescID = dupProblem.SNOMEDDescID, LateralityInfo = new LateralityRecord() };
                irec.Laterality = dupProblem.Laterality;
                var pvm = MVM.AddNewProblemNI(irec);
                if (pvm == null)
                    return null;
                problem = pvm.Problem;
            }
            else if (dupProblem.IEN != problem.IEN)
            {
                // An equivalent that already exists is taken from a loaded view model if there is
                // one, otherwise from the repository. A match on the same IEN keeps the problem
                // passed in.
                var existingPvm = MVM.AllProblems.FirstOrDefault(pvm => pvm.Problem.IEN == dupProblem.IEN);
                problem = existingPvm != null ? existingPvm.Problem : ProblemRepos.GetProblemRecord(dupProblem.IEN, false);
            }
            return problem;
        }

        private WordProcessingField GetTreatmentDetail()
        {
            var result = new WordProcessingField();
            // Duplicate descriptions are collapsed, so two treatments with the same SNOMED text
            // give one row.
            var distinct = SelectedTreatments.Select(s => s.SNOMEDDesc).Distinct().ToList();
            foreach (string s in distinct)
            {
                result.AddRow(s);
            }

            return result;
        }

        private void InitializeEsigService()
        {
            // Without the signature service no registration happens, and the user only sees a
            // message.
            if (ESig == null)
            {
                ShowMessage("Error: BEHESigService.dll may be missing", "InitializeEsigService Error");
                return;
            }

            // The group name, including its trailing space, is passed unchanged to each of the
            // type registrations below.
            ESig.RegisterGroup("PROBLEM ");
            ESig.RegisterType(825, "PROBLEM ");//ProblemType
            ESig.RegisterType(828, "PROBLEM "); //Laterality
            ESig.RegisterType(826, "PROBLEM "); //ICD
            ESig.RegisterType(827, "PROBLEM "); //CarePlanningActivity
        }

        private List<string> LatestCarePlanningActivities()
        {
            var newList = new List<string>();
            // A visit without an IEN takes the encounter's IEN; if both are 0 an empty list is
            // returned.
            if (Visit.IEN == 0)
            {
                Visit.IEN = Encounter.IEN;
            }

            if (Visit.IEN == 0)
            {
                return newList;
            }

            try
            {
                // Each query groups by date, keeps only the newest group, and turns its items into
                // text lines.
                var distinctLatestTreatmentNames = Problem.Treatments.GroupBy(g => g.VisitDate).OrderByDescending(x => x.Key).Take(1).SelectMany(t => t).Select(tr => tr.SNOMEDDesc);
                var distinctLatestTopicsNames = Problem.Educations.GroupBy(g => g.EducationDate).OrderByDescending(x => x.Key).Take(1).SelectMany(t => t).Select(e => "Had " + e.NormalizedTopic + " education");
                var distinctLatestVINames = VisitInstructions.GroupBy(g => g.VisitDate).OrderByDescending(x => x.Key).Take(1).SelectMany(g => g).Select(vi => "Given a Visit Instruction: " + vi.Texts.Value.Replace("\r\n", " "));

                // The order is visit instructions, then educations, then treatments, and Union
                // drops repeated lines.
                newList = distinctLatestVINames.Union(distinctLatestTopicsNames).Union(distinctLatestTreatmentNames).ToList();
            }
            catch (Exception eek)
            {
                // Any exception is shown with its stack trace, and the list built so far (empty at
                // this point) is returned.
                ShowMessage("Error: " + eek.Message + "\r\n\r\nStack Trace\r\n" + eek.StackTrace, "LatestCarePlanningActivities Error");
            }
            return newList;
        }

        private List<PlanningInstruction> LatestCarePlans()
        {
            // Only the first care plan for each IEN is kept, so two entries with IEN 5 count once.
            var distCps = Problem.CarePlans.GroupBy(g => g.IEN).Select(grp => grp.FirstOrDefault());//distinct of same IEN (because of OIDs in IFlowsheet this will probably return two from one, sigh).
            var seriesCps = new List<PlanningInstruction>();
            seriesCps.AddRange(distCps);
            // Comparing y before x sorts the list newest first, so cLatest is the most recent care
            // plan.
            seriesCps.Sort((x, y) => DateTime.Compare(y.EnteredDate, x.EnteredDate));//put most recent first in the List.
            var con = new List<PlanningInstruction>();
            // Keeps every care plan entered on the newest calendar day, ignoring the time. For
            // example, with entries at 09:00 and 15:00 on one day and another on the day before,
            // the two same-day entries are kept.
            PlanningInstruction cLatest = seriesCps.FirstOrDefault();
            //get only the most recent date in this list (by year month and day).
            if (cLatest != null)
                con.AddRange(
                    from pi in seriesCps
                    where pi.EnteredDate.Year == cLatest.EnteredDate.Year
                          && pi.EnteredDate.Month == cLatest.EnteredDate.Month
                          && pi.EnteredDate.Day == cLatest.EnteredDate.Day
                    select pi);
            return con;
        }

    }
}
