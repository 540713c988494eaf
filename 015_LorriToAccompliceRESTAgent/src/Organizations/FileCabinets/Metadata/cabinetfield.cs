/*
 * Exposes a platform file cabinet field through the library's own field interfaces. Each property
 * reads from the wrapped FileCabinetField. When that field is null, each property falls back to a
 * default: 0, false, an empty string, FieldScope.Local or FieldType.Unknown. ConvertToIndexField
 * turns the field into an empty indexfield that can be filled with a value.
 */
using System;
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.RESTAgent.Converters;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{
    internal class cabinetfield : TraceableBase, ICabinetField, IField
    {
        private FileCabinetField dwfield;
        private IRestConnected Agent;

        public cabinetfield(FileCabinetField field, IRestConnected agent)
            : base()
        {
            this.dwfield = field;
            this.Agent = agent;
        }

        public int Length
        {
            get
            {
                // The null check returns 0 instead of throwing, so a wrapper with no platform
                // field can still be read; each later property follows the same rule.
                return this.dwfield == null ? 0 : this.dwfield.Length;
            }
        }

        public bool DropLeadingBlanks
        {
            get
            {
                return this.dwfield == null ? false : this.dwfield.DropLeadingBlanks;
            }
        }

        public bool DropLeadingZero
        {
            get
            {
                return this.dwfield == null ? false : this.dwfield.DropLeadingZero;
            }
        }

        public string FieldInfoText
        {
            get
            {
                return this.dwfield == null ? "" : this.dwfield.FieldInfoText;
            }
        }

        public string FixedEntry
        {
            get
            {
                return this.dwfield == null ? "" : this.dwfield.FixedEntry;
            }
        }

        public int Precision
        {
            get
            {
                return this.dwfield == null ? 0 : this.dwfield.Precision;
            }
        }

        public FieldScope Scope
        {
            get
            {
                // Only a platform scope of Global maps to Global; a null field and every other
                // platform scope give Local.
                return this.dwfield == null || this.dwfield.Scope != FileCabinetFieldScope.Global ? FieldScope.Local : FieldScope.Global;
            }
        }

        public bool NotEmpty
        {
            get
            {
                return this.dwfield == null ? false : this.dwfield.NotEmpty;
            }
        }

        /// <summary>
        /// Because the second argument is true, any code that uses this property through this class
        /// fails to compile; the getter itself always returns false.
        /// </summary>
        [Obsolete("DocuWare has once again removed a property or methods without deprecating them!!!", true)]
        public bool SelectListOnly
        {
            get
            {
                return false;
            }
        }

        public bool UseAsDocumentName
        {
            get
            {
                return this.dwfield == null ? false : this.dwfield.UsedAsDocumentName;
            }
        }

        /// <summary>
        /// The result copies the display name, database name and field type, and starts with a null
        /// Value.
        /// </summary>
        public IIndexField ConvertToIndexField()
        {
            return new indexfield(this);
        }

        public string DisplayName
        {
            get
            {
                return this.dwfield == null ? "" : this.dwfield.DisplayName;
            }
        }

        public string DbName
        {
            get
            {
                return this.dwfield == null ? "" : this.dwfield.DBFieldName;
            }
        }

        public FieldType FieldType
        {
            get
            {
                // The platform field type goes through EnumConverter; a null field gives Unknown
                // without calling the converter.
                return this.dwfield == null ? FieldType.Unknown : EnumConverter.AccompliceFieldTypeForDWFieldType(this.dwfield.DWFieldType);
            }
        }

        /// <summary>
        /// A string representation for this field
        /// </summary>
        /// <returns>the display name of the field</returns>
        public override string ToString()
        {
            // Returns a bracketed marker when there is no platform field, so logging a wrapper
            // with no field does not throw.
            if (this.dwfield == null) { return "[nil:ICabinetField]"; }
            return this.dwfield.DisplayName;
        }
    }
}
