/*
 * Wraps an EMLevelOfService model for binding, with no copy of its own. Each property reads from
 * and writes straight to the model and then raises a change notification. Model hands back the
 * same instance, so edits made in the view are already in the object the caller holds.
 */
using NORVOTRO.Base;
using NORVOTRO.Model;

namespace NORVOTRO.ViewModel
{
    public class EMLevelOfServiceViewModel : BaseViewModel
    {
        private readonly EMLevelOfService _model;

        /// <summary>
        /// The model is not checked for null; with a null model every property access throws.
        /// </summary>
        public EMLevelOfServiceViewModel(EMLevelOfService model)
        {
            _model = model;
        }

        public EMPatientType PatientType
        {
            get { return _model.PatientType; }
            set
            {
                _model.PatientType = value;
                NotifyPropertyChanged("PatientType");
            }
        }

        public string HistoryAndExam
        {
            get { return _model.HistoryAndExam; }
            set
            {
                _model.HistoryAndExam = value;
                NotifyPropertyChanged("HistoryAndExam");
            }
        }
        public string Complexity
        {
            get { return _model.Complexity; }
            set
            {
                _model.Complexity = value;
                NotifyPropertyChanged("Complexity");
            }
        }

        public string ApproxTime
        {
            get { return _model.ApproxTime; }
            set
            {
                _model.ApproxTime = value;
                NotifyPropertyChanged("ApproxTime");
            }
        }
        public string CPTCode
        {
            get { return _model.CPTCode; }
            set
            {
                _model.CPTCode = value;
                NotifyPropertyChanged("CPTCode");
            }
        }

        public EMLevelOfService Model { get { return _model; } }

        public bool IsSelected
        {
            get { return _model.IsSelected; }
            set
            {
                // Notifies after every write, even when the value is the same.
                _model.IsSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

    }
}
