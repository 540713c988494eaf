/*
 * Shows a short text in a small borderless, transparent, topmost window centred on the screen. The
 * constructor builds that window around the control and shows it right away, and the window stays
 * reachable through mdsWin.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using LorriTo.REST.RC.Models.App;
using LorriTo.REST.RC.Models.Mail;
using CGLibs.Serialization.Convertor;
using LorriTo.REST.RC.Models.Logging;

namespace LorriTo.REST.RemoteCapture
{
    public partial class MessageDisplayUserControl : UserControl
    {
        private string _displayText;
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

        public MessageDisplayUserControl(string in_DisplayText)
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this control, so they read DisplayText. The
            // property raises no change notice, so they see the value set here, before the window
            // is shown.
            this.DataContext = this;
            DisplayText = in_DisplayText;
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

        public Window mdsWin { get; set; }
    }
}
