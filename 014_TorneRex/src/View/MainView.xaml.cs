/*
 * Keeps the save button enabled only while the arrival and event pickers both hold text that
 * parses as a date and time, rechecking when either loses focus or the arrival picker turns
 * enabled. It also sets the therapy picker's value to null when its text is left empty on losing
 * focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TorneRex.ViewModel;

namespace TorneRex.View
{
  /// <summary>
  /// Interaction logic for MainView.xaml
  /// </summary>
  public partial class MainView
  {
    public MainView()
    {
      InitializeComponent();
    }

    private void ArrivalDT_LostFocus(object sender, RoutedEventArgs e)
    {
      checkbutton();
    }

    private void EventDT_LostFocus(object sender, RoutedEventArgs e)
    {
      checkbutton();
    }

    private void ArrivalDT_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // The boxed flag is checked so only a change to enabled triggers a recheck.
      if (e.NewValue is bool && ((bool)e.NewValue))
        checkbutton();
    }

    private void checkbutton()
    {
      DateTime dtt; 
     bool arrivalvalid= DateTime.TryParse(ArrivalDT.ValueBox.Text, out dtt);
     // The same out variable is reused because only the parse results matter.
     bool eventvalid = DateTime.TryParse(EventDT.ValueBox.Text, out dtt);
     if (arrivalvalid && eventvalid)
     {
       BTNsave.IsEnabled = true;
     }
     else
     {
       BTNsave.IsEnabled = false;
     }
    
    }

    private void DateTimePicker_LostFocus(object sender, RoutedEventArgs e)
    {
      if (string.IsNullOrEmpty(TherapyDateTime.ValueBox.Text))
      {
        TherapyDateTime.Value = null;
      }
    }
  }
}
