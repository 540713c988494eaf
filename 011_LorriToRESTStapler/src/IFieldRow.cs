/*
 * Contract for a checkable, change-notifying field row that reports its values as query
 * parameters, builds a DocuWare search condition, and accepts values back.
 */
using DocuWare.Platform.ServerClient;
using System.Collections.Generic;
using System.ComponentModel;

namespace LorriTo.REST.Stapler
{
    public interface IFieldRow : INotifyPropertyChanged
    {
        bool IsChecked { get; set; }
        string FieldName { get; set; }
        string FieldLabel { get; set; }
        List<string> GetQueryParams();
        DialogExpressionCondition GenerateSearchCondition();
        void SetValue(List<string> value);
    }
}
