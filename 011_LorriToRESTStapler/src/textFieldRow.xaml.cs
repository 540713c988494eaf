/*
 * A search row for one text field. The constructor makes the control its own data context.
 * IsChecked marks the row as used and raises PropertyChanged only when the value really changes.
 * The checkbox handler darkens the row while it is ticked. GenerateSearchCondition turns a checked
 * row into a condition on FieldName that carries the single typed text from GetQueryParams.
 * SetValue fills the box from a saved list and ticks the row, so a loaded value is always part of
 * the search.
 */
using DocuWare.Platform.ServerClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// Search criteria row for text fields: the value is sent as typed, so the server's own
    /// syntax (wildcards, EMPTY(), NOTEMPTY()) works in it.
    /// </summary>
    public partial class textFieldRow : UserControl, IFieldRow
    {
        public textFieldRow(string fieldname, string fieldlabel)
        {
            InitializeComponent();
            this.DataContext = this;
            this.FieldName = fieldname;
            this.FieldLabel = fieldlabel;
        }

        private bool ischecked;
        public bool IsChecked
        {
            get { return ischecked; }
            set { if (ischecked == value) return; ischecked = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked))); }
        }
        public string FieldName { get; set; }
        public string FieldLabel { get; set; }

        private void useFieldCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            contentStack.Background = (new BrushConverter().ConvertFrom(useFieldCheckbox.IsChecked.Value ? "#404040" : "#505050")) as SolidColorBrush;
        }

        public List<string> GetQueryParams()
        {
            return new List<string>() { fieldValueTextbox.Text };
        }

        /// <summary>
        /// Returns null for an unchecked row, like the other rows.
        /// </summary>
        public DialogExpressionCondition GenerateSearchCondition()
        {
            if (!IsChecked) return null;
            return new DialogExpressionCondition() { DBName = FieldName, Value = GetQueryParams() };
        }

        public void SetValue(List<string> value)
        {
            // A null or empty list clears the box, and only the first entry is used, so any
            // further values are dropped.
            fieldValueTextbox.Text = (value == null || value.Count == 0) ? string.Empty : value[0];
            IsChecked = true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
