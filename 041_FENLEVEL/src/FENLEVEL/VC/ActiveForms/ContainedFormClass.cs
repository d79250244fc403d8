/*
 * Declares an empty Windows Forms form subclass whose one member is a parameterless constructor.
 */
using System.Windows.Forms;

namespace FENLEVEL.VC.ActiveForms
{
	public class ContainedFormClass : System.Windows.Forms.Form
	{
		public ContainedFormClass()
		{
		}
	}
}
