using System;
using System.Runtime.InteropServices;

namespace vcActiveForms
{

	/// <summary>
	/// This interface describes a button.
	/// </summary>
	[Guid("966B6639-6AD5-40c9-8868-A3AC3E49EBB6")]
	public interface IvcButton : IvcBaseForm
	{

		/// <summary>
		/// Gets or sets caption associated with button.
		/// </summary>
		string Caption
		{get; set;}

		/// <summary>
		/// Gets or sets image file name associated with button.
		/// </summary>
		string ImageFile
		{get; set;}
	}
}
