using System;
using System.Threading;
using System.Threading.Tasks;

namespace NotificationManagementService
{
    /// <summary>
    /// Methods of interacting with the user or system interactions UI
    /// </summary>
    static class Interactions
    {
        //this the default status to be used when the IndicateBusyWhileTask method runs
        private const string DEFAULT_STATUS = "processing please wait...";
        //an object used to lock the shared resource
        static object locker = new object();
        private static string _status = DEFAULT_STATUS;

        static DateTime LastUpdate = DateTime.Now;

        /// <summary>
        /// True when a user runs the program at a console. Program sets it where the runtime cannot tell (Mono).
        /// </summary>
        internal static bool UserInteractive { get; set; } = Environment.UserInteractive;

        /// <summary>
        /// Console.CursorTop is only read when a console is attached. A service started without one
        /// gets row 0 instead.
        /// </summary>
        static int position = UserInteractive ? Console.CursorTop : 0;

        static bool isBusyTask = false;

        /// <summary>
        /// Percent complete to display when Status message is set
        /// </summary>
        public static int PercentComplete { get; set; } = 0;

        /// <summary>
        /// Get input from the Console
        /// </summary>
        internal static string GetInput()
        {
            // Without a console, ReadKey cannot be used, so an empty string is returned at once
            // instead of waiting.
            if (UserInteractive == false)
                return string.Empty;

            string input = string.Empty;

            ConsoleKeyInfo keyInfo;

            //loop until we get to the Enter key
            do
            {
                keyInfo = Console.ReadKey(true);

                //if we got a enter key then break the loop process the result
                if (keyInfo.Key == ConsoleKey.Enter)
                {
                    break;
                }
                //handle a backspace key
                else if (keyInfo.Key == ConsoleKey.Backspace)
                {
                    if (input.Length > 0)
                    {
                        input = input.Substring(0, input.Length - 1);
                        // Backspace moves left, a space erases the character, and a second
                        // backspace leaves the cursor in the freed cell.
                        Console.Write("\b \b");
                    }
                }
                else
                {
                    // Every other key, including control keys, is appended by its KeyChar.
                    input += keyInfo.KeyChar.ToString();
                    Console.Write(keyInfo.KeyChar);
                }
            }
            while (true);

            //write a line for better formatting after user hits enter key
            Console.WriteLine("");

            return input;
        }

        /// <summary>
        /// Writes a line to the Console's or UIs standard output
        /// </summary>
        internal static void WriteScreen(string text, ConsoleColor color, bool noline = false)
        {
            if (UserInteractive == false)
                return;

            //lock the shareded resource to avoid multiple threads writing lines simultaneously
            lock (locker)
            {
                //if we are in a wait cycle then write empty lines to clear the wait cycle output
                if (isBusyTask)
                {
                    Console.SetCursorPosition(0, position);
                    // The blank run is longer than a row, so it wraps. At BufferWidth 120 with
                    // "\r\n" that is 130 spaces: the whole indicator row plus 10 cells of the next
                    // row.
                    Console.Write(new string(' ', Console.BufferWidth + 8 + Console.Out.NewLine.Length));
                    // After the wrapping blank the cursor sits one row below the indicator, so
                    // CursorTop-1 returns to the indicator row. Text then starts at column 2 and
                    // overwrites the cleared spinner.
                    Console.SetCursorPosition(2, Console.CursorTop-1);
                }

                // The previous colour is restored after writing so later output is not tinted.
                ConsoleColor current = Console.ForegroundColor;
                Console.ForegroundColor = color;

                if (noline)
                    Console.Write(text);
                else
                    Console.WriteLine(text);

                Console.ForegroundColor = current;

                // Records the row after this output so the busy indicator redraws below the latest
                // line rather than over it.
                position = Console.CursorTop;
            }
        }

        //writes higher speed and does not advance console postion
        //used only in busy method
        private static void WriteScreenBusy(string text, ConsoleColor color, bool noline = false)
        {
            if (UserInteractive == false)
                return;

            //lock the shareded resource to avoid multiple threads writing lines simultaneously
            lock (locker)
            {
                ConsoleColor current = Console.ForegroundColor;
                Console.ForegroundColor = color;

                if (noline)
                    Console.Write(text);
                else
                    Console.WriteLine(text);

                Console.ForegroundColor = current;

            }
        }

        /// <summary>
        /// Current status of busy girating cylce
        /// </summary>
        private static string Status
        {
            get
            {
                // The percent prefix appears only above zero. PercentComplete 40 gives "40%
                // processing please wait...", and 0 gives just a leading space before the message.
                return (PercentComplete > 0 ? PercentComplete.ToString()+"%" : "") + " " + _status;
            }
            set
            {
                _status = value;
            }
        }

        public static void SetCurrentStatus(string status)
        {
            Status = status;
            // This timestamp drives the 15-second reset to the default message in
            // IndicateBusyWhileTask.
            LastUpdate = DateTime.Now;
        }

        public static void IndicateBusyWhileTask(this Task waittask, CancellationTokenSource cts)
        {
            if (UserInteractive == false)
                return;

            //this is used to end the above cycle when done
            bool done = false;

            // While set, WriteScreen blanks the indicator row before writing, so normal output
            // replaces the spinner.
            isBusyTask = true;

            try
            {
                //write blank line to clear the console for use of busy effect
                lock (locker)
                {
                    // Clears from the current cursor before the first frame. Like the other
                    // blanks, it wraps onto the next row.
                    Console.Write(new string(' ', Console.BufferWidth + 8 + Console.Out.NewLine.Length));
                }

                do
                {
                    //if there hasn't been any for 15 seconds reset the status message to the default
                    if (DateTime.Now.Subtract(LastUpdate).TotalSeconds > 15)
                    {
                        // Only the message is reset. PercentComplete keeps its last value and
                        // still prefixes the default text.
                        Status = DEFAULT_STATUS;
                    }

                    // One lock spans all four frames, so a WriteScreen from another thread waits
                    // up to about 300 ms. The lock is re-entrant, so the nested lock in
                    // WriteScreenBusy does not block.
                    lock (locker)
                    //start a gyrating cycle until the task is done
                    {
                        Console.SetCursorPosition(0, position);
                        Console.Write(new string(' ', Console.BufferWidth + 8 + Console.Out.NewLine.Length));

                        Console.SetCursorPosition(0, position);
                        // WriteScreenBusy leaves position unchanged, so every frame is redrawn on
                        // the same row.
                        WriteScreenBusy("| " + Status, ConsoleColor.DarkCyan, false);
                        Thread.Sleep(100);

                        Console.SetCursorPosition(0, position);
                        Console.Write(new string(' ', Console.BufferWidth + 8 + Console.Out.NewLine.Length));
                        Console.SetCursorPosition(0, position);
                        WriteScreenBusy("/ " + Status, ConsoleColor.DarkCyan, false);
                        Thread.Sleep(100);

                        Console.SetCursorPosition(0, position);
                        Console.Write(new string(' ', Console.BufferWidth + 8 + Console.Out.NewLine.Length));
                        Console.SetCursorPosition(0, position);
                        WriteScreenBusy("- " + Status, ConsoleColor.DarkCyan, false);
                        Thread.Sleep(100);

                        Console.SetCursorPosition(0, position);
                        Console.Write(new string(' ', Console.BufferWidth + 8 + Console.Out.NewLine.Length));
                        Console.SetCursorPosition(0, position);
                        WriteScreenBusy("\\ " + Status, ConsoleColor.DarkCyan, false);
                    }

                    Thread.Sleep(100);

                    // Cancellation is seen only once per spinner cycle, roughly every 400 ms.
                    if (cts.IsCancellationRequested)
                        throw new OperationCanceledException();

                    //break from cycle if the wait task is done
                    if (waittask.IsCompleted)
                    {
                        // Cancelling the source on completion signals anyone else holding its
                        // token that the wait has ended.
                        cts.Cancel();
                        break;
                    }

                } while (!done);
            }
            catch (OperationCanceledException oce)
            {
                throw oce;
            }
            finally
            {
                //write a blank line to remove the last updated status line output
                //then update the position to start on a new line    
                lock (locker)
                {
                    // Runs on completion and on cancellation, clearing the indicator and leaving
                    // the cursor at column 2 of its row.
                    Console.SetCursorPosition(0, position);
                    Console.Write(new string(' ', Console.BufferWidth + 8 + Console.Out.NewLine.Length));
                    Console.SetCursorPosition(2, Console.CursorTop - 1);
                }
                
                // Reset in finally so WriteScreen stops blanking the indicator row even when
                // cancellation propagates.
                isBusyTask = false;
            }

        }

    }
}
