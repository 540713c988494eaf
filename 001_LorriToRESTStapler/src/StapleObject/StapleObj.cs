using DocuWare.Platform.ServerClient;
using LorriTo.REST.DocuWareMethods;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using Credentials;
using System.ComponentModel;
using System.Text;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using LorriTo.REST.Stapler.Resources;
using SchedulerObject;
using LoggerProject;

namespace LorriTo.REST.Stapler.StapleObject
{
    [Serializable]
    public class StapleObj : INotifyPropertyChanged
    {
		/// <summary>
		/// An ID of -1 marks a job that has not been assigned an ID yet.
		/// </summary>
		public int ID { get; set; } = -1;

		#region Reminder:  IMPORTANT
		//Everytime you add data members here, double check to make sure the service changes get propagated to objects
		//downstream.  Particularly:
		// In the stapler, database access functions and the import/exports object methods must be aligned
		// csv export (runbatch) has to be handled
		//There may other points of failure that are not listed here too....
		#endregion Reminder:  IMPORTANT

		private string name = "New Stapler Job";
		/// <summary>
		/// Name of the Job
		/// </summary>
		public string Name { get => name; set => SetField(ref name, value); }
		/// <summary>
		/// Credentials to authenticate the service creator
		/// </summary>
		public Credential Creds { get; set; } = new Credential();
		/// <summary>
		/// Type of login Creds use to authenticate
		/// </summary>
		public LoginType Login { get; set; } = LoginType.docuware;
		/// <summary>
		/// The id of the DW fileCabinet to operate on
		/// </summary>
		public String FileCabinetId { get; set; }
		/// <summary>
		/// The id of the search dialog within DW.  Resulting docIDs will be operated on
		/// </summary>
		public String SearchDialogId { get; set; }
		/// <summary>
		/// The id of the tray to use when merging
		/// </summary>
		public String TrayId { get; set; }
		/// <summary>
		/// Criteria (parameters) to utilize in the search dialog
		/// </summary>
		public List<DialogExpressionCondition> SearchCriteria { get; set; } = new List<DialogExpressionCondition>();

		/// <summary>
		/// Should operated documents be deleted?
		/// </summary>
		public bool DeleteOriginals { get; set; } = false;

		/// <summary>
		/// If true, this stapler job will merge PDF and TIF combinations.
		/// THIS SERVICE WILL ATTEMPT TO MERGE ALL DOCUMENTS INTO PDF TO POSSIBLY CONVERT TIF's!
		/// </summary>
		public bool MergeMixed { get; set; } = false;
		/// <summary>
		/// Should the FIELDS selected for grouping be case sensitive?  Default value is false
		/// to ensure consistent grouping.
		/// </summary>
		/// <remarks>If GroupingFields contains only alphabetic characters, value in Document should NOT matter once uppercased.  
		/// This setting is to guarantee results.  When GroupingFields is input in the ui it's already uppercased.</remarks>
		public bool GroupingIsCaseSensitive { get; set; } = false;
		/// <summary>
		/// The merge operation of choice to utilze.  Mixed operations will utilize your custom settings
		/// </summary>
		public ContentMergeOperation MergeOperation {
			get => mergeop; set
			{ SetField(ref mergeop, value); }
		}

		/// <summary>
		/// ON THE GROUP MERGE OPERATION:
		/// Field to be updated with <seealso cref="UpdateValue"/> for updating 
		/// the status of the documents once they have been processed.
		/// </summary>
		public String UpdateField { get; set; } = null;
		/// <summary>
		/// ON THE GROUP OPERATION:
		/// Value to be used with <seealso cref="UpdateField"/> to update the status of 
		/// the documents once they have been processed.
		/// </summary>
		public String UpdateValue { get; set; } = null;
		/// <summary>
		/// ON THE GROUP OPERATION:
		/// List of fields to group the documents by.  Also has the potential to be used
		/// in the results. 
		/// </summary>
		public List<string> GroupingFields { get; set; } = new List<string>();
		/// <summary>
		/// ON THE GROUP OPERATION:
		/// Field to be sort the documents by in the groups we create.  
		/// </summary>
		public String SortField { get; set; } = null;

		public SortDirection SortFieldDirection { get; set; } = SortDirection.Asc;
		/// <summary>
		/// ON THE GROUP OPERATION:
		/// New status to set if we detect only one document per stapling group.
		/// </summary>
		public Boolean UpdateStatusIfOnlySingleDoc { get; set; } = false;
		private ContentMergeOperation mergeop;
		private StapleCountComparison staplecomparison = StapleCountComparison.greaterthan;
		/// <summary>
		/// ON THE GROUP OPERATION:
		/// Comparison to perform on a staplegroupcount agaiinst the actual 
		/// grouping count for the group operation to be performed if the comparison is YES
		/// </summary>
		public StapleCountComparison StapleComparison {
			get => staplecomparison; set
			{
				SetField(ref staplecomparison, value, nameof(StapleComparison));
				// The "equalto" comparison requires a count of at least 2, so switching to it
				// raises a smaller count to 2. The check runs after the field is set, so the
				// StapleGroupCount setter already sees the new comparison.
				if (staplecomparison == StapleCountComparison.equalto && StapleGroupCount < 2) StapleGroupCount = 2;
			}
		}
		int staplegroupcount = 1;
		/// <summary>
		/// ON THE GROUP OPERATION:
		/// Minimum number of files per document group that need to be grouped together 
		/// for the merge to take place.
		/// </summary>
		public int StapleGroupCount
		{
			get => staplegroupcount; set
			{
				// Out-of-range values are dropped silently and the old count is kept. Values below
				// 1 are always rejected, and values below 2 are rejected while the comparison is
				// "equalto".
				if (value < 1 || (StapleComparison == StapleCountComparison.equalto && value < 2)) return;
				SetField(ref staplegroupcount, value);
			}
		}
		/// <summary>
		/// ON THE GROUP OPERATION:
		/// Should the details of the operation be captured in the results?
		/// </summary>
		public Boolean UseDetailedLogging { get; set; } = false;

		public StapleObj() { }
		public StapleObj(Credential creds) { this.Creds = creds; }
		public Scheduler Schedule { get; set; } = new Scheduler();

		protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			// A change event is raised only when the value actually differs from the current one.
			if (EqualityComparer<T>.Default.Equals(field, value)) return false;
			field = value;
			Notify(propertyName);
			return true;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public void Notify(String name) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); }

		#region Job Logic

		#region Pre-Operating Methods

		/// <summary>
		/// Count may vary depending on configuration.  This method is a simple lookup w/ exclusive
		/// case added at the top for updateonlyvalidcount
		/// </summary>
		/// <param name="count"></param>
		/// <returns></returns>
		bool isCountValid(int count)
		{
			//Single increment if update on valid count is on; bypass current count restrictions
			if (UpdateStatusIfOnlySingleDoc && count == 1) return true;

			//Normal operation otherwise
			switch (StapleComparison)
			{
				// With "greaterthan" a group qualifies only when it holds more documents than
				// StapleGroupCount. The default of 1 therefore merges every group of two or more.
				// Any other comparison needs an exact match.
				case StapleCountComparison.greaterthan: return count > StapleGroupCount;
				default: return count == StapleGroupCount;
			}
		}

		/// <summary>
		/// Exceptions thrown from getDocumentGroups will fail/abort the batch with a global exception handler.
		/// The groups that fail *within* the function rather than fail the batch 
		/// have the failure recorded in the results object.
		/// </summary>
		/// <param name="conn"></param>
		/// <returns></returns>
		public Results RunJob(ServiceConnection conn)
		{
			// A failure in a single group is recorded in rez by the group methods. Any exception
			// that escapes, such as from grouping, ends the run with WasRunSuccessful left false
			// and the exception kept in rez.ex.
			Results rez = new Results();
			try
			{
				var map = getDocumentGroups(conn);
				foreach (var groupmap in map)
					operateOnDocumentGroup(conn, groupmap.Value, groupmap.Key, rez);
				rez.WasRunSuccessful = true;
				return rez;
			}
			catch (Exception e)
			{
				rez.ex = e;
				return rez;
			}
		}

		/// <summary>
		/// Process will attempt to match SortField AND GroupingFields in 
		/// ALL files in FileCabinetId + SearchDialogId
		/// criteria.  
		/// This method will throw exceptions, but it should never throw exceptions
		/// for the individual groups and cause a batch failure as it is not document specific
		/// </summary>
		/// <param name="conn"></param>
		public Dictionary<String, List<Document>> getDocumentGroups(ServiceConnection conn)
		{
			//Start --  Try to group new docs and make sure we don't have an exception throw before we start work.
			try
			{
				var groups = new Dictionary<String, List<Document>>();
				var ds = conn.GetFileCabinet(FileCabinetId)
								.GetFileCabinetFromSelfRelation()
								.GetDialogInfosFromDialogsRelation()
								.Dialog.First(m => m.Id == SearchDialogId)
								.GetDialogFromSelfRelation();

				var srtD = (!String.IsNullOrWhiteSpace(SortField)) ? new List<SortedField> { new SortedField() { Field = SortField, Direction = SortFieldDirection } } : null;
				// Results are requested 500 at a time. The loop below follows the next-page links
				// until none remain.
				DialogExpression expression = new DialogExpression() { Condition = DWMethods.ConvertExpressionConditions(SearchCriteria), Operation = DialogExpressionOperation.And, SortOrder = srtD, Count = 500 };
				List<Document> docs = new List<Document>();
				DocumentsQueryResult q = null;
				if (ds.Query == null) q = ds.GetDocumentsResult(expression);
				else
				{
					// When the dialog has a query relation, the query is posted with ForceRefresh
					// so the results are fetched again rather than reused.
					ds.Query.ForceRefresh = true;
					q = ds.Query.PostToDialogExpressionRelationForDocumentsQueryResult(expression);
				}

				while (true)
				{
					if (q?.Items?.Count > 0)
						docs.AddRange(q.Items);
					if (String.IsNullOrWhiteSpace(q.NextRelationLink)) break;
					q = q.GetDocumentsQueryResultFromNextRelation();
					// There is a short pause between page requests to the server.
					Thread.Sleep(300);
				}

				//Group the query results by the values of the grouping fields.
				if (docs.Count > 0)
				{
					// The positions of the grouping fields are read from the first document only.
					// Every document is then keyed by those same positions, so all results must
					// list their fields in the same order.
					var fieldidx = docs[0].Fields.Where(m => GroupingFields.Contains(m.FieldName)).Select(m => docs[0].Fields.IndexOf(m)).ToList();
					foreach (var d in docs)
					{
						string groupname = "";
						fieldidx.ForEach(m => groupname += $"{d.Fields[m].FieldLabel}: {d.Fields[m].Item ?? ""} , ");
						// This removes the trailing " , " left by the last field, so "Vendor: A ,
						// " becomes "Vendor: A". A key with no grouping fields stays an empty
						// string, which puts every document into one group.
						if (groupname.Length > 3) groupname = groupname.Substring(0, groupname.Length - 3);
						// Upper-casing the whole key makes values that differ only in letter case
						// fall into the same group.
						groupname = GroupingIsCaseSensitive ? groupname : groupname.ToUpper();
						if (groups.Keys.Contains(groupname)) groups[groupname].Add(d);
						else groups.Add(groupname, new List<Document> { d });
					}

					//clean out document groups with no valid document doc count to skip later processing.
					List<string> keys = new List<string>();
					// Keys are gathered first and removed afterwards, because a dictionary cannot
					// be changed while it is being enumerated. Groups that fail isCountValid are
					// dropped here, so operateOnDocumentGroup only sees qualifying sizes.
					foreach (var grp in groups) if (!isCountValid(grp.Value.Count)) keys.Add(grp.Key);
					keys.ForEach(m => groups.Remove(m));
				}
				return groups;
			}
			catch (Exception e)
			{
				throw new Exception(stapleObject.failToGenerateDocGroups, e);
			}
			//End --  Try to group new docs and make sure we don't have an exception throw before we start work.
		}
		#endregion Pre-Operating Methods

		#region Grouping Methods

		/// <summary>
		/// Do the work of setting the status of the document only OR performing the stapler or cliper method
		/// based on the configuration of the service.
		/// </summary>
		/// <param name="conn">connection to the DW defined server</param>
		/// <param name="docsInCabinet">Docs to be updated with UpdateStatusIfOnlySingleDoc as long as they are singles</param>
		/// <param name="groupname">For diagnosis - on fail</param>
		/// <param name="res">Mandatory, but passed w/ args for logging successes/fails</param>
		public void operateOnDocumentGroup(ServiceConnection conn, List<Document> docsInCabinet, string groupname = "", Results res = null)
		{
			try
			{
				// A single-document group only gets the status update when that option is on. It
				// is never merged or copied to the tray.
				if (docsInCabinet.Count == 1 && UpdateStatusIfOnlySingleDoc)
				{
					if (!String.IsNullOrWhiteSpace(UpdateField))
					{
						FileCabinet fc = conn.GetFileCabinet(FileCabinetId).GetFileCabinetFromSelfRelation();
						List<DocumentIndexField> indx = new List<DocumentIndexField>();
						DWMethods.CreateIndexField(indx, UpdateField, UpdateValue, fc.Fields.FirstOrDefault(m => m.DBFieldName == UpdateField).DWFieldType);
						updateStatuses(fc, docsInCabinet, indx);
					}
					if (res != null && UseDetailedLogging) res.SucceededGroups.Add(groupname, docsInCabinet.Select(m => m.Id).ToList());
					res.SuccessCount++;
				}
				else if (MergeOperation == ContentMergeOperation.Staple)
					runStaple(conn, docsInCabinet, groupname, res);
				else
					runClip(conn, docsInCabinet, groupname, res);
			}
			catch (Exception) { throw; }
		}

		public void runStaple(ServiceConnection conn, List<Document> docsInCabinet, string groupname, Results res)
		{
			List<Document> docsToMerge = null;
			try
			{
				FileCabinet fc = conn.GetFileCabinet(FileCabinetId).GetFileCabinetFromSelfRelation();
				var tray = conn.GetFileCabinet(TrayId).GetFileCabinetFromSelfRelation();

				docsToMerge = null;
				if (MergeMixed)
				{
					string pdftype = "application/pdf";
					// In mixed mode, PDF documents are copied to the tray unchanged, since
					// KeepSource leaves the originals in the cabinet. All other documents are
					// downloaded as PDF and uploaded to the tray as new documents. The PDFs
					// therefore come first in the merge order, followed by the converted files.
					var pdfDocIds = docsInCabinet?.Where(m => m.ContentType == pdftype)?.Select(m => m.Id)?.ToList();
					if (pdfDocIds != null && pdfDocIds.Count > 0)
					{
						docsToMerge = new List<Document>();
						foreach (var pdfDocId in pdfDocIds)
							docsToMerge.Add(tray.PostToTransferRelationForDocumentsQueryResult(new FileCabinetTransferInfo()
							{
								FillIntellix = false,
								KeepSource = true,
								SourceFileCabinetId = fc.Id,
								SourceDocId = new List<int> { pdfDocId }
							}).Items[0]);
					}
					if (docsToMerge == null) docsToMerge = new List<Document>();
					docsInCabinet.Where(m => m.ContentType != pdftype).ToList().ForEach(m =>
					{
						Document full = m.GetDocumentFromSelfRelation();
						// The download task is awaited synchronously here, so each conversion
						// blocks until its PDF stream arrives.
						var tosave = full.PostToFileDownloadRelationForStreamAsync(new FileDownload() { TargetFileType = FileDownloadType.PDF, KeepAnnotations = true }).Result;
						var newpdf = tray.PostToAdvancedDocumentUploadRelationForDocument(pdftype, tosave.Content);
						tosave.Dispose();
						docsToMerge.Add(newpdf);
					});
				}
				else docsToMerge = tray.PostToTransferRelationForDocumentsQueryResult(new FileCabinetTransferInfo()
				{
					FillIntellix = false,
					KeepSource = true,
					SourceFileCabinetId = fc.Id,
					SourceDocId = docsInCabinet.Select(m => m.Id).ToList()
				}).Items;

				// Each tray copy is fetched again so that its full server state and self relation
				// are loaded before merging.
				for (int i = 0; i < docsToMerge.Count; i++)
				{
					docsToMerge[i] = conn.GetFromDocumentForDocumentAsync(docsToMerge[i].Id, tray.Id).Result.Content;
					docsToMerge[i] = docsToMerge[i].GetDocumentFromSelfRelation();
				}

				var op = stapleDocumentGroup(conn, tray, docsToMerge);
				// From here on only the merged document lives in the tray. This way the cleanup on
				// failure deletes just that copy, because stapleDocumentGroup already removed the
				// separate copies.
				docsToMerge = new List<Document> { op };
				// KeepSource=false moves the merged document out of the tray into the target
				// cabinet rather than copying it.
				var stapleresult = fc.PostToTransferRelationForDocumentsQueryResult(new FileCabinetTransferInfo()
				{
					FillIntellix = false,
					KeepSource = false,
					SourceDocId = new List<int> { op.Id },
					SourceFileCabinetId = tray.Id
				}).Items[0];
				stapleresult = conn.GetFromDocumentForDocumentAsync(stapleresult.Id, fc.Id).Result.Content;
				// The originals are deleted before indexing, but their in-memory Field lists are
				// still read below for the values to copy.
				if (DeleteOriginals) docsInCabinet.ForEach(m => m.DeleteSelfRelation());

				var fieldsold = docsInCabinet[0].Fields.Where(m => GroupingFields.Contains(m.FieldName)).ToList();
				if (MergeMixed)
				{
					// In mixed mode the converted uploads do not carry the cabinet's document-name
					// field. Its value is taken from the first original, falling back to that
					// original's title.
					var fcdocname = fc.Fields.FirstOrDefault(m => m.UsedAsDocumentName);
					if (fcdocname != null)
					{
						var name = docsInCabinet[0].Fields.FirstOrDefault(m => m.FieldName == fcdocname.DBFieldName);
						if (name == null) name = DocumentIndexField.Create(fcdocname.DBFieldName, docsInCabinet[0].Title);
						fieldsold.Add(name);
					}
				}
				updateMergedDocument(stapleresult, fieldsold);
				if (!String.IsNullOrWhiteSpace(UpdateField))
				{
					List<DocumentIndexField> indx = new List<DocumentIndexField>();
					DWFieldType type = fc.Fields.FirstOrDefault(m => m.DBFieldName == UpdateField).DWFieldType;
					DWMethods.CreateIndexField(indx, UpdateField, UpdateValue, type);
					// When the originals were deleted, only the merged result can get the status.
					// Otherwise the status is set on the originals and the result in one batch.
					if (DeleteOriginals) updateStatuses(fc, new List<Document> { stapleresult }, indx); //Docs Deleted, therefore, update the status
					else { docsInCabinet.Add(stapleresult); updateStatuses(fc, docsInCabinet, indx); } //Docs not deleted, update the old docs and the new staple result
				}

				if (res != null && UseDetailedLogging) res.SucceededGroups.Add(groupname, docsInCabinet.Select(m => m.Id).ToList());
				res.SuccessCount++;
			}
			catch (DocsDeletedException e)
			{
				// this exception is thrown when we stapled the docs together, but then failed
				// to remove them from the tray which causes the entire batch to fail
				// we have to catch it as a special case or else confuse the catch below
				// which would fail if no results object is passed
				if (res == null) throw;
				res.FailedGroups.Add(groupname, e);
				res.FailCount++;
			}
			catch (Exception e)
			{
				try
				{
					//Cleanup on failure to avoid filling up tray with unused copies of documents
					//Save exceptions thrown as this could potentially happen in a loop
					if (docsToMerge != null && docsToMerge.Count > 0)
					{
						for (int i = 0; i < docsToMerge.Count; i++)
						{
							try
							{
								// A document with no self link is fetched again from the tray by
								// its Id so that it can be deleted.
								if (String.IsNullOrWhiteSpace(docsToMerge[i].SelfRelationLink))
									conn.GetFromDocumentForDocumentAsync(docsToMerge[i].Id, TrayId).Result.Content.GetDocumentFromSelfRelation().DeleteSelfRelation();
								else docsToMerge[i].DeleteSelfRelation();
							}
							catch { }
						}
					}

				}
				catch { } //nothing to do really if the cleanup fails

				if (res == null) throw;
				res.FailedGroups.Add(groupname, e);
				res.FailCount++;
			}
		}

		public void runClip(ServiceConnection conn, List<Document> docs, string groupname, Results res)
		{
			try
			{
				var fc = conn.GetFileCabinet(FileCabinetId).GetFileCabinetFromSelfRelation();
				var op = clipDocumentGroup(fc, docs);
				//update new merged document with success status and staple batch ID
				List<DocumentIndexField> fields = docs[0].Fields.Where(m => GroupingFields.Contains(m.FieldName)).ToList();
				if (!String.IsNullOrWhiteSpace(UpdateField))
				{
					var type = fc.Fields.FirstOrDefault(m => m.DBFieldName == UpdateField).DWFieldType;
					DWMethods.CreateIndexField(fields, UpdateField, UpdateValue, type);
				}
				updateMergedDocument(op, fields);
				if (!String.IsNullOrWhiteSpace(UpdateField))
				{
					List<DocumentIndexField> indx = new List<DocumentIndexField>();
					DWFieldType type = fc.Fields.FirstOrDefault(m => m.DBFieldName == UpdateField).DWFieldType;
					DWMethods.CreateIndexField(indx, UpdateField, UpdateValue, type);
					updateStatuses(fc, new List<Document> { op }, indx);
				}
				if (res != null && UseDetailedLogging) res.SucceededGroups.Add(groupname, docs.Select(m => m.Id).ToList());
				res.SuccessCount++;
			}
			catch (Exception e)
			{
				if (res == null) throw;
				res.FailedGroups.Add(groupname, e);
				res.FailCount++;
			}
		}
		#endregion Grouping Methods

		#region Content-Specific Methods

		const int MAXSTAPLECOUNT = 100;
		private Document stapleDocumentGroup(ServiceConnection conn, FileCabinet tray, List<Document> docs, int[] currentchunk = null, int lastMergedChunkResultId = -1)
		{
			try
			{
				if (docs.Count < MAXSTAPLECOUNT)
					return tray.PutToContentMergeOperationRelationForDocument(new ContentMergeOperationInfo()
					{
						Documents = docs.Select(m => m.Id).ToList(),
						Operation = MergeOperation,
						Force = true
					});
				else
				{
					// Groups of MAXSTAPLECOUNT or more are merged in chunks of 100. Each later
					// chunk puts the previous chunk's merged result first. For example, 250
					// documents give chunks [0,99], [100,199] and [200,249], each merged with the
					// earlier result in front. A group of exactly 100 takes this path and returns
					// after its single chunk.
					if (currentchunk == null) currentchunk = new int[] { 0, MAXSTAPLECOUNT - 1 };
					var subset = docs.GetRange(currentchunk[0], currentchunk[1] + 1 - currentchunk[0]).Select(m => m.Id).ToList();
					if (lastMergedChunkResultId != -1) subset.Insert(0, lastMergedChunkResultId);
					var op = tray.PutToContentMergeOperationRelationForDocument(new ContentMergeOperationInfo()
					{
						Documents = subset,
						Operation = MergeOperation,
						Force = true
					});

					if (currentchunk[1] == docs.Count - 1) return op;

					currentchunk[0] = currentchunk[1] + 1;
					// The end index is capped at the last document, so the final chunk can be
					// shorter than 100.
					currentchunk[1] = (docs.Count - 1 < currentchunk[1] + MAXSTAPLECOUNT) ? docs.Count - 1 : currentchunk[1] + MAXSTAPLECOUNT;
					return stapleDocumentGroup(conn, tray, docs, currentchunk, op.Id);
				}
			}
			catch (Exception e)
			{
				//cleanup on failure to avoid filling up tray with unused copies of documents
				//save exceptions thrown as this can potentially happen in a loop
				//wrap everything up together if there are any issues
				try
				{
					List<Exception> innerEx = new List<Exception>();
					// Cleanup starts at the current chunk's start index, or at 0 on the first
					// call, and deletes the tray copies from there to the end. It also deletes the
					// previous chunk's merged result.
					for (int i = currentchunk?[0] ?? 0; i < docs.Count; i++)
					{
						try
						{
							if (String.IsNullOrWhiteSpace(docs[i].SelfRelationLink))
								conn.GetFromDocumentForDocumentAsync(docs[i].Id, TrayId).Result.Content.GetDocumentFromSelfRelation().DeleteSelfRelation();
							else docs[i].DeleteSelfRelation();
						}
						catch (Exception ex2) { innerEx.Add(ex2); }
					}

					if (lastMergedChunkResultId != -1)
					{
						try { conn.GetFromDocumentForDocumentAsync(lastMergedChunkResultId, tray.Id).Result.Content.GetDocumentFromSelfRelation().DeleteSelfRelation(); }
						catch (Exception ex2) { innerEx.Add(ex2); }
					}
					if (innerEx != null && innerEx.Count > 0)
					{
						innerEx.Insert(0, e);
						throw new AggregateException(stapleObject.failDeleteFromTray, innerEx);
					}
				}
				catch (AggregateException) { throw; }
				catch (Exception e3)
				{
					//We got an exception trying to just cleanup the exception w/ our handler
					//Trow the cleanup exception and the original exception
					throw new AggregateException(stapleObject.failDeleteFromTray, e3, e);
				}
				// This is reached only when tray cleanup reported no errors. The caller treats it
				// as a group failure rather than a failure of the whole batch.
				throw new DocsDeletedException(stapleObject.failToStapleDocuments, e);
			}
		}

		private const int MAXCLIPCOUNT = 100;
		private Document clipDocumentGroup(FileCabinet fc, List<Document> docs, int[] currentchunk = null, int lastMergedChunkResultId = -1)
		{
			try
			{
				// Clipping merges directly in the file cabinet, with no tray copies, so failures
				// here leave no copies to clean up.
				if (docs.Count < MAXCLIPCOUNT)
					return fc.PutToContentMergeOperationRelationForDocument(new ContentMergeOperationInfo()
					{
						Documents = docs.Select(m => m.Id).ToList(),
						Operation = MergeOperation,
						Force = true
					});
				else
				{
					//The first chunk will do the 100 docs and roll the 100th doc conversion as the id into the next iteration
					//which will repeat until no more chunks remain
					if (currentchunk == null) currentchunk = new int[] { 0, MAXCLIPCOUNT - 1 };
					var subset = docs.GetRange(currentchunk[0], currentchunk[1] + 1 - currentchunk[0]).Select(m => m.Id).ToList();
					if (lastMergedChunkResultId != -1) subset.Insert(0, lastMergedChunkResultId);
					var op = fc.PutToContentMergeOperationRelationForDocument(new ContentMergeOperationInfo()
					{
						Documents = subset,
						Operation = MergeOperation,
						Force = true
					});

					if (currentchunk[1] == docs.Count - 1) return op;

					currentchunk[0] = currentchunk[1] + 1;
					currentchunk[1] = (docs.Count - 1 < currentchunk[1] + MAXCLIPCOUNT) ? docs.Count - 1 : currentchunk[1] + MAXCLIPCOUNT;
					return clipDocumentGroup(fc, docs, currentchunk, op.Id);
				}
			}
			catch (Exception e)
			{
				throw new Exception(stapleObject.failToClipDocuments, e);
			}
		}

		/// <summary>
		/// indexes document with given fields
		/// </summary>
		/// <param name="d">new document being indexed</param>
		/// <param name="fields">fields to be indexed onto the new document</param>
		private void updateMergedDocument(Document d, List<DocumentIndexField> fields)
		{
			try
			{
				if (UseDetailedLogging)
				{
					StringBuilder sb = new StringBuilder();

					sb.AppendLine("STARTING UPDATE MERGED DOCUMENT --------------------------------");
					foreach (var f in fields)
						sb.AppendLine($"SET FIELD [{f.FieldName}={(f.Item == null ? "" : f.Item.ToString())}]");
					sb.AppendLine($"DOCUMENT SET TO BE UPDATED [DOCID: {d.Id}]");

					LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, sb.ToString(), true, false);
				}


				// Only the first field of each name is kept. In runClip the grouping fields are
				// added ahead of UpdateField, and in mixed stapling they come ahead of the
				// document-name field.
				fields = fields.GroupBy(m => m.FieldName).Select(n => n.First()).ToList();
				// The document is reloaded through its self relation before its fields relation is
				// used.
				d = d.GetDocumentFromSelfRelation();

				d.PutToFieldsRelationForDocumentIndexFields(new DocumentIndexFields { Field = fields }); //Update documents
			}
			catch (Exception e)
			{
				throw new Exception(stapleObject.failToUpdateMergedDocument, e);
			}
		}

		/// <summary>
		/// Batch update the status on all the documents passed with the provided index
		/// </summary>
		/// <param name="fc">file cabinet holding the documents to update</param>
		/// <param name="updateDocs">documents to update</param>
		/// <param name="fields">index to be applied to the documents</param>
		private void updateStatuses(FileCabinet fc, List<Document> updateDocs, List<DocumentIndexField> fields)
		{
			try
			{
				if (UseDetailedLogging)
				{
					StringBuilder sb = new StringBuilder();

					sb.AppendLine("STARTING UPDATE STATUS --------------------------------");
					sb.AppendLine($"FILECABINET: {fc.Name} ({fc.Id})");
					foreach (var f in fields)
						sb.AppendLine($"SET FIELD [{f.FieldName}={(f.Item == null ? "" : f.Item.ToString())}]");
					foreach (var d in updateDocs)
						sb.AppendLine($"DOCUMENT SET TO BE UPDATED [DOCID: {d.Id}]");

					LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, sb.ToString(), true, false);
				}

				BatchUpdateProcess request = new BatchUpdateProcess()
				{
					Data = new BatchUpdateProcessData() { Field = fields },
					Source = new BatchUpdateDocumentsSource() { Id = updateDocs.Select(m => m.Id).ToList() }
				};

				BatchUpdateIndexFieldsResult val = fc.PostToBatchUpdateRelationForBatchUpdateIndexFieldsResult(request);

				// The batch update counts as failed unless every document succeeded. The error
				// message lists each item the server returned.
				if (val.SuccessCount != updateDocs.Count)
				{
					string error = "";
					foreach (BatchUpdateResultItem item in val.Item)
						error += $"[ID{item.Document.Id}-{item.Document.Title}] : {item.ErrorMessage}{Environment.NewLine}";
					throw new Exception(error);
				}

				if (UseDetailedLogging)
				{
					StringBuilder sb = new StringBuilder();
					sb.AppendLine("STATUS INDEX DATA DETAILS --------------------------------------");
					sb.AppendLine($"Successfully updated index for {val.SuccessCount} documents");

					foreach (BatchUpdateResultItem item in val.Item)
						sb.AppendLine($"DOCUMENT ID: [{item.Document.Id}-{item.Document.Title}] {(string.IsNullOrWhiteSpace(item.ErrorMessage) ? "" : "ERROR MESSAGE: " + item.ErrorMessage)}");

					LogFactory.GetLogWriter("STAPLER")?.Log(TraceEventType.Verbose, sb.ToString(), true, false);
				}
			}
			catch (Exception e)
			{
				throw new Exception(stapleObject.failToBatchUpdate, e);
			}
		}

		#endregion Content-Specific Methods
		#endregion Job Logic
	}
}
