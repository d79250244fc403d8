/*
 * Declares managed views of COM interfaces so .NET code can call native document, image, bookmark,
 * form, HTML-option, rectangle and rendering objects through runtime callable wrappers. Each
 * interface is marked ComImport with a fixed Guid, so the runtime asks the COM object for that
 * exact interface identity rather than defining a new one, and every method carries a DispId for
 * late-bound dispatch. Strings cross as BSTRs, loosely typed arguments and results cross as
 * VARIANTs boxed into object, and interface-typed parameters pass COM interface pointers. Two
 * collection interfaces expose COM enumerators as IEnumerator so foreach works over them. None of
 * these interfaces holds state of its own.
 */
namespace ABCpdf5
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid must equal the IID the native object implements, or the cast to this interface
    /// fails with InvalidCastException. No InterfaceType attribute overrides the dual default, so
    /// early-bound calls go through vtable slots in declaration order, and inserting or reordering
    /// members changes which native entry a call reaches.
    /// </summary>
    [Guid("A4DC5C91-187F-4694-ACF4-839C8630E47F")]
            [TypeLibType((short) 0x1040)]
            [ComImport]
            public interface IDoc
            {
                /// <summary>
                /// Optional object parameters marshal as VARIANT; leaving one out from C# passes
                /// Type.Missing, which reaches COM as the standard parameter-not-found marker.
                /// </summary>
                [DispId(0x11)]
                int AddPage([In, MarshalAs(UnmanagedType.Struct), Optional] object Page);
                [DispId(0x12)]
                int AddFont([In, MarshalAs(UnmanagedType.BStr)] string FontName, [In, MarshalAs(UnmanagedType.Struct), Optional] object Language, [Optional, MarshalAs(UnmanagedType.Struct), In] object Vertical);
                [DispId(0x13)]
                int AddText([In, MarshalAs(UnmanagedType.BStr)] string Text);
                [DispId(20)]
                int AddLine([In] double StartX, [In] double StartY, [In] double EndX, [In] double EndY);
                /// <summary>
                /// Image, Page and SrcRect are VARIANTs, so any boxable value or COM object
                /// compiles here; an unsuitable kind is rejected only at run time, as an exception
                /// raised from the failing HRESULT.
                /// </summary>
                [DispId(0x15)]
                int AddImage([In, MarshalAs(UnmanagedType.Struct)] object Image, [Optional, MarshalAs(UnmanagedType.Struct), In] object Page, [Optional, MarshalAs(UnmanagedType.Struct), In] object SrcRect);
                [DispId(0x16)]
                [return: MarshalAs(UnmanagedType.BStr)]
                string GetInfo([In] int ID, [MarshalAs(UnmanagedType.BStr), In] string Type);
                [DispId(0x17)]
                int FrameRect([Optional, MarshalAs(UnmanagedType.Struct), In] object RadiusX, [MarshalAs(UnmanagedType.Struct), Optional, In] object RadiusY, [In, MarshalAs(UnmanagedType.Struct), Optional] object Inside);
                [DispId(0x18)]
                int FillRect([Optional, MarshalAs(UnmanagedType.Struct), In] object RadiusX, [MarshalAs(UnmanagedType.Struct), Optional, In] object RadiusY);
                [DispId(0x19)]
                void Delete([In] int ID);
                [DispId(0x1a)]
                void Save([MarshalAs(UnmanagedType.BStr), In] string FilePath);
                /// <summary>
                /// If the returned VARIANT carries a SAFEARRAY, the marshaler converts it to a
                /// managed array, so the caller casts the object to the array type it expects.
                /// </summary>
                [return: MarshalAs(UnmanagedType.Struct)]
                [DispId(0x1b)]
                object GetData();
                /// <summary>
                /// PathOrData is a single VARIANT, so a string and a byte array both pass through
                /// the same signature.
                /// </summary>
                [DispId(0x1c)]
                void Read([In, MarshalAs(UnmanagedType.Struct)] object PathOrData, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Password);
                [DispId(0x1d)]
                int EmbedFont([MarshalAs(UnmanagedType.BStr), In] string FontName, [MarshalAs(UnmanagedType.Struct), Optional, In] object Language, [MarshalAs(UnmanagedType.Struct), In, Optional] object Vertical, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Subset, [MarshalAs(UnmanagedType.Struct), Optional, In] object OverridePermissions);
                [DispId(30)]
                void SetInfo([In] int ID, [In, MarshalAs(UnmanagedType.BStr)] string Type, [In, MarshalAs(UnmanagedType.BStr)] string Info);
                /// <summary>
                /// A bool in a COM interface marshals as VARIANT_BOOL by default, so true travels
                /// as -1 and false as 0.
                /// </summary>
                [DispId(0x1f)]
                int AddBookmark([In, MarshalAs(UnmanagedType.BStr)] string Path, [In] bool Expanded);
                [DispId(0x20)]
                int AddObject([In, MarshalAs(UnmanagedType.BStr)] string Object);
                [DispId(0x21)]
                int Flatten();
                [DispId(0x22)]
                void Clear();
                [DispId(0x24)]
                int AddGrid();
                [DispId(40)]
                void Append([In, MarshalAs(UnmanagedType.Struct)] object Doc);
                [DispId(0x29)]
                int AddHtml([MarshalAs(UnmanagedType.BStr), In] string Text, [Optional, MarshalAs(UnmanagedType.Struct), In] object PrevID);
                [DispId(0x2a)]
                int AddArc([In] double StartDegrees, [In] double EndDegrees, [In] double CenterX, [In] double CenterY, [In] double RadiusX, [In] double RadiusY, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Filled);
                [DispId(0x2f)]
                int AddImageFile([In, MarshalAs(UnmanagedType.BStr)] string inPath, [In] int inPage);
                [DispId(0x30)]
                int AddImageData([In, MarshalAs(UnmanagedType.Struct)] object inData, [In] int inPage);
                /// <summary>
                /// MarshalAs Interface passes the wrapper's COM interface pointer directly; unlike
                /// the VARIANT-based AddImage, only an Image compiles here.
                /// </summary>
                [DispId(0x31)]
                int AddImageObject([MarshalAs(UnmanagedType.Interface), In] Image inImage, [In] bool inTransparent);
                [DispId(50)]
                int AddImageCopy([In] int inID);
                /// <summary>
                /// The source rectangle crosses as a BSTR string here, whereas AddImage takes its
                /// SrcRect as a VARIANT.
                /// </summary>
                [DispId(0x33)]
                int AddImageDoc([In, MarshalAs(UnmanagedType.Interface)] Doc inDoc, [In] int inPage, [MarshalAs(UnmanagedType.BStr), In] string inSrcRect);
                [DispId(0x34)]
                int AddImageUrl([In, MarshalAs(UnmanagedType.BStr)] string inUrl, [In, MarshalAs(UnmanagedType.Struct), Optional] object inPaged, [Optional, In, MarshalAs(UnmanagedType.Struct)] object inWidth, [MarshalAs(UnmanagedType.Struct), Optional, In] object inDisableCache);
                [DispId(0x35)]
                int AddImageHtml([In, MarshalAs(UnmanagedType.BStr)] string inHtml, [MarshalAs(UnmanagedType.Struct), In, Optional] object inPaged, [MarshalAs(UnmanagedType.Struct), Optional, In] object inWidth, [MarshalAs(UnmanagedType.Struct), Optional, In] object inDisableCache);
                [DispId(0x36)]
                int AddImageToChain([In] int inID);
                [DispId(0x37)]
                int AddColorSpaceFile([In, MarshalAs(UnmanagedType.BStr)] string inPath);
                [DispId(0x38)]
                int AddColorSpaceSpot([MarshalAs(UnmanagedType.BStr), In] string inName, [In, MarshalAs(UnmanagedType.BStr)] string inColor);
                /// <summary>
                /// The VARIANT_BOOL result maps back to bool, with any nonzero value read as true.
                /// </summary>
                [DispId(0x3f)]
                bool Chainable([In] int inID);
                [DispId(0x40)]
                int AddPie([In] double StartDegrees, [In] double EndDegrees, [In] bool Filled);
                [DispId(0x41)]
                int AddOval([In] bool Filled);
                [DispId(0x42)]
                int AddPoly([In, MarshalAs(UnmanagedType.BStr)] string Points, [In] bool Filled);
                [DispId(0x43)]
                [return: MarshalAs(UnmanagedType.BStr)]
                string GetText([MarshalAs(UnmanagedType.BStr), In] string Type);
                [DispId(0x44)]
                void RemapPages([In, MarshalAs(UnmanagedType.BStr)] string Pages);
            }

            [Guid("63465038-F30F-4ADA-8879-03433FC9DD1E")]
            [TypeLibType((short) 0x1040)]
            [ComImport]
            public interface IImage
            {
                [DispId(1)]
                void SetFile([In, MarshalAs(UnmanagedType.BStr)] string FilePath);
                /// <summary>
                /// A managed byte[] passed here becomes a SAFEARRAY of unsigned bytes inside the
                /// VARIANT on the way in.
                /// </summary>
                [DispId(2)]
                void SetData([In, MarshalAs(UnmanagedType.Struct)] object ByteArray);
                [DispId(12)]
                void Clear();
                /// <summary>
                /// The mask travels as an interface pointer and the flag as VARIANT_BOOL, so both
                /// must be supplied; neither is optional.
                /// </summary>
                [DispId(13)]
                void SetMask([MarshalAs(UnmanagedType.Interface), In] Image inMask, [In] bool inInvert);
            }

            [Guid("F2CD74D5-69A5-41EC-AF6C-A9F80BA11FFC")]
            [TypeLibType((short) 0x1040)]
            [ComImport]
            public interface IXBookmark : IEnumerable
            {
                /// <summary>
                /// DispId -4 is the standard DISPID_NEWENUM. The custom marshaler wraps the
                /// returned IEnumVARIANT as an IEnumerator, and new hides IEnumerable.GetEnumerator
                /// so that foreach over this interface walks the native collection. The marshaler
                /// type string pins an exact assembly identity that the runtime must be able to
                /// load.
                /// </summary>
                [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalCookie="", MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
                [DispId(-4)]
                new IEnumerator GetEnumerator();
                /// <summary>
                /// The new bookmark comes back as an interface pointer wrapped in a runtime
                /// callable wrapper rather than as a VARIANT.
                /// </summary>
                [return: MarshalAs(UnmanagedType.Interface)]
                [DispId(2)]
                XBookmark Add([MarshalAs(UnmanagedType.BStr), In] string Title);
                [return: MarshalAs(UnmanagedType.Interface)]
                [DispId(3)]
                XBookmark Insert([In] int Index, [MarshalAs(UnmanagedType.BStr), In] string Title);
                [DispId(4)]
                void RemoveAt([In] int Index);
                [DispId(5)]
                void Adopt([In, MarshalAs(UnmanagedType.Interface)] XBookmark Bookmark);
                [DispId(6)]
                void Refresh();
            }

            /// <summary>
            /// DefaultMember names Value as the member that late-bound callers, and reflection's
            /// InvokeMember with an empty name, resolve to.
            /// </summary>
            [TypeLibType((short) 0x1040), DefaultMember("Value"), Guid("17BB374D-A143-4BB0-906F-6E58E2BED31B")]
            [ComImport]
            public interface IXField
            {
                [DispId(8)]
                void Focus();
                [DispId(9)]
                void Stamp();
            }

            [Guid("1536ACD3-7C3F-428E-ACB7-2DF353C348D7"), TypeLibType((short) 0x1040)]
            [ComImport]
            public interface IXFields : IEnumerable
            {
                /// <summary>
                /// Same enumerator pattern as the bookmark collection: foreach over IXFields goes
                /// through IEnumVARIANT via the custom marshaler.
                /// </summary>
                [DispId(-4)]
                [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalCookie="", MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
                new IEnumerator GetEnumerator();
            }

            [TypeLibType((short) 0x1040), Guid("51789431-0FF5-4784-956F-3AFB94B489C4")]
            [ComImport]
            public interface IXForm
            {
                [DispId(5)]
                void Stamp();
                [DispId(6)]
                void Refresh();
            }

            [Guid("F1BB560B-73CB-403B-843C-2247937FB2C9"), TypeLibType((short) 0x1040)]
            [ComImport]
            public interface IXHtmlOptions
            {
                [DispId(0x1b)]
                void PageCacheClear();
                [DispId(0x1c)]
                void PageCachePurge();
                [DispId(0x1d)]
                void LinkPages();
                /// <summary>
                /// The VARIANT result is converted to object, and any array inside it becomes a
                /// managed array whose element type follows the native VARIANT type, so callers
                /// cast after inspecting it.
                /// </summary>
                [DispId(30)]
                [return: MarshalAs(UnmanagedType.Struct)]
                object GetTagIDs([In] int ID);
                [return: MarshalAs(UnmanagedType.Struct)]
                [DispId(0x1f)]
                object GetTagRects([In] int ID);
                [return: MarshalAs(UnmanagedType.BStr)]
                [DispId(0x20)]
                string GetScriptReturn([In] int ID);
            }

            /// <summary>
            /// DefaultMember makes String the member that late-bound and reflection-based access
            /// with no member name resolves to.
            /// </summary>
            [Guid("71A8828D-A8AE-4996-A7A0-D0E491C5C285"), DefaultMember("String"), TypeLibType((short) 0x1040)]
            [ComImport]
            public interface IXRect
            {
                [DispId(7)]
                void Move([In] double X, [In] double Y);
                [DispId(8)]
                void Magnify([In] double X, [In] double Y);
                [DispId(9)]
                void Position([In] double X, [In] double Y);
                [DispId(10)]
                void Inset([In] double X, [In] double Y);
                [DispId(12)]
                void Resize([In] double W, [In] double H);
                /// <summary>
                /// All four values are doubles passed by value, so nothing is written back to the
                /// caller.
                /// </summary>
                [DispId(13)]
                void SetRect([In] double X, [In] double Y, [In] double W, [In] double H);
            }

            [TypeLibType((short) 0x1040), Guid("CB710CE5-32ED-4D52-8BBE-90BA63DBAECF")]
            [ComImport]
            public interface IXRendering
            {
                [return: MarshalAs(UnmanagedType.BStr)]
                [DispId(0x12)]
                string Log();
                [DispId(0x13)]
                void Save([In, MarshalAs(UnmanagedType.BStr)] string Path);
                /// <summary>
                /// Like IDoc.GetData, the result is a VARIANT boxed into object, and its concrete
                /// type is decided on the native side.
                /// </summary>
                [DispId(20)]
                [return: MarshalAs(UnmanagedType.Struct)]
                object GetData([MarshalAs(UnmanagedType.BStr), In] string Path);
            }
}
