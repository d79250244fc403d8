/*
 * Settable progress-animation flag; BaseViewModel implements it and raises PropertyChanged when it
 * changes.
 */
namespace NORVOTRO.Interface.Util
{
    public interface IProgressAnimationNotifier
    {
        bool ShowProgressAnimation { get; set; }
    }
}
