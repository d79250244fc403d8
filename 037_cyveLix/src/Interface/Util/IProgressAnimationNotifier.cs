/*
 * Exposes one settable flag for whether a progress animation shows.
 */
namespace cyveLix.Interface.Util
{
    public interface IProgressAnimationNotifier
    {
        bool ShowProgressAnimation { get; set; }
    }
}
