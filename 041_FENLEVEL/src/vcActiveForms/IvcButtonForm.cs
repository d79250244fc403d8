using System;
using System.Runtime.InteropServices;


namespace vcActiveForms
{
/// <summary>
/// This interface describes a view that can contain its own buttons.
/// </summary>
[Guid("C6A1298E-66A3-4147-B17C-6A37201AB8DA")]
public interface IvcButtonForm : IvcBaseForm
{
        /// <summary>
        /// Gets or sets the form's caption.
        /// </summary>
        string Caption
        { get; set; }
}
}
