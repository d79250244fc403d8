using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace vcActiveForms
{

	/// <summary>
	/// This interface describes a form container.
	/// </summary>
	[Guid("4549DDC9-EA84-4637-BC4B-A047DAC573C0")]
	public interface IvcContainedForm : IvcCaptionedForm, IvcBaseForm
	{

		/// <summary>
		/// Creates a form based upon a formClass
		/// </summary>
		/// <param name="containedFormClass">Indicates the type of container to build</param>
		/// <returns>A container form</returns>
		Form CreateContainedForm(FENLEVEL.VC.ActiveForms.ContainedFormClass containedFormClass);

		/// <summary>
		/// Gets or sets text containing form names, in configuration file format.
		/// </summary>
		string FormLayout
		{get; set;}
	}
}
