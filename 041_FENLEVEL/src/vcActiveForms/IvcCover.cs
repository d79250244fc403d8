using System;
using System.Runtime.InteropServices;

namespace vcActiveForms
{
	/// <summary>
	/// This interface describes a list view that has extra properties necessary to do an OK/Cancel. 
	/// </summary>
	[Guid("0A2E3123-97AE-452b-BF06-EA8997FD934E")]
	public interface IvcCover : IvcListView, IvcCaptionedForm, IvcBaseForm
	{

		/// <summary>
		/// Gets or sets whether the container can print this view.
		/// </summary>
		bool AllowPrint
		{get; set;}

		/// <summary>
        /// This is a pre-packaged routine used to do 'cover and detail'
        /// rollback in the event of a system error.It gets called when
		/// the user clicks 'Cancel' on a detail view of masterfile data.
        /// </summary>
        void Canceled();

		/// <summary>
        /// This is a pre-packaged routine used to do 'cover and detail'
        /// saves in the event of normal completion.It gets called when
		/// the user clicks 'Ok' on a detail view of masterfile data.
        /// </summary>
        void Committed();

		/// <summary>
		/// Gets or sets whether the current detail pane is active.
		/// </summary>
		bool DetailPane
		{get; set;}

		/// <summary>
		/// Gets or sets the title for the cover's detail pane.
		/// </summary>
        string DetailTitle
		{get; set;}

		/// <summary>
        /// This is a pre-packaged routine to stub out detail information
        /// in the current view. Need to call Refresh for your surface...
        /// </summary>
        /// <param name="index2">item index</param>
        void GetDetail(int index2);

		/// <summary>
		/// Gets or sets the layout of the cover pane.
		/// </summary>
		TXOrientation Orientation
		{get; set;}

		/// <summary>
        /// Pre-packaged routine to check and see if ok to commit changes to
        /// a masterfile view.
        /// </summary>
        /// <param name="Silent">Optionally request silent query</param>
        /// <returns>"Ok" if ok to proceed</returns>
        string Pending(bool Silent);
	}
}
