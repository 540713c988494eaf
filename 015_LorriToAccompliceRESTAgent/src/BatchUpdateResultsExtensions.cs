/*
 * Builds the server client's batch-update request objects from this library's interface types.
 * Only batch size, break-on-error and the source document id are carried across, so any other
 * member of the request is dropped.
 */
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;

namespace LorriTo.Accomplice.RESTAgent
{
	internal static class BatchUpdateResultsExtensions
	{
		public static BatchUpdateProcessData ToBatchUpdateProcessData(this IBatchUpdateProcessData request)
		{
			return new BatchUpdateProcessData
			{
				BatchSize = request.BatchSize,
				BreakOnError = request.BreakOnError
			};
		}

		public static BatchUpdateProcess ToBatchUpdateProcess(this IBatchUpdateProcess request)
		{
			var batchUpdateProcess = new BatchUpdateProcess
			{
				Data = request.Data.ToBatchUpdateProcessData(),
				Source = new BatchUpdateDocumentsSource()
			};

			((BatchUpdateDocumentsSource)batchUpdateProcess.Source).Id = request.Source.Id;

			return batchUpdateProcess;
		}
	}
}
