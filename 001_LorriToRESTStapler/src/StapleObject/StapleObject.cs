/*
 * Collects the outcome of a merge run and turns it into report text built from resource strings.
 * Callers fill SucceededGroups with an integer list per group key and FailedGroups with the
 * exception per key, and set the counts themselves. Assigning ex also clears WasRunSuccessful. The
 * two string methods then read this state to give a short or a full report.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using DocuWare.Platform.ServerClient;
using LoggerProject;
using LorriTo.REST.Stapler.Resources;

namespace LorriTo.REST.Stapler.StapleObject
{
    #region Exceptions

    /// <summary>
    /// Class for exceptions
    /// </summary>
    public class DocsDeletedException : Exception
    {
        public DocsDeletedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    #endregion

    public class Results
    {
        /// <summary>
        /// The Count of each list is shown as the number of documents merged, and in a detailed
        /// report the integers are joined with commas.
        /// </summary>
        public Dictionary<string, List<int>> SucceededGroups { get; set; } = new Dictionary<string, List<int>>();
        public Dictionary<string, Exception> FailedGroups { get; set; } = new Dictionary<string, Exception>();

        private Exception _ex = null;


        public Results()
        {

        }
        /// <summary>
        /// These counts are not derived from the dictionaries; reports print whatever value was
        /// assigned.
        /// </summary>
        public int SuccessCount { get; set; }
        public int FailCount { get; set; }
        public bool WasRunSuccessful { get; set; }

        public string CustomInfo { get; set; }

        public Exception ex
        {
            get => _ex;
            // Any assignment, even null, sets WasRunSuccessful to false, so a success flag must be
            // set after ex, not before.
            set
            {
                WasRunSuccessful = false;
                _ex = value;
            }
        }

        
        public string GetShortActionString()
        {
            string newline_str = Environment.NewLine;
            return $"{newline_str}{SuccessCount} {stapleObject.groupsSuccessfullyMerged}{newline_str}{FailCount} {stapleObject.groupsFailed}";
        }

        /// <summary>
        /// Successes are listed one by one only when isdetailed is true, while failures are always
        /// listed. For example, group "A" with [5,7] gives "docsMerged: 2" followed by "5,7".
        /// </summary>
        public string GetActionDetailsString(bool isdetailed)
        {
            string newline_str = Environment.NewLine;
            string result = stapleObject.runReport + newline_str + newline_str;
            if (!string.IsNullOrWhiteSpace(CustomInfo))
            {
                result += CustomInfo;
            }

            if (ex != null)
            {
                result += ex.ToString() + newline_str + newline_str;
            }

            result += $"{SuccessCount} {stapleObject.groupsSuccessfullyMerged}{newline_str}";
            if (SucceededGroups != null)
            {
                if (isdetailed)
                {
                    foreach (var success in SucceededGroups)
                    {
                        result +=
                            $"{stapleObject.success} - [{stapleObject.group}: {success.Key} , {stapleObject.docsMerged}: {success.Value.Count}]{newline_str}{string.Join(",", success.Value)}{newline_str}";
                    }
                }
            }


            result +=
                $"{newline_str}{FailCount} {stapleObject.groupsFailed}{newline_str}";
            if (FailedGroups != null)
            {
             
                foreach (var fail in FailedGroups)
                {
                    if (isdetailed)
                    {
                        // The detailed form uses ToString, which includes the exception type and
                        // stack trace, while the short form keeps only Message.
                        result += stapleObject.failed + " - [" + stapleObject.group + ": " + fail.Key + " , " + stapleObject.exception + ":" + newline_str + fail.Value.ToString() + newline_str + newline_str + "]";
                    }
                    else
                    {
                        result += stapleObject.failed + " - [" + stapleObject.group + ": " + fail.Key + " , " +stapleObject.exception +":" + newline_str +fail.Value.Message +newline_str +"]";
                    }
                }
            }
            return result;

        }

    }
}
