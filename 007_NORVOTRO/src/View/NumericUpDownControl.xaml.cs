/*
 * Keeps a whole-number text box and its Value in step: the Value setter and change callback write
 * the text, while typing, arrow keys and the step buttons all route back through Value. Typed
 * characters are checked against a signed-digits pattern before they land, and value_TextChanged
 * then parses and clamps the number into Minimum..Maximum. AllowNull decides whether an empty box
 * means null or snaps to Minimum. Steps and text changes raise bubbling routed events so a parent
 * can react without binding.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace NORVOTRO.View
{
    /// <summary>
    /// Interaction logic for NumericBox.xaml 
    /// </summary>
    public partial class NumericBox
    {
        /// <summary>
        /// The change callback keeps the text in step when Value is set through a binding rather
        /// than the CLR setter.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(int?), typeof(NumericBox),
            new PropertyMetadata(0, OnSomeValuePropertyChanged));

        static void OnSomeValuePropertyChanged(DependencyObject target,
            DependencyPropertyChangedEventArgs e)
        {
            var thisControl = target as NumericBox;
            // A null Value shows as an empty box only when AllowNull is set; otherwise the text
            // shows Minimum, though the stored Value stays null.
            if (e.NewValue == null)
                thisControl.TextBoxValue.Text = thisControl.AllowNull ? "" : thisControl.Minimum.ToString();
            else
                thisControl.TextBoxValue.Text = e.NewValue.ToString();
        }

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
            "Maximum", typeof(int), typeof(NumericBox), new UIPropertyMetadata(100));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
            "Minimum", typeof(int), typeof(NumericBox), new UIPropertyMetadata(0));

        private static readonly RoutedEvent ValueChangedEvent =
            EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(NumericBox));

        private static readonly RoutedEvent IncreaseClickedEvent =
            EventManager.RegisterRoutedEvent("IncreaseClicked", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(NumericBox));

        private static readonly RoutedEvent DecreaseClickedEvent =
            EventManager.RegisterRoutedEvent("DecreaseClicked", RoutingStrategy.Bubble,
                typeof(RoutedEventHandler), typeof(NumericBox));

        private readonly Regex _numMatch;

        public NumericBox()
        {
            InitializeComponent();
            // Matches an optional leading minus followed by at least one digit, with no length
            // limit; a lone minus or an empty string does not match.
            _numMatch = new Regex(@"^-?\d+$");
            // Replaces the registered default of 100, so an instance is bounded only by Int32
            // unless Maximum is set afterwards.
            Maximum = Int32.MaxValue;
            Minimum = 0;
            AllowNull = false;
            TextBoxValue.Text = "0";
        }

        #region Support Settings

        /// <summary>
        /// Gets or sets whether or not to allow a null value when the pressing the delete key with all text selected
        /// </summary>
        public bool AllowNull { get; set; }

        /// <summary>
        /// Gets or sets the value of the Textbox
        /// </summary>
        public int? Value
        {
            get { return (int?) GetValue(ValueProperty); }
            set
            {
                int? tmp = value;
                // With AllowNull off, a null assigned here is stored as Minimum.
                if (!AllowNull && value == null)
                    tmp = Minimum;
                // The text is written before SetValue, so value_TextChanged can run and clamp
                // first.
                TextBoxValue.Text = tmp.ToString();
                SetValue(ValueProperty, tmp);
            }
        }
        #endregion
        #region Handlers
        private void ResetText(TextBox tb)
        {
            // Empty text is kept only in nullable mode; other non-matching text, such as "-" left
            // after deleting the digit of "-5", becomes Minimum and is selected so the next
            // keystroke overwrites it.
            if (AllowNull && String.IsNullOrEmpty(tb.Text))
                return;
            tb.Text = Minimum.ToString();
            tb.SelectAll();
        }

        #region Events

        /// <summary>
        /// Maximum property
        /// </summary>
        public int Maximum
        {
            get { return (int) GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// Minimum property
        /// </summary>
        public int Minimum
        {
            get { return (int) GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        #endregion

        #region Routed Events

        /// <summary>
        /// Event Handler Value Changed
        /// </summary>
        public event RoutedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// Event Handler Increase Clicked
        /// </summary>
        public event RoutedEventHandler IncreaseClicked
        {
            add { AddHandler(IncreaseClickedEvent, value); }
            remove { RemoveHandler(IncreaseClickedEvent, value); }
        }

        /// <summary>
        /// Event Handler Decrease Clicked
        /// </summary>
        public event RoutedEventHandler DecreaseClicked
        {
            add { AddHandler(DecreaseClickedEvent, value); }
            remove { RemoveHandler(DecreaseClickedEvent, value); }
        }

        #endregion

        #region events
        private void value_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var tb = (TextBox) sender;
            // Tests the text as it would read after insertion at the caret: "12" with caret 0 and
            // input "-" gives "-12", which passes, while caret 1 gives "1-2", which is blocked.
            string newText = tb.Text.Insert(tb.CaretIndex, e.Text);
            e.Handled = !_numMatch.IsMatch(newText);
        }
        private void value_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = (TextBox) sender;
            if (!_numMatch.IsMatch(tb.Text))
                ResetText(tb);

            if (String.IsNullOrEmpty(tb.Text))
            {
                if (AllowNull)
                    Value = null;
                else
                    Value = Minimum;
            }
            else
            {
                // The regex does not limit length, so a digit string beyond the Int32 range is
                // taken as the bound on its side.
                int parsed;
                // With Maximum 10, "25" parses and is clamped to 10; "99999999999" fails TryParse
                // and becomes Maximum, "-99999999999" becomes Minimum.
                if (Int32.TryParse(tb.Text, out parsed))
                    Value = parsed;
                else
                    Value = tb.Text.StartsWith("-") ? Minimum : Maximum;
                if (Value < Minimum)
                    Value = Minimum;
                if (Value > Maximum)
                    Value = Maximum;
            }
            // Raised on each text change, including the nested changes from a reset or a clamp, so
            // a handler can see it more than once for one edit.
            RaiseEvent(new RoutedEventArgs(ValueChangedEvent));

        }
        private void Increase_Click(object sender, RoutedEventArgs e)
        {
            IncreaseValue();
        }
        private void Decrease_Click(object sender, RoutedEventArgs e)
        {
            DecreaseValue();
        }

        private void value_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Deleting a fully selected box in nullable mode clears Value and is reported as a
            // decrease; the key is not marked handled.
            if (AllowNull && e.IsDown && e.Key == Key.Delete && TextBoxValue.SelectedText == TextBoxValue.Text)
            {
                Value = null;
                RaiseEvent(new RoutedEventArgs(DecreaseClickedEvent));
                return;
            }
            if (e.IsDown && e.Key == Key.Up)
            {
                IncreaseValue();
                return;
            }
            if (e.IsDown && e.Key == Key.Down)
                DecreaseValue();
        }

        #endregion

        private void DecreaseValue()
        {
            // From Minimum the only further step down is to null, and only with AllowNull;
            // otherwise nothing changes and no event is raised.
            if (Value == null) 
                return;

            if (Value > Minimum)
            {
                // Reads and writes through the Value property, so the setter also updates the
                // text.
                Value--;
                RaiseEvent(new RoutedEventArgs(DecreaseClickedEvent));
                return;
            }

            if (AllowNull && Value == Minimum)
            {
                Value = null;
                RaiseEvent(new RoutedEventArgs(DecreaseClickedEvent));
            }
        }

        private void IncreaseValue()
        {
            // Stepping up from null lands on Minimum, not Minimum plus one; at Maximum nothing
            // changes and no event is raised.
            if (Value == null)
            {
                Value = Minimum;
                RaiseEvent(new RoutedEventArgs(IncreaseClickedEvent));
                return;
            }
            if (Value < Maximum)
            {
                Value++;
                RaiseEvent(new RoutedEventArgs(IncreaseClickedEvent));
            }
        }
        #endregion
    }
}
