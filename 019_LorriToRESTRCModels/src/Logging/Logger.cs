using System;
using System.IO;
using System.Threading;
using LorriTo.REST.RC.Resources;

namespace LorriTo.REST.RC.Models.Logging
{
    /// <summary>
    /// The remote-capture log, after the notification UI's Logger: one file a day for each message
    /// source under the common application data folder; the user interface logs in appLogFolder, the
    /// service, detail, file-watcher and mail-server logs in serviceDirectory.
    /// </summary>
    public static class Logger
    {
        public static void writeLog(string message, string data = "", MessageSource source = MessageSource.UserInterface, int attempt = 0)
        {
            try
            {
                string folder = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}/{(source == MessageSource.UserInterface ? logPaths.appLogFolder : logPaths.serviceDirectory)}";
                string file = source == MessageSource.Service ? logPaths.serviceLog
                    : source == MessageSource.DetailLogging ? logPaths.detailLogFile
                    : source == MessageSource.FileWatcher ? logPaths.fileWatcherLogFile
                    : source == MessageSource.MailServer ? logPaths.mailServerLogFile
                    : logPaths.appLogFile;
                Directory.CreateDirectory(folder);
                File.AppendAllText($"{folder}{file}{DateTime.Now.Month}-{DateTime.Now.Day}-{DateTime.Now.Year}.txt",
                    $"{message} .      {DateTime.Now}{Environment.NewLine}{data}{Environment.NewLine}{Environment.NewLine}");
            }
            catch
            {
                // Retried up to 10 times, then dropped so that logging never stops the program.
                Thread.Sleep(100);
                if (attempt < 10)
                {
                    writeLog(message, data, source, ++attempt);
                }
            }
        }

        public static void writeLog(string message, Exception ex, MessageSource source = MessageSource.UserInterface)
        {
            writeLog(message, ex?.ToString(), source);
        }

        public static void writeLog(string message, Exception ex, string context, MessageSource source)
        {
            writeLog(message, $"{context}{Environment.NewLine}{ex}", source);
        }
    }
}
