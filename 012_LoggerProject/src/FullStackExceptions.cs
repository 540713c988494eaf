/*
 * Turns an exception and its chain of inner exceptions into one multi-line string, which the file
 * writer logs for exceptions. Each message stays on one line because newlines become tabs. Its
 * non-blank stack trace lines follow, indented, and each deeper inner exception is indented one
 * space more.
 */
using System;
using System.Text;

namespace LoggerProject
{
    internal static class FullStackExceptions
    {
        public static string FullStack(this Exception ex)
        {
            StringBuilder result = new StringBuilder();

            // A null exception yields an empty string.
            if (ex != null)
            {
                result.AppendLine(ex.Message.Replace("\n", "\t"));
                string tab = "  ";
                if (!string.IsNullOrWhiteSpace(ex.StackTrace))
                {
                    foreach (string track in ex.StackTrace.Split(char.Parse("\n")))
                    {
                        if (!string.IsNullOrWhiteSpace(track))
                        {
                            result.AppendLine(tab + track);
                        }
                    }
                }

                tab += " ";
                byte track2 = 0;
                var inner = ex.InnerException;
                while (inner != null && track2 < 50)
                {
                    result.AppendLine(tab + inner.Message.Replace("\n", "\t"));
                    if (!string.IsNullOrWhiteSpace(inner.StackTrace))
                    {
                        foreach (string track in inner.StackTrace.Split(char.Parse("\n")))
                        {
                            if (!string.IsNullOrWhiteSpace(track))
                            {
                                result.AppendLine(tab + " " + track);
                            }
                        }
                    }

                    inner = inner.InnerException;
                    track2++;
                    tab += " ";
                }
            }

            return result.ToString();
        }
    }
}
