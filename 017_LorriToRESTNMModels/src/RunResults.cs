/*
 * Collects the outcome of each email in a mail run and formats the results as text reports.
 * EmailDetails records one email's recipients and document ids and, on failure, the error and an
 * optional bad address with a sample document. Setting Error clears Succeded, and setting
 * BadEmailAddress sets WasEmailAddressBad. RunResults keeps lists of succeeded and failed entries
 * with their own counters, which AddSucceeded and AddFailed raise together. Its PrintReport writes
 * the totals and then each entry's own report, with the texts taken from the mailJobMain
 * resources.
 */
using LorriTo.REST.NM.Resources;
using KCLibs.DocuWare.Api;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorriTo.REST.NM.Models
{
    [Serializable()]
    public class EmailDetails
    {
        public bool Succeded { get; set; } = true;
        public List<int> DocIds { get; set; } = new List<int>();

        /// <summary>
        /// The backing fields let the setters below change the status flags whenever a value is
        /// assigned.
        /// </summary>
        private string _badEmailAddress = null;
        private Exception _error = null;

        public List<string> EmailAddresses { get; set; } = new List<string>();

        public EmailDetails()
        {
            
        }

        public bool WasEmailAddressBad { get; set; }
        public string BadEmailAddress
        {
            get { return _badEmailAddress; }
            set
            {
                // Any assignment, even null, marks the address as bad.
                WasEmailAddressBad = true;
                _badEmailAddress = value;
            }
        }

        public DocuWare.Platform.ServerClient.Document BadEmailSampleDocument { get; set; }

        public string CustomMessage { get; set; }


        /// <summary>
        /// Keeps the exception out of XML serialization.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public Exception Error
        {
            get { return _error; }
            set
            {
                // Any assignment, even null, marks the email as failed, so Error should be set
                // only for a real failure.
                Succeded = false;
                _error = value;
            }
        }

        public String PrintReport()
        {
            try
            {
                var ret_val = "";
                if (Succeded)
                {
                    ret_val = mailJobMain.successfullySent + " [" + String.Join(";", EmailAddresses) + "]" + Environment.NewLine
                        + mailJobMain.emailForDocids + " [" + String.Join(",", DocIds) + "]";

                    if (!String.IsNullOrWhiteSpace(CustomMessage))
                    {
                        ret_val += Environment.NewLine + "CustomMessage: " + CustomMessage;
                    }
                }
                else
                {
                    ret_val = mailJobMain.failedToSend + " [" + String.Join(";", EmailAddresses) + "]" + Environment.NewLine
                        + mailJobMain.emailForDocids + " [" + String.Join(",", DocIds) + "]" + Environment.NewLine;

                    // The sample document's details are printed only when a bad address was
                    // recorded and a sample document is present.
                    if (WasEmailAddressBad && BadEmailSampleDocument != null)
                    {
                        // Prints the document id, then every field whose name does not start with
                        // "DW", each as Name:[value] on its own line.
                        ret_val += $"{String.Format(mailJobMain.badEmailAddress, BadEmailAddress)}" +
                            $"{Environment.NewLine}DWDOCID:[{BadEmailSampleDocument.Id}]{Environment.NewLine}" +
                            String.Join(Environment.NewLine, BadEmailSampleDocument.Fields.Where(m => m.FieldName.Substring(0, 2) != "DW").Select(m => $@"{m.FieldName}:[{m.Item}]"));
                        ret_val += Environment.NewLine;
                    }

                    ret_val += mailJobMain.exception + " : " + Error.Fullstack();
                    if (!string.IsNullOrWhiteSpace(CustomMessage))
                    {
                        ret_val += $"{Environment.NewLine}CustomMessage: {CustomMessage}";
                    }
                }
                return ret_val;
            }
            catch (Exception ex)
            {
                // Wraps any formatting error with the method name and keeps the original exception
                // as the inner exception.
                throw new Exception(mailJobMain.exCaughtAt + ": EmailDetails.PrintReport", ex);
            }
        }
    }

    [Serializable()]
    public class RunResults
    {
        public List<EmailDetails> Succeeded { get; set; } = new List<EmailDetails>();
        public List<EmailDetails> Failed { get; set; } = new List<EmailDetails>();

        public RunResults()
        {   
        }

        /// <summary>
        /// Computed from the counters, not the list sizes: 3 successes and 1 failure give 4. Adding
        /// to the lists directly skips the counters.
        /// </summary>
        public int TotalProcessed => SuccessCount + FailedCount;
        public int SuccessCount { get; set; }
        public int FailedCount { get; set; }

        [System.Xml.Serialization.XmlIgnore()]
        public Exception Error { get; set; }

        public void AddSucceeded(EmailDetails ed)
        {
            Succeeded.Add(ed);
            SuccessCount++;
        }

        public void AddFailed(EmailDetails ed)
        {
            Failed.Add(ed);
            FailedCount++;
        }


        public String PrintReport(bool detailed)
        {
            try
            {
                // The format arguments are passed in the order total, succeeded, failed.
                var ret_val = $"{String.Format(mailJobMain.totalSucceededFailed, TotalProcessed, SuccessCount, FailedCount)}{Environment.NewLine}";

                // Successful entries are listed only in a detailed report. Failed entries are
                // always listed.
                if (detailed)
                {
                    Succeeded.ForEach(m =>
                    {
                        ret_val += m.PrintReport() + Environment.NewLine;
                    });
                }

                Failed.ForEach(m =>
                {
                    ret_val += m.PrintReport() + Environment.NewLine;
                });
                return ret_val;
            }
            catch (Exception ex)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": RunResults.PrintReport", ex);
            }
        }

    }
}
