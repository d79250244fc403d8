/*
 * Combines a text box and a popup calendar into a nullable date-time editor whose Value and
 * CalendarDate are two-way bindable dependency properties. Typed text is committed through
 * ReadText when the box loses focus. Picking a calendar day closes the popup and sets
 * CalendarDate, whose callback merges that day with the time of Value. Every change of Value flows
 * back through OnValueChanged, which rewrites the box text and moves the calendar's display to the
 * new date.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FENLEVEL.VC.Common
{
    /// <summary>
    /// Date and time entry of the WPF views: the text box ValueBox (typed text is read when it loses
    /// focus; empty text clears Value) and a drop-down calendar whose picked date (CalendarDate)
    /// replaces the date of Value and keeps its time.
    /// </summary>
    public class DateTimePicker : UserControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value",
            typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty CalendarDateProperty = DependencyProperty.Register("CalendarDate",
            typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCalendarDateChanged));

        private readonly Calendar _calendar = new Calendar();
        private readonly Popup _popup = new Popup();

        public DateTimePicker()
        {
            ValueBox = new TextBox();
            ValueBox.LostFocus += (s, e) => ReadText();
            var button = new Button { Content = "...", Width = 22 };
            // The popup does not stay open, so a click outside it closes it without changing
            // anything.
            button.Click += (s, e) => _popup.IsOpen = true;
            _calendar.SelectedDatesChanged += (s, e) =>
            {
                _popup.IsOpen = false;
                CalendarDate = _calendar.SelectedDate;
            };
            _popup.Child = _calendar;
            _popup.PlacementTarget = button;
            _popup.StaysOpen = false;
            var panel = new DockPanel();
            // DockPanel fills its last child with the remaining space, so the button is docked
            // right first and ValueBox must stay the last child added.
            DockPanel.SetDock(button, Dock.Right);
            panel.Children.Add(button);
            panel.Children.Add(_popup);
            panel.Children.Add(ValueBox);
            Content = panel;
        }

        public TextBox ValueBox { get; private set; }

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public DateTime? CalendarDate
        {
            get { return (DateTime?)GetValue(CalendarDateProperty); }
            set { SetValue(CalendarDateProperty, value); }
        }

        private void ReadText()
        {
            DateTime value;
            if (DateTime.TryParse(ValueBox.Text, out value))
                Value = value;
            else if (ValueBox.Text.Trim().Length == 0)
                Value = null;
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DateTimePicker)d;
            var value = (DateTime?)e.NewValue;
            // The shown format stops at minutes, so a Value carrying seconds is displayed without
            // them, though Value itself keeps them.
            picker.ValueBox.Text = value.HasValue ? value.Value.ToString("MM/dd/yyyy HH:mm") : "";
            if (value.HasValue) picker._calendar.DisplayDate = value.Value;
        }

        private static void OnCalendarDateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (DateTimePicker)d;
            var date = (DateTime?)e.NewValue;
            // A cleared calendar selection arrives as null and leaves Value as it was.
            if (!date.HasValue) return;
            // Example: Value on one day at 14:30 plus a picked later day gives that later day at
            // 14:30; with no Value the picked day starts at 00:00.
            TimeSpan time = picker.Value.HasValue ? picker.Value.Value.TimeOfDay : TimeSpan.Zero;
            picker.Value = date.Value.Date + time;
        }
    }
}
