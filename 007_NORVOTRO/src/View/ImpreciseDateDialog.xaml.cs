using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using FENLEVEL.VC.Common;

namespace NORVOTRO.View
{
    /// <summary>
    /// Interaction logic for ImpreciseDateDialog.xaml
    /// </summary>
    public partial class ImpreciseDateDialog : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImpreciseDateDialog"/> class.
        /// </summary>
        /// <since>0.2</since>
        public ImpreciseDateDialog()
        {
            InitializeComponent();
            // The XAML bindings for AdjustValue and ImpreciseDate resolve against the dialog
            // itself.
            DataContext = this;
        }

        private NORVOTRO.Model.IPDate _impreciseDate = new NORVOTRO.Model.IPDate();
        /// <summary>
        /// Gets or sets the imprecise date.
        /// </summary>
        /// <value>The imprecise date.</value>
        /// <since>0.2</since>
        public NORVOTRO.Model.IPDate ImpreciseDate
        {
            get { return _impreciseDate; }
            set
            {
                _impreciseDate = value;
                AdjustValue = "";
                NotifyPropertyChanged("ImpreciseDate");
            }
        }

        private string _adjustValue = "";
        /// <summary>
        /// Gets or sets the adjust value.
        /// </summary>
        /// <value>The adjust value.</value>
        /// <since>0.2</since>
        public string AdjustValue
        {
            get { return _adjustValue; }
            set
            {
                // The box accepts Return, and the value is stored and acted on only once the text
                // contains a carriage return. Keystrokes before that are neither kept nor raised.
                if (value.Contains("\r"))
                { 
                    _adjustValue = value;
                    // Trim and upper-case turn "t-3\r\n" into "T-3".
                    var parts = _adjustValue.Trim().ToUpperInvariant();
                    if (parts.StartsWith("T"))
                    {
                        // Empty pieces are dropped: "T-3" gives ["T","3"], "T" gives ["T"], and
                        // "T--3" also gives ["T","3"]. Text such as "TODAY" leaves a first piece
                        // other than "T", so nothing changes.
                        var tParts = parts.Split(new[] {'-'}, StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length > 0)
                        {
                            tParts[0] = tParts[0].Trim();
                            if (tParts[0] == "T")
                            {
                                // Today comes from the host session's date, not the local clock.
                                ImpreciseDate = NORVOTRO.Model.IPDate.ToIPDate(VCInit.VCSession().HostDateTime.ToShortDateString());
                                int days = 0;
                                // A missing or non-numeric offset leaves today's date. "T-3" moves
                                // three days back.
                                if (tParts.Length > 1 && int.TryParse(tParts[1].Trim(), out days))
                                {
                                    ImpreciseDate = ImpreciseDate.IPAddDays(-days);
                                }
                            }
                        }
                    }
                    NotifyPropertyChanged("AdjustValue");
                }
            }
        }


        /// <summary>
        /// Handles the Click event of the Ok control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        /// <since>0.2</since>
        void Ok_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Handles the Click event of the Cancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        /// <since>0.2</since>
        void Cancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        void Now_Click(object sender, RoutedEventArgs e)
        {
            // Now uses the same host date as "T" and builds a full month/day/year date.
            DateTime now = VCInit.VCSession().HostDateTime;
            ImpreciseDate = new NORVOTRO.Model.IPDate(now.Year, now.Month, now.Day);
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [Conditional("DEBUG"), DebuggerStepThrough]
        private void VerifyPropertyName(string propertyName)
        {
            
        }

        #endregion

    }
}
