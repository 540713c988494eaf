// Stand-in for the document-management server's client library: the query evaluator of the file store
// (And/Or, '*' and '?' wildcards, ranges with open ends, EMPTY()/NOTEMPTY(), typed comparison, sorting).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DocuWare.Services.Http.Client;

namespace DocuWare.Platform.ServerClient
{
    /// <summary>
    /// Unlike the DocuWare server, which evaluates queries itself, this stub filters and sorts
    /// documents that have already been loaded into memory.
    /// </summary>
    internal static class QueryEvaluator
    {
        /// <summary>Whether a document (typed values by field name) meets the expression; no expression or no conditions: all.</summary>
        public static bool Matches(DialogExpression e, Func<string, DocumentIndexField> value, Func<string, DWFieldType?> type)
        {
            var conds = (e?.Condition ?? new List<DialogExpressionCondition>()).Where(c => c.Value != null && c.Value.Any(v => v != null)).ToList();
            if (conds.Count == 0) return true;
            Func<DialogExpressionCondition, bool> test = c =>
            {
                var t = type(c.DBName) ?? throw new HttpClientRequestException(HttpStatusCode.BadRequest, $"Field '{c.DBName}' does not exist in the file cabinet.");
                return Matches(c.Value, value(c.DBName), t);
            };
            return e.Operation == DialogExpressionOperation.Or ? conds.Any(test) : conds.All(test);
        }

        static bool Matches(List<string> values, DocumentIndexField f, DWFieldType t)
        {
            var items = Items(f).ToList();
            if (values.Count == 1 && values[0] == "EMPTY()") return items.Count == 0;
            if (values.Count == 1 && values[0] == "NOTEMPTY()") return items.Count > 0;
            if (values.Count == 2)
            {
                IComparable from = Parse(values[0], t), to = Parse(values[1], t);
                return items.Any(i => (from == null || Compare(Key(i, t), from) >= 0) && (to == null || Compare(Key(i, t), to) <= 0));
            }
            return values.Where(v => v != null).Any(v => items.Any(i => Equal(v, i, t)));
        }

        static IEnumerable<object> Items(DocumentIndexField f)
        {
            if (f == null || f.IsNull || f.Item == null) return new object[0];
            if (f.Item is DocumentIndexFieldKeywords k) return k.Keyword.Cast<object>();
            if (f.Item is string s && s.Length == 0) return new object[0];
            return new[] { f.Item };
        }

        static bool Equal(string v, object item, DWFieldType t)
        {
            if (v.IndexOf('*') >= 0 || v.IndexOf('?') >= 0)
                return Regex.IsMatch(Text(item), "^" + Regex.Escape(v).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            var p = Parse(v, t);
            if (p is DateTime d && d.TimeOfDay == TimeSpan.Zero && item is DateTime di) return di.Date == d;
            return p != null && Compare(Key(item, t), p) == 0;
        }

        /// <summary>Text of a value as users see it (and as select lists list it).</summary>
        public static string Text(object item)
        {
            if (item is DateTime d) return d.TimeOfDay == TimeSpan.Zero ? d.ToShortDateString() : d.ToString();
            return Convert.ToString(item, CultureInfo.CurrentCulture);
        }

        static bool IsNumber(DWFieldType t) => t == DWFieldType.Numeric || t == DWFieldType.Integer || t == DWFieldType.Decimal || t == DWFieldType.Currency;
        static bool IsDate(DWFieldType t) => t == DWFieldType.Date || t == DWFieldType.DateTime;

        /// <summary>A search value as the field's type; dates in the current culture (or ISO); null/"" is an open end.</summary>
        static IComparable Parse(string v, DWFieldType t)
        {
            if (string.IsNullOrEmpty(v)) return null;
            if (IsNumber(t))
            {
                if (decimal.TryParse(v, NumberStyles.Any, CultureInfo.CurrentCulture, out var m) || decimal.TryParse(v, NumberStyles.Any, CultureInfo.InvariantCulture, out m)) return m;
                throw new HttpClientRequestException(HttpStatusCode.BadRequest, $"'{v}' is not a number.");
            }
            if (IsDate(t))
            {
                if (DateTime.TryParse(v, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d) || DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                    return t == DWFieldType.Date ? d.Date : d;
                throw new HttpClientRequestException(HttpStatusCode.BadRequest, $"'{v}' is not a date.");
            }
            return v;
        }

        static IComparable Key(object item, DWFieldType t)
        {
            if (item is DateTime d) return t == DWFieldType.Date ? d.Date : d;
            if (item is int || item is long || item is decimal || item is double) return Convert.ToDecimal(item);
            return Text(item);
        }

        static int Compare(IComparable a, IComparable b)
        {
            if (a is string || b is string) return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCultureIgnoreCase);
            return a.CompareTo(b);
        }

        /// <summary>Sorts documents by the expression's sort fields (empty values first), else by document id.</summary>
        public static List<Document> Sort(IEnumerable<Document> docs, DialogExpression e, Func<string, DWFieldType?> type)
        {
            var list = docs.OrderBy(d => d.Id).ToList();
            var order = (e?.SortOrder ?? new List<SortedField>()).Where(s => !string.IsNullOrEmpty(s.Field)).Reverse();
            foreach (var s in order)
            {
                var t = type(s.Field) ?? DWFieldType.Text;
                Comparison<Document> cmp = (x, y) =>
                {
                    IComparable a = Items(x[s.Field]).Select(i => Key(i, t)).FirstOrDefault(), b = Items(y[s.Field]).Select(i => Key(i, t)).FirstOrDefault();
                    int c = a == null ? (b == null ? 0 : -1) : b == null ? 1 : Compare(a, b);
                    return s.Direction == SortDirection.Desc ? -c : c;
                };
                list = list.OrderBy(d => d, Comparer<Document>.Create(cmp)).ToList();
            }
            return list;
        }
    }
}
