/*
 * Defines a checkable field row with a name and a label, which returns lists of strings through
 * GetQueryParams and receives them through SetValue.
 */
namespace LorriTo.REST.NotificationManagement
{
    using System.Collections.Generic;

    public interface IFieldRow
    {
        bool IsChecked { get; set; }
        string FieldName { get; set; }
        string FieldLabel { get; set; }

        List<string> GetQueryParams();

        void SetValue(List<string> value);
    }
}
