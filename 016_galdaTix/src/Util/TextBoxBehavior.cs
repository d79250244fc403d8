/*
 * Defines two attached properties for WPF text boxes. One clears the text when Escape is released.
 * The other selects all text whenever the box gains keyboard focus, including focus gained by a
 * mouse click. Each property's change callback attaches static event handlers to the element, so
 * the behaviour follows the value set in XAML. The static Get/Set pairs are the accessors XAML
 * uses to read and write these properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NORVOTRO.Util;

namespace galdaTix.Util
{
    public class TextBoxBehavior
    {
        /// <summary>
        /// Defaults to false. Setting it to true attaches the KeyUp handler through
        /// OnEscapeClearsTextChanged.
        /// </summary>
        public static readonly DependencyProperty EscapeClearsTextProperty =
            DependencyProperty.RegisterAttached("EscapeClearsText", typeof(bool), typeof(TextBoxBehavior),
                                                new FrameworkPropertyMetadata(false, OnEscapeClearsTextChanged));

        private static void OnEscapeClearsTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only a true value on a TextBox is handled, and other elements are ignored.
            if ((bool)e.NewValue)
            {
                TextBox textBox = d as TextBox;
                if (textBox != null)
                {
                    // Removing before adding keeps a single subscription even when the property is
                    // set to true more than once.
                    textBox.KeyUp -= TextBoxKeyUp;
                    textBox.KeyUp += TextBoxKeyUp;
                }
            }
        }

        static void TextBoxKeyUp(object sender, KeyEventArgs e)
        {
            // Acting on KeyUp means the text is cleared once the Escape key is released.
            if (e.Key == Key.Escape)
            {
                ((TextBox) sender).Text = string.Empty;
            }
        }

        public static void SetEscapeClearsText(DependencyObject dependencyObject, bool escapeClearsText)
        {
            // A null target is ignored here, and the getter returns false for it instead of
            // throwing.
            if (!ReferenceEquals(null, dependencyObject))
                dependencyObject.SetValue(EscapeClearsTextProperty, escapeClearsText);
        }

        public static bool GetEscapeClearsText(DependencyObject dependencyObject)
        {
            if (!ReferenceEquals(null, dependencyObject))
                return (bool)dependencyObject.GetValue(EscapeClearsTextProperty);
            else
                return false;
        }

        /// <summary>
        /// Defaults to false. The callback adds both the focus and mouse handlers when true and
        /// removes them when false.
        /// </summary>
        public static readonly DependencyProperty HighlightTextOnFocusProperty =
            DependencyProperty.RegisterAttached(
            "HighlightTextOnFocus"
            , typeof(bool)
            , typeof(TextBoxBehavior)
            , new PropertyMetadata(false, HighlightTextOnFocusPropertyChanged));

        /// <summary>
        /// Limits the property to TextBox itself, not its descendants, in the designer's property
        /// browser.
        /// </summary>
        [System.Windows.AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.TextBox))]
        [System.Windows.AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
        public static bool GetHighlightTextOnFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(HighlightTextOnFocusProperty);
        }

        public static void SetHighlightTextOnFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(HighlightTextOnFocusProperty, value);
        }

        private static void HighlightTextOnFocusPropertyChanged(
                                                DependencyObject obj,
                                                DependencyPropertyChangedEventArgs e)
        {
            UIElement element = obj as UIElement;
            // Elements that are not UIElements are ignored, because the hooked events belong to
            // UIElement.
            if (element == null) return;

            if ((bool)e.NewValue)
            {
                element.GotKeyboardFocus += OnKeyboardFocusSelectText;
                element.PreviewMouseLeftButtonDown += OnMouseLeftButtonDownSetFocus;
            }
            else
            {
                element.GotKeyboardFocus -= OnKeyboardFocusSelectText;
                element.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDownSetFocus;
            }
        }

        private static void OnKeyboardFocusSelectText(
                                object sender,
                                KeyboardFocusChangedEventArgs e)
        {
            // OriginalSource is checked, so the TextBox that actually received focus is selected
            // even if the handler ran on another element.
            TextBox textbox = e.OriginalSource as TextBox;

            if (textbox != null)
            {
                textbox.SelectAll();
            }
        }

        private static void OnMouseLeftButtonDownSetFocus(
                                object sender,
                                MouseButtonEventArgs e)
        {

            // The click may land on an inner part of the control, so
            // VisualTreeHelpers.FindAncestor looks up the TextBox from the clicked element.
            TextBox textbox = VisualTreeHelpers.FindAncestor<TextBox>(
                                                (DependencyObject)e.OriginalSource);
            if (textbox == null) return;

            // When the box isn't focused yet, it is focused here and the click is marked handled,
            // so the normal caret placement doesn't undo the select-all. Once the box has focus,
            // clicks pass through and place the caret.
            if (!textbox.IsKeyboardFocusWithin)
            {
                textbox.Focus();
                e.Handled = true;
            }
        }
    }
}
