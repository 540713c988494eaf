using System.Globalization;
using System.Windows.Controls;
using System.Windows.Input;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// Text box that takes typed numbers only (digits, a decimal separator, a leading minus);
    /// Value is its text.
    /// </summary>
    public class NumericInput : TextBox
    {
        public string Value { get => Text; set => Text = value; }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            string text = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, e.Text);
            e.Handled = !(text == "-" || double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out _));
            base.OnPreviewTextInput(e);
        }
    }
}
