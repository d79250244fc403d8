/*
 * A view receives its data context through the write-only Context property.
 */
namespace NORVOTRO.Interface.View
{
    public interface IView
    {
        object Context { set; }
    }
}
