/*
 * Pairs a source field with a destination field for field mapping lists.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Metadata
{
    public class FieldExportMap
    {
        public IField SourceField { get; set; }
        public IField DestinationField { get; set; }
    }
}
