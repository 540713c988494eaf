/*
 * Handles the per-row Run, Delete-RCSYS and Stop buttons of a job list, where each row's
 * DataContext is a StoredObject. Run and Delete load an ImportJob from the row's XML file and
 * connect its status and completion events back to the row. They then run Import or
 * PurgeRCSYSFiles on a background task under the row's cancellation token. Stop cancels that
 * token. afterJobStopped resets the row, gives it a fresh token source so it can be run again, and
 * logs any failure other than cancellation.
 */
using LorriTo.REST.RC.Models.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LorriTo.REST.RC.Models.App;
using LorriTo.REST.RC.Models.Import;
using CGLibs.Serialization.Convertor;

namespace LorriTo.REST.RemoteCapture
{
    /// <summary>
    /// Interaction logic for jobMonitor.xaml
    /// </summary>
    public partial class jobMonitor : UserControl
    {
        public jobMonitor()
        {
            InitializeComponent();
        }

        private void runJobButton_Click(object sender, RoutedEventArgs e)
        {
            // The row is marked running before the task starts, so the UI changes at once.
            // UpdateText and afterJobStopped are then hooked so the job reports progress and
            // completion back to this same row.
            StoredObject so = (StoredObject)((Button)sender).DataContext;
            so.StatusColor = Brushes.Lime;
            so.JobStatus = LorriTo.REST.RC.Resources.main.running;
            so.RunVisible = Visibility.Hidden;
            so.StopVisible = Visibility.Visible;
            ImportJob ij = Translate.FromXmlFile<ImportJob>(so.Path);
            ij.UpdateStatus += new ImportJob.UpdateStatusDelegate(so.UpdateText);
            ij.OnJobComplete += new ImportJob.OnJobCompleteDelegate(afterJobStopped);
            // Any exception escaping Import is discarded inside the task; afterJobStopped reports
            // errors only from the ImportResult it receives.
            Task t = Task.Factory.StartNew(() =>
            {
                try
                {
                    System.Diagnostics.Debug.WriteLine("so.ID: " + so.ID.ToString());
                    ij.Import(Shared.dwconn, so.cancelSource.Token, so.ID, MessageSource.ADMIN);
                }
                catch (Exception ex) { }
            }, so.cancelSource.Token);
        }
        
        private void deleteRCSysButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show(LorriTo.REST.RC.Resources.main.sureDeleteRCSYSFile, "", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
            if (result == MessageBoxResult.Yes)
            {
                // Same sequence as runJobButton_Click, but the background work is the RCSYS purge,
                // and it starts only after the user answers Yes.
                StoredObject so = (StoredObject)((Button)sender).DataContext;
                so.StatusColor = Brushes.Lime;
                so.JobStatus = LorriTo.REST.RC.Resources.main.running;
                so.RunVisible = Visibility.Hidden;
                so.StopVisible = Visibility.Visible;
                ImportJob ij = Translate.FromXmlFile<ImportJob>(so.Path);
                ij.UpdateStatus += new ImportJob.UpdateStatusDelegate(so.UpdateText);
                ij.OnJobComplete += new ImportJob.OnJobCompleteDelegate(afterJobStopped);
                Task t = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        ij.PurgeRCSYSFiles(so.cancelSource.Token, so.ID);
                    }
                    catch (Exception ex) { }
                }, so.cancelSource.Token);
            }
        }

        private void stopJobButton_Click(object sender, RoutedEventArgs e)
        {
            StoredObject so = (StoredObject)((Button)sender).DataContext;
            so.StatusColor = Brushes.Gold;
            so.JobStatus = LorriTo.REST.RC.Resources.main.stopping;
            so.StopVisible = Visibility.Hidden;
            // Cancel(false) runs every registered callback before any exception is thrown. The row
            // stays in the "stopping" state until the job raises OnJobComplete.
            so.cancelSource.Cancel(false);
        }

        /// <summary>
        /// The row is found by id in Shared.savedImportJobs instead of being captured, so one
        /// handler serves every row. A cancelled CancellationTokenSource stays cancelled, so
        /// without the new source the next run would start already cancelled.
        /// </summary>
        public void afterJobStopped(ImportResult ir, int id)
        {
            StoredObject so = Shared.savedImportJobs.FirstOrDefault(f => f.ID == id);
            so.StatusColor = Brushes.OrangeRed;
            so.StopVisible = Visibility.Hidden;
            so.RunVisible = Visibility.Visible;
            so.JobStatus = LorriTo.REST.RC.Resources.main.stopped;
            so.cancelSource = new System.Threading.CancellationTokenSource();
            //if error occurred during import process
            if (ir.ex != null)
                if(ir.ex.GetType() != typeof(OperationCanceledException)) //canceling shouldn't display a bunch of junk
                {
                    // A TotalProcessed of -100 marks a failed RCSYS purge and picks the purge
                    // message; every other failure is reported as an import failure.
                    if (ir.TotalProcessed == -100L) //failed deleting RCSYS
                    {
                        Logger.writeLog(LorriTo.REST.RC.Resources.main.error + ": " + LorriTo.REST.RC.Resources.main.failDeleteRCSYS, ir.ex, MessageSource.ADMIN);
                        so.UpdateText(LorriTo.REST.RC.Resources.main.failDeleteRCSYS + ". " + LorriTo.REST.RC.Resources.main.plsChkLog + ". " + ir.ex.Message);
                    }
                    else
                    {
                        Logger.writeLog(LorriTo.REST.RC.Resources.main.failedToImportLog, ir.ex, MessageSource.ADMIN);
                        so.UpdateText(LorriTo.REST.RC.Resources.main.failedToImportDisplay);
                    }
                }
        }
    }
}
