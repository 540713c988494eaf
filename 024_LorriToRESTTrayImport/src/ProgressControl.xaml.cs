/*
 * Shows itself in a borderless, topmost window centred on screen as soon as it is constructed, and
 * lets the user stop the work it tracks.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;


namespace LorriTo.REST.TrayImport
{
    /// <summary>
    /// Interaction logic for ProgressControl.xaml
    /// </summary>
    public partial class ProgressControl : UserControl
    {
        public CancellationTokenSource CancelToken;

        public Window win;

        public ProgressControl(CancellationTokenSource cts)
        {
            InitializeComponent();
            DataContext = this;

            CancelToken = cts;

            win = new Window
            {
                Width = 300.0,
                Height = 100.0,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                AllowsTransparency = true,
                Topmost = true,
                WindowStyle = WindowStyle.None,
                Content = this
            };

            win.Show();
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // The cancel goes to the token source the caller passed in, so the running work must
            // check it; the window is closed afterwards.
            CancelToken.Cancel();

            win.Close();
        }
    }
}
