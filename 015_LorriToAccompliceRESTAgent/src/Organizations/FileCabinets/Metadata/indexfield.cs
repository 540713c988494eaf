/*
 * Holds one index field value with its names and type. It is built either from field metadata,
 * with no value, or from a platform DocumentIndexField that already carries a value.
 */
using System;
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.RESTAgent.Converters;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{

    internal class indexfield : IIndexField, IField
    {
        /// <summary>
        /// Constructs a new indexfield object from the specified field
        /// </summary>
        /// <param name="field"></param>
        public indexfield(IField field)
        {
            // A null field throws ArgumentNullException before any property is copied.
            if (field == null) { throw new ArgumentNullException(); }

            this.DisplayName = field.DisplayName;
            this.DbName = field.DbName;
            this.FieldType = field.FieldType;
            // Sets Value to null through the IsNull setter, so a field built from metadata starts
            // empty.
            this.IsNull = true;
        }

        public indexfield(DocumentIndexField field)
        {
            this.DisplayName = field.FieldLabel;
            this.DbName = field.FieldName;
            // The type comes from which element the platform item holds, not from the field
            // definition.
            this.FieldType = EnumConverter.AccompliceFieldTypeForItemChoiceType(field.ItemElementName);
            this.Value = field.Item;
        }

        public object Value { get; set; }

        public bool IsNull
        {
            get
            {
                // A value whose string form is empty or only whitespace also counts as null; for
                // example, Value " " gives IsNull true.
                return (this.Value == null || string.IsNullOrWhiteSpace(this.Value.ToString()));
            }
            set
            {
                // Setting false leaves Value unchanged; only true clears it.
                if (value) { this.Value = null; }
            }
        }

        public string DisplayName { get; private set; }

        public string DbName { get; private set; }

        public FieldType FieldType { get; private set; }
    }

}
