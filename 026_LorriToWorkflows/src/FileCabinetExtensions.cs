/*
 * Copies cabinet metadata from ICabinet and ICabinetField into the serializable FileCabinet and
 * CabinetField models, property by property. ConvertToFileCabinet calls ConvertToCabinetField once
 * per source field.
 */
namespace LorriTo.Workflows
{
    using LorriTo.Accomplice.Organizations;
    using LorriTo.Accomplice.Organizations.FileCabinets;
    using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
    using Workflows.Classification.Models;

    public static class FileCabinetExtensions
    {
        public static FileCabinet ConvertToFileCabinet(this ICabinet e)
        {
            var fileCabinet = new FileCabinet
            {
                AddIndexEntriesUpperCase = e.AddIndexEntriesUpperCase,
                Id = e.Id,
                Name = e.Name,
                Usable = e.Usable
            };
            // A null Fields collection leaves the empty list from the FileCabinet constructor;
            // otherwise fields keep their source order.
            if (e.Fields != null)
            {
                foreach (ICabinetField field in e.Fields)
                {
                    fileCabinet.Fields.Add(ConvertToCabinetField(field));
                }
            }

            return fileCabinet;
        }

        public static CabinetField ConvertToCabinetField(this ICabinetField e)
        {
            // Properties are assigned one by one, so a property added to CabinetField stays at its
            // default until it is copied here too.
            return new CabinetField
            {
                DbName = e.DbName,
                DisplayName = e.DisplayName,
                FieldType = e.FieldType,
                FixedEntry = e.FixedEntry,
                Length = e.Length,
                NotEmpty = e.NotEmpty,
                Scope = e.Scope,
                UseAsDocumentName = e.UseAsDocumentName
            };
        }
    }
}
