/*
 * Switches a name between a read-only text block and an editable text box. Clicking the button or
 * the text block toggles the mode, and pressing Return in the box toggles back to display.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// Interaction logic for objectnameusercontrol.xaml
    /// </summary>
    public partial class objectNameUserControl : UserControl
    {
        public objectNameUserControl()
        {
            InitializeComponent();
        }
        private void nameButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (nameBox.Visibility == Visibility.Collapsed)
            {
                nameBlock.Visibility = Visibility.Collapsed;
                nameBox.Visibility = Visibility.Visible;
                // Entering edit mode selects all the text and focuses the box, so typing replaces
                // the name at once.
                nameBox.Select(0, nameBox.Text.Length);
                nameBox.Focus();
            }
            else
            {
                nameBox.Visibility = Visibility.Collapsed;
                nameBlock.Visibility = Visibility.Visible;
            }
        }

        private void nameBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            nameButton_MouseDown(sender, e);
        }

        private void nameBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The toggle never reads its arguments, so nulls are passed. Return only reaches this
            // handler while the box is visible, so it always leads back to display mode.
            if (e.Key == Key.Return) nameButton_MouseDown(null, null);
        }
    }
}
