/*
 * Two cover layouts: Horizontal is 0, and Vertical follows as 1.
 */
using System;
using System.Runtime.InteropServices;

namespace vcActiveForms
{

	/// <summary>
	/// TXOrientation.
	/// </summary>
	[Guid("6BA31C9F-D202-492a-B621-69355BDF69DD")]
	public enum TXOrientation
	{
        Horizontal = 0,
        Vertical
    }
}
