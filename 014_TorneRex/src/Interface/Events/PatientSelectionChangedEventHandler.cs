/*
 * Delegate signatures for handlers notified when the patient or visit selection changes.
 */
namespace TorneRex.Interface.Events
{
    public delegate void PatientSelectionChangedEventHandler(object sender, PatientSelectionChangedEventArgs e);
    public delegate void VisitSelectionChangedEventHandler(object sender, VisitSelectionChangedEventArgs e);
}
