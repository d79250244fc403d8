/*
 * A single flag a view binds to for showing a busy animation.
 */
namespace TorneRex.Interface.Util
{
    public interface IProgressAnimationNotifier
    {
        bool ShowProgressAnimation { get; set; }
    }
}
