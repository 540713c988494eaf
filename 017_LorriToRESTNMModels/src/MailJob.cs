/*
 * Reads documents from a DocuWare file cabinet dialog, builds HTML emails from Header, Body and
 * Footer templates with field placeholders, sends them over SMTP and then batch-updates index
 * fields on the mailed documents. RunJob is the entry point. It queries the dialog, drops
 * documents already waiting in the shared re-update list and groups the rest by their recipient
 * field. It then takes one of three paths: a missing-document report, a grouped report, or one
 * email per recipient group. Each path sends through sendMessage and then calls update. Failed
 * index updates are queued in ReUpdateDocs under the caller's lock object and mailed to the admin
 * addresses. Logging goes to LogWriterAction when it is set, and otherwise to a dated text file.
 */
using DocuWare.Platform.ServerClient;
using DocuWare.Services.Http;
using DocuWare.WebIntegration;
using Ical.Net;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;
using Ical.Net.Serialization;
using KCLibs.Utils;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using LorriTo.REST.NM.DWMethods;
using LorriTo.REST.NM.Models.App;
using LorriTo.REST.NM.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Text.RegularExpressions;
using System.Threading;
using Attachment = System.Net.Mail.Attachment;

#region Mail Job

namespace LorriTo.REST.NM.Models
{
    /// <summary>
    /// The job's settings are public read/write properties so the whole object can be serialized;
    /// members marked XmlIgnore hold runtime state only and are left out of XML serialization.
    /// </summary>
    [Serializable]
    public class MailJob
    {
        /// <summary>
        /// Set at the start of each RunJob call, before the query runs, so it changes even when the
        /// run fails; it keeps DateTime.MinValue until this instance runs once.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public DateTime LastRunUTC { get; set; } = DateTime.MinValue;


        /// <summary>
        /// Gives most settings non-null defaults so that lists and sub-objects can be read without
        /// null checks; Server and Integration stay null and must be assigned when they are needed.
        /// </summary>
        public MailJob()
        {


            //set some default constructor values to reduce the burden on the developer using this class

            Name = "";
            // -1 marks a job with no assigned ID; the ID appears only in the update-failure log
            // text.
            ID = -1;
            Creds = new Credentials();
            IsStandardSearch = true;
            IsWinLogin = false;
            FileCabinetName = "";
            FileCabinetID = "";
            DialogName = "";
            DialogID = "";
            // sendMessage and sendAdminEmail read the host, port and sender from Server, so a
            // server must be assigned before any run that sends mail.
            Server = null;
            // Fixed recipients, used only when the group key is empty, which happens when
            // MailIDField is blank and RunJob passes a null 'to' to sendMessage.
            MailIds = new MailID();
            // sendAdminEmail sends only when AdminEmail is non-null and its ID is not -1.
            AdminEmail = new MailID();
            MailIDField = "";
            // In sendMessage, a CCIds.ID of -2 turns copies off, -1 reads the addresses from the
            // CCIdField of the subject document, and any other ID uses CCIds.Emails.
            CCIds = new MailID();
            CCIdField = "";
            // When set, the copy addresses are added as Bcc instead of CC.
            UseBCC = false;
            // getSubject joins these parts; entries marked IsDropdown hold a field label, and the
            // value of that field on the document is inserted in their place.
            MailSubject = new List<TwoTuple>();
            // update writes UpdateValue to UpdateField and the local time to UpdateDateField after
            // a send; a blank field name skips that write, and when both are blank no update
            // request is made.
            UpdateField = "";
            UpdateValue = "";
            UpdateDateField = "";
            Integration = null;
            // Sort order both for the main dialog query and for the cancellation lookup in
            // sendMessage; with Count 9999 it decides which documents fall inside the limit.
            SortStyle = new List<SortedField>();
            // sendMessage reads SendAttachment on this object directly, so it must stay non-null
            // for any send.
            AttachSettings = new Attach();
            MakeCalendarEvent = false;
            EventSettings = new CalendarEvent();
            // Combined with And in the RunJob query; an empty list puts no condition on the dialog
            // search.
            SearchCriterian = new List<DialogExpressionCondition>();
            // Splits each recipient group a second time in the missing-document and grouped paths;
            // it must name a field of the result documents, or groupDocsBySingleField throws.
            SelectListGroupingField = "";
            SelectListField = "";
            // Values that SelectListField is expected to cover within a group; each listed entry
            // is removed once per matching document, so a value listed twice must appear on two
            // documents.
            SelectListValues = new List<string>();
            Header = "";
            Body = "";
            Footer = "";
            // Scheduling defaults: a 10-minute interval, no weekdays and scheduler type None.
            Hours = 0;
            Minutes = 10;
            Seconds = 0;
            Days = new List<DayOfWeek>();
            DailyTime = DateTime.Now;
            SchedulerType = Scheduler.None;

        }



        /// <summary>
        /// Receives (message, data) pairs from writeLog; when it is null, or when it throws,
        /// entries go to the dated log file instead.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public Action<string, string> LogWriterAction { get; set; }



        public string Name { get; set; }



        public int ID { get; set; }



        /// <summary>
        /// When true, RunJob stores each successful EmailDetails in the results; when false it only
        /// increments SuccessCount.
        /// </summary>
        public bool UseDetailedLogging { get; set; }



        public Credentials Creds { get; set; }



        /// <summary>
        /// False selects the missing-document report path in RunJob; true selects one of the two
        /// standard paths.
        /// </summary>
        public bool IsStandardSearch { get; set; }




        /// <summary>
        /// With a standard search, true sends one email per select-list subgroup, and only when
        /// that subgroup is complete; false sends one email per recipient group.
        /// </summary>
        public bool GroupDocsForEmail { get; set; }



        /// <summary>
        /// Copied together with Creds into every ReUpdateObject that update queues.
        /// </summary>
        public bool IsWinLogin { get; set; }



        public string FileCabinetName { get; set; }



        /// <summary>
        /// Passed to GetFileCabinet in RunJob, in update and in the cancellation lookup, and stored
        /// as FCGuid in the queued re-update entries.
        /// </summary>
        public string FileCabinetID { get; set; }



        public string DialogName { get; set; }



        /// <summary>
        /// Resolved through DWMethods.getDialogFromId; RunJob stops with an error when it resolves
        /// to null.
        /// </summary>
        public string DialogID { get; set; }



        public MailServer Server { get; set; }



        public MailID MailIds { get; set; }



        public MailID AdminEmail { get; set; }


        /// <summary>
        /// Name of the field that holds the recipient addresses. When it is set, RunJob groups
        /// documents by its value and passes each group key to sendMessage, which splits it on
        /// commas or semicolons.
        /// </summary>
        public string MailIDField { get; set; }


        public MailID CCIds { get; set; }



        /// <summary>
        /// Field name, not label, that sendMessage reads for copy addresses when CCIds.ID is -1.
        /// </summary>
        public string CCIdField { get; set; }



        public bool UseBCC { get; set; }



        public List<TwoTuple> MailSubject { get; set; }



        public string UpdateField { get; set; }



        public string UpdateValue { get; set; }



        public string UpdateDateField { get; set; }




        /// <summary>
        /// Optional web link settings. fillEmailVariables and missingDocsReportGenerator set DocID
        /// or QueryFields on this one shared object for each document before calling GetUrl.
        /// </summary>
        public NamedIntegration Integration { get; set; }



        public List<SortedField> SortStyle { get; set; }



        public Attach AttachSettings { get; set; }



        public bool MakeCalendarEvent { get; set; }



        public CalendarEvent EventSettings { get; set; }



        public List<DialogExpressionCondition> SearchCriterian { get; set; }



        public string SelectListGroupingField { get; set; }



        /// <summary>
        /// Stored with the job; the grouping paths in RunJob use SelectListGroupingField regardless
        /// of this flag.
        /// </summary>
        public bool UseSelectListForDocGroups { get; set; }



        public string SelectListField { get; set; }



        /// <summary>
        /// Copied with ToList before each check, so removing matched values never changes the
        /// configured list.
        /// </summary>
        public List<string> SelectListValues { get; set; }



        /// <summary>
        /// Header and Footer are filled from the first document of a group, and Body once per
        /// document; placeholders in them are HTML-encoded tags.
        /// </summary>
        public string Header { get; set; }



        public string Body { get; set; }



        public string Footer { get; set; }



        public int Hours { get; set; }



        public int Minutes { get; set; }



        public int Seconds { get; set; }



        public List<DayOfWeek> Days { get; set; }



        public DateTime DailyTime { get; set; }



        public Scheduler SchedulerType { get; set; }






        public SchedulerRecurrentMode SchedulerRecurrentType { get; set; }



        /// <summary>
        /// Runtime flag excluded from XML serialization, so it starts false after the job is
        /// loaded.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool ScheduleStatusHandled { get; set; }

        public enum SchedulerRecurrentMode { Day, Hour, Minute }

        public enum Scheduler { Daily, Recurrent, None }
        





        /// <summary>
        /// Runs one pass of the job. Every exception is caught: a failure before the per-group
        /// loops becomes results.Error, while a failure inside a group is recorded with AddFailed
        /// and the loop goes on to the next group. ReUpdateDocs and its lock object are shared with
        /// the caller; a null lock turns off both the filtering of pending documents and the
        /// queuing of failed updates.
        /// </summary>
        public RunResults RunJob(ServiceConnection conn, ref List<ReUpdateObject> ReUpdateDocs, ref object ReUpdateDocsLock )
        {

            // Recorded before any remote call, so a run that fails still moves the timestamp
            // forward.
            LastRunUTC = DateTime.UtcNow;

            var results = new RunResults();
            try
            {

                //get the named dialog

                writeLog("NOTICE - " + mailJobMain.name + Name,"RETRIEVING FILECABINET " + FileCabinetID + " AND DIALOG " + DialogID);
                // The cabinet is fetched by ID and then reloaded through its self relation; the
                // dialog is looked up on the reloaded cabinet.
                var cabFromConn = DocuWare.Platform.ServerClient.ServiceConnectionExtensions.GetFileCabinet(conn,FileCabinetID); 
                var relation = cabFromConn.GetFileCabinetFromSelfRelation();

                Dialog dialog = DWMethods.DWMethods.getDialogFromId(relation, DialogID);
                if (dialog == null)
                    throw new Exception("Unable to retrieve dialog with id " + DialogID);
                writeLog("NOTICE - " + mailJobMain.name + Name, "DIALOG WITH ID " + DialogID + " RETRIEVED AS " + dialog.DisplayName);


                writeLog("NOTICE - " + mailJobMain.name + Name, "CREATING DIALOG EXPRESSION TO RETRIEVE DOCUMENTS");
                // All SearchCriterian conditions must hold. Count 9999 caps the result, so
                // documents beyond the first 9999 in SortStyle order are not handled in this pass.
                DialogExpression expression = new DialogExpression()
                {
                    Operation = DialogExpressionOperation.And,

                    Condition = DWMethods.DWMethods.ConvertExpressionConditions(SearchCriterian),

                    Count = 9999,
                    SortOrder = SortStyle



                };
                writeLog("NOTICE - " + mailJobMain.name + Name, "POSTING TO DIALOG QUERY FOR DOCUMENT RESULTS");
                dialog.Query.ForceRefresh = true;
                // Items is the list of matching documents; later steps remove entries from it and
                // read field values from it directly.
                var docs = dialog.Query.PostToDialogExpressionRelationForDocumentsQueryResult(expression).Items;

                // A null item list is treated as a query failure and goes to the outer catch as
                // results.Error.
                if( docs == null)
                {
                    throw new Exception("An error occured attempting to retrieve documents from query");
                }


                writeLog("NOTICE - " + mailJobMain.name + Name, string.Format("RETRIEVED {0} DOCUMENTS TO EVALUATE", docs.Count));


                // The loop runs backwards so that RemoveAt does not shift documents that are still
                // to be checked. A document whose ID is already queued for an index retry is
                // skipped, so it is not mailed again while its update is pending.
                if (ReUpdateDocsLock != null)
                {
                    for (int i = docs.Count - 1; i > -1;  i-- )
                    {
                        var matchingRetry = ReUpdateDocs.FirstOrDefault(m => m.Docid == docs[i].Id);
                        if( matchingRetry != null)
                        {
                            writeLog("NOTICE - " + mailJobMain.name + Name, string.Format("REMOVING DOCUMENT WITH ID {0} DUE TO ALREADY EXISTING IN RE-UPDATE DOCS LIST (ALREADY PROCESSED WAITING INDEX UPDATE ATTEMPT)",docs[i].Id));
                            docs.RemoveAt(i);
                        }
                    }
                    
                }


                if (docs.Count > 0)
                {


                    var GroupedDocs = new Dictionary<string, List<Document>>();

                    // With MailIDField set, documents whose address field is null or empty fall
                    // out of every group and get neither an email nor an update.
                    if (!String.IsNullOrEmpty(MailIDField))
                    {

                          
                        GroupedDocs = groupDocsBySingleField(docs, MailIDField);


                    }
                    else
                    {
                        // The empty key is turned into a null 'to' below, which makes sendMessage
                        // use the fixed MailIds list.
                        GroupedDocs.Add("", docs);
                    }



                    writeLog("NOTICE - " + mailJobMain.name + Name, string.Format("SORTED DOCLISTS INTO {0} GROUPS", GroupedDocs.Count));

                    // Maps each placeholder to a field position, built from the first document's
                    // field labels, so every document must have the same field order. The tags are
                    // HTML-escaped because the templates are stored encoded. When a label repeats,
                    // the later field is keyed by its field name, or by 'Page count' for
                    // DWPAGECOUNT. For example, two fields labelled 'Date' give one key for the
                    // label 'Date' and one for the second field's name.
                    var FieldLoc = new Dictionary<string, int>();
                    for (int i = 0; i < docs[0].Fields.Count; i++)
                    {

                        var text = "&lt;DWFIELD&gt;" + docs[0].Fields[i].FieldLabel + "&lt;/DWFIELD&gt;";

                        // Only the second and later fields with the same label take this branch;
                        // the first field keeps its label key.
                        if (FieldLoc.ContainsKey(text))
                        {
                            if (docs[0].Fields[i].FieldName.Equals("DWPAGECOUNT", StringComparison.OrdinalIgnoreCase))
                            {
                                text = "&lt;DWFIELD&gt;Page count&lt;/DWFIELD&gt;";
                            }
                            else
                            {
                                text = "&lt;DWFIELD&gt;" + docs[0].Fields[i].FieldName + "&lt;/DWFIELD&gt;";
                            }
                        }

                        FieldLoc.Add(text, i);
                    }


                    // The missing-document report sends at most one message per recipient group
                    // and lists, per subgroup, the expected values that no document carries.
                    if (!IsStandardSearch)
                    {
                        //this is a missing doc list
                        writeLog("NOTICE - " + mailJobMain.name + Name, "SENDING MISSING DOCUMENTS REPORTS");

                        foreach (var docs2 in GroupedDocs)
                        {
                            EmailDetails ed = new EmailDetails();
                            try
                            {

                                // Document IDs are recorded before sending, so a failed group
                                // still reports which documents it covered.
                                ed.DocIds = docs2.Value.Select(m => m.Id).ToList();

                                // Subgroups split by SelectListGroupingField; a document whose
                                // grouping value is empty appears in no subgroup and so cannot
                                // count towards any report.
                                var GroupedDocs2 = groupDocsBySingleField(docs2.Value, SelectListGroupingField);
                                string messageText = missingDocsReportGenerator(GroupedDocs2, FieldLoc);

                                // A null text means that no subgroup is missing a value, so the
                                // group is neither mailed nor updated.
                                if (messageText != null)
                                {
                                    sendMessage(messageText, docs2.Value[0], docs2.Key == "" ? null : docs2.Key, null, conn, ed);

                                    update(docs2.Value, conn, ref ReUpdateDocs, ref ReUpdateDocsLock);
                                }

                                // This is also reached when messageText was null, so a group with
                                // nothing missing counts as a success.
                                if (UseDetailedLogging)
                                {
                                    results.AddSucceeded(ed);
                                }
                                else
                                {
                                    results.SuccessCount += 1;
                                }

                            }
                            catch (SmtpFailedRecipientException exc)
                            {

                                // sendMessage and AddRecipientToMessage put an 'isdynamic' flag in
                                // Data; when it is true the bad address came from a document
                                // field, and the first document of the group is kept as a sample
                                // for the failure report.
                                if (exc.Data.Count > 0)
                                {
                                    if ((bool)exc.Data["isdynamic"])
                                    {
                                        ed.BadEmailSampleDocument = docs2.Value[0];
                                    }

                                }


                                results.AddFailed(ed);

                            }
                            catch (Exception exc)
                            {

                                // Any other failure, including an update error after a successful
                                // send, marks the group as failed even if its email already went
                                // out.
                                results.AddFailed(ed);

                            }
                        }
                    }
                    else
                    {

                        // The grouped report sends one email per subgroup of each recipient group,
                        // and only when that subgroup is complete.
                        if (GroupDocsForEmail)
                        {

                            //this is a group standard report
                            writeLog("NOTICE - " + mailJobMain.name + Name, "SENDING GROUP DOCUMENTS FOR EMAIL");

                            foreach (var docs2 in GroupedDocs)
                            {

                                // Subgroups are keyed by SelectListGroupingField; documents with
                                // an empty value in that field are not mailed or updated on this
                                // path.
                                var GroupedDocs2 = groupDocsBySingleField(docs2.Value, SelectListGroupingField);

                                foreach (var docs3 in GroupedDocs2)
                                {

                                    EmailDetails ed = new EmailDetails();
                                    try
                                    {
                                        ed.DocIds = docs3.Value.Select(m => m.Id).ToList();

                                         

                                        // Null when the subgroup does not cover every value of
                                        // SelectListValues; the subgroup is then skipped without a
                                        // send or an update.
                                        string messageText = groupedDocsReportGenerator(docs3.Value, FieldLoc);



                                        if (messageText != null)
                                        {

                                            // The address comes from the outer recipient key,
                                            // while the subject, the attachments and the update
                                            // cover only this subgroup's documents.
                                            sendMessage(messageText, docs3.Value[0], docs2.Key == "" ? null : docs2.Key, AttachSettings.SendAttachment ? docs3.Value : null, conn, ed);

                                            update(docs3.Value, conn, ref ReUpdateDocs, ref ReUpdateDocsLock);

                                            
                                            

                                        }


                                        if (UseDetailedLogging)
                                        {
                                            results.AddSucceeded(ed);
                                        }
                                        else
                                        {
                                            results.SuccessCount += 1;
                                        }

                                    }
                                    catch (SmtpFailedRecipientException exc)
                                    {

                                        if (exc.Data.Count > 0)
                                        {
                                            if ((bool)exc.Data["isdynamic"])
                                            {
                                                ed.BadEmailSampleDocument = docs3.Value[0];
                                            }

                                        }


                                        results.AddFailed(ed);

                                    }
                                    catch (Exception exc)
                                    {

                                        results.AddFailed(ed);

                                    }


                                }

                            }
                        }
                        else
                        {
                            //this is a single document standard report
                            writeLog("NOTICE - " + mailJobMain.name + Name, "SENDING EMAIL PER DOCUMENT");
                            foreach (var docs2 in GroupedDocs)
                            {
                                EmailDetails ed = new EmailDetails();
                                try
                                {

                                    ed.DocIds = docs2.Value.Select(m => m.Id).ToList();


                                    // For calendar events, each document gets its own message so
                                    // that each invite carries that document's start and end. All
                                    // of these messages share one EmailDetails, so its address
                                    // list grows with every document.
                                    if (MakeCalendarEvent)
                                    {
                                        //this is a calendar event. break the groups down by the single address top accomdate for individual date calculation of overlapping events
                                        foreach (Document d in docs2.Value)
                                        {
                          
                                            // Wrapping the single document gives a message made of
                                            // header, one body and footer, all filled from that
                                            // document.
                                            string messageText = oneEmailAllDocsGenerator(new List<Document>() { d }, FieldLoc);

                                            sendMessage(
                                                messageText, 
                                                d, 
                                                docs2.Key == "" ? null : docs2.Key, 
                                                ( AttachSettings?.SendAttachment ?? false ) ? new List<Document>() { d } : null, 
                                                conn, 
                                                ed);

                                        }
                                    } else
                                    {
                                        // One message for the whole group: the header and footer
                                        // come from the first document, and the body repeats once
                                        // per document.
                                        sendMessage(
                                        oneEmailAllDocsGenerator(docs2.Value, FieldLoc),
                                        docs2.Value[0],
                                        docs2.Key == "" ? null : docs2.Key,
                                        ( AttachSettings?.SendAttachment ?? false ) ? docs2.Value : null,
                                        conn,
                                        ed);
                                    }

                                    // Runs once after all sends of the group; if any send throws,
                                    // the whole group skips its update, including calendar invites
                                    // that were already sent.
                                    update(docs2.Value, conn, ref ReUpdateDocs, ref ReUpdateDocsLock);

                                    if (UseDetailedLogging)
                                    {
                                        results.AddSucceeded(ed);
                                    }
                                    else
                                    {
                                        results.SuccessCount += 1;
                                    }

                                }
                                catch (SmtpFailedRecipientException exc)
                                {

                                    if (exc.Data.Count > 0)
                                    {
                                        if ((bool)exc.Data["isdynamic"])
                                        {
                                            ed.BadEmailSampleDocument = docs2.Value[0];
                                        }

                                    }

                                    // Of the three paths, only this one also stores the group
                                    // error in results.Error, and each failing group overwrites
                                    // the one before it.
                                    results.Error = new Exception(mailJobMain.exCaughtAt + ": RunJob", exc);
                                    results.AddFailed(ed);

                                }
                                catch (Exception exc)
                                {

                                    results.Error = new Exception(mailJobMain.exCaughtAt + ": RunJob", exc);
                                    results.AddFailed(ed);

                                }


                            }
                        }
                    }

                }
                else
                {

                    // An empty result, or one left empty after filtering, ends the pass with no
                    // sends, no updates and no counts.
                    writeLog("NOTICE - " + mailJobMain.name + Name, "NO DOCUMENTS RETURNED FROM FROM DIALOG QUERY RESULT");


                    //nothing to do


                }

            }
            catch (Exception exc) { results.Error = new Exception(mailJobMain.exCaughtAt + ": RunJob", exc); }
            return results;





        }




         /// <summary>
         /// Groups documents by the string value of one field. The field is found by name in the
         /// first document and read at that same index in every other document. Documents with a
         /// null or empty value are left out, so the result can be empty. For example, values 'a',
         /// 'b', 'a' and null give 'a' with two documents and 'b' with one. An unknown field name
         /// gives index -1, and the lookup then throws.
         /// </summary>
         private Dictionary<string, List<Document>> groupDocsBySingleField(List<Document> docs, string groupingField)
        {
            try
            {
                int indexer = docs[0].Fields.FindIndex(m => m.FieldName == groupingField);
                Dictionary<string, List<Document>> GroupedDocs = new Dictionary<string, List<Document>>();

                foreach (Document doc in docs)
                {
                    // A null item becomes an empty string, which excludes the document along with
                    // empty values.
                    string group = doc.Fields[indexer].Item == null ? "" : doc.Fields[indexer].Item.ToString();

                    if (!String.IsNullOrEmpty(group))
                    {

                        if (GroupedDocs.Keys.Contains(doc.Fields[indexer].Item.ToString()))
                        {
                            GroupedDocs[doc.Fields[indexer].Item.ToString()].Add(doc);
                        }
                        else
                        {
                            GroupedDocs.Add(doc.Fields[indexer].Item.ToString(), new List<Document>() { doc });
                        }
                    }
                    
                }
                return GroupedDocs;
            }
            catch (Exception e)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": groupDocsBySingleField", e);
            }
        }




        private void update(List<Document> docs, ServiceConnection conn, ref List<ReUpdateObject> ReUpdateDocs, ref object ReUpdateDocsLock)
        {
            try
            {
                //do you need to update any fields?
                BatchUpdateDocumentsSource source = new BatchUpdateDocumentsSource() { Id = docs.Select(m => m.Id).ToList() };

                // Both field writes go into one batch request for all the given documents.
                BatchUpdateProcessData data = new BatchUpdateProcessData() { Field = new List<DocumentIndexField>() };
                if (!String.IsNullOrWhiteSpace(UpdateField))
                {
                    data.Field.Add(DocumentIndexField.Create(UpdateField, UpdateValue));
                }
                if (!String.IsNullOrWhiteSpace(UpdateDateField))
                {
                    data.Field.Add(DocumentIndexField.Create(UpdateDateField, DateTime.Now));
                }


                // With no field to write, the method returns without contacting the server.
                if (data.Field.Count > 0)
                {

                    BatchUpdateProcess batchupdate = new BatchUpdateProcess()
                    {
                        Data = data,
                        Source = source
                    };

                    // The cabinet is fetched again for each call, so update does not depend on the
                    // cabinet object held by RunJob.
                    var cab = DocuWare.Platform.ServerClient.ServiceConnectionExtensions.GetFileCabinet(conn,FileCabinetID);
                    var rel = cab.GetFileCabinetFromSelfRelation();
                    BatchUpdateIndexFieldsResult result = rel.PostToBatchUpdateRelationForBatchUpdateIndexFieldsResult(batchupdate);




                    // Only a shortfall in SuccessCount triggers failure handling; each entry in
                    // result.Item is then reported with its document ID, title and error message.
                    // For example, 5 documents with a SuccessCount of 3 lead to the listed items
                    // being reported and queued.
                    if (result.SuccessCount != source.Id.Count)
                    {
                        //failed to update on some documents

                        string failureMessage = "";

                        foreach (var fail in result.Item)
                        {
                            failureMessage += String.Format(mailJobMain.failOnUpdateReport, fail.Document.Id, fail.Document.Title, fail.ErrorMessage) + Environment.NewLine;
                            


                            // The queue entry repeats the credentials, cabinet and field pair, so
                            // a retry can run without this job object; the lock is the caller's
                            // object, shared with whatever else touches the list.
                            if (ReUpdateDocsLock != null)
                            {
                                lock (ReUpdateDocsLock)
                                {
                                    ReUpdateDocs.Add(new ReUpdateObject()
                                    {
                                        Creds = Creds,
                                        IsWinLogin = IsWinLogin,
                                        Docid = fail.Document.Id,
                                        FCGuid = FileCabinetID,
                                        UpdateField = UpdateField,
                                        UpdateValue = UpdateValue
                                    });
                                }

                            }
                        }
                        writeLog(mailJobMain.failUpdateFollowing, failureMessage);
                        // If the admin mail fails, the exception reaches the catch below and the
                        // whole update counts as failed for RunJob.
                        sendAdminEmail(failureMessage);

                    }

                }
            }
            catch (Exception exc)
            {
                writeLog(mailJobMain.failUpdateField + ID.ToString() + mailJobMain.name + Name, exc.ToString());
                throw new Exception(mailJobMain.exCaughtAt + ": update", exc);
            }
        }



        /// <summary>
        /// Returns the integration link as an HTML anchor padded with non-breaking-space entities,
        /// or an empty string when no integration is set; with UseDisplayText on, DisplayText
        /// replaces the URL as the link text.
        /// </summary>
        public string GetURL()
        {

            try
            {
                if (Integration == null)
                    return "";
                string url = Integration.GetUrl().Url;
                string displayTxt = Integration.UseDisplayText ? Integration.DisplayText : url;
                return "&nbsp" + "<a href='" + url + "'>" + displayTxt + "</a>" + "&nbsp";
            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": GetURL", exc);
            }

        }



        /// <summary>
        /// Builds the header and footer from the first document and appends the body once per
        /// document, so a group of 3 gives the header, 3 bodies and the footer. An empty list makes
        /// docs[0] throw, which is rethrown wrapped.
        /// </summary>
        private string oneEmailAllDocsGenerator(List<Document> docs, Dictionary<string, int> fieldLoc)
        {

            try
            {

                string messageText = fillEmailVariables(Header, docs[0], fieldLoc);
                foreach (Document doc in docs)
                {
                    messageText += fillEmailVariables(Body, doc, fieldLoc);
                }
                messageText += fillEmailVariables(Footer, docs[0], fieldLoc);



                return messageText;


            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": oneEmailAllDocsGenerator", exc);
            }
        }




        /// <summary>
        /// Fills one template for document d. The web-integration placeholder is replaced first,
        /// then each field placeholder that is a key in fieldLoc becomes the HTML-encoded text of
        /// the field at that position. Placeholders that are not known stay as written.
        /// </summary>
        private string fillEmailVariables(string origText, Document d, Dictionary<string, int> fieldLoc)
        {


            try
            {

                //rebuild the expression to include the proper format of DWFIELD then try to find a litteral match (case insensitive), if it exists then
                //replace it with the proper data from document d
                Regex regEx = new Regex("&lt;DWFIELD&gt;(((?!&lt;DWFIELD&gt;|&lt;\\/DWFIELD&gt;).)*)&lt;\\/DWFIELD&gt;", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                string tempText = origText;

                if (Integration != null)
                {


                    // UseDocID takes precedence over UseQueryFields; either way the shared
                    // Integration object is set for this document before GetUrl is called below.
                    if (Integration.UseDocID)
                    {
                        Integration.DocID = d.Id.ToString();
                    }
                    else if (Integration.UseQueryFields)
                    {
                        // Each query field gets the value of the field whose name equals its
                        // Item1, or 'EMPTY()' when that field is missing or null.
                        Integration.QueryFields.ForEach(m => m.Item2 = (d.Fields.FirstOrDefault(n => m.Item1 == n.FieldName)?.Item?.ToString() ?? "EMPTY()"));
                    }

                    // The link text is the display text plus a space, followed by the encoded
                    // value of the field labelled FieldName, or 'null' when that field is missing.
                    // For example, display text 'Open' and a value of 42 give 'Open 42'.
                    string tempHyperLinkText = Integration.UseDisplayText ? (Integration.DisplayText + " ") : "";
                    if (Integration.UseFieldName)
                    {

                        tempHyperLinkText += WebUtility.HtmlEncode(d.Fields.FirstOrDefault(m => m.FieldLabel == Integration.FieldName)?.Item?.ToString() ?? "null");
                    }

                    // With neither option on, the URL itself becomes the link text.
                    if (tempHyperLinkText == "")
                    {
                        tempHyperLinkText = Integration.GetUrl().Url;
                    }

                    Regex regEx2 = new Regex("&lt;WEBINTEGRATION/&gt;");
                    // GetUrl is called once for each placeholder found, and all of them get the
                    // same link for this document.
                    tempText = regEx2.Replace(tempText, m => "<a href='" + Integration.GetUrl().Url + "'>" + tempHyperLinkText + "</a>");
                }




                // The pattern matches case-insensitively, and its content cannot contain another
                // opening or closing tag, so '&lt;DWFIELD&gt;A &lt;DWFIELD&gt;B&lt;/DWFIELD&gt;'
                // matches only the B placeholder. The key lookup is exact, so a placeholder whose
                // case differs from the key is left unchanged. A null fieldLoc leaves every
                // placeholder unchanged.
                return regEx.Replace(tempText, m => fieldLoc?.Keys?.Contains(m.Value) ?? false ? WebUtility.HtmlEncode(getIndexFieldText(d.Fields[fieldLoc[m.Value]])) : m.Value);



            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": fillEmailVariables", exc);
            }
        }





        /// <summary>
        /// Returns the combined email for a group only when its documents cover every value in
        /// SelectListValues, and null otherwise. For example, expected values 'A' and 'B' with
        /// documents carrying 'B', 'A', 'A' give the email, while documents carrying 'A', 'A' give
        /// null. An empty expected list also counts as complete.
        /// </summary>
        private string groupedDocsReportGenerator(List<Document> docGroup, Dictionary<string, int> fieldLoc)
        {
            try
            {

                // A blank SelectListField skips the check, so the group counts as complete.
                bool? isComplete = String.IsNullOrWhiteSpace(SelectListField);

                if (!(bool)isComplete)
                {

                    // The position is taken from the first document and reused for every document
                    // in the group.
                    int selectedListIndex = docGroup[0].Fields.FindIndex(m => m.FieldName == SelectListField);

                    var selectionsList = SelectListValues.ToList();



                    foreach (Document d in docGroup)
                    {

                        string value = d.Fields[selectedListIndex].Item?.ToString() ?? "";
                        if (selectionsList.Contains(value))
                        {
                            // List.Remove removes only one occurrence, so each document can
                            // satisfy at most one copy of a repeated expected value.
                            selectionsList.Remove(value);
                        }
                        // The loop stops as soon as every expected value has been seen.
                        if (selectionsList.Count == 0)
                        {
                            break;
                        }

                    }

                    isComplete = (selectionsList.Count == 0);

                }



                if ((bool)isComplete)
                {
                    return oneEmailAllDocsGenerator(docGroup, fieldLoc);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": groupedDocsReportGenerator", exc);
            }

        }



        /// <summary>
        /// Builds one report for a recipient group. The header comes first. Then, for each subgroup
        /// that lacks some of SelectListValues, the body is added with the missing values listed
        /// and with fields taken from that subgroup's first document. The footer comes last.
        /// Returns null when no subgroup is missing anything. For example, expected 'Invoice' and
        /// 'Receipt' with a subgroup holding only 'Invoice' adds a section that lists
        /// 'Receipt&amp;lt;br/&amp;gt;'.
        /// </summary>
        private string missingDocsReportGenerator(Dictionary<string, List<Document>> groupedDocs, Dictionary<string, int> fieldLoc)
        {

            try
            {

                var onlyMissingMessage = Header;

                bool HasMissingNotifications = false;
                foreach (var kvp in groupedDocs)
                {

                    // SelectListField must name a field here; otherwise FindIndex returns -1, the
                    // indexing throws, and the whole group fails.
                    int selectedListIndex = kvp.Value[0].Fields.FindIndex(m => m.FieldName == SelectListField);

                    var selectionsList = SelectListValues.ToList();
                    foreach (Document d in kvp.Value)
                    {
                        // A null value is compared as an empty string, so it matches only an
                        // expected empty entry.
                        if (selectionsList.Contains((d.Fields[selectedListIndex].Item ?? "").ToString()))
                        {
                            selectionsList.Remove((d.Fields[selectedListIndex].Item ?? "").ToString());
                        }
                    }

                    if (selectionsList.Count > 0)
                    {
                        HasMissingNotifications = true;

                        string missing = "";
                        foreach (string entry in selectionsList)
                        {
                            missing += entry + "<br/>";
                        }
                        // The evaluator inserts the list as it is, so a '$' in a value is not read
                        // as a substitution token.
                        Regex regEx = new Regex("&lt;MISSINGDOCUMENT/&gt;");
                        string emailBody = regEx.Replace(Body, m => missing);
                        if (Integration != null)
                        {
                            if (Integration.UseDocID)
                            {
                                Integration.DocID = kvp.Value[0].Id.ToString();
                            }
                            else if (Integration.UseQueryFields)
                            {
                                foreach (DocumentIndexField dif in kvp.Value[0].Fields)
                                {
                                    if (Integration.QueryFields.Any(t => t.Item1 == dif.FieldName))
                                    {
                                        // Only the first query field with that name is set; a null
                                        // document field gives 'EMPTY()'.
                                        Integration.QueryFields[Integration.QueryFields.FindIndex(t => t.Item1 == dif.FieldName)].Item2 = dif.IsNull ? "EMPTY()" : dif.Item.ToString();
                                    }
                                }
                            }





                            // The link text follows the same rules as in fillEmailVariables:
                            // display text plus a space, then the first field whose label matches
                            // FieldName, or the URL when neither is set.
                            string tempHyperLinkText = "";
                            if (Integration.UseDisplayText)
                            {
                                tempHyperLinkText = Integration.DisplayText + " ";
                            }
                            if (Integration.UseFieldName)
                            {
                                foreach (DocumentIndexField dif in kvp.Value[0].Fields)
                                {
                                    if (Integration.FieldName == dif.FieldLabel)
                                    {
                                        tempHyperLinkText += dif.IsNull ? "null" : WebUtility.HtmlEncode(dif.Item.ToString());
                                        break;
                                    }
                                }

                            }

                            if (tempHyperLinkText == "")
                            {
                                tempHyperLinkText = Integration.GetUrl().Url;
                            }

                            Regex regEx2 = new Regex("&lt;WEBINTEGRATION/&gt;");
                            emailBody = regEx2.Replace(emailBody, m => "<a href='" + Integration.GetUrl().Url + "'>" + tempHyperLinkText + "</a>");
                        }



                        // Field placeholders in this section are filled from the subgroup's first
                        // document, using the same pattern and exact key lookup as
                        // fillEmailVariables.
                        Regex regEx3 = new Regex("&lt;DWFIELD&gt;(((?!&lt;DWFIELD&gt;|&lt;\\/DWFIELD&gt;).)*)&lt;\\/DWFIELD&gt;", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                        onlyMissingMessage += regEx3.Replace(emailBody, m => fieldLoc.Keys.Contains(m.Value) ? WebUtility.HtmlEncode(getIndexFieldText(kvp.Value[0].Fields[fieldLoc[m.Value]])) : m.Value);
                    }
                }

                // The footer is appended in every case, but the text is discarded when nothing was
                // missing.
                onlyMissingMessage += Footer;
                return HasMissingNotifications ? onlyMissingMessage : null;
            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": missingDocsReportGenerator", exc);
            }
        }




        /// <summary>
        /// With no document, every entry's Value is used, each followed by a space. With a
        /// document, the entries are joined without separators, and each IsDropdown entry is
        /// replaced by the text of every field whose label equals its Value. For example, a fixed
        /// 'Invoice ' and a dropdown 'Number' with the value 17 give 'Invoice 17'.
        /// </summary>
        private string getSubject(Document d)
        {
            try
            {
                string sub = "";
                if (d == null)
                {
                    foreach (TwoTuple entry in MailSubject)
                    {
                        sub += entry.Value + " ";
                    }
                }
                else
                {
                    foreach (TwoTuple entry in MailSubject)
                    {
                        // A dropdown entry whose label matches no field adds nothing to the
                        // subject.
                        if (entry.IsDropdown)
                        {
                            foreach (DocumentIndexField dif in d.Fields)
                            {
                                if (dif.FieldLabel == entry.Value)
                                {
                                    sub += getIndexFieldText(dif);
                                }
                            }
                        }
                        else
                        {
                            sub += entry.Value;
                        }
                    }
                }
                return sub;
            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": getSubject", exc);
            }
        }



        /// <summary>
        /// Sends an HTML error notice to every AdminEmail address, using the same SMTP settings as
        /// sendMessage. Failures are rethrown wrapped, and the client is disposed in every case.
        /// </summary>
        public void sendAdminEmail(string messageText)
        {

            if (AdminEmail != null)
            {
                if (AdminEmail.ID != -1)
                {
                    SmtpClient client = null;
                    try
                    {

                        //setup an SMTP server
                        client = new SmtpClient(Server.Server);
                        client.Port = Server.Port;
                        // With no Creds the client sends without credentials; otherwise it uses
                        // Server.Creds.un() and Server.Creds.pw().
                        client.Credentials = Server.Creds == null ? null : new NetworkCredential(Server.Creds.un(), Server.Creds.pw());
                        client.EnableSsl = Server.UseSSL;
                        client.DeliveryMethod = Server.DeliveryMethod;
                        // The pickup directory matters only when DeliveryMethod writes messages to
                        // a directory instead of sending them over the network.
                        client.PickupDirectoryLocation = Server.DeliveryDirectory;



                        //make the email


                        MailMessage msg = new MailMessage()
                        {

                            Subject = "Notification Management Error",

                            From = new MailAddress(Server.SenderEmail)


                        };
                        // The text is HTML-encoded first, so markup in error messages shows as
                        // text, and its newlines are then turned into line-break tags.
                        msg.Body = "<H1>Notification Management Error</H1><P>The Notification Management service encountered the following error when trying to send an email:</P><P>" + WebUtility.HtmlEncode(messageText).Replace(Environment.NewLine, "</BR>") + "</P>";
                        msg.IsBodyHtml = true;



                        AdminEmail.Emails.ForEach(m =>
                        {
                            msg.To.Add(m);
                        });







                        client.Send(msg);


                    }
                    catch (Exception exc)
                    {
                        throw new Exception(mailJobMain.exCaughtAt + ": sendAdminEmail", exc);
                    }
                    finally
                    {
                        if (client != null)
                        {
                            client.Dispose();
                        }
                    }

                }
            }

        }




        /// <summary>
        /// Builds and sends one HTML email. Recipients are the MailIds list when 'to' is null, or
        /// 'to' split on its separator, followed by copies according to CCIds. The subject, the
        /// dynamic copy addresses and all calendar data come from subjectBuilderDoc. Every error is
        /// stored on ed before it propagates, so RunJob can report it.
        /// </summary>
        private void sendMessage(string messageText, Document subjectBuilderDoc, string to, List<Document> attachmentDocs, ServiceConnection dwconn, EmailDetails ed)
        {

            SmtpClient client = null;
            try
            {

                //setup an SMTP server
                client = new SmtpClient(Server.Server);
                client.Port = Server.Port;
                client.Credentials = Server.Creds == null ? null : new NetworkCredential(Server.Creds.un(), Server.Creds.pw());
                client.EnableSsl = Server.UseSSL;
                client.DeliveryMethod = Server.DeliveryMethod;
                client.PickupDirectoryLocation = Server.DeliveryDirectory;



                //make the email


                MailMessage message = new MailMessage()
                {

                    Subject = getSubject(subjectBuilderDoc),

                    From = new MailAddress(Server.SenderEmail)


                };


                // Attachments are added only when the setting is on and the caller passed
                // documents; the naming field is looked up by name in the first document and is -1
                // when it is absent.
                if (AttachSettings.SendAttachment && attachmentDocs != null)
                {
                    int lookupOrderID = attachmentDocs[0].Fields.FindIndex(f => f.FieldName == AttachSettings.AttachFieldName);

                    foreach (var item in createAttachment(attachmentDocs, lookupOrderID, dwconn))
                        message.Attachments.Add(item);
                }



                message.Body = messageText;
                message.IsBodyHtml = true;
                // A null 'to' marks fixed recipients, so their format errors are flagged as not
                // dynamic.
                if (to == null)
                {
                    MailIds.Emails.ForEach(m =>
                    {
                        AddRecipientToMessage(message, m, ed, false, false, false);
                    });
                }
                else
                {
                    // Commas win over semicolons: 'a@x;b@y' splits into two entries, but
                    // 'a@x,b@y;c@z' splits only on the comma, leaving 'b@y;c@z' as one entry.
                    if (to.IndexOf(',') >= 0)
                    {
                        to.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList().ForEach(m =>
                        {
                            AddRecipientToMessage(message, m, ed, true, false, false);
                        });
                    }
                    else
                    {
                        to.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList().ForEach(m =>
                        {
                            AddRecipientToMessage(message, m, ed, true, false, false);
                        });
                    }
                }
                if (CCIds != null)
                {
                    // -2 disables copies; every other ID goes on to choose between field-based and
                    // fixed addresses.
                    if (CCIds.ID != -2)
                    {
                        var tempCCs = new List<string>();
                        if (CCIds.ID == -1)
                        {

                            // A missing or null copy field gives an empty string and therefore no
                            // copy recipients.
                            string fieldVal = subjectBuilderDoc.Fields.FirstOrDefault(m => m.FieldName == CCIdField)?.Item?.ToString() ?? "";


                            if (fieldVal.IndexOf(',') >= 0)
                            {
                                tempCCs = fieldVal.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            }
                            else
                            {
                                tempCCs = fieldVal.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                            }

                        }
                        else
                        {
                            tempCCs = CCIds.Emails;
                        }




                        if (tempCCs.Count > 0)
                        {
                            // UseBCC switches every copy address to Bcc; the addresses are
                            // recorded on ed either way.
                            if (UseBCC)
                            {
                                tempCCs.ForEach(m =>
                                {
                                    AddRecipientToMessage(message, m, ed, false, false, true);
                                });
                            }
                            else
                            {
                                tempCCs.ForEach(m =>
                                {
                                    AddRecipientToMessage(message, m, ed, false, true, false);
                                });
                            }
                        }




                    }

                }






                // For calendar jobs the plain body is cleared, and the HTML goes into the event
                // description and an X-ALT-DESC property instead. The invite is attached as a
                // text/calendar alternate view with method REQUEST.
                if (MakeCalendarEvent)
                {
                    //attach calendar event information
                    message.Body = null;
                    messageText = "<html><body>" + messageText + "</body></html>";

                    // The first To address becomes the only attendee, so a calendar message needs
                    // at least one To recipient.
                    string attendeeEmail = message.To[0].Address; 

                    string organizerName = subjectBuilderDoc.Fields.FirstOrDefault(m => m.FieldName == EventSettings.OrganizerName)?.Item?.ToString() ?? "";
                    string attendeeName = subjectBuilderDoc.Fields.FirstOrDefault(m => m.FieldName == EventSettings.AttendeeName)?.Item?.ToString() ?? "";

                    // A missing or null start or end field converts to DateTime.MinValue.
                    DateTime start = Convert.ToDateTime(subjectBuilderDoc.Fields.FirstOrDefault(m => m.FieldName == EventSettings.Start)?.Item);
                    DateTime end = Convert.ToDateTime(subjectBuilderDoc.Fields.FirstOrDefault(m => m.FieldName == EventSettings.End)?.Item);
                    if (EventSettings.MarkAllDayForXHours == 0)
                    {
                         Convert.ToInt32(subjectBuilderDoc.Fields.FirstOrDefault(m => m.FieldName == EventSettings.IsAllDay)?.Item);
                    }
                    else
                    {
                        var hours = (end - start).TotalHours;


                        var hoursToConsider = EventSettings.MarkAllDayForXHours;
                    }

                    

                    string location = "";
                    // FixedLocation uses Location as literal text; otherwise Location names the
                    // field to read.
                    if (EventSettings.FixedLocation)
                    {
                        location = EventSettings.Location;
                    }
                    else
                    {
                        location = subjectBuilderDoc.Fields.FirstOrDefault(m => m.FieldName == EventSettings.Location)?.Item?.ToString() ?? "";
                    }





                    // The base event brings a new UID and sequence 0; the cancellation branch
                    // below may replace both.
                    var evt = GenerateBaseCalendarEvent();
                    evt.Attendees.Add(new Attendee("mailto:" + attendeeEmail) { CommonName = attendeeName});
                    evt.Description = messageText;
                    evt.DtEnd = new CalDateTime(end);
                    evt.DtStart = new CalDateTime(start);
                    evt.AddProperty("LOCATION", location);
                    // The organizer is the sender address, shown with the name read from the
                    // OrganizerName field.
                    evt.Organizer = new Organizer("mailto:" + message.From.Address) { CommonName = organizerName };
                    evt.AddProperty("SUMMARY", message.Subject);
                    var ical = new Calendar();
                    ical.Method = "REQUEST";

                    evt.AddProperty("X-ALT-DESC;FMTTYPE=text/html", messageText);

                    // With cancellations enabled, a document whose status field equals StatusValue
                    // cancels an earlier invite. Otherwise the new invite's sequence and UID are
                    // written to TrackField, so that a later cancellation can find them.
                    if(EventSettings.Cancellations)
                    {
                        var status = subjectBuilderDoc.Fields.FirstOrDefault(m => m.FieldName == EventSettings.StatusField)?.Item?.ToString() ?? "";
                        // The cancellation search uses the same dialog, with one equality
                        // condition for each MatchFields entry, taking its value from this
                        // document.
                        if (status == EventSettings.StatusValue)
                        {
                            var fields = new List<DialogExpressionCondition>();
                            EventSettings.MatchFields.ForEach(s =>
                            {
                                fields.Add(DialogExpressionCondition.Create(s, subjectBuilderDoc.Fields.FirstOrDefault(m => m.FieldName == s)?.Item?.ToString() ?? ""));

                            });

                            Dialog dialog = DWMethods.DWMethods.getDialogFromId(DocuWare.Platform.ServerClient.ServiceConnectionExtensions.GetFileCabinet(dwconn, FileCabinetID).GetFileCabinetFromSelfRelation(), DialogID);
                            DialogExpression expression = new DialogExpression()
                            {
                                Operation = DialogExpressionOperation.And,
                                Condition = DWMethods.DWMethods.ConvertExpressionConditions(fields),
                                Count = 9999,
                                SortOrder = SortStyle
                            };

                            var docs = dialog.Query.PostToDialogExpressionRelationForDocumentsQueryResult(expression).Items;

                            // The current document is removed from the matches, and the first
                            // remaining match is treated as the original event; with no other
                            // match the send fails with originalEventNotFound.
                            if (docs.Count > 1)
                            {
                                docs.RemoveAt(docs.FindIndex(m => m.Id == subjectBuilderDoc.Id));
                                // The match is reloaded through its self relation to read
                                // TrackField, which is stored as 'sequence|uid'. For example,
                                // '2|abc' gives Sequence 3 and Uid 'abc', so the cancellation
                                // refers to the earlier event.
                                var origTrack = (docs[0].GetDocumentFromSelfRelation()).Fields.FirstOrDefault(m => m.FieldName == EventSettings.TrackField)?.Item.ToString() ?? "";
                                var pieces = origTrack.Split('|');
                                // A value without exactly one '|' leaves the new UID and sequence
                                // in place, and the event is still marked cancelled.
                                if (pieces.Length == 2)
                                {
                                    evt.Sequence = Convert.ToInt32(pieces[0]) + 1;
                                    evt.Uid = pieces[1];
                                }


                                evt.Status = "CANCELLED";
                            }
                            else
                            {
                                throw new Exception(mailJobMain.originalEventNotFound);
                            }
                        }
                        else
                        {
                            // A new invite writes '0|' plus its new UID, because
                            // GenerateBaseCalendarEvent starts the sequence at 0.
                            if (!String.IsNullOrWhiteSpace(EventSettings.TrackField))
                            {
                                 

                                DocumentIndexFields tracking = new DocumentIndexFields();
                                tracking.Field = new List<DocumentIndexField>()
                                {
                                   DocumentIndexField.Create(EventSettings.TrackField, evt.Sequence + "|" + evt.Uid)
                                };


                                // The tracking value is stored on the document through its fields
                                // relation before the mail is sent, so it is saved even if the
                                // send then fails.
                                DocuWare.Platform.ServerClient.DocumentExtensions.PutToFieldsRelationForDocumentIndexFields( subjectBuilderDoc.GetDocumentFromSelfRelation() , tracking);
                            }
                        }
                    }



                    ical.Events.Add(evt);
                    var serializer = new CalendarSerializer(new SerializationContext());
                    var iCalString = serializer.SerializeToString(ical);

                    // The method parameter on the content type matches the calendar's REQUEST
                    // method.
                    var type = new ContentType("text/calendar");
                    type.Parameters.Add("method", "REQUEST");
                    var view = AlternateView.CreateAlternateViewFromString(iCalString, type);
                    message.AlternateViews.Add(view);
                }


                client.Send(message);
            }
            catch (SmtpFailedRecipientException exc)
            {

                ed.Error = exc;
                ed.BadEmailAddress = exc.FailedRecipient;
                // A flag already set by AddRecipientToMessage is kept; otherwise a non-null 'to'
                // marks the failure as dynamic.
                if (!exc.Data.Contains("isdynamic"))
                    exc.Data.Add("isdynamic", to != null);
                throw;
            }
            catch (FormatException exc)
            {
                ed.Error = exc;
                ed.BadEmailAddress = to;
                
                // Other format errors, such as a bad sender address, are reported as a recipient
                // failure on 'to', so RunJob handles them in its recipient catch.
                var wrapper = new SmtpFailedRecipientException(exc.Message, to, exc);
                wrapper.Data.Add("isdynamic", to != null);
                throw wrapper;
            }
            catch (Exception exc)
            {
                ed.Error = exc;

                throw new Exception(mailJobMain.exCaughtAt + ": sendMessage", exc);
            }
            finally
            {
                if (client != null)
                {
                    client.Dispose();
                }
            }
        }







        /// <summary>
        /// Adds one address to To, CC or Bcc; cc takes precedence over bcc. A FormatException
        /// becomes an SmtpFailedRecipientException whose message depends on the kind of address and
        /// which carries the isdynamic flag that RunJob reads.
        /// </summary>
        public void AddRecipientToMessage(MailMessage msg, string recipient, EmailDetails ed, bool isdynamic, bool cc, bool bcc)
        {

            try
            {
                // The address is recorded before it is added, so a rejected address still appears
                // in ed.EmailAddresses.
                ed.EmailAddresses.Add(recipient);
                if (cc)
                {
                    msg.CC.Add(recipient);
                }
                else if (bcc)
                {
                    msg.Bcc.Add(recipient);
                }
                else
                {
                    msg.To.Add(recipient);
                }
            }
            catch (FormatException exc)
            {
                // Copy addresses get their own message whatever isdynamic is; among To addresses,
                // the message tells field-based addresses apart from fixed ones.
                string message = "";
                if (cc | bcc)
                {
                    message = mailJobMain.badCCAddress;
                }
                else if (isdynamic)
                {
                    message = mailJobMain.badDynamicRecipientAddress;
                }
                else
                {
                    message = mailJobMain.badFixedRecipientAddress;
                }


                SmtpFailedRecipientException f = new SmtpFailedRecipientException(message, recipient, exc);
                f.Data.Add("isdynamic", isdynamic);
                throw f;
            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": AddRecipientToMessage", exc);
            }
        }






        /// <summary>
        /// Gives the text of a field for emails, subjects and file names: 'NULL' for a null field,
        /// a short date in the current culture for date fields (or empty when the value does not
        /// parse), and the item's string otherwise.
        /// </summary>
        private string getIndexFieldText(DocumentIndexField field)
        {
            string result;
            try
            {
                if (field.IsNull)
                {
                    result = "NULL";
                }
                else
                {

                    if (field.ItemElementName == ItemChoiceType.Date)
                    {
                        if (DateTime.TryParse((field.Item).ToString(), out DateTime d))
                        {
                            result = d.ToShortDateString();
                        }
                        else
                        {
                            result = "";
                        }
                    }
                    else
                    {
                        result = field?.Item?.ToString() ?? "";
                    }

                }

            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": getIndexFieldText", exc);
            }
            return result;
        }






       





        /// <summary>
        /// Combines up to three sources in this order: downloaded documents (Standard), the file at
        /// FileLocation (FilePath), and documents listed by ID (DocID). With both Standard and
        /// FilePath set, the file is not attached on its own; its pages are placed in front of each
        /// standard PDF. For example, Standard and FilePath with two documents give two PDFs that
        /// each start with the file's pages.
        /// </summary>
        private List<Attachment> createAttachment(List<Document> docs, int fieldIndex, ServiceConnection dwconn)
        {
            try
            {
                
                List<Attachment> attachments = new List<Attachment>();
                if (AttachSettings.Standard)
                {
                    attachments.AddRange(createStandardAttachmnet(docs, fieldIndex));
                }
                // The prepend step replaces the standard attachments with new ones; the file is
                // attached on its own only when Standard produced nothing.
                if (AttachSettings.FilePath)
                {
                    if (attachments.Count > 0)
                    {
                        attachments = prependFileToStandard(attachments);
                    }
                    else
                    {
                        attachments.AddRange(createFileLocAttachment());
                    }
                }
                // These documents are named with the same field index as the caller's documents.
                if (AttachSettings.DocID)
                {
                    attachments.AddRange(createStandardAttachmnet(createDocIdsAttachment(dwconn), fieldIndex));
                }

                return attachments;
            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": createAttachment", exc);
            }
        }





        /// <summary>
        /// Downloads each document through its self relation and attaches the bytes from a memory
        /// stream. When annotations or a front file are requested, the download is forced to PDF,
        /// which prependFileToStandard needs in order to open it.
        /// </summary>
        private List<Attachment> createStandardAttachmnet(List<Document> docs, int fieldIndex)
        {
            try
            {
                List<Attachment> attachments = new List<Attachment>();
                Dictionary<string, int> dupes = new Dictionary<string, int>();
                foreach (Document doc in docs)
                {
                    Document StandardDocument = doc.GetDocumentFromSelfRelation();

                    FileDownload fiD = new FileDownload()
                    {
                        TargetFileType = AttachSettings.IncludeAnnotations || AttachSettings.FilePath ? FileDownloadType.PDF : FileDownloadType.Auto,
                        KeepAnnotations = AttachSettings.IncludeAnnotations,
                    };
                    
                    var requestPromise = StandardDocument.PostToFileDownloadRelationForStreamAsync(fiD);
                    // Result blocks until the asynchronous download finishes.
                    var response = requestPromise.Result;
                    string FilenameBeforeDupe = (AttachSettings.IncludeAnnotations || AttachSettings.FilePath) ? "AnnotatedDocs.pdf" : response.GetFileNameSafe().Replace("\"", "");
                    // An absent or empty name field falls back to the downloaded file name without
                    // extension; repeated names get "[1]", "[2]" and so on before the extension,
                    // e.g. "Inv", "Inv[1]".
                    string Filename = fieldIndex < 0 || doc.Fields[fieldIndex].IsNull ? FilenameBeforeDupe.Substring(0, FilenameBeforeDupe.LastIndexOf('.')) : getIndexFieldText(doc.Fields[fieldIndex]);

                    //calc dupes
                    if (!dupes.Keys.Contains(Filename))
                    {
                        dupes.Add(Filename, 0);
                    }
                    else
                    {
                        Filename += "[" + ++dupes[Filename] + "]";
                    }
                    if (AttachSettings.IncludeAnnotations || AttachSettings.FilePath)
                    {
                        Filename += ".pdf";
                    }
                    else
                    {
                        // The extension comes from the downloaded name, lowercased and with any
                        // 'dw' removed; for example, '.PDF' becomes '.pdf'.
                        Filename += FilenameBeforeDupe.Substring(FilenameBeforeDupe.LastIndexOf('.')).ToLower().Replace("dw", "");
                    }
                    // The stream stays open after this method returns, because the attachment
                    // reads it when the message is sent.
                    var stream = new MemoryStream();
                    response.Content.CopyTo(stream);
                    stream.Position = 0;
                    Attachment tempAttachment = new Attachment(stream, Filename);
                    attachments.Add(tempAttachment);
                    // The response is disposed only after its content has been copied into the
                    // memory stream.
                    response.Dispose();
                }
                return attachments;
            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": createStandardAttachmnet", exc);
            }
        }




         
        /// <summary>
        /// Loads every ID in AttachSettings.DocIdsList from the job's file cabinet through
        /// DWMethods.getDocument, in list order.
        /// </summary>
        private List<Document> createDocIdsAttachment( ServiceConnection dwconn)
        {
            try
            {

                List<Document> docs = new List<Document>();

                AttachSettings.DocIdsList.ForEach(id =>
                {

                    docs.Add(DWMethods.DWMethods.getDocument(dwconn, id, FileCabinetID));
                });



                return docs;
            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": createDocIdsAttachment", exc);
            }
        }



        /// <summary>
        /// The attachment reads the file at FileLocation and takes its name from that path.
        /// </summary>
        private List<Attachment> createFileLocAttachment()
        {
            try
            {

                return new List<Attachment>() { new Attachment(AttachSettings.FileLocation) };


            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": createFileLocAttachment", exc);
            }
        }




        /// <summary>
        /// For each standard attachment, opens its stream as a PDF in import mode, opens the front
        /// file again, and saves a new PDF with the front pages first and the document's pages
        /// after them. Import mode is what allows pages to be added to another document. The new
        /// attachment keeps the original name.
        /// </summary>
        private List<Attachment> prependFileToStandard(List<Attachment> stdFiles)
        {
            try
            {



                List<Attachment> prependedList = new List<Attachment>();
                foreach (var stdFile in stdFiles)
                {
                    PdfDocument stdDoc = PdfReader.Open(stdFile.ContentStream, PdfDocumentOpenMode.Import);
                    PdfDocument frontDoc = PdfReader.Open(AttachSettings.FileLocation, PdfDocumentOpenMode.Import);
                    PdfDocument newDoc = new PdfDocument();
 
                    foreach (var f in frontDoc.Pages)
                    {
                        newDoc.AddPage(f);
                     }
                    foreach (var p in stdDoc.Pages)
                    {
                        newDoc.AddPage(p);
                    }
                    MemoryStream ms = new MemoryStream();
                    // Position is reset after saving so that the attachment reads the PDF from the
                    // start.
                    newDoc.Save(ms, false);
                    ms.Position = 0;
                    Attachment tempAttachment = new Attachment(ms, stdFile.Name);
                    prependedList.Add(tempAttachment);

                }
                return prependedList;
            }
            catch (Exception exc)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": prependFileToStandard", exc);
            }
        }



        /// <summary>
        /// Creates a public, opaque event with a new GUID as UID, sequence 0, creation and
        /// last-modified times in UTC, priority 5, a display alarm with a 15-minute trigger and a
        /// busy-status property set to FREE. sendMessage then fills in the times, people, location
        /// and summary.
        /// </summary>
        private Ical.Net.CalendarComponents.CalendarEvent GenerateBaseCalendarEvent()
        {
            try
            {



                var evt = new Ical.Net.CalendarComponents.CalendarEvent();

                evt.AddProperty("CLASS", "PUBLIC");
                evt.AddProperty("CREATED", new CalDateTime(DateTime.UtcNow).ToString());
                evt.LastModified = new CalDateTime(DateTime.UtcNow);
                evt.Priority = 5;
                evt.Sequence = 0;
                evt.Transparency = "OPAQUE";
                evt.Uid = Guid.NewGuid().ToString();





                // The trigger is a relative offset of 15 minutes, with a DISPLAY action and the
                // description 'Reminder'.
                var alarm = new Alarm() { Trigger = new Trigger(TimeSpan.FromMinutes(15)), Action = "DISPLAY", Description = "Reminder" };
                evt.Alarms.Add(alarm);

                evt.AddProperty("X-MICROSOFT-CDO-BUSYSTATUS", "FREE");


                return evt;
            }
            catch (Exception e)
            {
                throw new Exception(mailJobMain.exCaughtAt + ": GenerateBaseCalendarEvent", e);
            }
        }





        /// <summary>
        /// Sends a log entry to LogWriterAction, or appends it to a daily text file. If
        /// LogWriterAction throws, the error itself is written to the file by a recursive call with
        /// skiplogwriteraction set. If the file write fails, the method waits 100 ms and retries,
        /// up to 10 times, then gives up silently, so logging never throws to its callers.
        /// </summary>
        private void writeLog(string message, string data, int attempt = 0, bool skiplogwriteraction = false)
        {
            try
            {
                if (LogWriterAction != null && !skiplogwriteraction)
                {
                    try
                    {
                        LogWriterAction(message, data);
                    }
                    catch (Exception e)
                    {
                        writeLog("LOGWRITER ACTION ERROR", e.ToString(), 0, true);
                    }

                }
                else
                {

                    // The file goes under DWAddOns/Notification Management/log/service in the
                    // common application data folder; a missing folder makes the write fail into
                    // the retry loop.
                    string tempFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"/";
                    string finalMessage = message + " .      " + DateTime.Now.ToString() + Environment.NewLine + data + Environment.NewLine + Environment.NewLine;
                    // The file name uses month, day and year without zero padding, giving one file
                    // per local calendar day.
                    File.AppendAllText(tempFolder + @"DWAddOns/Notification Management/log/service/LogFile_" + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString() + "-" + DateTime.Now.Year.ToString() + ".txt", finalMessage);
                }
            }
            catch
            {
                Thread.Sleep(100);
                // The attempt counter goes from 0 to 10, so a message gets at most 11 write
                // attempts before it is dropped.
                if (attempt < 10)
                {
                    writeLog(message, data, ++attempt);
                }
            }


        }



    }



}

#endregion
