/*
 * IField names a field by display and database name with its type; IIndexField adds a settable
 * object Value and a separate IsNull flag.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Metadata
{
    public interface IField
    {
        string DisplayName { get; }
        string DbName { get; }
        FieldType FieldType { get; }
    }

    public interface IIndexField : IField
    {
        object Value
        {get;set;}
        System.Boolean IsNull
        {get;set;}
    }
}
