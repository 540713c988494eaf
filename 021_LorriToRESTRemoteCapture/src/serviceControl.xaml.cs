/*
 * Lets the user run, restart or stop the Windows service from three image buttons, with a status
 * label and image variants ending in Yes or No marking the current state. Each click handler
 * refreshes the status, acts only in allowed states, then on a pool thread detaches all three
 * handlers through the Dispatcher, sends the service command, waits and redraws. On
 * InvalidOperationException, including a failed start raised by waitForStartResult, it redraws
 * from the cached status, logs and shows a message. Either way a new thread then reattaches the
 * handlers, so clicks during an operation are ignored.
 */
using System;
using System.Net.Http;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using LorriTo.REST.RC.Models.Logging;


namespace LorriTo.REST.RemoteCapture
{
    /// <summary>
    /// Interaction logic for serviceControl.xaml
    /// </summary>
    public partial class serviceControl : UserControl
    {
        /// <summary>
        /// One controller for the service named "RemoteCaptureService" serves every button; its
        /// Status is cached until Refresh, so each button handler refreshes it before reading.
        /// </summary>
        ServiceController sc = new ServiceController("RemoteCaptureService");

        public serviceControl()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Starts the service as if the run button were clicked, then shows a status. If the
        /// service was stopped, runService_MouseDown returns here at its await while the start
        /// continues on a pool thread, so the branch below reads whatever status sc holds at that
        /// moment, not the start's outcome; the handler's own Dispatcher updates draw the final
        /// state. If it was not stopped, the handler does nothing and the branch shows the
        /// refreshed status.
        /// </summary>
        public void StartService()
        {
            runService_MouseDown(null, null);

            if (sc.Status == ServiceControllerStatus.Running)
            {
                runService.Source = new BitmapImage(new Uri(@"Images/ServiceOnYes.png", UriKind.Relative));
                servStatusLabel.Text = LorriTo.REST.RC.Resources.main.running;
            }
            else if (sc.Status == ServiceControllerStatus.StartPending)
            {
                startService.Source = new BitmapImage(new Uri(@"Images/ServiceStartingYes.png", UriKind.Relative));
                servStatusLabel.Text = LorriTo.REST.RC.Resources.main.starting;
            }
            else
            {
                stopService.Source = new BitmapImage(new Uri(@"Images/ServiceOffYes.png", UriKind.Relative));
                servStatusLabel.Text = LorriTo.REST.RC.Resources.main.stopped;
            }

            // Uses the Refresh extension so the label renders before this method returns.
            servStatusLabel.Refresh();
        }

        private void serviceControlGrid_MouseEnter( object sender, MouseEventArgs e )
        {
            Shared.setTip( LorriTo.REST.RC.Resources.tips.serviceControlTip );
        }

        private void serviceControlGrid_MouseLeave( object sender, MouseEventArgs e )
        {
            Shared.clearTip();
        }

        /// <summary>
        /// sender must be a Grid or the cast throws; the grey highlight lasts until MouseLeave sets
        /// the background back to transparent.
        /// </summary>
        private void serviceControlButton_MouseEnter( object sender, MouseEventArgs e )
        {
            ((Grid)sender).Background = (Brush)new BrushConverter().ConvertFromString( "#FFA0A0A0" );
        }

        private void serviceControlButton_MouseLeave( object sender, MouseEventArgs e )
        {
            ((Grid)sender).Background = Brushes.Transparent;
        }

        /// <summary>
        /// Runs on its own thread after each operation, so the 250 ms sleep happens off the UI
        /// thread and the handlers are re-added on it through Dispatcher.Invoke. Because every
        /// handler removes all three subscriptions before working, this restores one subscription
        /// each; any exception is swallowed.
        /// </summary>
        private void enableServiceButtons()
        {
            try
            {
                Thread.Sleep( 250 );
                Dispatcher.Invoke( new Action( () =>
                {
                    runService.MouseDown += runService_MouseDown;
                    stopService.MouseDown += stopService_MouseDown;
                    startService.MouseDown += startService_MouseDown;
                } ) );
            }
            catch { }
        }

        /// <summary>
        /// Waits while the service is start pending; throws if it ends in any state but running.
        /// </summary>
        private void waitForStartResult()
        {
            sc.Refresh();
            // Polls every 250 ms with no time limit, so this loop lasts as long as the service
            // reports StartPending.
            while (sc.Status == ServiceControllerStatus.StartPending)
            {
                Thread.Sleep( 250 );
                sc.Refresh();
            }
            // Example: StartPending then Stopped throws here; using InvalidOperationException
            // sends the failure into the same catch blocks the handlers use for ServiceController
            // errors.
            if (sc.Status != ServiceControllerStatus.Running)
                throw new InvalidOperationException( LorriTo.REST.RC.Resources.main.failStartService );
        }

        /// <summary>
        /// Redraws the buttons after a failure: all three go to their No images, then run or stop
        /// is lit by sc.Status. Status is read without Refresh, so it is the last refreshed value,
        /// and every state but Running, pending ones included, shows as stopped.
        /// </summary>
        private void handleServiceControlError()
        {
            Dispatcher.Invoke( new Action( () =>
            {
                try
                {
                    runService.Source = new BitmapImage( new Uri( @"Images/ServiceOnNo.png", UriKind.Relative ) );
                    startService.Source = new BitmapImage( new Uri( @"Images/ServiceStartingNo.png", UriKind.Relative ) );
                    stopService.Source = new BitmapImage( new Uri( @"Images/ServiceOffNo.png", UriKind.Relative ) );

                    if (sc.Status == ServiceControllerStatus.Running)
                    {
                        runService.Source = new BitmapImage( new Uri( @"Images/ServiceOnYes.png", UriKind.Relative ) );
                        servStatusLabel.Text = LorriTo.REST.RC.Resources.main.running;
                        servStatusLabel.Refresh();
                    }
                    else
                    {
                        stopService.Source = new BitmapImage( new Uri( @"Images/ServiceOffYes.png", UriKind.Relative ) );
                        servStatusLabel.Text = LorriTo.REST.RC.Resources.main.stopped;
                        servStatusLabel.Refresh();
                    }

                } catch { }
            } ) );
        }

        /// <summary>
        /// Acts only when the service is running; in any other state the click does nothing. While
        /// the stop is pending the start image shows its Yes variant.
        /// </summary>
        private async void stopService_MouseDown( object sender, MouseButtonEventArgs e )
        {
                sc.Refresh();
                if (sc.Status == ServiceControllerStatus.Running)
                {
                    await Task.Run( () =>
                    {
                        try
                        {
                            // These detaches run through Dispatcher, as in the start and run
                            // handlers.
                            Dispatcher.Invoke( new Action( () =>
                            {
                                runService.MouseDown -= runService_MouseDown;
                                stopService.MouseDown -= stopService_MouseDown;
                                startService.MouseDown -= startService_MouseDown;
                                runService.Source = new BitmapImage( new Uri( @"Images/ServiceOnNo.png", UriKind.Relative ) );
                                runService.Refresh();
                                startService.Source = new BitmapImage( new Uri( @"Images/ServiceStartingYes.png", UriKind.Relative ) );
                                startService.Refresh();
                            } ) );
                            // Stop is sent only after the UI update, since Dispatcher.Invoke
                            // blocks this pool thread until that work is done; WaitForStatus then
                            // blocks with no time limit until the service reports Stopped.
                            sc.Stop();
                            sc.WaitForStatus( ServiceControllerStatus.Stopped );
                            Dispatcher.Invoke( new Action( () =>
                            {
                                startService.Source = new BitmapImage( new Uri( @"Images/ServiceStartingNo.png", UriKind.Relative ) );
                                stopService.Source = new BitmapImage( new Uri( @"Images/ServiceOffYes.png", UriKind.Relative ) );
                                servStatusLabel.Text = LorriTo.REST.RC.Resources.main.stopped;
                                servStatusLabel.Refresh();
                            } ) );
                        }
                        catch ( InvalidOperationException ioe )
                        {
                            handleServiceControlError();
                            Logger.writeLog( LorriTo.REST.RC.Resources.main.error+". "+ LorriTo.REST.RC.Resources.main.failStopService, ioe, 0);
                            MessageBox.Show( LorriTo.REST.RC.Resources.main.failStopService + ". " + LorriTo.REST.RC.Resources.main.plsChkLog+". "+ ioe.Message );

                        }

                        ( new Thread( new ThreadStart( enableServiceButtons ) ) ).Start();
                    } );
                }
        }

        /// <summary>
        /// Acts when the service is stopped or running, ignoring pending and paused states. A
        /// running service is restarted: stopped, waited for, then started again.
        /// </summary>
        private async void startService_MouseDown( object sender, MouseButtonEventArgs e )
        {
                sc.Refresh();
                if (sc.Status == ServiceControllerStatus.Stopped || sc.Status == ServiceControllerStatus.Running)
                {
                    await Task.Run( () =>
                    {
                        try
                        {
                            Dispatcher.Invoke( new Action( () =>
                            {
                                runService.MouseDown -= runService_MouseDown;
                                stopService.MouseDown -= stopService_MouseDown;
                                startService.MouseDown -= startService_MouseDown;
                                runService.Source = new BitmapImage( new Uri( @"Images/ServiceOnNo.png", UriKind.Relative ) );
                                runService.Refresh();
                                stopService.Source = new BitmapImage( new Uri( @"Images/ServiceOffNo.png", UriKind.Relative ) );
                                stopService.Refresh();
                                startService.Source = new BitmapImage( new Uri( @"Images/ServiceStartingYes.png", UriKind.Relative ) );
                                startService.Refresh();
                                servStatusLabel.Text = LorriTo.REST.RC.Resources.main.starting;
                                servStatusLabel.Refresh();
                            } ) );

                            // Reads the status cached by the Refresh before Task.Run; nothing in
                            // this handler refreshes sc in between, so it matches the state that
                            // let the click through.
                            if (sc.Status == ServiceControllerStatus.Running)
                            {
                                sc.Stop();
                                sc.WaitForStatus( ServiceControllerStatus.Stopped );
                            }
                            sc.Start();
                            // The success images below are drawn only once waitForStartResult has
                            // seen Running; any other end state goes to the catch.
                            waitForStartResult();
                            Dispatcher.Invoke( new Action( () =>
                            {
                                startService.Source = new BitmapImage( new Uri( @"Images/ServiceStartingNo.png", UriKind.Relative ) );
                                runService.Source = new BitmapImage( new Uri( @"Images/ServiceOnYes.png", UriKind.Relative ) );
                                servStatusLabel.Text = LorriTo.REST.RC.Resources.main.running;
                                servStatusLabel.Refresh();
                            } ) );
                        }
                        catch ( InvalidOperationException ioe )
                        {
                            handleServiceControlError();
                            Logger.writeLog( LorriTo.REST.RC.Resources.main.error + ". " + LorriTo.REST.RC.Resources.main.failStartService, ioe, 0 );
                            MessageBox.Show( LorriTo.REST.RC.Resources.main.failStartService + ". " + LorriTo.REST.RC.Resources.main.plsChkLog + ". "+ioe.Message );
                        }

                        ( new Thread( new ThreadStart( enableServiceButtons ) ) ).Start();
                    } );
                }
        }

        /// <summary>
        /// Acts only when the service is stopped; unlike the start handler it never stops a running
        /// service first, and its failures are logged and shown with the run failure text.
        /// </summary>
        private async void runService_MouseDown( object sender, MouseButtonEventArgs e )
        {
                sc.Refresh();
                if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    await Task.Run( () =>
                    {
                        try
                        {
                            Dispatcher.Invoke( new Action( () =>
                            {
                                runService.MouseDown -= runService_MouseDown;
                                stopService.MouseDown -= stopService_MouseDown;
                                startService.MouseDown -= startService_MouseDown;
                                stopService.Source = new BitmapImage( new Uri( @"Images/ServiceOffNo.png", UriKind.Relative ) );
                                stopService.Refresh();
                                startService.Source = new BitmapImage( new Uri( @"Images/ServiceStartingYes.png", UriKind.Relative ) );
                                startService.Refresh();
                                servStatusLabel.Text = LorriTo.REST.RC.Resources.main.starting;
                                servStatusLabel.Refresh();
                            } ) );
                            sc.Start();
                            waitForStartResult();
                            Dispatcher.Invoke( new Action( () =>
                            {
                                startService.Source = new BitmapImage( new Uri( @"Images/ServiceStartingNo.png", UriKind.Relative ) );
                                runService.Source = new BitmapImage( new Uri( @"Images/ServiceOnYes.png", UriKind.Relative ) );
                                servStatusLabel.Text = LorriTo.REST.RC.Resources.main.running;
                                servStatusLabel.Refresh();
                            } ) );
                        }
                        catch ( InvalidOperationException ioe )
                        {
                            handleServiceControlError();
                            Logger.writeLog( LorriTo.REST.RC.Resources.main.error + ". " + LorriTo.REST.RC.Resources.main.failRunService, ioe, 0 );
                            MessageBox.Show( LorriTo.REST.RC.Resources.main.failRunService + ". " + LorriTo.REST.RC.Resources.main.plsChkLog + ". " + ioe.Message);
                        }

                        ( new Thread( new ThreadStart( enableServiceButtons ) ) ).Start();
                    } );
                }
        }
    }
}
