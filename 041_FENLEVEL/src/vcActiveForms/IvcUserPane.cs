using System;
using System.Runtime.InteropServices;

namespace vcActiveForms
{
	/// <summary>
	/// This interface describes a list view that has extra properties used in an event handler surface.
	/// </summary>
	[Guid("8D5252D3-5D77-48b0-9772-70FB68D62310")]
	public interface IvcUserPane : IvcListView, IvcCaptionedForm, IvcBaseForm
	{

		/// <summary>
		/// This event routine is called by surfaces listening to the top level hosting window.
		/// </summary>
		/// <param name="EventType">Indicates the class of event that has occurred</param>
		/// <param name="EventStub">Indicates the specific event</param>
		void EventCallback(string EventType, string EventStub);

		/// <summary>
		/// Gets or sets the event type text, which corresponds to the event customer type specified in the event handler.
		/// </summary>
		string EventType
		{get; set;}

		/// <summary>
		/// Call this routine to fill the view's list with items.
		/// </summary>
		/// <returns>-1 if the user or callback aborted
		///          0 if something went wrong
		///          Else the number of items fetched</returns>
		int GetList();

		/// <summary>
		/// Gets or sets the orientation of the view.
		/// </summary>
		TXOrientation Orientation
		{get; set;}

		/// <summary>
		/// This routine is called when an active RPC returns.
		/// </summary>
		/// <param name="Handle">RPC id</param>
		/// <param name="Data">returned data</param>
		void RPCCallback(int Handle, string Data);

		/// <summary>
		/// This routine is called when an active RPC returns an error code.
		/// </summary>
		/// <param name="Handle">RPC id</param>
		/// <param name="ErrorCode">error code</param>
		/// <param name="ErrorText">error text</param>
		void RPCCallbackError(int Handle, int ErrorCode, string ErrorText);

	}
}
