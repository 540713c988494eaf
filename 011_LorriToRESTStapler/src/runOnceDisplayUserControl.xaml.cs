/*
 * Shows a small borderless, always-on-top window with a status text and a cancel button for a
 * long-running operation. The constructor builds and shows that window with the control as its
 * content. Code holding the control can watch cancelTokenSource and set DisplayText. Bindings see
 * text changes because the control is its own DataContext and raises PropertyChanged through
 * SetField and Notify.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// Interaction logic for runOnceDisplayUserControl.xaml
    /// </summary>
    public partial class runOnceDisplayUserControl : UserControl, System.ComponentModel.INotifyPropertyChanged
    {
        public string DisplayText
        {
            get { return _displayText; }
            set
            {     
                SetField(ref _displayText, value, "DisplayText");
                // Refresh runs on every assignment, even when SetField found the value unchanged
                // and sent no notification.
                this.Refresh();
            }
        }
        string _displayText;

        public Window mdsWin { get; set; }

        public CancellationTokenSource cancelTokenSource { get; set; }

        public runOnceDisplayUserControl()
        {
            InitializeComponent();
            this.DataContext = this;
            this.cancelTokenSource = new CancellationTokenSource();
            // Creating the control is enough to display it. mdsWin keeps the window it sits in,
            // 400 by 100 and centered on screen.
            this.mdsWin = new Window
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                 //size of "control";.
                Height = 100,
                Width = 400,
                AllowsTransparency = true,
                Topmost = true,
                //no borders
                WindowStyle = WindowStyle.None,
                //putting UserControl into a window
                Content = this
            };
            this.mdsWin.Show();
        }
        
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancels at most once. The button is disabled and the text switches to the cancelling
            // message, and a later click finds cancellation already requested.
            if (!this.cancelTokenSource.IsCancellationRequested)
            {
                this.cancelButton.IsEnabled = false;
                this.cancelTokenSource.Cancel();
                this.DisplayText = LorriTo.REST.Stapler.Resources.main.cancelling;
            }
        }

        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // Returns false and raises nothing when the type's default comparer finds the values
            // equal.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            Notify(propertyName);
            return true;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void Notify(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
        
    }
}
