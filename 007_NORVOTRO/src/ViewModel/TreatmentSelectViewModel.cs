/*
 * View model for a dialog that picks treatments for a problem. On first read, Treatments loads the
 * full list from ProblemRepos and swaps in deep copies of the treatments the problem already has.
 * TreatmentItems then regroups that list by Group for display. Save passes the whole Treatments
 * list to CloseCallback and Close passes null. Problem must be set before Treatments or
 * SelectedTreatments is read, since both dereference it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NORVOTRO.Base;
using NORVOTRO.Interface.ViewModel;
using NORVOTRO.Model;
using NORVOTRO.Model.Repository;
using System.Collections.Generic;
using System.Windows.Input;


namespace NORVOTRO.ViewModel
{
    public class TreatmentSelectViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        public TreatmentRecord Treatment { get; set; }

        /// <summary>
        /// An empty list means not loaded yet. If the repository itself returns an empty list, the
        /// next read loads it again.
        /// </summary>
        List<TreatmentRecord> _treatments = new List<TreatmentRecord>();


        public Action<List<TreatmentRecord>> CloseCallback { get; set; }

        #region Problem

        public ProblemRecord Problem { get; set; }
        #endregion

        #region SelectedTreatments

        /// <summary>
        /// Reads and writes Problem.Treatments directly, so changes here reach the problem at once.
        /// Treatments, by contrast, works on copies.
        /// </summary>
        public List<TreatmentRecord> SelectedTreatments
        {
            get
            {
                return Problem.Treatments;
            }
            set
            {
                Problem.Treatments = value;
                NotifyPropertyChanged("SelectedTreatments");
            }
        }
        #endregion

        #region Treatments

        public List<TreatmentRecord> Treatments
        {
            get {
                if (_treatments.Count == 0)
                {
                    _treatments = ProblemRepos.GetTreatments();
                    String sn;
                    String ic;
                    String desc;
                    // For each treatment the problem has, only the first repository record with
                    // the same SNOMEDConceptID is replaced, because of the break.
                    foreach (TreatmentRecord t in Problem.Treatments)
                    {
                        for (int i = 0; i < _treatments.Count; i++)
                        {
                            if (_treatments[i].SNOMEDConceptID == t.SNOMEDConceptID)
                            {
                                // store values to preserve them when an 
                                // element of the array is reset
                                sn = _treatments[i].Group;
                                ic = _treatments[i].ICD;
                                desc = _treatments[i].SNOMEDDescID;

                                // A copy of the problem's record goes into the list, so
                                // cancelling the dialog leaves the problem's treatments
                                // unchanged.
                                _treatments[i] = t.DeepCopy();

                                // set values to preserved ones
                                _treatments[i].Group = sn;
                                _treatments[i].ICD = ic;
                                _treatments[i].SNOMEDDescID = desc;
                                break;
                            }
                        }
                    }
                }
                return _treatments; 
            }
            set
            {
                _treatments = value;
                NotifyPropertyChanged("Treatments");
            }
        }

        #endregion

        #region TreatmentOtherItems

        public List<TreatmentRecord> TreatmentItems
        {
            // Builds a new grouped list on every read from the cached Treatments.
            get { return GetItems(Treatments); }
            set
            {
                Treatments = value;
                NotifyPropertyChanged("TreatmentItems");
            }
        }

        #endregion TreatmentOtherItems

        #region Logic

        private TreatmentRecord FindTreatment(TreatmentRecord item, List<TreatmentRecord> items)
        {
            return items.Find(delegate(TreatmentRecord rec)
            {
                return (rec.SNOMEDConceptID == item.SNOMEDConceptID);
            });
        }

        /// <summary>
        /// Wrap problem list to create groups
        /// </summary>
        /// <param name="treatmentsList">problemlist to process</param>
        /// <returns>Grouped list</returns>
        public List<TreatmentRecord> GetItems(List<TreatmentRecord> treatmentsList)
        {
            // Produces one GroupItem per distinct Group, in first-seen order, each holding every
            // record with that group. Example: records with groups "A", "" and "A" give a
            // GroupItem "A" with two items and a GroupItem "OTHER" with one. GroupItem is added to
            // a List<TreatmentRecord>, so it is itself a TreatmentRecord.
            var returnList = new List<TreatmentRecord>();
            var groupList = GetGroups(treatmentsList);
            foreach (var item in groupList)
            {
                var groupItem = new NORVOTRO.Model.GroupItem() { Group = item.Group, Items = GetItemsOfGroup(treatmentsList, item.Group) };
                returnList.Add(groupItem);
            }

            return returnList;
        }

        private List<TreatmentRecord> GetItemsOfGroup(List<TreatmentRecord> treatmentsList, string group)
        {
            // Returns null for a null or empty list. GetItems calls it only for groups it found,
            // so the list is never empty there.
            if (treatmentsList == null || treatmentsList.Count == 0)
                return null;
            return treatmentsList.FindAll(tr => tr.Group == group);
        }

        private List<TreatmentRecord> GetGroups(List<TreatmentRecord> treatmentsList)
        {
            var groupsList = new List<TreatmentRecord>();
            foreach (var rec in treatmentsList)
            {
                // Changes the records themselves, not copies. An empty Group becomes "OTHER" in
                // the shared list before GetItemsOfGroup runs, which is why the "OTHER" group
                // later matches those records.
                if (rec.Group == "") rec.Group = "OTHER"; // ICD Description group
                if (groupsList.Find(tr => tr.Group == rec.Group) == null)
                    groupsList.Add(rec);
            }
            return groupsList;
        }
        #endregion Logic
        #region ICloseCommandProvider Members

        public bool IsClosing { get; private set; }
        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand",
                                 o =>
                                 {
                                     IsClosing = true;
                                     if (CloseCallback != null)
                                         CloseCallback(null);
                                 },
                                 o => true);
            }
        }

        #endregion

        #region ISaveCommandProvider Members

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand",
                                 o =>
                                 {
                                     // Passes the full cached list, including the copies made for
                                     // the problem's existing treatments, not only the selected
                                     // ones.
                                     if (CloseCallback != null)
                                         CloseCallback(Treatments);
                                 },
                                 o => true);
            }
        }

        #endregion
    }
}
