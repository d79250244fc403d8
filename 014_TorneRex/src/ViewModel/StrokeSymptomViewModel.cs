using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using NORVOTRO.Base;
using TorneRex.Interface.ViewModel;
using TorneRex.Model;

namespace TorneRex.ViewModel
{
    /// <summary>
    /// The symptom dialog. Adding: the pick list's symptoms are checked on and off (Symptom.IsChecked),
    /// and Save returns one StrokeSymptom per symptom, with the Ien "@" for an unchecked one.
    /// Editing (made with the symptom): Save returns that symptom with its details. Close returns null.
    /// </summary>
    public class StrokeSymptomViewModel : BaseViewModel, ICloseCommandProvider, ISaveCommandProvider
    {
        public StrokeSymptomViewModel() : this(null)
        {
        }

        public StrokeSymptomViewModel(StrokeSymptom strokeSymptom)
        {
            StrokeSymptom = strokeSymptom;
            Symptoms = new ObservableCollection<Symptom>();
            SelectedSymptoms = new ObservableCollection<Symptom>();
        }

        public Action<IList<StrokeSymptom>> CloseCallback { get; set; }
        public ObservableCollection<Symptom> Symptoms { get; private set; }
        public ObservableCollection<Symptom> SelectedSymptoms { get; private set; }

        /// <summary>The symptom being edited; null when adding.</summary>
        public StrokeSymptom StrokeSymptom { get; private set; }

        public bool IsEditing
        {
            get { return StrokeSymptom != null; }
        }

        public bool IsClosing { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                return GetCommand("CloseCommand", _ =>
                {
                    IsClosing = true;
                    if (CloseCallback != null) CloseCallback(null);
                },
                _ => true);
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return GetCommand("SaveCommand", _ =>
                {
                    if (CloseCallback == null) return;
                    if (IsEditing)
                        CloseCallback(new List<StrokeSymptom> { StrokeSymptom });
                    else
                        CloseCallback(Symptoms.Select(s => new StrokeSymptom { Symptom = s, Ien = s.IsChecked ? null : "@" }).ToList());
                },
                _ => true);
            }
        }
    }
}
