/*
 * Shows a name as text that turns into an editable box when clicked. Clicking again, or pressing
 * Enter, copies the box text into Name and shows the text again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LorriTo.REST.RemoteCapture
{
    /// <summary>
    /// The name of the edited import job or mail server, shown as text and edited in place (after the
    /// notification window's objectNameUserControl).
    /// </summary>
    public partial class objectNameUserControl : UserControl
    {
        /// <summary>
        /// Hides FrameworkElement.Name. Reading it while the box is open first commits the box
        /// text, so the caller gets what was typed and the control switches back to text. Setting
        /// it updates both the text and the box.
        /// </summary>
        public new string Name
        {
            get
            {
                if (this.nameBlock.Visibility == Visibility.Collapsed)
                    nameButton_MouseDown(null, null);
                return _Name;
            }
            set
            {
                _Name = value;
                this.nameBlock.Text = _Name;
                this.nameBox.Text = _Name;
            }
        }
        private string _Name = "";

        public objectNameUserControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Toggles between viewing and editing. Opening the box selects all of its text, so typing
        /// replaces it.
        /// </summary>
        private void nameButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.nameBox.Visibility == Visibility.Collapsed)
            {
                this.nameBlock.Visibility = Visibility.Collapsed;
                this.nameBox.Visibility = Visibility.Visible;
                this.nameBox.Select(0, this.nameBox.Text.Length);
            }
            else
            {
                this.Name = this.nameBox.Text;
                this.nameBox.Visibility = Visibility.Collapsed;
                this.nameBlock.Visibility = Visibility.Visible;
            }
        }

        private void nameBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            nameButton_MouseDown(sender, e);
        }

        private void nameBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                nameButton_MouseDown(null, null);
            }
        }
    }
}
