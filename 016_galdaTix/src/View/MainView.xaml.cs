/*
 * Code-behind for the main AMI entry view. It enables the save button only when both the arrival
 * and onset fields hold parseable date-times, and rechecks when either loses focus or the arrival
 * control becomes enabled. It sets two date controls' values to null when their text is emptied.
 */
using System.Windows.Controls;

using System;
using System.Reflection;
using System.Windows;

namespace galdaTix.View
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : UserControl, IDisposable
    {
        public MainView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
        }

        private void Arrival_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckButton();
        }

        private void Onset_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckButton();
        }

        private void Arrival_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The check runs only when the control becomes enabled, not when it is disabled.
            if ((bool)e.NewValue)
            {
                CheckButton();
            }
        }

        private void CheckButton()
        {
            DateTime DTParse;
            // Only parse success matters and the parsed value is discarded. TryParse uses the
            // current culture's date formats.
            bool arrival = DateTime.TryParse(this.Arrival.ValueBox.Text, out DTParse);
            bool onset = DateTime.TryParse(this.Onset.ValueBox.Text, out DTParse);

            this.BTNSave.IsEnabled = arrival && onset;
        }

        private void TherapyDateTime_LostFocus(object sender, RoutedEventArgs e)
        {
            // An emptied text box sets the control's Value to null, so clearing the text also
            // clears the date.
            if (String.IsNullOrEmpty(this.TherapyDateTime.ValueBox.Text))
                this.TherapyDateTime.Value = null;
        }

        private void EKGDoneDatePicker_LostFocus(object sender, RoutedEventArgs e)
        {
            if (String.IsNullOrEmpty(this.EKGDoneDatePicker.ValueBox.Text))
                this.EKGDoneDatePicker.Value = null;
        }

        /// <summary>
        /// Returns "AMI Ver: " followed by the executing assembly's four-part version number.
        /// </summary>
        private static string AppVersion()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = assembly.GetName();
            Version versionInfo = assemblyName.Version;
            return "AMI Ver: " + versionInfo;
        }
    }
}
