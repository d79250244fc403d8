/*
 * A date entry control that layers a free-typing text box over a DateTimePicker, with an optional
 * Clear button beside them. Typed text is checked when the box loses focus: it is parsed by
 * DateFunctions.FMDateStrToDate or plain DateTime parsing, held to the MinDate to MaxDate range,
 * then pushed in through DateValue. Calendar picks arrive through the picker's CloseUp handler.
 * Both routes end in dtpDate_CloseUp, which updates the public dtSelectedDate, strSelectedDate and
 * NoDateSet mirrors and, once Load has run, raises DateValueChanged through OnDateChanged.
 * Clearing, by button, ClearDate or an emptied box, resets those mirrors to NullDate and null.
 */
#region NameSpaces

using System;

using System.Windows.Forms;
using Microsoft.Win32;


#endregion   // NameSpaces

namespace FENLEVEL.VC.Common
{
  /// <summary>
  /// txtDate is added to Controls before dtpDate, so it sits on top at the same location; being 100
  /// pixels wide against the picker's 120, it leaves the picker's right-hand strip, where the
  /// drop-down button is, clickable.
  /// </summary>
  public class CtlMaskedDatePicker : System.Windows.Forms.UserControl
  {
    #region Constants

    private const string MODULE_NAME = "ctlMaskedDatePicker";

    #endregion   //Constants
    #region Member attributes

    private System.ComponentModel.Container components = null;

    private System.Windows.Forms.DateTimePicker dtpDate;
    private System.Windows.Forms.Button btnClear;
    private System.Windows.Forms.TextBox txtDate;
    /// <summary>
    /// Bound to OnDateChanged in the Load handler; dtpDate_CloseUp calls it only after Initializing
    /// turns false there, so it is never invoked while still unassigned.
    /// </summary>
    private DateValueChangedEventHandler _evtDateValueChanged;

    /// <summary>
    /// Public mirrors of the chosen date: a date and its short-date text, or NullDate and null when
    /// no date is set.
    /// </summary>
    public System.DateTime dtSelectedDate;
    public string strSelectedDate;
    private bool _allowfuturedates;
    private System.DateTime _maxdate;
    /// <summary>
    /// DateIsSet and the public NoDateSet are always written together as opposites.
    /// </summary>
    private bool DateIsSet;
    private bool _blClearDate;
    public enum DateTimeFormatType { None, ShortDate, ShortTime, DateAndTime,
      // Names the TIU header form uses: a masked date (and time) with calendar and buttons.
      DateMaskedDateCalendarAndButtons = ShortDate, DateTimeMaskedDateCalendarAndButtons = DateAndTime };
    public bool NoDateSet = true;
    /// <summary>
    /// Stored in dtSelectedDate whenever the date is cleared, so callers test NoDateSet rather than
    /// comparing dates.
    /// </summary>
    public System.DateTime NullDate = new System.DateTime(1980,1,1);
    private bool _allowpastdates = true;
    private System.DateTime _mindate = new System.DateTime(1980,1,1);
    private bool _showclearbutton = true;
    private DateTimeFormatType _datetimeformat = DateTimeFormatType.ShortDate;
    /// <summary>
    /// Trimmed box text captured on entry and after each change notification; txtDate_Leave
    /// compares against it to tell whether the user actually edited anything.
    /// </summary>
    string OrigText;
    /// <summary>
    /// Stays true until the Load handler finishes, keeping dtpDate_CloseUp from firing the change
    /// delegate during setup.
    /// </summary>
    bool Initializing = true;

    #endregion   // Member attributes
    #region Construction and Destruction

    #region protected void Dispose( bool )

    protected override void Dispose( bool disposing )
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
      // Forces a full garbage collection every time the control is disposed.
      GC.Collect();
    }

    #endregion //protected void Dispose( bool )

    #region public CtlMaskedDatePicker() (Constructor)

    public CtlMaskedDatePicker()
    {
      // This call is required by the Windows.Forms Designer
      try
      {
        Initializing = true;
        InitializeComponent();
        // Runs after InitializeComponent because it writes to txtDate, which only exists once the
        // designer code has built it.
        InitControl();
      }
      catch (Exception er)
      {
        // Failures are reported through Utility.HandleError rather than rethrown, so construction
        // always completes, possibly with a partly set-up control.
        Utility.HandleError(MODULE_NAME, "ctlMaskedDatePicker (CONSTRUCTOR)", er);
      }
    }      //CtlMaskedDatePicker()

    #endregion //public CtlMaskedDatePicker() (Constructor)
    #endregion   // Construction and Destruction

    #region Component Designer generated code

    #region private void InitializeComponent() (Windows Forms Designer generated code)

    /// <summary>
    /// Required method for Designer support - do not modify the contents of this method with 
    /// the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.dtpDate = new System.Windows.Forms.DateTimePicker();
      this.btnClear = new System.Windows.Forms.Button();
      this.txtDate = new System.Windows.Forms.TextBox();
      this.SuspendLayout();
      // 
      // dtpDate
      // 
      this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      this.dtpDate.Location = new System.Drawing.Point(0, 2);
      this.dtpDate.Name = "dtpDate";
      this.dtpDate.Size = new System.Drawing.Size(120, 20);
      this.dtpDate.TabIndex = 2;
      this.dtpDate.CloseUp += new System.EventHandler(this.dtpDate_CloseUp);
      // 
      // btnClear
      // 
      this.btnClear.Location = new System.Drawing.Point(122, 1);
      this.btnClear.Name = "btnClear";
      this.btnClear.Size = new System.Drawing.Size(41, 23);
      this.btnClear.TabIndex = 1;
      this.btnClear.Text = "Clear";
      this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
      // 
      // txtDate
      // 
      this.txtDate.ForeColor = System.Drawing.SystemColors.ActiveCaption;
      this.txtDate.Location = new System.Drawing.Point(0, 2);
      this.txtDate.Name = "txtDate";
      this.txtDate.Size = new System.Drawing.Size(100, 20);
      this.txtDate.TabIndex = 0;
      this.txtDate.Enter += new System.EventHandler(this.txtDate_Enter);
      this.txtDate.Leave += new System.EventHandler(this.txtDate_Leave);
      // 
      // ctlMaskedDatePicker
      // 
      this.Controls.Add(this.txtDate);
      this.Controls.Add(this.btnClear);
      this.Controls.Add(this.dtpDate);
      this.Name = "ctlMaskedDatePicker";
      this.Size = new System.Drawing.Size(166, 25);
      this.Enter += new System.EventHandler(this.ctlMaskedDatePicker_Enter);
      this.Load += new System.EventHandler(this.ctlMaskedDatePicker_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion //private void InitializeComponent() (Windows Forms Designer generated code)
    #endregion   // Component Designer generated code

    #region Public Methods

    #region Public Events

    #region public event DateValueChangedEventHandler DateValueChanged
    /// <summary>
    /// OnDateChanged event handler delegate
    /// </summary>
    public delegate void DateValueChangedEventHandler(object sender, EventArgs e);

    #endregion //public event DateValueChangedEventHandler DateValueChanged
    #endregion   // Public Events

    public event DateValueChangedEventHandler DateValueChanged;

    #region public bool AllowFutureDates

    public bool AllowFutureDates
    {
      get { return _allowfuturedates; }
      // True gives an upper bound at the end of 2100; false caps entries at today's date. Either
      // way the picker's own limit is updated through MaxDate.
      set { _allowfuturedates = value; MaxDate = value == true ? new DateTime(2100, 12, 31) : DateTime.Today.Date;}
    }
    #endregion   // public bool AllowFutureDates
    #region public bool AllowPastDates

    public bool AllowPastDates
    {
      get { return _allowpastdates; }
      // False makes today the earliest allowed date; true restores the fixed lower bound used
      // elsewhere in the control.
      set { _allowpastdates = value; MinDate = _allowpastdates == false ? DateTime.Today.Date : new DateTime(1980, 1, 1);}
    }

    #endregion   // public bool AllowPastDates
    #region public System.DateTime MinDate

    public System.DateTime MinDate
    {
      get { return _mindate; }
      // The picker limit restricts calendar choices, while typed text is checked against _mindate
      // separately in txtDate_Leave.
      set { _mindate = value; dtpDate.MinDate = _mindate;}
    }

    #endregion   // public System.DateTime MinDate
    #region public System.DateTime MaxDate

    public System.DateTime MaxDate
    {
      get { return _maxdate; }
      // Entry is checked by date only, so the picker takes any time of the last day.
      set { _maxdate = value; dtpDate.MaxDate = _maxdate.Date.AddDays(1).AddTicks(-1);}
    }

    #endregion   // public System.DateTime MaxDate
    #region public System.DateTime DateValue

    public DateTime DateValue
    {
      get { return dtpDate.Value; }
      // Setting a value marks the date as set, shows it as short-date text, then runs the CloseUp
      // handler so the mirrors update and, after Load, DateValueChanged fires, exactly as for a
      // calendar pick.
      set { dtpDate.Value = value; DateIsSet = true; NoDateSet = false; txtDate.Text = dtpDate.Value.ToShortDateString(); dtpDate_CloseUp(new System.Object(), new System.EventArgs());}
    }

    #endregion   // public System.DateTime DateValue
    #region public void ClearDate()

    [System.Diagnostics.DebuggerStepThrough()]
    public void ClearDate()
    {
      try
      {
        // Reuses the button handler, so a programmatic clear raises DateValueChanged under the
        // same rule: only when the box held text.
        btnClear_Click(this, new EventArgs());
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "ClearDate", er);
      }
    }

    #endregion   // public void ClearDate()
    #region public bool ShowClearButton

    public bool ShowClearButton
    {
      get { return _showclearbutton; }
      set
      {
        _showclearbutton = value;
        if (_showclearbutton == true)
        {
          btnClear.Enabled = true;
          btnClear.Visible = true;
          // 168 leaves room for the 120-pixel picker plus the Clear button; 120 fits the picker
          // alone.
          this.Width = 168;
        }
        else
        {
          btnClear.Enabled = false;
          btnClear.Visible = false;
          this.Width = 120;
        }
      }
    }

    #endregion   // public bool ShowClearButton
    #region public DateTimeFormatType DateTimeFormat

    public DateTimeFormatType DateTimeFormat
    {
      get { return _datetimeformat; }
      // The picker is reformatted at once; the text box keeps showing short dates whichever format
      // is chosen.
      set { _datetimeformat = value; SetDateTimeFormat(); }
    }

    #endregion   // public DateTimeFormatType DateTimeFormat
    #region public void DisplayDate()

    [System.Diagnostics.DebuggerStepThrough()]
    public void DisplayDate()
    {
      try
      {
        // Copies the picker's formatted text, so with the custom date-and-time format the box
        // shows the time too, unlike the short-date text written elsewhere.
        txtDate.Text = dtpDate.Text;
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "DisplayDate", er);
      }
    }

    #endregion   // public void DisplayDate()
    #endregion   // Public Methods

    #region Private Methods

    #region private void InitControl()
    private void InitControl()
    {
      try
      {
        if (DateIsSet == false)
        {
          txtDate.Clear();
        }
        else
        {
          txtDate.Text = dtpDate.Value.ToShortDateString();
        }
        // These write the fields directly, not through MaxDate and MinDate, so the picker's own
        // limits are left alone. At construction _allowfuturedates is still false, so _maxdate
        // starts at the session host date and time.
        if (_allowfuturedates == false)
        {
          _maxdate = VCInit.VCSession().HostDateTime;
        }
        else
        {
          _maxdate = new DateTime(2099, 12, 31);
        }

        if (_allowpastdates == false)
        {
          _mindate = VCInit.VCSession().HostDateTime;
        }
        else
        {
          _mindate = new DateTime(1980, 1, 1);
        }
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "InitControl", er);
      }
    }
    #endregion //private void InitControl()
    #region private void SetDateTimeFormat()
    private void SetDateTimeFormat()
    {
      try
      {
        // The two TIU enum names share values with ShortDate and DateAndTime, so they land in
        // those cases.
        switch (_datetimeformat)
        {
          case DateTimeFormatType.DateAndTime:
            this.dtpDate.Format = DateTimePickerFormat.Custom;
            // Single-letter specifiers drop leading zeros: five past three in the afternoon shows
            // as "3:5 PM".
            this.dtpDate.CustomFormat = "M/d/yy h:m tt";
            break;
          case DateTimeFormatType.ShortDate:
            this.dtpDate.Format = DateTimePickerFormat.Short;
            break;
          case DateTimeFormatType.ShortTime:
            this.dtpDate.Format = DateTimePickerFormat.Time;
            break;
          default:
            // Reached for None; the exception is caught just below and reported, leaving the
            // picker's format as it was.
            throw new System.Data.InvalidExpressionException("Unrecognized Date/Time format");
        }
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "SetDateTimeFormat", er);
      }
    }
    #endregion //private void SetDateTimeFormat()

    #region private void ctlMaskedDatePicker_Load(object sender, EventArgs e)
    private void ctlMaskedDatePicker_Load(object sender, EventArgs e)
    {
      try
      {
        Initializing = true;
        // Binding here, then clearing Initializing, means only picks and DateValue sets made after
        // Load notify subscribers.
        _evtDateValueChanged = new DateValueChangedEventHandler(this.OnDateChanged);        
        Initializing = false;
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "InitControl", er);
      }
    }
    #endregion
    #region private void ctlMaskedDatePicker_Enter(object sender, EventArgs e)
    private void ctlMaskedDatePicker_Enter(object sender, EventArgs e)
    {
      try
      {
        // Sends keyboard focus to the text box whenever the control as a whole is entered, so
        // typing goes there, not to the picker or button.
        this.txtDate.Focus();
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "ctlMaskedDatePicker_Enter", er);
      }
    }
    #endregion
    #region private void btnClear_Click(object sender, EventArgs e)

    private void btnClear_Click(object sender, EventArgs e)
    {
      try
      {
        // A local that shadows the OrigText field; it holds the text before clearing so an already
        // empty box raises no event.
        string OrigText = this.txtDate.Text.Trim();
        _blClearDate = true;
        DateIsSet = false;
        NoDateSet = true;
        txtDate.Clear();
        this.dtSelectedDate = NullDate;
        strSelectedDate = null;
        if (DateValueChanged != null)
        {
          if (!String.IsNullOrEmpty(OrigText))
          {
            DateValueChanged(this, new EventArgs());
          }
        }
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "btnClear_Click", er);
      }
      finally { _blClearDate = false; }
    }

    #endregion //private void btnClear_Click(object sender, EventArgs e)
    #region private void dtpDate_CloseUp(object sender, EventArgs e)

    private void dtpDate_CloseUp(object sender, EventArgs e)
    {
      try
      {
        // The clear branch resets the same state as btnClear_Click and consumes the flag.
        if (_blClearDate == true)
        {
          DateIsSet = false;
          NoDateSet = true;
          txtDate.Clear();
          dtSelectedDate = NullDate;
          strSelectedDate = null;
          _blClearDate = false;
        }
        else
        {
          DateIsSet = true;
          NoDateSet = false;
          txtDate.Text = dtpDate.Value.ToShortDateString();
          dtSelectedDate = dtpDate.Value;
          strSelectedDate = dtpDate.Value.ToShortDateString();
        }

        if (Initializing == false)
        {
          // Subscribers reached this way receive a fresh plain object as sender, not this control,
          // unlike the clear and leave paths.
          _evtDateValueChanged(new System.Object(), new System.EventArgs());
        }
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "dtpDate_CloseUp", er);
      }
    }

    #endregion //private void dtpDate_CloseUp(object sender, EventArgs e)
    #region private void txtDate_Enter(object sender, EventArgs e)
    private void txtDate_Enter(object sender, EventArgs e)
    {
      try
      {
        // Records the starting text so leaving without edits can be detected.
        OrigText = this.txtDate.Text.Trim();
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "txtDate_Enter", er);
      }
    }

    #endregion
    #region private void txtDate_Leave(object sender, EventArgs e)
    private void txtDate_Leave(object sender, System.EventArgs e)
    {
      try
      {
        // An emptied box counts as clearing; the event fires directly only when the box held text
        // on entry.
        if (String.IsNullOrEmpty(txtDate.Text.Trim()) == true)
        {
          DateIsSet = false;
          NoDateSet = true;
          dtSelectedDate = NullDate;
          strSelectedDate = null;
          if (this.OrigText != txtDate.Text.Trim() && DateValueChanged != null)
          {
            this.DateValueChanged(this, new EventArgs());
          }
          return;
        }
        // Unchanged text skips parsing and validation entirely, so tabbing through a filled box
        // raises nothing.
        if (txtDate.Text.Trim() == this.OrigText.Trim())
        {
          return;
        }
        // Upper-cased with the current culture before parsing.
        string cStrInput = txtDate.Text.ToUpper(System.Threading.Thread.CurrentThread.CurrentCulture);
        DateTime date = DateFunctions.FMDateStrToDate(cStrInput);
        // The box shows dates as short dates, so its own text is read back that way.
        if (date == new DateTime()) DateTime.TryParse(cStrInput, out date);
        // TryParse leaves the default value on failure, so an unreadable entry just returns focus
        // to the box with no message.
        if (date == new DateTime())
        {
          txtDate.Focus();
          return;
        }

        // Only the day is compared: with _maxdate at a host time of 15:00, any entry on that same
        // day still passes.
        if (date.Date > _maxdate)
        {
          MessageBox.Show("The date entered cannot be after " + _maxdate.ToShortDateString(), "Invalid date", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          txtDate.Focus();
          return;
        }
        if (date.Date < _mindate)
        {
          MessageBox.Show("The date entered cannot be before " + _mindate.ToShortDateString(), "Invalid date", MessageBoxButtons.OK, MessageBoxIcon.Warning);
          txtDate.Focus();
          return;
        }
        else
        {
          // Normalises the box to short-date form, then DateValue runs the CloseUp path, which
          // raises the change and refreshes OrigText.
          txtDate.Text = date.ToShortDateString();
          DateValue = date;
        }
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "txtDate_Leave", er);
      }
    }

    #endregion
    #region public void AddOnDateValueChangedEventHandler

    /// <summary>
    /// Equivalent to subscribing to DateValueChanged directly, with errors reported instead of
    /// thrown.
    /// </summary>
    public void AddOnDateValueChangedEventHandler(DateValueChangedEventHandler handler)
    {
      try
      {
        DateValueChanged += handler;
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "AddOnDateValueChangedEventHandler", er);
      }
    }
    #endregion
    #region public void RemoveOnDateValueChangedEventHandler

    public void RemoveOnDateValueChangedEventHandler(DateValueChangedEventHandler handler)
    {
      try
      {
        DateValueChanged -= handler;
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "RemoveOnDateValueChangedEventHandler", er);
      }
    }
    #endregion
    #region private void OnDateChanged(object o, EventArgs e)
    private void OnDateChanged(object o, EventArgs e)
    {
      try
      {
        if (DateValueChanged != null)
        {
          DateValueChanged(o, e);
        }
        // Resetting the baseline after notifying means a later leave without edits raises nothing.
        OrigText = this.txtDate.Text.Trim();
      }
      catch (Exception er)
      {
        Utility.HandleError(MODULE_NAME, "OnDateChanged", er);
      } 
    }
    #endregion

    #endregion // Private Methods
  }   //class CtlMaskedDatePicker : UserControl
}   //namespace FENLEVEL.VC.Common
