using System.Windows;
using System.Windows.Controls;
using LorriTo.REST.RC.Models.App;

namespace LorriTo.REST.RemoteCapture
{
    /// <summary>
    /// Dialog that picks the saved import job or mail server to copy: the caller fills listBoxContent, shows
    /// cjWin, then reads selectedID (-1 when cancelled).
    /// </summary>
    public partial class copyJobUserControl : UserControl
    {
        public int selectedID { get; set; } = -1;
        public Window cjWin { get; set; }

        public copyJobUserControl()
        {
            InitializeComponent();
            cjWin = new Window()
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Height = 300,
                Width = 300,
                Title = LorriTo.REST.RC.Resources.main.copyExisting,
                Content = this
            };
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            if (listBoxContent.SelectedItem is StoredObject so)
            {
                selectedID = so.ID;
                cjWin.Close();
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            selectedID = -1;
            cjWin.Close();
        }
    }
}
