/*
 * FullStack turns an exception chain into indented text: the outer message with newlines replaced
 * by tabs, its non-blank stack lines, then each inner exception the same way, one level deeper
 * each time. A null exception gives an empty string. Indents grow by one space per level: outer
 * stack lines at two spaces, first inner message at three with its stack at four, second inner
 * message at four with its stack at five.
 */
using System;
using System.Text;

namespace LorriTo.REST.RemoteCapture
{
    static class FullStackExceptions
    {
        public static string FullStack(this Exception ex)
        {
            var sb = new StringBuilder();

            if (ex != null)
            {
                sb.AppendLine( ex.Message.Replace( "\n", "\t" ) );
                string space = "  ";

                if (!String.IsNullOrWhiteSpace( ex.StackTrace ))
                {
                    foreach (string s in ex.StackTrace.Split( char.Parse( "\n" ) ))
                    {
                        if (!String.IsNullOrWhiteSpace( s ))
                        {
                            sb.AppendLine( space + s );
                        }
                    }
                }

                space += " ";
                Byte cnt = 0;

                Exception incEx = ex.InnerException;

                // Chains deeper than 50 inner exceptions are cut off after the fiftieth.
                while (incEx != null && cnt < 50)
                {
                    sb.AppendLine(space + incEx.Message.Replace( "\n", "\t" ));

                    if (!String.IsNullOrWhiteSpace( incEx.StackTrace ))
                    {
                        foreach (string s in incEx.StackTrace.Split( char.Parse( "\n" ) ))
                        {
                            if (!String.IsNullOrWhiteSpace( s ))
                            {
                                sb.AppendLine( space + " " + s );
                            }
                        }
                    }
                    
                    incEx = incEx.InnerException;
                    cnt++;

                    space += " ";
                }
            }

            return sb.ToString();
        }
    }
}
