// STAND-IN: the Medsphere.Widgets library: the screen a form shows, with the one member called
// (whether it is to be printed).
namespace Medsphere.Widgets
{
    public interface IScreen
    {
        bool Print { get; set; }
    }
}
