/*
 * Base view contract, whose write-only Context receives the bound data object.
 */
namespace TorneRex.Interface.View
{
    public interface IView
    {
        object Context { set; }
    }
}
