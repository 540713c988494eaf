/*
 * Shows a short text in a small window it creates itself. Constructing the control sets
 * DisplayText, wraps the control in a borderless, transparent, topmost 300×75 window centred on
 * screen, and shows it at once without blocking. mdsWin is exposed so the caller can close that
 * window.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorriTo.REST.NotificationManagement
{
    /// <summary>
    /// Interaction logic for MessageDisplayUserControl.xaml
    /// </summary>
    public partial class MessageDisplayUserControl : UserControl
    {
        private string _displayText;

        #region internal properties

        public string DisplayText
        {
            get
            {
                return _displayText;
            }
            set
            {
                _displayText = value;
            }
        }

        public Window mdsWin { get; set; }
        #endregion

        #region ctor

        public MessageDisplayUserControl(string in_DisplayText)
        {
            InitializeComponent();
            DataContext = this;
            
            DisplayText = in_DisplayText;

            // The window's content is this control, so the control and its window are created and
            // shown together.
            mdsWin = new Window()
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Height = 75,
                Width = 300,
                AllowsTransparency = true,
                Topmost = true,
                WindowStyle = WindowStyle.None,
                Content = this
            };
            mdsWin.Show();
        }

        #endregion
    }
}
