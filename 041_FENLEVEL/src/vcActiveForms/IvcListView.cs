using System;
using System.Runtime.InteropServices;

namespace vcActiveForms
{
	/// <summary>
	/// This interface describes a view that can display a list of items.
	/// </summary>
	[Guid("D7E0DAF9-D93F-444f-B56E-0192C5A767B2")]
	public interface IvcListView : IvcCaptionedForm, IvcBaseForm
	{

		/// <summary>
		/// Readjusts the view after a resize event.
		/// </summary>
		void AdjustView();

		/// <summary>
		/// Gets or sets the color of alternating rows.
		/// </summary>
		int AlternateColor
		{get; set;}

		/// <summary>
		/// Aborts any pending asynchronous result on the thread doing the data lookup.</summary>
		void AsyncAbort();

		/// <summary>
		/// Gets or sets whether the data needs to be updated.
		/// </summary>
		bool DataNeedsUpdate
		{get; set;}

		/// <summary>
		/// Gets or sets whether updates (e.g. on selection) are deferred until an RPC or event action occurs.
		/// </summary>
		bool DeferUpdate
		{get; set;}

		/// <summary>
		/// This event routine is called by surfaces listening to the top level hosting window.
		/// </summary>
		/// <param name="EventType">Indicates the class of event that has occurred</param>
		/// <param name="EventStub">Indicates the specific event</param>
		void EventCallback(string EventType, string EventStub);

		/// <summary>
		/// Gets or sets text containing form names, in configuration file format.
		/// </summary>
		string FormLayout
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

		/// <summary>
		/// Sets the appearance and behavior of the view.
		/// </summary>
		/// <param name="mainTitle">View title</param>
		/// <param name="helpFileName">Help file name</param>
		/// <param name="headers">Header captions</param>
		/// <param name="sortBy">Header index used to sort items</param>
		void Setup(string mainTitle, string helpFileName, string[] headers, int sortBy);

		/// <summary>
		/// Sets text on the view's footer, normally indicating status a background operation or acknowledge on button click.
		/// </summary>
		/// <param name="text">Caption for label to show status events</param>
		void Status(string text);
	}
}
