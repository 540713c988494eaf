/*
 * Exposes a platform DialogField through the same field interfaces as the cabinet field. Its
 * properties describe how the field behaves in a dialog: visible, read-only, select-list-only and
 * length. Each property returns a default when the wrapped field is null. For this field, both
 * DisplayName and ToString come from DlgLabel.
 */
using DocuWare.Platform.ServerClient;
using LorriTo.Accomplice.Organizations;
using LorriTo.Accomplice.Organizations.FileCabinets;
using LorriTo.Accomplice.Organizations.FileCabinets.Metadata;
using LorriTo.Accomplice.RESTAgent.Converters;

namespace LorriTo.Accomplice.RESTAgent.Organizations.FileCabinets.Metadata
{
    internal class dialogfield : TraceableBase, IDialogField, IField
    {
        private DialogField dwfield;
        private IRestConnected Agent;

        public dialogfield(DialogField field, IRestConnected agent)
            : base()
        {
            this.dwfield = field;
            this.Agent = agent;
        }

        /// <summary>
        /// Visible property
        /// </summary>
        public bool Visible
        {
            get
            {
                return this.dwfield == null ? false : this.dwfield.Visible;
            }
        }

        /// <summary>
        /// Read Only property
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this.dwfield == null ? false : this.dwfield.ReadOnly;
            }
        }

        /// <summary>
        /// IsSelectListOnly property
        /// </summary>
        public bool IsSelectListOnly
        {
            get
            {
                return this.dwfield == null ? false : this.dwfield.SelectListOnly;
            }
        }

        /// <summary>
        /// Length property, if the field is alpha this is the storage length allowed, numeric, it is the maximum numberof digists allowed
        /// </summary>
        public int Length
        {
            get
            {
                return this.dwfield == null ? 0 : this.dwfield.Length;
            }
        }

        /// <summary>
        /// Builds an indexfield from this dialog field's label, database name and type, with no
        /// value set.
        /// </summary>
        public IIndexField ConvertToIndexField()
        {
            return new indexfield(this);
        }

        public string DisplayName
        {
            get
            {
                // Uses DlgLabel, the label shown in the dialog, so the name can differ from the
                // cabinet field's DisplayName for the same DBFieldName.
                return this.dwfield == null ? "" : this.dwfield.DlgLabel;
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
                // A null field gives Unknown; otherwise the platform type is mapped by
                // EnumConverter, the same way as in cabinetfield.
                return this.dwfield == null ? FieldType.Unknown : EnumConverter.AccompliceFieldTypeForDWFieldType(this.dwfield.DWFieldType);
            }
        }

        public override string ToString()
        {
            // Returns a marker string when the field is null, so ToString never throws.
            if (this.dwfield == null) { return "[nil:IDialogField]"; }
            return this.dwfield.DlgLabel;
        }


    }
}
