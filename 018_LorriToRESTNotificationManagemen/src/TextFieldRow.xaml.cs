/*
 * Shows one labelled text field as a row that can be switched on or off, and reports its text to
 * the caller. The constructors take a field name and label, and can take a value list. When a
 * value list is given, its first entry fills the textbox and marks the row as used. GetQueryParams
 * hands the current text back as a one-item list, and toggling the checkbox only changes the row's
 * background shade.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for textFieldRow.xaml
    /// </summary>
    public partial class textFieldRow : UserControl, IFieldRow
    {
        public textFieldRow(string fieldname, string fieldlabel)
        {
            InitializeComponent();

            // Makes the control its own DataContext so the XAML bindings read FieldName and
            // FieldLabel from these properties.
            this.DataContext = this;

            this.FieldName = fieldname;
            this.FieldLabel = fieldlabel;
        }

        public textFieldRow(string fieldname, string fieldlabel, List<string> value)
        {
            InitializeComponent();

            this.DataContext = this;

            this.FieldName = fieldname;
            this.FieldLabel = fieldlabel;
            this.FieldLabel = fieldlabel;
            IsChecked = true;
            // A null or empty list leaves the box empty; only the first entry is shown and any
            // later entries are ignored.
            fieldValueTextbox.Text = (value == null || value.Count == 0) ? string.Empty : value[0];
        }

        public bool IsChecked { get; set; }
        public string FieldName { get; set; }
        public string FieldLabel { get; set; }

        private void useFieldCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // A checked box gives the darker #404040 background and an unchecked one gives
            // #505050.
            contentStack.Background = (Brush)(new BrushConverter().ConvertFrom(useFieldCheckbox.IsChecked.Value ? "#404040" : "#505050"));
        }

        public List<String> GetQueryParams()
        {
            // The list always has exactly one item, even when the textbox is empty.
            return new List<string>() { fieldValueTextbox.Text };
        }

        public void SetValue(List<string> value)
        {
            IsChecked = true;
            fieldValueTextbox.Text = (value == null || value.Count == 0) ? string.Empty : value[0];
        }
    }
}
