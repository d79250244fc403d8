using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Data;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;

namespace NORVOTRO.ViewModel
{
    public partial class ProblemViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider, IComparable<ProblemViewModel>
    {
        /// <summary>
        /// This method sorts the goals by date entered and collects all goals entered on the same day as the most recent goal in the list
        /// and returns that as a list of goals to display in the most recently added/edited problem rows.
        /// Implemented for use in the Problem dialog.
        /// </summary>
        private List<PlanningInstruction> LatestGoals()
        {
            List<PlanningInstruction> mySortedList = new List<PlanningInstruction>();
            // One entry per IEN is kept, so duplicates of a goal do not show twice. The first one
            // seen wins, not the newest.
            mySortedList.AddRange(Problem.GoalNotes.GroupBy(g => g.IEN).Select(grp => grp.FirstOrDefault()));
            // Sort goal notes by EnteredDate
            mySortedList.Sort(
                delegate (PlanningInstruction x, PlanningInstruction y)
                {
                    // Arguments are swapped to sort newest first. List.Sort is unstable, so goals
                    // with equal dates may come out in any order.
                    return (DateTime.Compare(y.EnteredDate, x.EnteredDate));
                }
            );
            List<PlanningInstruction> myReturnInstructions = new List<PlanningInstruction>();
            PlanningInstruction latestInstruction = mySortedList.FirstOrDefault();
            // An empty goal list gives an empty result, not null.
            if (latestInstruction != null)
            {
                // Find all instructions in list that have same date as most recent entry and return those
                // Just return most recent entry if list only contains one entry
                myReturnInstructions.AddRange(mySortedList.Where(pi => pi.EnteredDate.Year == latestInstruction.EnteredDate.Year && pi.EnteredDate.Month == latestInstruction.EnteredDate.Month && pi.EnteredDate.Day == latestInstruction.EnteredDate.Day));
            }
            return myReturnInstructions;
        }

        /// <summary>
        /// This method groups the services by date consulted and returns them as a list,
        /// the most recently consulted services first.
        /// Implemented for use in the Problem dialog.
        /// </summary>
        private List<Service> LatestServices()
        {
            // Every service is returned. Grouping by ConsultDate only brings the newest dates to
            // the front, and equal dates stay together.
            IEnumerable<Service> mySortedServices = Problem.Services
                .GroupBy(g => g.ConsultDate)
                .OrderByDescending(x => x.Key)
                .SelectMany(g => g);
            List<Service> servicesToReturn = new List<Service>();
            servicesToReturn.AddRange(mySortedServices);
            return servicesToReturn;
        }

        /// <summary>
        /// This method sorts the visit instructions by date entered and collects
        /// the most recent visit instructions entered in the last day where visit instructions were entered
        /// and returns those as a list of visit instructions to display in the most recently added/edited problem rows.
        /// Implemented for use in the Problem dialog.
        /// </summary>
        private List<VisitInstruction> LatestVisitInstructions()
        {
            // Take(1) keeps only the group with the latest VisitDate, so several instructions
            // sharing that exact value are all returned. An empty list gives an empty result.
            IEnumerable<VisitInstruction> mySortedVisitInstructions = Problem.VisitInstructions
                .GroupBy(g => g.VisitDate)
                .OrderByDescending(x => x.Key)
                .Take(1)
                .SelectMany(g => g);
            List<VisitInstruction> visitInstructionsToReturn = new List<VisitInstruction>();
            visitInstructionsToReturn.AddRange(mySortedVisitInstructions);
            return visitInstructionsToReturn;
        }

        private static readonly List<QualifierRecord> _pEpisodicities = new List<QualifierRecord>();
        private static ObservableCollection<QualifierRecord> _episodicities = new ObservableCollection<QualifierRecord>();

        private bool NotAlreadyInQualifiers(QualifierRecord qualifier)
        {
            return (FindQualifier(qualifier, Qualifiers) == null);
        }

        private void ProcessCheckedQualifiers(List<QualifierRecord> dialogQualifiers)
        {
            foreach (QualifierRecord qr in dialogQualifiers)
            {
                // Only records of the same Type as the first entry are handled. An empty list
                // never reaches this index because the loop body does not run.
                if (qr.Type == dialogQualifiers[0].Type)
                {
                    // A newly checked record that has no IEN yet is queued as an add, with Delete
                    // "0".
                    if (qr.IsSelected && qr.IEN == 0)
                    {
                        if (NotAlreadyInQualifiers(qr))
                        {
                            qr.Delete = "0";
                            AddQualifier(qr);
                        }
                    }
                    else if (!qr.IsSelected && qr.IEN != 0)
                    {
                        // An unchecked record that already has an IEN is queued as a removal, with
                        // Delete "1". Records whose state did not change are skipped.
                        if (NotAlreadyInQualifiers(qr))
                        {
                            qr.Delete = "1";
                            AddQualifier(qr);
                        }
                    }
                }
            }
        }

        private void ShowDataGridDetail(object c)
        {
            IsExpanded = !IsExpanded;
        }

        private void ShowFilteredComments()
        {
            ICollectionView myRowCollectionView = CollectionViewSource.GetDefaultView(CommentRecords);
            if (myRowCollectionView != null)
                myRowCollectionView.Filter = FilterComments;
        }

        private void SynchronizeQualifiersWithProblemViewModel()
        {
            foreach (QualifierRecord qr in Qualifiers)
            {
                // Matching is by SNOMEDConceptID. When no clinical course matches, the qualifier
                // keeps its current Delete flag.
                QualifierRecord newQR = ClinicalCourses.FirstOrDefault(c => c.SNOMEDConceptID == qr.SNOMEDConceptID);
                if (newQR != null)
                    qr.Delete = newQR.Delete;
            }
        }

        private void UpdateUnitInfoSeries()
        {
            NotifyPropertyChanged(nameof(UnitInfoSeries));
        }

        #region IComparable implementation

        public int CompareTo(ProblemViewModel that)
        {
            // A higher Priority sorts first, so it returns -1. A Priority with a value also
            // sorts before a null one.
            if (Priority.HasValue && (!that.Priority.HasValue || Priority > that.Priority))
                return -1;
            // Two null priorities count as equal. Every remaining case returns 1, so a null
            // Priority sorts after one with a value.
            if (Priority == that.Priority && this.Priority.HasValue == that.Priority.HasValue)
                return 0;
            else
                return 1;
        }
        #endregion
    }
}
