/*
 * Enumerations for import source kinds, destination kinds and page-count comparison kinds, each
 * member with an explicit integer value.
 */
namespace LorriTo.REST.TI.ImportJobObject
{
    public enum SourceType
    {
        Tray = 0
    }

    public enum DestinationType
    {
        FileCabinet = 0,
        Folder = 1,
    }

    public enum UploadPageComparison
    {
        None = 0,
        LessThan = 1,
        GreaterThan = 2,
        Equal = 3,
    }
}
