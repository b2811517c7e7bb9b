/*
 * Pushes the focused TextBox's text into its bound source now, so a value typed but not yet
 * committed by losing focus is saved.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Web2Pdf.WP78.Controls
{
    public class EnsureBinding
    {
        public static void EnsureBindingIsApplied()
        {
            var tb = FocusManager.GetFocusedElement() as TextBox;

            if (tb == null) return;
            var exp = tb.GetBindingExpression(TextBox.TextProperty);
            if (exp != null)
            {
                exp.UpdateSource();
            }
        }
    }
}
