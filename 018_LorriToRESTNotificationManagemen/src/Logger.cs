/*
 * Appends timestamped entries to a per-day text file under the common application data folder. On
 * any failure it waits 100 ms and calls itself again with a higher attempt count, so a locked or
 * busy file is retried instead of raising an exception.
 */
using CGLibs.Serialization.Convertor;
using DocuWare.Platform.ServerClient;
using KCLibs.DocuWare.Api;
using LorriTo.REST.NM.Models;
using LorriTo.REST.NM.Resources;
using System;
using System.Globalization;
using System.Threading;

namespace LorriTo.REST.NotificationManagement
{
    class Logger
    {
        public static void writeLog(string message, string data, int attempt = 0)
        {
            try
            {
                // Aligns the thread's formatting culture with the UI culture, which decides how
                // DateTime.Now.ToString() renders the timestamp below.
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;
                string ApplicationDataFolderPath = $"{Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)}/";

                string data1 = $"{message} .      {DateTime.Now.ToString()}{Environment.NewLine}{data}{Environment.NewLine}{Environment.NewLine}";

                // The file name is appLogFile followed by month-day-year without zero padding, so
                // every call on the same day appends to one file.
                System.IO.File.AppendAllText($"{ApplicationDataFolderPath}{logPaths.appLogFile}{DateTime.Now.Month.ToString()}-{DateTime.Now.Day.ToString()}-{DateTime.Now.Year.ToString()}.txt", data1); 
            }
            catch
            {
                Thread.Sleep(100);
                if (attempt < 10)
                {
                    writeLog(message, data, ++attempt);
                }
                //After 10 failed attempts the entry is dropped so that logging never stops the program
            }
        }
    }
}
