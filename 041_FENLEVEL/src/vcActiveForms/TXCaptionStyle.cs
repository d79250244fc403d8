/*
 * Six caption bar styles, numbered None = 0 through Center = 5, each set explicitly.
 */
using System;
using System.Runtime.InteropServices;

namespace vcActiveForms
{
	/// <summary>
	/// TXCaptionStyle.
	/// </summary>
	[Guid("161C25CA-1732-4791-B51A-36CED7C35683")]
	public enum TXCaptionStyle
	{
        None = 0,
        Title = 1,
        Frame = 2,
        Left = 3,
        Right = 4,
        Center = 5
    }
}
