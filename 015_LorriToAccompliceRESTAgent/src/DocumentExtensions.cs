using DocuWare.Platform.ServerClient;
using DocuWare.Services.Http;
using DocuWare.Services.Http.Client;
using LorriTo.Accomplice.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.Organizations.FileCabinets.Query;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents;
using LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Query;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace LorriTo.Accomplice.RESTAgent
{
	internal static class DocumentExtensions
	{
		#region " Private Properties "

		/// <summary>
		/// Shared by every method in this class; the messages reach whatever listeners are
		/// configured for this source name.
		/// </summary>
		private static TraceSource ts = new TraceSource("LorriTo.Accomplice");

		#endregion " Private Properties "

		#region " Document Extensions "

		/// <summary>
		/// Serializes the whole document with XmlSerializer and wraps it as an "application/xml"
		/// attachment part named "document", so it can be placed in a multipart upload next to the
		/// file stream.
		/// </summary>
		internal static StringContent ToStringContent(this Document document)
		{
			var serializer = new XmlSerializer(typeof(Document));
			var writer = new StringWriter();

			var xmlsettings = new XmlWriterSettings()
			{
				Encoding = Encoding.UTF8,
				Indent = true,
				OmitXmlDeclaration = true
			};

			// Disposing the XmlWriter flushes it into the StringWriter; reading writer.ToString()
			// before this block ends could return truncated XML.
			using (var xmlwriter = XmlWriter.Create(writer, xmlsettings))
			{
				serializer.Serialize(xmlwriter, document);
			}

			// The XML declaration is omitted, so the text carries no encoding attribute of its
			// own; StringContent encodes it as UTF-8 here.
			var content = new StringContent(writer.ToString(), Encoding.UTF8, "application/xml");
			var disposition = new ContentDispositionHeaderValue("attachment");
			// The quotes are part of the values, so the header reads filename="document.xml";
			// setting FileNameStar to null keeps the filename* parameter out of the header.
			disposition.FileName = "\"document.xml\"";
			disposition.Name = "\"document\"";
			disposition.FileNameStar = null;
			content.Headers.ContentDisposition = disposition;
			return content;
		}

		/// <summary>
		/// Same XML as ToStringContent, with the text encoded as UTF-8 bytes.
		/// </summary>
		internal static byte[] ToByteValue(this Document document)
		{
			var serializer = new XmlSerializer(typeof(Document));
			var writer = new StringWriter();

			var xmlsettings = new XmlWriterSettings()
			{
				Encoding = Encoding.UTF8,
				Indent = true,
				OmitXmlDeclaration = true
			};

			using(var xmlwriter = XmlWriter.Create(writer, xmlsettings))
			{
				serializer.Serialize(xmlwriter, document);
			}

			return Encoding.UTF8.GetBytes(writer.ToString());
		}

		/// <summary>
		/// Runs on the thread pool under the given token. It adds at most one file part, the
		/// downloaded file, to the caller's multipart form. A null document adds nothing and
		/// completes normally.
		/// </summary>
		internal static async Task AddMultipartSectionStreamsAsync(this Document document, bool keepannotations, MultipartFormDataContent multipartForm, CancellationToken token, Action<string> actionstatus, bool converttopdf = true)
		{
			await Task.Run(
				async () =>
				{
					ts.TraceInformation("Starting AddMultipartSecionStreamsAsync");
					if (document != null)
					{
						ts.TraceInformation($"Getting document from self relation {document.SelfRelationLink}");
						// Reassigns the local, so the flag, section and link checks below use the
						// freshly fetched copy, not the caller's instance.
						document = document.GetDocumentFromSelfRelation();

						// This should NEVER happen, but if it does, we want to know about it!
						if (document.Flags.IsProtected)
						{
							ts.TraceInformation($"FAILURE - Document is marked as protected. {document.SelfRelationLink}");
							throw new Exception("Document marked as protected");
						}

						if (document.Flags.IsCopyRightProtected)
						{
							ts.TraceInformation($"FAILURE - Document is marked as copyright protected. {document.SelfRelationLink}");
							throw new Exception("Document marked as copy right protected");
						}

						if (document.Flags.IsDBRecord)
						{
							ts.TraceInformation($"FAILURE - Document is marked as DB Record. {document.SelfRelationLink}");
							throw new Exception("Document marked as DB Record");
						}

						ts.TraceInformation("Checking if section count is greater than 0");
						if (document.Sections.Count > 0)
						{
							// This extension gives us a way to check whether the content was modified and whether to update the Index.
							// The content on the document coming out of the Docuware document service is identical to the one being sent
							// by the Magic service so at first glance there would be no  way to know whether they should be the same.
							// This header allows us to test if the content was downloaded and was modified since that time.
							ts.TraceInformation("Adding X-File-ModifiedDate header to multipart form");
							// Stamped with the time the form is built, in invariant-culture text;
							// added only for documents that have at least one section.
							multipartForm.Headers.Add("X-File-ModifiedDate", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));
						}

						ts.TraceInformation("Checking if task is cancelled...");
						// The last cancellation point before the download starts; once the POST
						// begins, this method makes no further token check.
						token.ThrowIfCancellationRequested();

						// converttopdf true asks for FileDownloadType.ForEditing, false asks for
						// Auto.
						DocuWare.Platform.ServerClient.FileDownload fdl = new DocuWare.Platform.ServerClient.FileDownload
						{
							AutoPrint = false,
							DirectDownload = false,
							KeepAnnotations = keepannotations,
							TargetFileType = converttopdf ? FileDownloadType.ForEditing : FileDownloadType.Auto
						};

						ts.TraceInformation(
							"Creating new FileDownload " +
							"AutoPrint = false, " +
							"DirectDownload = false, " +
							"KeepAnnotations = " + keepannotations.ToString() + ", " +
							"TargetFileType = " + fdl.TargetFileType.ToString());

						try
						{
							ts.TraceInformation($"Posting to file download stream at {document.FileDownloadRelationLink}");
							var response = await document.PostToFileDownloadRelationForStreamAsync(fdl);
							var streamcontent = new StreamContent(response.Content);
							var disposition = new ContentDispositionHeaderValue("attachment");
							ts.TraceInformation("Extracting safe file name...");
							var raw_name = response.GetFileNameSafe().Replace("\"", "");
							ts.TraceInformation($"Extracted safe file name [{raw_name}]");
							// The part is named after the document id, zero-padded to 8 digits,
							// and keeps only the server's extension; id 1234 with server name
							// "scan.pdf" gives "00001234.pdf", quoted.
							disposition.FileName = "\"" + document.Id.ToString().PadLeft(8, '0') + Path.GetExtension(raw_name) + "\"";
							ts.TraceInformation($"Generated file name [{disposition.FileName}]");
							// Always "f0", since only one file part is added per call.
							disposition.Name = string.Format(CultureInfo.InvariantCulture, "\"f{0}\"", 0);
							disposition.FileNameStar = null;
							streamcontent.Headers.ContentDisposition = disposition;
							// Only the media type is copied from the response, so parameters such
							// as charset are not carried onto the part.
							streamcontent.Headers.ContentType = new MediaTypeHeaderValue(response.ContentHeaders.ContentType.MediaType);
							multipartForm.Add(streamcontent);
						}
						catch (Exception ex)
						{
							ts.TraceEvent(TraceEventType.Error, 5, string.Format("FAILURE - Error occured downloading document for document id: [{0}] stream content: [{1}]", document.Id, ex.Message));
							// The retry is chosen by the exception text alone. Any message
							// containing "404" triggers one more attempt with TargetFileType Auto.
							// A failure in that retry propagates from the catch block.
							if (ex.Message.Contains("404"))
							{
								ts.TraceInformation("404 error occured changing TargetFileType to Auto");
								fdl.TargetFileType = FileDownloadType.Auto;
								ts.TraceInformation($"Posting to file download stream at {document.FileDownloadRelationLink}");
								var response = await document.PostToFileDownloadRelationForStreamAsync(fdl);
								var streamcontent = new StreamContent(response.Content);
								var disposition = new ContentDispositionHeaderValue("attachment");
								var file_extension = Path.GetExtension(response.GetFileNameSafe().Replace("\"", ""));
								disposition.FileName = "\"" + document.Id.ToString().PadLeft(8, '0') + file_extension + "\"";
								disposition.Name = string.Format(CultureInfo.InvariantCulture, "\"f{0}\"", 0);
								disposition.FileNameStar = null;
								streamcontent.Headers.ContentDisposition = disposition;
								streamcontent.Headers.ContentType = new MediaTypeHeaderValue(response.ContentHeaders.ContentType.MediaType);
								multipartForm.Add(streamcontent);
							}
							else
							{
								// Non-404 failures propagate to the caller of the outer Task.Run.
								throw ex;
							}
						}
					}

					return;
				},
				token);
		}

		/// <summary>
		/// Returns null unless d is this agent's document type and its file cabinet is this agent's
		/// filecabinet with a loaded _dwcab; otherwise it applies the same reload and flag checks
		/// as the multipart path and delegates the download to d.GetFileDownload.
		/// </summary>
		internal static async Task<LorriTo.Accomplice.Organizations.FileCabinets.Documents.FileDownloadResult> GetFileDownloadResultAsync(this LorriTo.Accomplice.Organizations.FileCabinets.Documents.IDocument d, bool keepannotations, CancellationToken token, Action<string> actionstatus, bool converttopdf = true)
		{
			LorriTo.Accomplice.Organizations.FileCabinets.Documents.FileDownloadResult result = null;
			// StartNew with an async lambda returns a Task<Task>; Unwrap makes the outer await
			// wait for the lambda's own awaits, so result is assigned before it is returned.
			await Task.Factory.StartNew(
				async () =>
				{
					LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents.document doc = d as LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Documents.document;

					if (doc.FileCabinet is LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.filecabinet a && a._dwcab != null)
					{
						Document document = doc.Document;

						ts.TraceInformation("Starting AddMultipartSecionStreamsAsync");
						if (document != null)
						{
							ts.TraceInformation($"Getting document from self relation {document.SelfRelationLink}");
							// As in the multipart path, the flag checks below run against the
							// reloaded copy; the download itself still goes through d.
							document = document.GetDocumentFromSelfRelation();

							// This should NEVER happen, but if it does, we want to know about it!
							if (document.Flags.IsProtected)
							{
								ts.TraceInformation($"FAILURE - Document is marked as protected. {document.SelfRelationLink}");
								throw new Exception("Document marked as protected");
							}

							if (document.Flags.IsCopyRightProtected)
							{
								ts.TraceInformation($"FAILURE - Document is marked as copyright protected. {document.SelfRelationLink}");
								throw new Exception("Document marked as copy right protected");
							}

							if (document.Flags.IsDBRecord)
							{
								ts.TraceInformation($"FAILURE - Document is marked as DB Record. {document.SelfRelationLink}");
								throw new Exception("Document marked as DB Record");
							}

							ts.TraceInformation("Checking if task is cancelled...");
							token.ThrowIfCancellationRequested();

							LorriTo.Accomplice.Organizations.FileCabinets.Documents.FileDownload fdl = new LorriTo.Accomplice.Organizations.FileCabinets.Documents.FileDownload
							{
								AutoPrint = false,
								DirectDownload = false,
								KeepAnnotations = keepannotations,
								TargetFileType = converttopdf ? LorriTo.Accomplice.Organizations.FileCabinets.Documents.FileDownLoadType.ForEditing : LorriTo.Accomplice.Organizations.FileCabinets.Documents.FileDownLoadType.NotConverted
							};

							ts.TraceInformation(
								"Creating new FileDownload " +
								"AutoPrint = false, " +
								"DirectDownload = false, " +
								"KeepAnnotations = " + keepannotations.ToString() + ", " +
								"TargetFileType = " + fdl.TargetFileType.ToString());

							result = await d.GetFileDownload(fdl);
						}
					}

					return;
				},
				TaskCreationOptions.LongRunning).Unwrap();

			// Still null if any guard above skipped the download.
			return result;
		}

		/// <summary>
		/// Uploads file.Contents in fixed 3,000,000-byte chunks to link. Each response either
		/// finishes the upload or supplies the next chunk's link. When indexContent is given, only
		/// the first request is a multipart form that carries the index XML and the first chunk;
		/// later requests send the raw chunk. An empty Contents array sends nothing and ends in the
		/// InvalidOperationException below.
		/// </summary>
		internal static async Task<T> ChunkUploadFile<T>(this T source, string link, HttpClientProxy httpClient, Document indexContent, LorriTo.Accomplice.Organizations.FileCabinets.Documents.FileDownloadResult file) where T : class, IChunkable
		{
			ts.TraceInformation("Chunk uploading file");

			int chunkSize = 0;
			// chunkSize starts at 0, so this branch always runs and the size is fixed at 3,000,000
			// bytes.
			if (chunkSize == 0)
			{
				chunkSize = 3000000;
			}

			ts.TraceInformation($"Chunk size set to {chunkSize}");

			// Rewrites the caller's FileDownloadResult, so the "PS-" prefix also shows on that
			// object after the call.
			file.FileName = $"PS-{file.FileName}";

			string contentType = file.ContentType;

			ts.TraceInformation($"Preparing chunk stream for {file.FileName} with content type {file.ContentType} with file size {file.ContentLength}");

			using (MemoryStream stream = new MemoryStream(file.Contents))
			{
				int bytesRead = 0;
				// One buffer is reused for every chunk and each chunk stream wraps it without
				// copying; the await on PostAsync below must finish before the next Read
				// overwrites the bytes.
				byte[] buffer = new byte[chunkSize];
				bool readIndexSteam = indexContent != null;
				// Example: a 7,500,000-byte file is read as 3,000,000, 3,000,000 and 1,500,000
				// bytes, so at most three POSTs are made.
				while ((bytesRead = stream.Read(buffer, 0, chunkSize)) > 0)
				{
					using (MemoryStream chunk = new MemoryStream(buffer, 0, bytesRead))
					{
						using (StreamContent streamContent = new StreamContent(chunk))
						{
							streamContent.Headers.ContentType = new MediaTypeHeaderValue(contentType);

							HttpContent httpContent;

							// True only for the first chunk and only when index data was passed;
							// it is cleared after use so the index XML is sent once.
							if (readIndexSteam)
							{
								MultipartFormDataContent multipartContent = new MultipartFormDataContent();

								var stringContent = indexContent.ToStringContent();

								multipartContent.Add(stringContent);

								// This disposition sits on the inner file part; the inline
								// disposition added by AddFileName below goes on the multipart
								// wrapper, so the inner part keeps "indexdata".
								ContentDispositionHeaderValue disposition = new ContentDispositionHeaderValue("attachment")
								{
									FileName = file.FileName,
									Name = "indexdata",
									FileNameStar = null
								};

								streamContent.Headers.ContentDisposition = disposition;

								multipartContent.Add(streamContent);

								httpContent = multipartContent;

								readIndexSteam = false;
							}
							else
							{
								httpContent = streamContent;
							}

							// With a null name the Name parameter becomes an empty quoted string;
							// the ModificationDate line below depends on this call, since a raw
							// chunk has no disposition of its own.
							httpContent.AddFileName(null, file.FileName);

							// The following headers are unique to the RESTAgent and based on content code found
							// here, if you follow the chunk uploader down:
							// https://developer.docuware.com/rest/samples/multipart-file-upload-with-progress-and-cancel
							// It won't break anything if sent to the Magic service.
							httpContent.Headers.ContentDisposition.ModificationDate = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);
							httpContent.Headers.Add("X-File-Name", Uri.EscapeDataString(file.FileName));
							// Always the length of the whole file, not of the current chunk.
							httpContent.Headers.Add("X-File-Size", stream.Length.ToString());
							httpContent.Headers.Add("X-File-ModifiedDate", DateTime.UtcNow.ToString(CultureInfo.InvariantCulture));

							// Uploads the content to the server, returns the chunk result object.
							// Gets the next link or null depending on whether you are done or not.
							var result = await httpClient.HttpClient.PostAsync(link, httpContent).CreateDeserializedResponse<T>(httpClient);

							// Done with the array content.
							httpContent.Dispose();

							// A missing FileChunk is treated as completion, so a server that does
							// not chunk ends the loop after the first request.
							if (result.FileChunk == null || result.FileChunk.Finished)
							{
								ts.TraceInformation("Returning new chunk uploaded file...");
								return result;
							}
							else
							{
								ts.TraceInformation("Iterating for next chunk...");
								// The next iteration posts to the link the server just returned,
								// not to the original one.
								link = result.FileChunk.NextRelationLink;
							}
						}
					}
				}
			}

			// Reached when every byte was sent without a finished response, or when Contents was
			// empty.
			throw new InvalidOperationException("Chunk upload was not finished even entire file was uploaded.");
		}

		/// <summary>
		/// Replaces any disposition the content already had with an inline one whose file name and
		/// name are wrapped in quotes.
		/// </summary>
		public static HttpContent AddFileName(this HttpContent content, string name, string fileName)
		{
			ContentDispositionHeaderValue contentDisposition = new ContentDispositionHeaderValue("inline")
			{
				FileName = "\"" + fileName + "\"",
				Name = "\"" + name + "\""
			};

			content.Headers.ContentDisposition = contentDisposition;

			return content;
		}

		#endregion " Document Extensions "
	}

	internal static class QueryExpressionExtensions
	{
		/// <summary>
		/// Copies operation, conditions and sort order into a new DialogExpression; both lists
		/// start empty, so a query with no conditions or sorting still yields non-null lists.
		/// </summary>
		public static DialogExpression ToDialogExpression(this LorriTo.Accomplice.Organizations.FileCabinets.Query.QueryExpression expression)
		{
			var dialogexpression = new DialogExpression()
			{
				Condition = new List<DialogExpressionCondition>(),
				SortOrder = new List<SortedField>()
			};

			// Operations other than And and Or leave Operation at the value the DialogExpression
			// constructor gave it.
			switch (expression.QueryOperation)
			{
				case LorriTo.Accomplice.Organizations.QueryExpressionOperation.And:
					dialogexpression.Operation = DialogExpressionOperation.And;
					break;

				case LorriTo.Accomplice.Organizations.QueryExpressionOperation.Or:
					dialogexpression.Operation = DialogExpressionOperation.Or;
					break;
			}

			foreach (QueryCondition condition in expression.Conditions)
			{
				dialogexpression.Condition.Add(new DialogExpressionCondition()
				{
					DBName = condition.DbName,
					Value = condition.Value,
				});
			}

			foreach (SortCondition sorting in expression.Sorting)
			{
				var field = new SortedField()
				{
					Field = sorting.FieldDbName,
					Direction = DocuWare.Platform.ServerClient.SortDirection.Default
				};

				// Directions other than Ascending and Descending stay at SortDirection.Default.
				switch (sorting.SortDirection)
				{
					case LorriTo.Accomplice.Organizations.SortDirection.Ascending:
						field.Direction = DocuWare.Platform.ServerClient.SortDirection.Asc;
						break;

					case LorriTo.Accomplice.Organizations.SortDirection.Descending:
						field.Direction = DocuWare.Platform.ServerClient.SortDirection.Desc;
						break;
				}

				dialogexpression.SortOrder.Add(field);
			}

			return dialogexpression;
		}
	}

	internal static class SectionExtensions
	{
		#region " Section Extensions "

		/// <summary>
		/// Returns the href of the first link whose rel equals "content" in any letter case, or an
		/// empty string if the section has no such link.
		/// </summary>
		public static string GetContentLink(this DocuWare.Platform.ServerClient.Section section)
		{
			foreach (var link in section.Links)
			{
				if (link.rel.ToLower() == "content")
				{
					return link.href;
				}
			}
			return string.Empty;
		}

		#endregion " Section Extensions "
	}

	internal static class SelectListRequestExtensions
	{
		#region " SelectListRequest Extensions "

		public static SelectListExpression ConvertToSelectListExpression(this LorriTo.Accomplice.Organizations.FileCabinets.SelectListRequest request)
		{
			// Any failure while mapping, such as a null Field, is rethrown as an AgentException
			// that carries only the original message.
			try
			{
				return new SelectListExpression
				{
					Count = request.Count,
					FieldName = request.Field.DbName,
					Limit = request.Limit,
					SortDirection = request.SortDirection == LorriTo.Accomplice.Organizations.SortDirection.Descending ? DocuWare.Platform.ServerClient.SortDirection.Desc : request.SortDirection == LorriTo.Accomplice.Organizations.SortDirection.Ascending ? DocuWare.Platform.ServerClient.SortDirection.Asc : DocuWare.Platform.ServerClient.SortDirection.Default,
					Start = request.Start,
					ValuePrefix = request.ValuePrefix
				};
			}
			catch (Exception ex)
			{
				throw new AgentException(ex.Message);
			}
		}

		/// <summary>
		/// Same mapping as ConvertToSelectListExpression, plus a filter built from the request's
		/// conditions; only the conditions go into this DialogExpression, and no sort order is
		/// added to it.
		/// </summary>
		public static SelectListExpression ConvertToSelectiveSelectListExpression(this LorriTo.Accomplice.Organizations.FileCabinets.SelectiveSelectListRequest request)
		{
			try
			{
				var selectListExpression = new SelectListExpression
				{
					Count = request.Count,
					FieldName = request.Field.DbName,
					Limit = request.Limit,
					SortDirection = request.SortDirection == LorriTo.Accomplice.Organizations.SortDirection.Descending ? DocuWare.Platform.ServerClient.SortDirection.Desc : request.SortDirection == LorriTo.Accomplice.Organizations.SortDirection.Ascending ? DocuWare.Platform.ServerClient.SortDirection.Asc : DocuWare.Platform.ServerClient.SortDirection.Default,
					Start = request.Start,
					ValuePrefix = request.ValuePrefix,
					DialogExpression = new DialogExpression()
					{
						Condition = new List<DialogExpressionCondition>()
					}
				};

				// Unlike ToDialogExpression, any operation other than Or falls back to And here.
				switch (request.SelectListExpression.QueryOperation)
				{
					case LorriTo.Accomplice.Organizations.QueryExpressionOperation.And:
						selectListExpression.DialogExpression.Operation = DialogExpressionOperation.And;
						break;

					case LorriTo.Accomplice.Organizations.QueryExpressionOperation.Or:
						selectListExpression.DialogExpression.Operation = DialogExpressionOperation.Or;
						break;

					default:
						selectListExpression.DialogExpression.Operation = DialogExpressionOperation.And;
						break;
				}

				foreach (LorriTo.Accomplice.Organizations.FileCabinets.Query.QueryCondition condition in request.SelectListExpression.Conditions)
				{
					selectListExpression.DialogExpression.Condition.Add(new DialogExpressionCondition()
					{
						DBName = condition.DbName,
						Value = condition.Value,
					});
				}

				return selectListExpression;
			}
			catch (Exception ex)
			{
				throw new AgentException(ex.Message);
			}
		}

		#endregion " SelectListRequest Extensions "
	}
}
