/*
 * Query row for a numeric field, with a checkbox to include it, an operator list and a
 * NumericUpDown for the value. GetQueryParams turns the chosen operator and number into the list
 * form the query uses, and SetValue reads such a list back to restore the row. Choosing EMPTY or
 * NOTEMPTY hides the number through the NumberVisible property.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for numberfieldrow.xaml
    /// </summary>
    public partial class numberFieldRow : UserControl, IFieldRow, INotifyPropertyChanged
    {
        /// <summary>
        /// Raises PropertyChanged so the bound number editor shows or hides when the operator
        /// changes.
        /// </summary>
        public Visibility NumberVisible { get { return _NumberVisible; } set { _NumberVisible = value; OnPropertyChanged("NumberVisible"); } }
        private Visibility _NumberVisible;
        public numberFieldRow(string fieldname, string fieldlabel)
        {
            InitializeComponent();
            DataContext = this;
            FieldName = fieldname;
            FieldLabel = fieldlabel;
            // SetValue reads whole numbers of any sign; the spinner's own range is 0..100.
            fieldValueNumber.min = int.MinValue;
            fieldValueNumber.max = int.MaxValue;
        }

        //Implementation of IFieldRow Interface
        public bool IsChecked { get; set; }
        public string FieldName { get; set; }
        public string FieldLabel { get; set; }

        private void compareOperator_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Indexes 4 and 5 are EMPTY() and NOTEMPTY(), which take no number.
            if(compareOperator.SelectedIndex == 4 || compareOperator.SelectedIndex == 5)
            {
                NumberVisible = Visibility.Collapsed;
            }
            else
            {
                NumberVisible = Visibility.Visible;
            }
        }

        private void useFieldCheckbox_CheckChanged(object sender, RoutedEventArgs e)
        {
            // Darker grey marks a checked row and lighter grey an unchecked one.
            contentStack.Background = (Brush)new BrushConverter().ConvertFrom(useFieldCheckbox.IsChecked.Value ? "#404040" : "#505050");
        }

        /// <summary>
        /// One element for ==, != ("NOT n"), EMPTY() and NOTEMPTY(). Two elements for &gt;= and
        /// &lt;=, a from..to range with null on the open side. For example, &gt;= 5 gives {"5", null}
        /// and &lt;= 5 gives {null, "5"}. SetValue reads this same shape back.
        /// </summary>
        public List<string> GetQueryParams()
        {
            switch (compareOperator.SelectedIndex)
            {
                case 0://==
                    // Number holds the spinner's last value as written by its buttons or
                    // setNumber.
                    return new List<string>() { fieldValueNumber.Number };
                case 1://!=
                    return new List<string>() { "NOT " + fieldValueNumber.Number };
                case 2:// >=
                    return new List<string>() { fieldValueNumber.Number, null };
                case 3:// <=
                    return new List<string>() { null, fieldValueNumber.Number };
                case 4://empty()
                    return new List<string>() { "EMPTY()" };
                default://notempty()
                    return new List<string>() { "NOTEMPTY()" };
            }
        }

        public void SetValue(List<string> value)
        {
            // Restoring a saved value marks the field as used.
            IsChecked = true;
            // Expects at least one element, because value[0] is read in every branch.
            if (value.Count == 1)
            {
                if (value[0] == "EMPTY()")
                {
                    compareOperator.SelectedIndex = 4;
                }
                else if (value[0] == "NOTEMPTY()")
                {
                    compareOperator.SelectedIndex = 5;
                }
                else if (value[0].Length > 4 && value[0].Substring(0, 4) == "NOT ")
                {
                    // For example, "NOT 7" selects != and puts 7 in the spinner; the length check
                    // makes sure some text follows the prefix.
                    compareOperator.SelectedIndex = 1;
                    fieldValueNumber.setNumber(Convert.ToInt32(value[0].Substring(4)));
                }
                else
                {
                    // A plain number sets only the spinner and leaves the operator list on its
                    // current selection. Convert.ToInt32 throws on text that is not a whole number
                    // within the Int32 range.
                    fieldValueNumber.setNumber(Convert.ToInt32(value[0]));
                }
            }
            else
            {
                // With two elements, a null first entry means the <= form.
                if (value[0] == null)
                {
                    // For example, {null, "5"} sets 5 and selects <=.
                    fieldValueNumber.setNumber(Convert.ToInt32(value[1]));
                    compareOperator.SelectedIndex = 3;
                }
                else
                {
                    // For example, {"5", null} sets 5 and selects >=.
                    fieldValueNumber.setNumber(Convert.ToInt32(value[0]));
                    compareOperator.SelectedIndex = 2;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
