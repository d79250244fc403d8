/*
 * Declares a ToolBarButton subclass whose constructor only calls the base constructor and adds no
 * members of its own.
 */
using Microsoft.VisualBasic;
using System.Windows.Forms;
using FENLEVEL.VC.Common;
using vc = FENLEVEL.VC.Common;

namespace FENLEVEL.VC.ActiveForms
{
	public class ToolButtonEx : ToolBarButton
	{
		public ToolButtonEx() : base()
		{
		}
	}
}
