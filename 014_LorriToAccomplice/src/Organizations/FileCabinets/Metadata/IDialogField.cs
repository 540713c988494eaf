/*
 * Adds a dialog's view of a field: visibility, read-only, select-list-only, length and conversion
 * to an index field.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Metadata
{

    public interface IDialogField : IField
    {
        bool Visible
        { get;}
        bool ReadOnly
        { get;}
        bool IsSelectListOnly
        { get;}
        int Length
        { get;}
        IIndexField ConvertToIndexField();
    }
}
