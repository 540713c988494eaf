/*
 * Controls the Windows service named StaplerService from three image buttons (run, start or
 * restart, stop) and a status label. Each click handler refreshes the controller's status. If that
 * state allows the action, it moves to a background task, which unhooks all three button handlers
 * and swaps the images on the UI thread. The task then makes the blocking service call and shows
 * the result. Failures arrive as InvalidOperationException, from ServiceController or from
 * waitForStartResult, and go to handleServiceControlError, the log and a message box. Both the
 * success path and the caught-failure path end by starting a thread that rehooks the handlers
 * after a short delay.
 */
using System;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// Interaction logic for servicecontrol.xaml
    /// </summary>
    public partial class serviceControl : UserControl
    {
        /// <summary>
        /// One controller instance is shared by all handlers and background tasks; each decision
        /// first re-reads its status through Refresh.
        /// </summary>
        private ServiceController sc = new ServiceController("StaplerService");

        public serviceControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reuses the run handler, which starts the service only when it is stopped. That handler
        /// returns at its first await, so the status checked below is what sc held at that moment,
        /// not the final result. The handler's task sets the images again when it finishes.
        /// </summary>
        public void StartService()
        {
            runService_MouseDown(null, null);
            if (sc.Status == ServiceControllerStatus.Running)
            {
                runService.Source = new BitmapImage(new Uri("Images/ServiceOnYes.png", UriKind.Relative));
                servStatusLabel.Text = LorriTo.REST.Stapler.Resources.main.running;
            }
            else if (sc.Status == ServiceControllerStatus.StartPending)
            {
                startService.Source = new BitmapImage(new Uri("Images/ServiceStartingYes.png", UriKind.Relative));
                servStatusLabel.Text = LorriTo.REST.Stapler.Resources.main.starting;
            }
            else
            {
                stopService.Source = new BitmapImage(new Uri("Images/ServiceOffYes.png", UriKind.Relative));
                servStatusLabel.Text = LorriTo.REST.Stapler.Resources.main.stopped;
            }
            servStatusLabel.Refresh();
        }

        /// <summary>
        /// Hovering the control shows its tip in the shared tip area; leaving restores the default
        /// tip through Shared.clearTip.
        /// </summary>
        private void serviceControlGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            Shared.setTip(LorriTo.REST.Stapler.Resources.tips.serviceControlTip);
        }

        private void serviceControlGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            Shared.clearTip();
        }

        /// <summary>
        /// Hover highlight for a button; sender must be a Grid, because it is cast without a check.
        /// </summary>
        private void serviceControlButton_MouseEnter(object sender, MouseEventArgs e)
        {
            ((Grid)sender).Background = (Brush)new BrushConverter().ConvertFromString("#FFA0A0A0");
        }

        private void serviceControlButton_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Grid)sender).Background = Brushes.Transparent;
        }

        /// <summary>
        /// Runs on its own thread. After 250 ms it reattaches the three click handlers on the UI
        /// thread, which ends the lockout the action handlers begin by detaching them. Any
        /// exception here is swallowed.
        /// </summary>
        private void enableServiceButtons()
        {
            try
            {
                System.Threading.Thread.Sleep(250);
                this.Dispatcher.Invoke(() =>
                {
                    runService.MouseDown += runService_MouseDown;
                    stopService.MouseDown += stopService_MouseDown;
                    startService.MouseDown += startService_MouseDown;
                });
            }
            catch { }
        }

        /// <summary>
        /// Waits while the service is start pending; throws if it ends in any state but running.
        /// </summary>
        private void waitForStartResult()
        {
            // Example: a service that stays start pending for about one second is polled roughly
            // four times at 250 ms before Running ends the loop. A service that falls back to
            // Stopped causes the throw below.
            sc.Refresh();
            while (sc.Status == ServiceControllerStatus.StartPending)
            {
                System.Threading.Thread.Sleep(250);
                sc.Refresh();
            }
            // Throwing InvalidOperationException lets each caller's single catch treat a failed
            // start like a ServiceController error.
            if (sc.Status != ServiceControllerStatus.Running)
                throw new InvalidOperationException(LorriTo.REST.Stapler.Resources.main.failStartService);
        }

        /// <summary>
        /// Resets all three images to their No variants, then marks the service either running or
        /// stopped. Any other status, pending ones included, is shown as stopped. Errors while
        /// updating are swallowed, so this call cannot throw out of the caller's catch block.
        /// </summary>
        private void handleServiceControlError()
        {
            this.Dispatcher.Invoke(() =>
            {
                try
                {
                    runService.Source = new BitmapImage(new Uri("Images/ServiceOnNo.png", UriKind.Relative));
                    startService.Source = new BitmapImage(new Uri("Images/ServiceStartingNo.png", UriKind.Relative));
                    stopService.Source = new BitmapImage(new Uri("Images/ServiceOffNo.png", UriKind.Relative));
                    if (sc.Status == ServiceControllerStatus.Running)
                    {
                        runService.Source = new BitmapImage(new Uri("Images/ServiceOnYes.png", UriKind.Relative));
                        servStatusLabel.Text = LorriTo.REST.Stapler.Resources.main.running;
                        servStatusLabel.Refresh();
                    }
                    else
                    {
                        stopService.Source = new BitmapImage(new Uri("Images/ServiceOffYes.png", UriKind.Relative));
                        servStatusLabel.Text = LorriTo.REST.Stapler.Resources.main.stopped;
                        servStatusLabel.Refresh();
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// Acts only when the service is running; clicks in any other state do nothing.
        /// </summary>
        private async void stopService_MouseDown(object sender, MouseButtonEventArgs e)
        {
            sc.Refresh();
            if (sc.Status == ServiceControllerStatus.Running)
            {
                await Task.Run(() =>
                {
                    try
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            // Detaching all three handlers on the UI thread blocks further clicks
                            // until enableServiceButtons reattaches them. While the service stops,
                            // the starting image serves as the busy marker.
                            runService.MouseDown -= runService_MouseDown;
                            stopService.MouseDown -= stopService_MouseDown;
                            startService.MouseDown -= startService_MouseDown;
                            runService.Source = new BitmapImage(new Uri("Images/ServiceOnNo.png", UriKind.Relative));
                            runService.Refresh();
                            startService.Source = new BitmapImage(new Uri("Images/ServiceStartingYes.png", UriKind.Relative));
                            startService.Refresh();
                        });
                        sc.Stop();
                        // WaitForStatus has no timeout here, so the task waits as long as the
                        // service takes to stop.
                        sc.WaitForStatus(ServiceControllerStatus.Stopped);
                        this.Dispatcher.Invoke(() =>
                        {
                            startService.Source = new BitmapImage(new Uri("Images/ServiceStartingNo.png", UriKind.Relative));
                            stopService.Source = new BitmapImage(new Uri("Images/ServiceOffYes.png", UriKind.Relative));
                            servStatusLabel.Text = LorriTo.REST.Stapler.Resources.main.stopped;
                            servStatusLabel.Refresh();
                        });
                    }
                    catch (InvalidOperationException ex)
                    {
                        handleServiceControlError();
                        LoggerProject.LogFactory.GetLogWriter("STAPLER")?.Log(System.Diagnostics.TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.main.error}. {LorriTo.REST.Stapler.Resources.main.failStopService}\n{ex}", true);
                        MessageBox.Show(LorriTo.REST.Stapler.Resources.main.failStopService + ". " + LorriTo.REST.Stapler.Resources.main.plsChkLog + ". " + ex.Message);
                    }
                    // Reached after success or after a caught failure, so the buttons come back in
                    // both cases.
                    new System.Threading.Thread(new System.Threading.ThreadStart(enableServiceButtons)).Start();
                });
            }
        }

        /// <summary>
        /// Works as start or restart: a stopped service is started, and a running one is stopped
        /// and then started. Pending states ignore the click.
        /// </summary>
        private async void startService_MouseDown(object sender, MouseButtonEventArgs e)
        {
            sc.Refresh();
            if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.Running)
            {
                await Task.Run(() =>
                {
                    try
                    {
                        // As in the stop handler, removing the handlers happens inside the UI
                        // dispatch together with the image changes.
                        this.Dispatcher.Invoke(() =>
                        {
                            runService.MouseDown -= runService_MouseDown;
                            stopService.MouseDown -= stopService_MouseDown;
                            startService.MouseDown -= startService_MouseDown;
                            runService.Source = new BitmapImage(new Uri("Images/ServiceOnNo.png", UriKind.Relative));
                            runService.Refresh();
                            stopService.Source = new BitmapImage(new Uri("Images/ServiceOffNo.png", UriKind.Relative));
                            stopService.Refresh();
                            startService.Source = new BitmapImage(new Uri("Images/ServiceStartingYes.png", UriKind.Relative));
                            startService.Refresh();
                            servStatusLabel.Text = LorriTo.REST.Stapler.Resources.main.starting;
                            servStatusLabel.Refresh();
                        });
                        // Uses the status from the Refresh at the top of the handler. A running
                        // service must reach Stopped before Start can be called.
                        if (sc.Status == ServiceControllerStatus.Running)
                        {
                            sc.Stop();
                            sc.WaitForStatus(ServiceControllerStatus.Stopped);
                        }
                        sc.Start();
                        // Blocks until the service is no longer start pending.
                        waitForStartResult();
                        this.Dispatcher.Invoke(() =>
                        {
                            startService.Source = new BitmapImage(new Uri("Images/ServiceStartingNo.png", UriKind.Relative));
                            runService.Source = new BitmapImage(new Uri("Images/ServiceOnYes.png", UriKind.Relative));
                            servStatusLabel.Text = LorriTo.REST.Stapler.Resources.main.running;
                            servStatusLabel.Refresh();
                        });
                    }
                    catch (InvalidOperationException ex)
                    {
                        handleServiceControlError();
                        LoggerProject.LogFactory.GetLogWriter("STAPLER")?.Log(System.Diagnostics.TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.main.error}. {LorriTo.REST.Stapler.Resources.main.failStartService}\n{ex}", true);
                        MessageBox.Show(LorriTo.REST.Stapler.Resources.main.failStartService + ". " + LorriTo.REST.Stapler.Resources.main.plsChkLog + ". " + ex.Message);
                    }
                    new System.Threading.Thread(new System.Threading.ThreadStart(enableServiceButtons)).Start();
                });
            }
        }

        /// <summary>
        /// Starts the service only from the stopped state and, unlike the start handler, never
        /// stops it first. StartService calls this with null arguments, which are not used.
        /// </summary>
        private async void runService_MouseDown(object sender, MouseButtonEventArgs e)
        {
            sc.Refresh();
            if (sc.Status == ServiceControllerStatus.Stopped)
            {
                await Task.Run(() =>
                {
                    try
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            runService.MouseDown -= runService_MouseDown;
                            stopService.MouseDown -= stopService_MouseDown;
                            startService.MouseDown -= startService_MouseDown;
                            stopService.Source = new BitmapImage(new Uri("Images/ServiceOffNo.png", UriKind.Relative));
                            stopService.Refresh();
                            startService.Source = new BitmapImage(new Uri("Images/ServiceStartingYes.png", UriKind.Relative));
                            startService.Refresh();
                            servStatusLabel.Text = LorriTo.REST.Stapler.Resources.main.starting;
                            servStatusLabel.Refresh();
                        });
                        // Start only requests the start; waitForStartResult then blocks this task
                        // until the service leaves start pending, and throws unless it is running.
                        sc.Start();
                        waitForStartResult();
                        this.Dispatcher.Invoke(() =>
                        {
                            startService.Source = new BitmapImage(new Uri("Images/ServiceStartingNo.png", UriKind.Relative));
                            runService.Source = new BitmapImage(new Uri("Images/ServiceOnYes.png", UriKind.Relative));
                            servStatusLabel.Text = LorriTo.REST.Stapler.Resources.main.running;
                            servStatusLabel.Refresh();
                        });
                    }
                    catch (InvalidOperationException ex)
                    {
                        handleServiceControlError();
                        // The full exception text goes to the STAPLER log at Verbose level, while
                        // the user sees only its message, in a box shown from this background
                        // task.
                        LoggerProject.LogFactory.GetLogWriter("STAPLER")?.Log(System.Diagnostics.TraceEventType.Verbose, $"{LorriTo.REST.Stapler.Resources.main.error}. {LorriTo.REST.Stapler.Resources.main.failRunService}\n{ex}", true);
                        MessageBox.Show(LorriTo.REST.Stapler.Resources.main.failRunService + ". " + LorriTo.REST.Stapler.Resources.main.plsChkLog + ". " + ex.Message);
                    }
                    new System.Threading.Thread(new System.Threading.ThreadStart(enableServiceButtons)).Start();
                });
            }
        }
    }
}
