using System;
using System.Runtime.InteropServices;

namespace vcActiveForms
{
	/// <summary>
	/// This interface describes a form that can have help.
	/// </summary>
	[Guid("5A7E1BA7-C179-4e94-8309-48BE661F6171")]
	public interface IvcBaseForm
	{

		/// <summary>
		/// Gets or sets help file name.
		/// </summary>
		string HelpFile
		{get; set;}

	}
}
