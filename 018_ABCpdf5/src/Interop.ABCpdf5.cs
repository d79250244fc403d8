/*
 * Declares the managed side of a COM document component. DocClass is an imported coclass whose
 * methods have no managed bodies, so each call is forwarded by the runtime to the native object,
 * with strings passed as BSTRs and object parameters as VARIANTs. Events raised by that object
 * come in through the _IDocEvents interface, where _IDocEvents_SinkHelper receives the HtmlRender
 * callback and hands it to a single managed delegate. Many Add methods return an int, and GetInfo,
 * SetInfo, Delete, AddImageCopy, AddImageToChain and Chainable take an int identifier.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ABCpdf5
{
	/// <summary>
	/// FHidden hides the type in type-library browsers, and ClassInterfaceType.None means no class
	/// interface is generated, so COM reaches this sink only through _IDocEvents.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IDocEvents_SinkHelper : _IDocEvents
	{
		/// <summary>
		/// Single handler slot, read on every HtmlRender callback; while it is null, callbacks are
		/// dropped.
		/// </summary>
		public _IDocEvents_HtmlRenderEventHandler m_HtmlRenderDelegate;

		public int m_dwCookie;

		/// <summary>
		/// Called by the native document through the event interface with a string and an untyped
		/// object, and forwards both unchanged to the delegate. If no delegate is set, for example
		/// before a handler is attached, the call returns without effect and without raising an
		/// error back to the caller.
		/// </summary>
		public void HtmlRender(string a, object b)
		{
			if (m_HtmlRenderDelegate != null)
			{
				m_HtmlRenderDelegate.Invoke(a, b);
				return;
			}
		}

		/// <summary>
		/// Internal, so only code in this assembly can create a sink; it starts with no handler and
		/// a zero cookie, so callbacks that arrive before a delegate is assigned are ignored.
		/// </summary>
		internal _IDocEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_HtmlRenderDelegate = null;
		}
	}
	/// <summary>
	/// ComImport with a Guid makes `new DocClass()` create the native COM class registered under
	/// that CLSID rather than a managed object. ComSourceInterfaces names _IDocEvents as the
	/// outgoing event interface, written as a null-separated list that ends with a double null.
	/// </summary>
	[ComImport, Guid("5B3EED75-E1A7-4F5B-B438-DD2E9D45641E"), ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FCanCreate), ComSourceInterfaces("ABCpdf5._IDocEvents\0\0")]
	public class DocClass : IDoc, Doc, _IDocEvents_Event
	{
		/// <summary>
		/// Each method below is extern with InternalCall, so the runtime forwards the call to the
		/// COM object. DispId fixes the dispatch number used for late-bound calls, and [Optional]
		/// object parameters travel as VARIANTs that callers may leave out.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(17)]
		public virtual extern int AddPage([In][Optional][MarshalAs(UnmanagedType.Struct)] object Page);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(18)]
		public virtual extern int AddFont([In][MarshalAs(UnmanagedType.BStr)] string FontName, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Language, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Vertical);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(19)]
		public virtual extern int AddText([In][MarshalAs(UnmanagedType.BStr)] string Text);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
		public virtual extern int AddLine([In] double StartX, [In] double StartY, [In] double EndX, [In] double EndY);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(21)]
		public virtual extern int AddImage([In][MarshalAs(UnmanagedType.Struct)] object Image, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Page, [In][Optional][MarshalAs(UnmanagedType.Struct)] object SrcRect);

		/// <summary>
		/// The BSTR result is converted to a managed string, and ID and Type are passed through
		/// unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(22)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetInfo([In] int ID, [In][MarshalAs(UnmanagedType.BStr)] string Type);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(23)]
		public virtual extern int FrameRect([In][Optional][MarshalAs(UnmanagedType.Struct)] object RadiusX, [In][Optional][MarshalAs(UnmanagedType.Struct)] object RadiusY, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Inside);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(24)]
		public virtual extern int FillRect([In][Optional][MarshalAs(UnmanagedType.Struct)] object RadiusX, [In][Optional][MarshalAs(UnmanagedType.Struct)] object RadiusY);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(25)]
		public virtual extern void Delete([In] int ID);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(26)]
		public virtual extern void Save([In][MarshalAs(UnmanagedType.BStr)] string FilePath);

		/// <summary>
		/// The result is marshalled from a VARIANT, so its managed type depends on what the native
		/// object places in it; callers must check or cast it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(27)]
		[return: MarshalAs(UnmanagedType.Struct)]
		public virtual extern object GetData();

		/// <summary>
		/// PathOrData is a VARIANT, so any value the marshaller can convert is accepted here, and
		/// Password may be omitted.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(28)]
		public virtual extern void Read([In][MarshalAs(UnmanagedType.Struct)] object PathOrData, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Password);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(29)]
		public virtual extern int EmbedFont([In][MarshalAs(UnmanagedType.BStr)] string FontName, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Language, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Vertical, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Subset, [In][Optional][MarshalAs(UnmanagedType.Struct)] object OverridePermissions);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(30)]
		public virtual extern void SetInfo([In] int ID, [In][MarshalAs(UnmanagedType.BStr)] string Type, [In][MarshalAs(UnmanagedType.BStr)] string Info);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(31)]
		public virtual extern int AddBookmark([In][MarshalAs(UnmanagedType.BStr)] string Path, [In] bool Expanded);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(32)]
		public virtual extern int AddObject([In][MarshalAs(UnmanagedType.BStr)] string Object);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(33)]
		public virtual extern int Flatten();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(34)]
		public virtual extern void Clear();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(36)]
		public virtual extern int AddGrid();

		[MethodImpl(MethodImplOptions.InternalCall), DispId(40)]
		public virtual extern void Append([In][MarshalAs(UnmanagedType.Struct)] object Doc);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(41)]
		public virtual extern int AddHtml([In][MarshalAs(UnmanagedType.BStr)] string Text, [In][Optional][MarshalAs(UnmanagedType.Struct)] object PrevID);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(42)]
		public virtual extern int AddArc([In] double StartDegrees, [In] double EndDegrees, [In] double CenterX, [In] double CenterY, [In] double RadiusX, [In] double RadiusY, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Filled);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(47)]
		public virtual extern int AddImageFile([In][MarshalAs(UnmanagedType.BStr)] string inPath, [In] int inPage);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(48)]
		public virtual extern int AddImageData([In][MarshalAs(UnmanagedType.Struct)] object inData, [In] int inPage);

		/// <summary>
		/// inImage is marshalled as a COM interface pointer, so it must be an object that
		/// implements Image.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(49)]
		public virtual extern int AddImageObject([In][MarshalAs(UnmanagedType.Interface)] Image inImage, [In] bool inTransparent);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(50)]
		public virtual extern int AddImageCopy([In] int inID);

		/// <summary>
		/// inDoc is passed as a COM interface pointer; a DocClass qualifies because it implements
		/// Doc.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(51)]
		public virtual extern int AddImageDoc([In][MarshalAs(UnmanagedType.Interface)] Doc inDoc, [In] int inPage, [In][MarshalAs(UnmanagedType.BStr)] string inSrcRect);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(52)]
		public virtual extern int AddImageUrl([In][MarshalAs(UnmanagedType.BStr)] string inUrl, [In][Optional][MarshalAs(UnmanagedType.Struct)] object inPaged, [In][Optional][MarshalAs(UnmanagedType.Struct)] object inWidth, [In][Optional][MarshalAs(UnmanagedType.Struct)] object inDisableCache);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(53)]
		public virtual extern int AddImageHtml([In][MarshalAs(UnmanagedType.BStr)] string inHtml, [In][Optional][MarshalAs(UnmanagedType.Struct)] object inPaged, [In][Optional][MarshalAs(UnmanagedType.Struct)] object inWidth, [In][Optional][MarshalAs(UnmanagedType.Struct)] object inDisableCache);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(54)]
		public virtual extern int AddImageToChain([In] int inID);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(55)]
		public virtual extern int AddColorSpaceFile([In][MarshalAs(UnmanagedType.BStr)] string inPath);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(56)]
		public virtual extern int AddColorSpaceSpot([In][MarshalAs(UnmanagedType.BStr)] string inName, [In][MarshalAs(UnmanagedType.BStr)] string inColor);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(63)]
		public virtual extern bool Chainable([In] int inID);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(64)]
		public virtual extern int AddPie([In] double StartDegrees, [In] double EndDegrees, [In] bool Filled);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(65)]
		public virtual extern int AddOval([In] bool Filled);

		/// <summary>
		/// Points is sent as one BSTR, so any splitting of its contents happens on the native side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(66)]
		public virtual extern int AddPoly([In][MarshalAs(UnmanagedType.BStr)] string Points, [In] bool Filled);

		[MethodImpl(MethodImplOptions.InternalCall), DispId(67)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetText([In][MarshalAs(UnmanagedType.BStr)] string Type);

		/// <summary>
		/// Pages is likewise a single BSTR, and the method returns nothing, so failures can only
		/// come back as exceptions from the COM call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(68)]
		public virtual extern void RemapPages([In][MarshalAs(UnmanagedType.BStr)] string Pages);
	}
}
