using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FENLEVEL.VC.Controls
{
	/// <summary>
	/// Entry Dialog for information between two dates.
	/// </summary>
	public class TvcDateRangeDlg : Component
	{
		private System.ComponentModel.IContainer components = null;
		#region Private Declarations

		private Boolean FDateOnly;
		private Double FFMDateStart;
		private Double FFMDateStop;
		private String FFormat;
		private String FInstruction;
		private String FLabelStart;
		private String FLabelStop;
		private String FRelativeStart;
		private String FRelativeStop;
		private Boolean FRequireTime;
		private String FTextOfStart;
		private String FTextOfStop;

		#endregion

		#region Public Members
		/// <summary>
		/// Constructor
		/// </summary>
		public TvcDateRangeDlg()
		:
			base()
		{
			// These defaults are set before InitializeComponent here, but after it in the
			// container constructor. Neither order depends on the other.
			this.Instruction = "Enter a date range -";
			this.LabelStart = "Begin Date";
			this.LabelStop= "End Date";
			this.Format = "dd-MMM-yyyy hh:mm";
			InitializeComponent();
		}

		public TvcDateRangeDlg(System.ComponentModel.IContainer container)
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			container.Add(this);
			InitializeComponent();
			this.Instruction = "Enter a date range -";
			this.LabelStart = "Begin Date";
			this.LabelStop= "End Date";
			this.Format = "dd-MMM-yyyy hh:mm";
		}

		#region Public Properties
		/// <summary>
		/// This flag, when True, indicate an input date in Dialog
		/// </summary>
		private Boolean DateOnly
		{
			get {return FDateOnly;}
			set {SetDateOnly(value);}
		}


		/// <summary>
		/// This is a read-only property that allows the user to retrieve 
		/// Start time in users' format.
		/// </summary>
		private Double FMDateStart
		{
			get {return FFMDateStart;}
			set {SetFMDateStart(value);}
		}

		/// <summary>
		/// This is a read-only property that allows the user to retrieve 
		/// Stop Time in users' format.
		/// </summary>
		private Double FMDateStop
		{
			get {return FFMDateStop;}
			set {SetFMDateStop(value);}
		}

		/// <summary>
		/// This allows the user to optionally 
		/// set a specific instruction text in order to displayed in a dialog box.
		/// </summary>
		private String Instruction
		{	
			get {return FInstruction;}
			set {FInstruction = value;}
		}

		/// <summary>
		/// This allows the user to optionally set a label text that will 
		/// be associated with the Start Time edit box.
		/// </summary>
		private String LabelStart 
		{
			get {return FLabelStart;}
			set {FLabelStart = value;}
		}

		/// <summary>
		/// This allows the user to optionally set a label text that will be 
		/// associated with the Stop Time edit box.
		/// </summary>
		private String LabelStop
		{
			get {return FLabelStop;}
			set {FLabelStop = value;}
		}

		/// <summary>
		/// This flag, when True, indicates an input time is required in Selection Dialog
		/// </summary>
		private Boolean RequireTime
		{
			get {return FRequireTime;}
			set {SetRequireTime(value);}
		}

		/// <summary>
		/// This flag, When set, indicates an output flag 
		/// </summary>
		private String Format
		{
			get {return FFormat;}
			set {FFormat = value;}
		}

		/// <summary>
		/// This is a read-only property that allows the user 
		/// to retrieve Start time in Text.
		/// </summary>
		private String TextOfStart
		{
			get {return FTextOfStart;}
			set {SetTextOfStart(value);}
		}

		/// <summary>
		/// This is a read-only property that allows the user     
		/// to retrieve Stop time in Text.
		/// </summary>
		private String TextOfStop
		{
			get {return FTextOfStop;}
			set {SetTextOfStop(value);}
		}
		#endregion

		#endregion
		#region Private Members

		/// <summary>
		/// Function used to show Dialog.
		/// 
		/// This function always return True when it is called, in asynchronous mode.
		/// </summary>
		private Boolean Execute()
		{
			Boolean result = false;
			TvcfrmDateRange dateRange = new TvcfrmDateRange();

			try
			{
				dateRange.FCalStart.Text = FTextOfStart;
				dateRange.FCalStop.Text = FTextOfStop;
				// A positive numeric date replaces the stored text with text formatted by Format.
				// Zero or negative leaves the text as given.
				if (FFMDateStart > 0)
				{
					dateRange.FCalStart.FMDateTime = FFMDateStart;
					dateRange.FCalStart.Text = ControlCom.FormatFMDateTime(FFormat, FFMDateStart);
				}
				if (FFMDateStop > 0)
				{
					dateRange.FCalStop.FMDateTime = FFMDateStop;
					dateRange.FCalStop.Text = ControlCom.FormatFMDateTime(FFormat, FFMDateStop);
				}
				dateRange.FCalStart.DateOnly = FDateOnly;
				dateRange.FCalStop.DateOnly = FDateOnly;
				dateRange.FCalStart.RequireTime = FRequireTime;
				dateRange.FCalStop.RequireTime = FRequireTime;
				dateRange.lblInstruct.Text = FInstruction;
				dateRange.lblStart.Text = FLabelStart;
				dateRange.lblStop.Text = FLabelStop;
				// The dialog is modal. On anything but OK, the stored values stay as they were
				// before the call.
				result = (dateRange.ShowDialog() == System.Windows.Forms.DialogResult.OK);
				if (result)
				{
					FTextOfStart = dateRange.FCalStart.Text;
					FTextOfStop = dateRange.FCalStop.Text;
					FFMDateStart = dateRange.FCalStart.FMDateTime;
					FFMDateStop = dateRange.FCalStop.FMDateTime;
					FRelativeStart = dateRange.FCalStart.RelativeTime;
					FRelativeStop = dateRange.FCalStop.RelativeTime;
				}
			}
			finally
			{
			}
			return result;
		}

		/// <summary>
		/// Sets the DateOnly property, and takes RequireTime off and change output format.
		/// </summary>
		/// <param name="value">True: turn DateOnly and RequireTime off.
		/// False: turn DateOnly off and leave RequireTime unaffected.
		/// </param>
		private void SetDateOnly(Boolean value)
		{
			FDateOnly = value;
			if (FDateOnly) 
			{
				FRequireTime = false;				
				// Casting to int drops the time fraction. Going through the setter also reformats
				// the text with the format that is current before the change below.
				FMDateStart = (int)FFMDateStart;
				FMDateStop = (int)FFMDateStop;
				// The format is switched only when it is still exactly the default, so a custom
				// format is kept.
				if (FFormat == "dd-MMM-yyyy hh:mm")
					FFormat = "dd-MMM-yyyy";
			}
		} // SetDateOnly

		/// <summary>
		/// Sets the RequireTime property, and changes output format if necessary.
		/// </summary>
		/// <param name="value">when True, change output format, when False, 
		/// leave format unchanged.</param>
		private void SetRequireTime(Boolean value)
		{
			FRequireTime = value;
			if (FRequireTime) 
			{
				if (FFormat =="dd-MMM-yyyy")
					FFormat = "dd-MMM-yyyy hh:mm";
				// Requiring time turns DateOnly off. SetDateOnly(false) only clears the flag and
				// leaves the values untouched.
				SetDateOnly(false);
			}
		} // SetRequireTime


		/// <summary>
		/// Sets the FMDate property and FTextOfStart property.
		/// </summary>
		/// <param name="value">Start date/time in FileMan GMT format</param>
		private void SetFMDateStart(Double value)
		{		
			FFMDateStart = value;		
			// The text is always regenerated from the numeric date, so any text set earlier is
			// overwritten.
			FTextOfStart = ControlCom.FormatFMDateTime(FFormat, FFMDateStart);				
		}

		/// <summary>
		/// Sets the FMDateStop property and FTextOfStop property.
		/// </summary>
		/// <param name="value">Start date/time in FileMan GMT format</param>
		private void SetFMDateStop(Double value)
		{		
			FFMDateStop = value;		
			FTextOfStop = ControlCom.FormatFMDateTime(FFormat, FFMDateStop);				
		}

		/// <summary>
		/// Sets the FMDateStart property and TextOfStart property.
		/// </summary>
		/// <param name="value">Start date/time as text</param>
		private void SetTextOfStart(String value)
		{
			FTextOfStart = value;	
			// Setting text resets the numeric date to DateTime.MinValue.ToOADate(), which is
			// negative. Execute's "> 0" test then keeps the text instead of reformatting it.
			FFMDateStart = System.DateTime.MinValue.ToOADate();
		}

		/// <summary>
		/// Sets the FMDateStop property and TextOfStop property.
		/// </summary>
		/// <param name="value">Start date/time as text</param>
		private void SetTextOfStop(String value)
		{
			FTextOfStop = value;
			FFMDateStop = System.DateTime.MinValue.ToOADate();
		}
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion
	}
}
