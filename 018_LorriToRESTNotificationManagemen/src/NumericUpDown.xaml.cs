/*
 * Spinner control around a text box that holds a whole number. Each text change is checked, and a
 * typed character that breaks the rules is removed again. The up and down buttons and setNumber
 * write a new value and copy it into Number, which is what callers read. Limits come from min and
 * max unless isInfinite is set, which lifts them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Windows;
using System.Windows.Controls;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for NumericUpDown.xaml
    /// </summary>
    public partial class NumericUpDown : UserControl
	{
        public BigInteger max { get; set; }
        public BigInteger min { get; set; }
        public bool isInfinite { get; set; }
        public string Number { get; set; }

		public NumericUpDown()
		{
			this.InitializeComponent();

            // The control is its own DataContext, so bindings in its markup resolve against these
            // properties.
            this.DataContext = this;
			this.max = new BigInteger(100);
			this.min = new BigInteger(0);
			this.isInfinite = false;
            this.Number = "0";

			if (min > 0)
			{
				this.numericUpDownText.Text = this.min.ToString();
			}
			else
			{
				this.numericUpDownText.Text = "0";
			}
		}
		private void numericUpDownText_TextChanged(object sender, TextChangedEventArgs e)
		{
            BigInteger result;

			// For unparsable text, longer text loses the character before the caret. A lone "-" is
			// kept when negatives are allowed, so the user can go on typing. Any other single
			// character is cleared.
			if (!BigInteger.TryParse(this.numericUpDownText.Text, out result))
			{
				if (this.numericUpDownText.Text.Length > 1)
				{
					this.removeLast();
					return;
				}
				if (this.numericUpDownText.Text == "-" && (this.isInfinite || min < 0))
				{
					return;
				}
				this.numericUpDownText.Text = "";
				this.numericUpDownText.Select(0, 0);
				return;
			}
			else if (!this.isInfinite && (result > this.max || result < this.min))
			{
				// For example, with max 100, typing 0 after "10" gives 100 and is kept, but typing
				// 5 gives "105", which is over the limit, so the 5 is removed again.
				this.removeLast();
				return;
			}
			else if (this.numericUpDownText.Text.Contains(" "))
			{
				// BigInteger.TryParse accepts surrounding whitespace, so spaces are rejected here
				// separately.
				this.removeLast();
				return;
			}
			return;
		}

		private void removeLast()
		{
			// The handler is detached while editing so the change made here does not re-enter
			// numericUpDownText_TextChanged, and it is reattached at the end.
			this.numericUpDownText.TextChanged -= numericUpDownText_TextChanged;
			int num = this.numericUpDownText.SelectionStart - 1;
			// With the caret at the start of the text there is nothing before it, so nothing is
			// removed.
			if (num >= 0)
			{
				this.numericUpDownText.Text = this.numericUpDownText.Text.Remove(num, 1);
				this.numericUpDownText.Select(num, 0);
			}
            this.numericUpDownText.TextChanged += numericUpDownText_TextChanged;
		}

        private void numericUpButton_Click(object sender, RoutedEventArgs e)
		{
			BigInteger result;
			if (BigInteger.TryParse(this.numericUpDownText.Text, out result))
			{
				// Steps up only while below max, so with the default range 99 becomes 100 and 100
				// stays 100.
				if (this.isInfinite || result < this.max)	
				{
					this.numericUpDownText.Text = (result + BigInteger.One).ToString();
				}
			}
			else
			{
				if (this.numericUpDownText.Text == "-" && (this.isInfinite || min < 0))
				{
					this.numericUpDownText.Text = "0";
				}
				else
				{
					this.numericUpDownText.Text = "0";
				}
			}
            Number = this.numericUpDownText.Text;
		}

		private void numericDownButton_Click(object sender, RoutedEventArgs e)
		{
			BigInteger result;
			if (BigInteger.TryParse(this.numericUpDownText.Text, out result))
			{
				// Mirrors the up button: it steps down only while the value is above min.
				if (this.isInfinite || result > this.min)
				{
					this.numericUpDownText.Text = (result - BigInteger.One).ToString();
				}
			}
			else if (this.numericUpDownText.Text == "-" && (this.isInfinite || min < 0))
			{
				// From a lone "-" it goes straight to -1 when negatives are allowed.
				this.numericUpDownText.Text = "-1";
			}
			else
			{
				this.numericUpDownText.Text = "0";
			}
            Number = this.numericUpDownText.Text;
		}
        public void setNumber(BigInteger num)
        {
            // Out-of-range values are clamped to the nearest limit rather than rejected; with
            // isInfinite set, any value is shown as given.
            if (!this.isInfinite && num > this.max)
            {
                this.numericUpDownText.Text = this.max.ToString();
            }
            else if (!this.isInfinite && num < this.min)
            {
                this.numericUpDownText.Text = this.min.ToString();
            }
            else
            {
                this.numericUpDownText.Text = num.ToString();
            }
            Number = this.numericUpDownText.Text;
        }
	}

}
