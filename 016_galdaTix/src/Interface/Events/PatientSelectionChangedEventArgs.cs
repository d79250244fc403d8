using System;
using galdaTix.Model;

namespace galdaTix.Interface.Events
{
    /// <summary>
    /// NewSelection is null when the patient is cleared; OriginalSelection is null when no patient
    /// was selected.
    /// </summary>
    public class PatientSelectionChangedEventArgs : EventArgs
    {
        public StringId OriginalSelection { get; private set; }
        public StringId NewSelection { get; private set; }

        public PatientSelectionChangedEventArgs(StringId originalSelection, StringId newSelection)
        {
            OriginalSelection = originalSelection;
            NewSelection = newSelection;
        }
    }

    public delegate void PatientSelectionChangedEventHandler(object sender, PatientSelectionChangedEventArgs e);
    public delegate void VisitSelectionChangedEventHandler(object sender, VisitSelectionChangedEventArgs e);
}
