/*
 * A WPF row control that edits one date filter, where the operator picked in compareOperator
 * decides which inputs are shown and how the row's value is encoded as a list of strings. Each
 * operator change calls one of four helpers. Each helper sets the bound visibility properties and
 * the row height, and raises PropertyChanged so the view updates. GetQueryParams encodes the
 * current choice. SetValue reads such a list back, choosing the operator from the list's length
 * and, for three entries, from which entries are non-null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.ComponentModel;
using CGLibs.Serialization;

namespace LorriTo.REST.NotificationManagement
{
	/// <summary>
	/// Interaction logic for dateFieldRow.xaml
	/// </summary>
	public partial class dateFieldRow : UserControl, IFieldRow, INotifyPropertyChanged
	{
		public dateFieldRow(string fieldname, string fieldlabel)
		{
			InitializeComponent();
			// The XAML binds to this control's own visibility and height properties, so the
			// control is its own data context.
			this.DataContext = this;
			FieldName = fieldname;
			FieldLabel = fieldlabel;
			xDays.min = 0;
			xDays.max = int.MaxValue;
		}

		public bool IsChecked { get; set; }
		private double _wrapperHeight = 30;
		public double WrapperHeight
		{
			get
			{
				return _wrapperHeight;
			}
			set
			{
				_wrapperHeight = value;
				OnPropertyChanged("WrapperHeight");
			}
		}

		private Visibility _SingleDayVisible = Visibility.Visible;
		public Visibility SingleDayVisible {
			get
			{
				return _SingleDayVisible;
			}
			set
			{
				_SingleDayVisible = value;
				OnPropertyChanged("SingleDayVisible");
			}
		}

		public Visibility XDayVisible { 
			get
			{
				return _XDayVisible;
			}
			set
			{
				_XDayVisible = value;
				OnPropertyChanged("XDayVisible");
			}
		}

		private Visibility _XDayVisible = Visibility.Collapsed;

		public Visibility BetweenVisible{
			get
			{
				return _BetweenVisible;
			}
			set
			{
				_BetweenVisible = value;
				OnPropertyChanged("BetweenVisible");
			}
		}
		public Visibility _BetweenVisible = Visibility.Collapsed;

		public string FieldName { get; set; }
		public string FieldLabel { get; set; }
		public DateTime? Conver { get; private set; }


		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string name)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
		}

		private void useFieldCheckbox_CheckChanged(object sender, RoutedEventArgs e)
		{
			// The row is drawn darker (#404040) while the field is in use and lighter (#505050)
			// while it is not.
			contentStack.Background = (Brush)new BrushConverter().ConvertFrom(
				(useFieldCheckbox.IsChecked.Value) ? "#404040" : "#505050"
			);

		}

		private void compareOperator_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Operator indexes: 0 and 1 are "on" and "not on" a single date; 2 and 3 are empty and
			// not-empty tests, which need no input; 4 is a date range; 5 and above use a day
			// count.
			if (compareOperator.SelectedIndex == 0 || compareOperator.SelectedIndex == 1)
			{
				ShowSingle();
			}
			else if (compareOperator.SelectedIndex == 2 || compareOperator.SelectedIndex == 3)
			{
				HideAll();
			}
			else if (compareOperator.SelectedIndex == 4)
			{
				ShowBetween();
			}
			else
			{
				ShowX();
			}
		}
		
		private void HideAll()
		{
			SingleDayVisible = Visibility.Collapsed; 
			XDayVisible = Visibility.Collapsed;
			BetweenVisible = Visibility.Collapsed;
			WrapperHeight = 30;
		}

		private void ShowSingle()
		{
			SingleDayVisible = Visibility.Visible;
			XDayVisible = Visibility.Collapsed;
			BetweenVisible = Visibility.Collapsed;
			WrapperHeight = 30;
		}
		private void ShowX()
		{
			SingleDayVisible = Visibility.Collapsed;
			XDayVisible = Visibility.Visible;
			BetweenVisible = Visibility.Collapsed;
			WrapperHeight = 30;
		}
		private void ShowBetween()
		{

			SingleDayVisible = Visibility.Collapsed;
			XDayVisible = Visibility.Collapsed;
			BetweenVisible = Visibility.Visible;
			// The range shows two date pickers, so the row is twice the single-line height of 30.
			WrapperHeight = 60;
		}

		public List<string> GetQueryParams()
		{
			switch (compareOperator.SelectedIndex)
			{
				case 0:
					// A nullable DateTime with no value prints as an empty string, which ParseDate
					// turns back into null.
					return new List<string>() { singleDayDate.SelectedDate.ToString() };
				case 1:
					return new List<string>() { string.Format("NOT {0}",singleDayDate.SelectedDate.ToString()) };
				case 2:
					return new List<string>() { "EMPTY()" };
				case 3:
					return new List<string>() { "NOTEMPTY()" };
				case 4:
					return new List<string>() { rangeOneDate.SelectedDate.ToString(), rangeTwoDate.SelectedDate.ToString() };
				case 5:
					// The three slots act as bits worth 1, 2 and 4, and each index from 5 to 10 is
					// that bit sum plus 4. For example, case 7 fills slots 0 and 1, giving 1+2=3,
					// and 3+4=7. SetValue relies on this to restore the operator.
					return new List<string>() { xDays.Number, null, null };
				case 6:
					return new List<string>() { null, xDays.Number, null };
				case 7:
					return new List<string>() { xDays.Number, xDays.Number, null };
				case 8:
					return new List<string>() { null, null, xDays.Number };
				case 9:
					return new List<string>() { xDays.Number, null, xDays.Number };
				case 10:
					return new List<string>() { null, xDays.Number, xDays.Number };
				default:
					// Covers no selection (index -1), which is encoded the same as not-empty.
					return new List<string>() { "NOTEMPTY()" };
			}
		}

		public void SetValue(List<string> value)
		{
			// The list length selects the form: one entry is a single-date or empty test, two
			// entries are a range, and three entries are a day-count pattern.
			if (value.Count == 1)
			{
				if (value[0] == "EMPTY()")
				{
					compareOperator.SelectedIndex = 2;
				}
				else if(value[0] == "NOTEMPTY()")
				{
					compareOperator.SelectedIndex = 3;
				}
				else if(value[0].Length >= 4 && value[0].Substring(0, 4) == "NOT ")
				{
					compareOperator.SelectedIndex = 1;
					singleDayDate.SelectedDate = ParseDate(value[0].Substring(4));
				}
				else
				{
					// A bare date sets only the picker and leaves the operator where it is.
					singleDayDate.SelectedDate = ParseDate(value[0]);
				}
			}
			else if (value.Count == 2)
			{
				compareOperator.SelectedIndex = 4;
				rangeOneDate.SelectedDate = ParseDate(value[0]);
				rangeTwoDate.SelectedDate = ParseDate(value[1]);
			}
			else
			{
				// For example, {null, "3", "3"} gives 2+4=6, so the count is read from slot 2 and
				// the operator becomes 6+4=10. An all-null list gives 0, which leaves the count at
				// 0 and selects index 4.
				int tempVal = calculateBinaryValue(value);
				int temp = 0;
				switch (tempVal)
				{
					case 1:
						temp = Convert.ToInt32(value[0]);
						break;
					case 2:
						temp = Convert.ToInt32(value[1]);
						break;
					case 3:
						temp = Convert.ToInt32(value[1]);
						break;
					case 4:
						temp = Convert.ToInt32(value[2]);
						break;
					case 5:
						temp = Convert.ToInt32(value[2]);
						break;
					case 6:
						temp = Convert.ToInt32(value[2]);
						break;
				}
				xDays.setNumber(temp);
				compareOperator.SelectedIndex = tempVal + 4;
			}

		}

		/// <summary>
		/// Builds the bit sum that GetQueryParams' three-slot layout encodes: 1 for slot 0, 2 for
		/// slot 1 and 4 for slot 2.
		/// </summary>
		private int calculateBinaryValue(List<string> arr)
		{
			int temp = 0;
			if (arr[0] != null)
				temp++;

			if (arr[1] != null)
				temp += 2;

			if (arr[2] != null)
				temp += 4;

			return temp;
		}

		private DateTime? ParseDate(string s)
		{
			// Convert.ToDateTime parses with the current culture, which is the same culture
			// DateTime.ToString used when GetQueryParams wrote the value. Text it cannot parse
			// throws a FormatException.
			return string.IsNullOrEmpty(s) ? (DateTime?)null : Convert.ToDateTime(s);
		}

	}
}
