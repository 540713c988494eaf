/*
 * Translates field-type enums between the DocuWare platform client and the Accomplice organization
 * model, using three pure switches. Each switch maps the same seven kinds (Currency, Date,
 * DateTime, Decimal, Integer, Memo and Numeric) and sends every other input to String, so no value
 * is rejected. ItemChoiceTypeForAccompliceFieldType and AccompliceFieldTypeForItemChoiceType undo
 * each other for those seven kinds and for String.
 */
using System;
namespace LorriTo.Accomplice.RESTAgent.Converters
{
    using rest = DocuWare.Platform.ServerClient;
    using accomp = LorriTo.Accomplice.Organizations;
    using FieldType = LorriTo.Accomplice.Organizations.FieldType;
    using ItemChoiceType = DocuWare.Platform.ServerClient.ItemChoiceType;

    /// <summary>
    /// Holds only static switches and no state, so it needs no setup and has no order of calls.
    /// </summary>
    public static class EnumConverter
    {
        public static LorriTo.Accomplice.Organizations.FieldType
            AccompliceFieldTypeForDWFieldType(DocuWare.Platform.ServerClient.DWFieldType dwfieldtype)
        {
            switch (dwfieldtype)
            {
                case DocuWare.Platform.ServerClient.DWFieldType.Currency:
                    return FieldType.Currency;
                case DocuWare.Platform.ServerClient.DWFieldType.Date:
                    return FieldType.Date;
                case DocuWare.Platform.ServerClient.DWFieldType.DateTime:
                    return FieldType.DateTime;
                case DocuWare.Platform.ServerClient.DWFieldType.Decimal:
                    return FieldType.Decimal;
                case DocuWare.Platform.ServerClient.DWFieldType.Integer:
                    return FieldType.Integer;
                case DocuWare.Platform.ServerClient.DWFieldType.Memo:
                    return FieldType.Memo;
                case DocuWare.Platform.ServerClient.DWFieldType.Numeric:
                    return FieldType.Numeric;
                // Every DocuWare type outside the seven cases above is reported as String rather
                // than raising an error.
                default:
                    return FieldType.String;
            }
        }

        public static DocuWare.Platform.ServerClient.ItemChoiceType
            ItemChoiceTypeForAccompliceFieldType(LorriTo.Accomplice.Organizations.FieldType accfieldtype)
        {
            switch (accfieldtype)
            {
                case FieldType.Currency:
                    return ItemChoiceType.Currency;
                case FieldType.Date:
                    return ItemChoiceType.Date;
                case FieldType.DateTime:
                    return ItemChoiceType.DateTime;
                case FieldType.Decimal:
                    return ItemChoiceType.Decimal;
                // This is the one case where the names differ: Accomplice Integer becomes
                // ItemChoiceType.Int.
                case FieldType.Integer:
                    return ItemChoiceType.Int;
                case FieldType.Memo:
                    return ItemChoiceType.Memo;
                case FieldType.Numeric:
                    return ItemChoiceType.Numeric;
                // String and any unlisted Accomplice value both become ItemChoiceType.String.
                default:
                    return ItemChoiceType.String;
            }
        }

        public static LorriTo.Accomplice.Organizations.FieldType
            AccompliceFieldTypeForItemChoiceType(DocuWare.Platform.ServerClient.ItemChoiceType itemChoiceType)
        {
            switch (itemChoiceType)
            {
                case ItemChoiceType.Currency:
                    return FieldType.Currency;
                case ItemChoiceType.Date:
                    return FieldType.Date;
                case ItemChoiceType.DateTime:
                    return FieldType.DateTime;
                case ItemChoiceType.Decimal:
                    return FieldType.Decimal;
                // Int maps back to Integer, matching the forward method, so Integer survives a
                // round trip.
                case ItemChoiceType.Int:
                    return FieldType.Integer;
                case ItemChoiceType.Memo:
                    return FieldType.Memo;
                case ItemChoiceType.Numeric:
                    return FieldType.Numeric;
                // Unlisted choice types collapse to String, so a round trip keeps only the seven
                // named kinds and String.
                default:
                    return FieldType.String;
            }
        }
    }
}
