/*
 * A row control for one filter field, whose numeric, text and date flags choose which of three
 * inputs is shown, read and written. The caller sets the properties after construction, and the
 * Loaded handler applies them to the view. getValue and setValue convert between the active input
 * and a string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Linq.Expressions;
using System.Numerics;

namespace LorriTo.REST.NotificationManagement
{
	/// <summary>
	/// Interaction logic for fieldRow.xaml
	/// </summary>
	public partial class fieldRow : UserControl
	{
		public fieldRow()
		{
			InitializeComponent();
			this.DataContext = this;
			numeric = false;
			text = false;
			date = false;
			// Query values are whole numbers of any size; the spinner's own range is 0..100.
			numericBox.isInfinite = true;
		}
		public bool isChecked { get; set; }
		public string fieldDispName { get; set; }
		public bool numeric { get; set; }
		public bool text { get; set; }
		public bool date { get; set; }
		public string fieldDBName { get; set; }
		public void useFieldCheckbox_CheckChanged(object sender, RoutedEventArgs e)
		{
			//This is the panel for the filter row.
			StackPanel obj = (StackPanel) ((CheckBox)sender).Parent;
			var converter = new System.Windows.Media.BrushConverter();
			// A null (indeterminate) check state counts as unchecked.
			if (useFieldCheckbox.IsChecked == true)
			{
				fieldValueDatepicker.IsEnabled = true;
				fieldValueTextbox.IsEnabled = true;
				numberGrid.IsEnabled = true;
				obj.Background = (System.Windows.Media.Brush)converter.ConvertFromString("#404040");
				// Focus goes to the input for the field's type, and to the number box when neither
				// text nor date is set.
				if (text)
				{
					fieldValueTextbox.Focus();
				}
				else if (date)
				{
					fieldValueDatepicker.Focus();
				}
				else
				{
					numericBox.Focus();
				}
			}
			else
			{
				fieldValueDatepicker.IsEnabled = false;
				fieldValueTextbox.IsEnabled = false;
				numberGrid.IsEnabled = false;
				obj.Background = (System.Windows.Media.Brush)converter.ConvertFromString("#505050");
			}
		}

		public string getValue()
		{
			string temp = "";
			// When several flags are set, numeric wins, then text. With none set, the date picker
			// is used.
			if (numeric)
			{
				temp = numericBox.Number;
			}
			else if (text)
			{
				temp = fieldValueTextbox.Text;
			}
			else
			{
				// With no date chosen this yields an empty string.
				temp = fieldValueDatepicker.SelectedDate.ToString();
			}
			return temp;
		}

		/// <summary>
		/// The label, the type flags and the checked state are set after construction, so the row
		/// reads them when it is shown.
		/// </summary>
		private void fieldRow_Loaded(object sender, RoutedEventArgs e)
		{
			fieldNameTextblock.Text = fieldDispName;
			fieldValueTextbox.Visibility = text ? Visibility.Visible : Visibility.Collapsed;
			fieldValueDatepicker.Visibility = date ? Visibility.Visible : Visibility.Collapsed;
			numberGrid.Visibility = numeric ? Visibility.Visible : Visibility.Collapsed;
			useFieldCheckbox.IsChecked = isChecked;
			// Setting IsChecked raises no event when the value is unchanged, so the handler is
			// called directly to enable or disable the inputs and set the background.
			useFieldCheckbox_CheckChanged(useFieldCheckbox, e);
		}

		public void setValue(string value)
		{
			if (numeric)
			{
				if (!string.IsNullOrEmpty(value))
				{
					// BigInteger.Parse takes integers of any size and throws on non-numeric text.
					// Empty input leaves the current number as it is.
					numericBox.setNumber(BigInteger.Parse(value));
				}
			}
			else if (text)
			{
				fieldValueTextbox.Text = value;
			}
			else
			{
				fieldValueDatepicker.SelectedDate = string.IsNullOrEmpty(value) ? (DateTime?)null : Convert.ToDateTime(value);
			}
		}

	}
}
