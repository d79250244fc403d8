/*
 * Attached properties that add two behaviours to WPF text boxes. EscapeClearsText empties a
 * TextBox when Escape is released. HighlightTextOnFocus selects all text when a TextBox gains
 * keyboard focus, including focus from a first mouse click. The change callbacks wire static
 * handlers onto the element, so no per-instance state is kept.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace NORVOTRO.Util
{
    public class TextBoxBehavior
    {
        public static readonly DependencyProperty EscapeClearsTextProperty =
            DependencyProperty.RegisterAttached("EscapeClearsText", typeof(bool), typeof(TextBoxBehavior),
                                                new FrameworkPropertyMetadata(false,
                                                                              OnEscapeClearsTextChanged));

        #region EscapeClearsText

        private static void OnEscapeClearsTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to true on a TextBox wires the handler; a false value returns without
            // touching handlers.
            if (!(bool)e.NewValue) return;
            if (!(d is TextBox)) return;
            // OnEscapeClearsTextChanged won't get called again if EscapeClearsText is set false->true->false
            var vc = d as TextBox;
            // Removing before adding keeps exactly one KeyUp subscription when the property is set
            // to true more than once.
            vc.KeyUp -= TextBoxKeyUp;
            vc.KeyUp += TextBoxKeyUp;
        }

        private static void TextBoxKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape) return;
            ((TextBox)sender).Text = string.Empty;
        }

        public static void SetEscapeClearsText(DependencyObject dependencyObject, bool escapeClearsText)
        {
            if (dependencyObject != null)
            {
                dependencyObject.SetValue(EscapeClearsTextProperty, escapeClearsText);
            }
        }

        public static bool GetEscapeClearsText(DependencyObject dependencyObject)
        {
            // A null target reads as false instead of throwing.
            return dependencyObject != null && (bool)dependencyObject.GetValue(EscapeClearsTextProperty);
        }
        #endregion

        #region HighlightTextOnFocus

        public static readonly DependencyProperty HighlightTextOnFocusProperty =
            DependencyProperty.RegisterAttached("HighlightTextOnFocus", typeof(bool),
                typeof(TextBoxBehavior), new PropertyMetadata(false, HighlightTextOnFocusPropertyChanged));

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        public static bool GetHighlightTextOnFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(HighlightTextOnFocusProperty);
        }

        public static void SetHighlightTextOnFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(HighlightTextOnFocusProperty, value);
        }

        private static void HighlightTextOnFocusPropertyChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs e)
        {
            var vc = obj as UIElement;
            if (vc == null) return;

            // True subscribes both handlers and false unsubscribes them; any UIElement is accepted
            // here, not only a TextBox.
            if ((bool)e.NewValue)
            {
                vc.GotKeyboardFocus += OnKeyboardFocusSelectText;
                vc.PreviewMouseLeftButtonDown += OnMouseLeftButtonDownSetFocus;
            }
            else
            {
                vc.GotKeyboardFocus -= OnKeyboardFocusSelectText;
                vc.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDownSetFocus;
            }
        }

        private static void OnKeyboardFocusSelectText(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Uses OriginalSource rather than sender, so when the property sits on a container,
            // whichever TextBox inside it gets focus has its text selected.
            var vc = e.OriginalSource as TextBox;
            if (vc != null)
            {
                vc.SelectAll();
            }
        }

        private static void OnMouseLeftButtonDownSetFocus(object sender, MouseButtonEventArgs e)
        {
            // The clicked element can be a part inside the TextBox, so the search walks up its
            // visual parents to reach the TextBox.
            TextBox vc = VisualTreeHelpers.FindAncestor<TextBox>(e.OriginalSource as DependencyObject);
            if (vc == null) return;
            if (!vc.IsKeyboardFocusWithin)
            {
                vc.Focus();
                // Marking the first click handled keeps the TextBox from placing the caret at the
                // click point, which would undo the SelectAll run by the focus handler. Later
                // clicks on a focused box act normally.
                e.Handled = true;
            }
        }
        #endregion
    }
}
