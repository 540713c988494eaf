/*
 * Wraps DocuWare Platform client calls: opening a service connection, finding a search dialog by
 * id in a file cabinet, fetching one document, and turning relative day counts in date search
 * conditions into absolute dates. The static methods share no state. A caller gets a
 * ServiceConnection from connectToDocuWare, then passes it, or objects reached through it, to the
 * other calls. Connection and dialog failures are rethrown as a new Exception with a dwLogging
 * message and the original as inner exception.
 */
using DocuWare.Platform.ServerClient;
using LorriTo.REST.NM.Resources;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorriTo.REST.NM.DWMethods
{
    public class DWMethods
    {
        public static DocuWare.Platform.ServerClient.ServiceConnection connectToDocuWare(String pw,
            String un,
            String host,
            String org,
            Boolean winLogin) {

            try
            {
                ServiceConnection _serviceConnection;
                // Windows login wins over the other arguments, so un, pw and org are ignored when
                // winLogin is true.
                if (winLogin)
                {
                    _serviceConnection = ServiceConnection.CreateWithWindowsAuthentication(new Uri(host), System.Net.CredentialCache.DefaultCredentials);
                }
                else if (org == "")
                {
                    _serviceConnection = ServiceConnection.Create(new Uri(host), un, pw);
                }
                else
                {
                    _serviceConnection = ServiceConnection.Create(new Uri(host), un, pw, org);
                }

                return _serviceConnection;
            }
            catch (Exception ex)
            {
                // An invalid host string fails in new Uri and is wrapped here as well.
                throw new Exception(dwLogging.failToConnect, ex);
            }
        }

        public static DocuWare.Platform.ServerClient.Dialog getDialogFromId(FileCabinet cab, String id)
        {
            try
            {
                // Returns the full dialog for the first DialogInfo whose Id matches exactly.
                foreach (DialogInfo _diaInfo in cab.GetDialogInfosFromDialogsRelation().Dialog)
                {
                    if (_diaInfo.Id == id)
                    {
                        return _diaInfo.GetDialogFromSelfRelation();
                    }
                }
                // This throw is caught just below, so a missing id reaches the caller as
                // failToGetDialog with noDialogFound as the inner exception.
                throw new Exception(dwLogging.noDialogFound);
            }
            catch (Exception ex)
            {
                throw new Exception(dwLogging.failToGetDialog, ex);
            }    
        }

        /// <summary>
        /// Fetches one document by id from a file cabinet.
        /// </summary>
        public static Document getDocument(ServiceConnection conn, int docId, string fileCabinetId)
        {
            // Blocks on the async call through Result, so a failure arrives wrapped in an
            // AggregateException.
            return conn.GetFromDocumentForDocumentAsync(docId, fileCabinetId).Result.Content;
        }

        public static List<DialogExpressionCondition> ConvertExpressionConditions(List<DialogExpressionCondition> cond)
        {
            try
            {
                // Conditions to rewrite are copied first, so a job's saved criteria keep their
                // relative form for the next run.
                cond = cond.Select(c => c.Value.Count == 3 ? new DialogExpressionCondition() { DBName = c.DBName, Value = c.Value } : c).ToList();
                for (int i = 0; i < cond.Count; i++)
                {
                    // Only conditions with exactly three value slots are rewritten; every other
                    // condition keeps its values unchanged.
                    if (cond[i].Value.Count == 3)
                    {
                        // k is a bit mask of which slots hold a value: slot 0 adds 1, slot 1 adds
                        // 2, slot 2 adds 4. For example, {"7", null, null} gives k = 1, and then
                        // {now minus 7 days, now}.
                        int k = 0;
                        if (cond[i].Value[0] != null)
                        {
                            k += 1;
                        }
                        if (cond[i].Value[1] != null)
                        {
                            k = k + 2;
                        }
                        if (cond[i].Value[2] != null)
                        {
                            k = k + 4;
                        }
                        
                        // Each filled slot holds a day count read with Convert.ToInt16, so text
                        // that is not a number, or a value outside the Int16 range, throws. Dates
                        // are written with DateTime.ToString in the current culture.
                        switch (k)
                        {
                            case 1:
                                string _pastDate = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[0])*-1).ToString();
                                cond[i].Value = new List<String>() { _pastDate, DateTime.Now.ToString() };
                                break;
                            case 2:
                                string _futureDate = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[1])).ToString();
                                cond[i].Value = new List<string>() { DateTime.Now.ToString(), _futureDate};
                                break;
                            // Slots 0 and 1 are both set. Slot 1 sets a lower bound that many days
                            // back, and the upper bound is left open as null.
                            case 3:
                                string _pastDate2 = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[1]) * -1).ToString();
                                cond[i].Value = new List<String>() { _pastDate2, null };
                                break;
                            // Only slot 2 is set. The lower bound becomes now plus that many days,
                            // with no upper bound.
                            case 4:
                                string _futureDate2 = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[2])).ToString();
                                cond[i].Value = new List<String>() { _futureDate2, null };
                                break;
                            // Slots 0 and 2 are both set. Only an upper bound is kept, that many
                            // days before now.
                            case 5:
                                string _pastDate3 = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[2]) * -1).ToString();
                                cond[i].Value = new List<String>() { null, _pastDate3 };
                                break;
                            // Slots 1 and 2 are both set. Only an upper bound is kept, that many
                            // days after now.
                            case 6:
                                string _futureDate3 = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[2])).ToString();
                                cond[i].Value = new List<String>() { null, _futureDate3 };
                                break;
                            // Reached when k is 0 (all slots null) or 7 (all filled). The range is
                            // replaced by a single NOTEMPTY() value.
                            default:
                                cond[i].Value = new List<string>() { "NOTEMPTY()" };
                                break;
                        }
                        
                    }
                }
                return cond;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }  
    }
}
