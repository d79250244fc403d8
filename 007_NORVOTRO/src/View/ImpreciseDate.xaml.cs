using System;
using System.Windows;
using System.Windows.Controls;
using NORVOTRO.Model;

namespace NORVOTRO.View
{
    /// <summary>
    /// Interaction logic for ImpreciseDate.xaml
    /// </summary>
    public partial class ImpreciseDate : UserControl
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ImpreciseDate"/> class.
        /// </summary>
        /// <since>0.2</since>
        public ImpreciseDate()
        {
            InitializeComponent();

            try
            {
                // Index 0 of each combo is a text placeholder ("Year", "Mon", "Day"). The handlers
                // compare against these exact strings, so renaming one means changing every
                // comparison.
                CboYear.Items.Add("Year");
                // Years run from the current year down to 1951, because 1950 itself fails the i >
                // 1950 test.
                for (int i = DateTime.Now.Year; i > 1950; i--)
                {
                    CboYear.Items.Add(i);
                }

                // Selecting the placeholder raises Year_SelectionChanged while the month and day
                // lists are still empty.
                CboYear.SelectedValue = "Year";

                CboMonth.Items.Add("Mon");

                for (int m = 1; m <= 12; m++)
                {
                    CboMonth.Items.Add(m);
                }

                CboMonth.Text = "Mon";

                // Days stay as the lone placeholder until Month_SelectionChanged fills them for
                // the chosen month and year.
                CboDay.Items.Add("Day");

                CboDay.Text = "Day";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace, "ImpreciseDate");
            }

        }


        #region DependencyProperty ImpreciseDate

        /// <summary>
        /// ImpDate property (of type IPDate) definition
        ///	 The DependencyProperty enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty ImpreciseDateProperty =
                    DependencyProperty.Register("ImpDate", typeof(IPDate), typeof(ImpreciseDate),
                        new FrameworkPropertyMetadata(new IPDate(), OnImpreciseDatePropertyChanged));

        /// <summary>
        /// ImpDate description
        /// </summary>
        /// <value>The ImpDate.</value>
        /// <since>0.2</since>
        public IPDate ImpDate
        {
            get { return (IPDate)GetValue(ImpreciseDateProperty); }
            set { SetValue(ImpreciseDateProperty, value); }
        }

        /// <summary>
        /// Handles a change to the ImpDate property.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        /// <since>0.2</since>
        private static void OnImpreciseDatePropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            var idc = source as ImpreciseDate;
            var impDate = (IPDate)e.NewValue;

            if (impDate == null)
            {
                return;
            }

            if (idc != null)
            {
                // A year of 1 is shown as the "Year" placeholder.
                idc.CboYear.Text = impDate.Year == 1 ? "Year" : impDate.Year.ToString();

                // Only an imprecise date can show placeholders, when ImpMonth or ImpDay is -1. A
                // precise date always shows its month and day.
                if (impDate.Imprecise)
                {
                    idc.CboMonth.Text = impDate.ImpMonth == -1 ? "Mon" : impDate.Month.ToString();
                    idc.CboDay.Text = impDate.ImpDay == -1 ? "Day" : impDate.Day.ToString();
                }
                else
                {
                    idc.CboMonth.Text = impDate.Month.ToString();
                    idc.CboDay.Text = impDate.Day.ToString();
                }
            }
        }
        #endregion

        #region controller events



        /// <summary>
        /// Handles the SelectionChanged event of the CboDay control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        /// <since>0.2</since>
        void Day_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CboDay.SelectedValue != null && CboDay.SelectedValue.ToString() != "Day")
            {
                // A full date is built month/day/year, so March 15, 2020 becomes "3/15/2020".
                ImpDate = IPDate.ToIPDate(CboMonth.SelectedValue + "/" + CboDay.SelectedValue + "/" + CboYear.SelectedValue);
                TxtImpFormatedDate.Text = ImpDate.Display;
            }
            else if (CboDay.SelectedValue != null && CboDay.SelectedValue.ToString() == "Day" && CboMonth.SelectedValue.ToString() != "Mon" && CboYear.SelectedValue.ToString() != "Year")
            {
                // Returning the day to its placeholder falls back to month and year, such as
                // "3/2020".
                ImpDate = IPDate.ToIPDate(CboMonth.SelectedValue + "/" + CboYear.SelectedValue);
                TxtImpFormatedDate.Text = ImpDate.Display;

            }
        }

        /// <summary>
        /// Handles the SelectionChanged event of the CboMonth control.
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        /// <since>0.2</since>
        private void Month_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Days are enabled only while a real month is selected.
            CboDay.IsEnabled = (CboMonth.SelectedValue != null && CboMonth.SelectedValue.ToString() != "Mon");

            if (CboDay.IsEnabled)
            {
                // We can enable the days menu, because did not choose "Mon"
                ImpDate = IPDate.ToIPDate(CboMonth.SelectedValue + "/" + CboYear.SelectedValue);

                // This keeps the "Day" placeholder at index 0 and drops the old days, so the list
                // never mixes two months.
                while (CboDay.Items.Count > 1)
                {
                    CboDay.Items.RemoveAt(1);
                }

                // DaysInMonth accounts for leap years: February 2020 gives 29 entries and February
                // 2021 gives 28. Month is enabled only after a numeric year is picked, which this
                // conversion relies on.
                for (int d = 1; d <= DateTime.DaysInMonth(Convert.ToInt32(CboYear.SelectedValue), Convert.ToInt32(CboMonth.SelectedValue)); d++)
                {
                    CboDay.Items.Add(d);
                }
                TxtImpFormatedDate.Text = ImpDate.Display;
            }
            else if (CboYear.SelectedValue != null && CboYear.SelectedValue.ToString() != "Year")
            {
                // Choosing "Mon" again falls back to a year-only date.
                ImpDate = IPDate.ToIPDate(CboYear.SelectedValue.ToString());
                TxtImpFormatedDate.Text = ImpDate.Display;
            }

        }

        /// <summary>
        /// Handles the SelectionChanged event of the CboYear control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        /// <since>0.2</since>
        private void Year_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CboYear.SelectedValue != null && CboYear.SelectedValue.ToString() != "Year")
            {
                CboMonth.IsEnabled = true;
                // Picking a year sets ImpDate to that year, then rebuilds the days and the date
                // from any month and day still selected.
                ImpDate = IPDate.ToIPDate(CboYear.SelectedValue.ToString());
                TxtImpFormatedDate.Text = ImpDate.Display;
                if (CboMonth.SelectedValue != null && CboMonth.SelectedValue.ToString() != "Mon")
                {
                    int day = CboDay.SelectedIndex;
                    Month_SelectionChanged(sender, e);
                    CboDay.SelectedIndex = Math.Min(Math.Max(day, 0), CboDay.Items.Count - 1);
                }
            }
            else
            {
                CboMonth.IsEnabled = false;
                CboDay.IsEnabled = false;
                // Resetting to the placeholders raises the month and day handlers; neither of them
                // sets a date. ImpDate keeps the last date built.
                CboMonth.SelectedIndex = 0;
                CboDay.SelectedIndex = 0;
            }

        }

        #endregion

    }
}
