/*
 * Extends a field with its cabinet definition: length, precision, blank and zero trimming flags,
 * info text, a fixed entry, scope, and whether it must be non-empty, comes only from a select list
 * or serves as the document name.
 */
namespace LorriTo.Accomplice.Organizations.FileCabinets.Metadata
{

    public interface ICabinetField : LorriTo.Accomplice.Organizations.FileCabinets.Metadata.IField
    {
        int Length { get; }
        bool DropLeadingBlanks { get; }
        bool DropLeadingZero { get; }
        string FieldInfoText { get; }
        string FixedEntry { get; }
        int Precision { get; }
        FieldScope Scope { get; }
        bool NotEmpty { get; }
        bool SelectListOnly { get; }
        bool UseAsDocumentName { get; }

        IIndexField ConvertToIndexField();
    }
}
