/*
 * Formats an exception and its chain of inner exceptions into one indented text block of messages
 * and stack lines.
 */
using System;
using System.Text;

namespace LorriTo.Accomplice.exceptions
{
    public static class FullStackExceptions
    {
        /// <summary>
        /// As an extension method it can be called on a null reference, which yields an empty
        /// string.
        /// </summary>
        public static string FullStack(this Exception ex)
        {
            StringBuilder _sb = new StringBuilder();

            if(ex != null)
            {
                // Newlines in a message become tabs, so each message stays on one line.
                _sb.AppendLine(ex.Message.Replace("\n", "\t"));
                string _tab = "  ";
                if(!string.IsNullOrWhiteSpace(ex.StackTrace))
                {
                    foreach(string _line in ex.StackTrace.Split(char.Parse("\n")))
                    {
                        if(!string.IsNullOrWhiteSpace(_line))
                        {
                            _sb.AppendLine(_tab + _line);
                        }
                    }
                }
                
                _tab += " ";

                // The counter stops the walk after 50 inner exceptions.
                byte _it = 0;
                Exception _ex = ex.InnerException;

                while(_ex != null && _it < 50)
                {
                    _sb.AppendLine(_tab + _ex.Message.Replace("\n", "\t"));

                    if(!string.IsNullOrWhiteSpace(_ex.StackTrace))
                    {
                        foreach(string _line in _ex.StackTrace.Split(char.Parse("\n")))
                        {
                            if(!string.IsNullOrWhiteSpace(_line))
                            {
                                _sb.AppendLine(_tab + " " + _line);
                            }
                        }
                    }
                    
                    _ex = _ex.InnerException;
                    _it++;
                    // Indent grows one space per level: the outer message has none and its stack
                    // two, the first inner message three and its stack four, the next four and
                    // five.
                    _tab += " ";
                }

            }

            return _sb.ToString();
        }
    }
}
