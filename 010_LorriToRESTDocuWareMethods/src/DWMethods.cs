using System;
using System.Net;
using System.Net.Http.Headers;
using DocuWare.Platform.ServerClient;
using System.Collections.Generic;
using System.Globalization;

namespace LorriTo.REST.DocuWareMethods
{
    /// <summary>
    /// Static helpers for signing in, converting search conditions, mapping field types and
    /// building index fields. The class keeps no state between calls.
    /// </summary>
    public class DWMethods
    {
        /// <summary>
        /// Tries to connect to DocuWare with the given credentials
        /// </summary>
        /// <returns>The service connection if connect succeeds, throws otherwise</returns>
        public static ServiceConnection connectToDocuWare(string pw, string un, string host, string org, bool winLogin)
        {
            //try to connect using the given params
            try
            {
                if (winLogin == true)
                {
                    // Uses the credentials of the current process account. un, pw and org are
                    // ignored on this path.
                    return ServiceConnection.CreateWithWindowsAuthentication(new Uri(host), CredentialCache.DefaultCredentials, null, DWProductTypes.FullVersion, null, null);
                }
                else
                {
                    // An empty org is sent as null. A null org fails this test and reaches the
                    // else branch, which passes null as well.
                    if (org == "")
                    {
                        return ServiceConnection.Create(new Uri(host), un, pw, null, DWProductTypes.FullVersion, null, null);
                    }
                    else
                    {
                        return ServiceConnection.Create(new Uri(host), un, pw, org, DWProductTypes.FullVersion, null, null);
                    }
                }
            }
            //if failed thrw an error message
            catch (Exception ex)
            {
                // Every failure, including a malformed host that the Uri constructor rejects,
                // surfaces as this one localized message. The cause is kept as the inner
                // exception.
                throw new Exception(login.failToConnect, ex);
            }
        }

        /// <summary>
        /// Converts what is in the GUI to what is needed by DW in order to filter by date
        /// </summary>
        /// <returns>A formatted expression condition list</returns>
        public static List<DialogExpressionCondition> ConvertExpressionConditions(List<DialogExpressionCondition> cond)
        {

            // A new list is built so the caller's conditions keep their original values. Entries
            // in the result line up by index with the input.
            List<DialogExpressionCondition> tmpcond = new List<DialogExpressionCondition>();
            // Convert.ToInt16 throws FormatException on non-numeric text and OverflowException
            // outside -32768..32767. Either exception ends the whole conversion and no partial
            // list is returned.
            try
            {
                //for each condition in the list
                for (int i = 0; i < cond.Count; i++)
                {
                    //add a new blank expression condition to the temporary list
                    tmpcond.Add(new DialogExpressionCondition());
                    //make the DB name the same
                    tmpcond[i].DBName = cond[i].DBName;
                    //is the value of the DialogExpressionCondition part of a date?
                    if (cond[i].Value.Count == 3)
                    {
                        //create a new built in date option
                        DateTime base_date;
                        string date_name;
                        // Bitmask of which inputs are set: Value[0] adds 1, Value[1] adds 2,
                        // Value[2] adds 4. For example, only Value[0] set gives 1, and Value[0]
                        // with Value[2] gives 5.
                        int for_sort = 0;
                        //is there a from date boolean? add to number
                        if (cond[i].Value[0] != null)
                            for_sort += 1;
                        //is there a to date boolean? add to number
                        if (cond[i].Value[1] != null)
                            for_sort += 2;
                        //is there a date drop down value? add to number
                        if (cond[i].Value[2] != null)
                            for_sort += 4;
                        //create a new value based on what date option was found
                        switch(for_sort)
                        {
                            //from
                            case 1:
                                //negative number of days from NOW
                                base_date = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[0]) * -1);
                                // Example: Value[0] = "7" gives a range from seven days before now
                                // up to now. Both ends use DateTime.ToString() in the current
                                // culture, so the server must read dates in that culture's format.
                                date_name = base_date.ToString();
                                //set To date to NOW
                                tmpcond[i].Value = new List<string> { date_name, DateTime.Now.ToString()};
                                break;
                            //to
                            case 2:
                                //positive number of days from NOW
                                base_date = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[1]));
                                date_name = base_date.ToString();
                                //set From date to NOW
                                tmpcond[i].Value = new List<string> { DateTime.Now.ToString(), date_name};
                                break;
                            //between
                            case 3:
                                //negative number of days from NOW
                                base_date = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[1]) * -1);
                                date_name = base_date.ToString();
                                //create a new dialog expression condition with the date as the start
                                tmpcond[i].Value = new List<string> { date_name, null};
                                break;
                            //at least
                            case 4:
                                //positive number of days from NOW
                                base_date = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[2]));
                                date_name = base_date.ToString();
                                tmpcond[i].Value = new List<string> { date_name, null};
                                break;
                            //in the last
                            case 5:
                                //negative number of days from NOW
                                base_date = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[2]) * -1);
                                date_name = base_date.ToString();
                                // The first slot is null, so the range is open at the lower end.
                                tmpcond[i].Value = new List<string> { null, date_name };
                                break;
                            //at most
                            case 6:
                                //positive number of days from NOW
                                base_date = DateTime.Now.AddDays(Convert.ToInt16(cond[i].Value[2]));
                                date_name = base_date.ToString();
                                tmpcond[i].Value = new List<string> { null, date_name };
                                break;
                            //should be stop case, all others are not date related
                            default:
                                // Reached for 0 (all three null) and 7 (all three set). The date
                                // filter is then replaced by a NOTEMPTY() condition.
                                tmpcond[i].Value = new List<string> { "NOTEMPTY()" };
                                break;
                        }
                    }
                    //not a date, just fill the field with value
                    else
                    {
                        // Conditions whose Value does not hold exactly three entries are passed
                        // through as the same list instance, not as a copy.
                        tmpcond[i].Value = cond[i].Value;
                    }
                }
                //return the new dialog expression conditions
                return tmpcond;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Converts what the DB name is to what DW is expecting
        /// </summary>
        /// <returns>A DWFieldType to be used when adding a new Index</returns>
        public static DWFieldType ConvertItemChoiceTypeToDWFieldType(ItemChoiceType? t)
        {
            // A missing type is treated as String, so the check below always passes.
            if (t == null)
                t = ItemChoiceType.String;

            if (t != null)
            {
                switch ((ItemChoiceType)t)
                {
                    case ItemChoiceType.Date:
                        return DWFieldType.Date;
                    case ItemChoiceType.DateTime:
                        return DWFieldType.DateTime;
                    case ItemChoiceType.Decimal:
                        return DWFieldType.Decimal;
                    case ItemChoiceType.Int:
                        return DWFieldType.Numeric;
                    case ItemChoiceType.Keywords:
                        return DWFieldType.Keywords;
                    case ItemChoiceType.Memo:
                        return DWFieldType.Memo;
                    case ItemChoiceType.Table:
                        return DWFieldType.Table;
                }
            }
            // String and any value not listed above map to Text.
            return DWFieldType.Text;
        }

        /// <summary>
        /// Converts DB field to another type
        /// </summary>
        /// <returns>A ItemChoiceType to be used when adding a new Index</returns>
        public static ItemChoiceType ConvertDWFieldTypeToItemChoiceType(DWFieldType? t)
        {
            // A missing type is treated as Text, which ends as String.
            if (t == null)
                t = DWFieldType.Text;

            if (t != null)
            {
                switch ((DWFieldType)t)
                {
                    // Text leaves the switch and falls through to the String result below.
                    case DWFieldType.Text:
                        break;
                    case DWFieldType.Date:
                        return ItemChoiceType.Date;
                    case DWFieldType.Keywords:
                        return ItemChoiceType.Keywords;
                    case DWFieldType.Numeric:
                        return ItemChoiceType.Int;
                    case DWFieldType.Table:
                        return ItemChoiceType.Table;
                    case DWFieldType.Memo:
                        return ItemChoiceType.Memo;
                    case DWFieldType.Decimal:
                        return ItemChoiceType.Decimal;
                    case DWFieldType.DateTime:
                        return ItemChoiceType.DateTime;
                }
            }
            // Text and any value not listed above map to String.
            return ItemChoiceType.String;
        }

        /// <summary>
        /// Adds a new index to the array, based on the FileField
        /// </summary>
        /// <returns>Void</returns>
        public static void CreateIndexField(List<DocuWare.Platform.ServerClient.DocumentIndexField> fields, string FieldName, string FieldValue, DWFieldType FieldType)
        {
            try
            {
                DocuWare.Platform.ServerClient.DocumentIndexField f = null;
                switch (FieldType)
                {
                    case DWFieldType.Text:
                        f = DocuWare.Platform.ServerClient.DocumentIndexField.Create(FieldName, FieldValue);
                        break;
                    case DWFieldType.Memo:
                        f = DocuWare.Platform.ServerClient.DocumentIndexField.Create(FieldName, FieldValue);
                        break;
                    case DWFieldType.Decimal:
                        decimal dec;
                        // NumberStyles.Any also accepts currency symbols, thousands separators,
                        // exponents and parentheses, read in the current culture. Text that fails
                        // to parse leaves f null, so no field is added.
                        if (Decimal.TryParse(FieldValue, NumberStyles.Any, CultureInfo.CurrentCulture, out dec))
                        {
                            f = DocuWare.Platform.ServerClient.DocumentIndexField.Create(FieldName, dec);
                        }
                        break;
                    // Numeric values are parsed as decimal too, so fractional input is not
                    // rejected here.
                    case DWFieldType.Numeric:
                        decimal i;
                        if (Decimal.TryParse(FieldValue, NumberStyles.Any, CultureInfo.CurrentCulture, out i))
                        {
                            f = DocuWare.Platform.ServerClient.DocumentIndexField.Create(FieldName, i);
                        }
                        break;
                    case DWFieldType.Keywords:
                        // The whole FieldValue becomes a single keyword and is not split.
                        var keywords = new DocuWare.Platform.ServerClient.DocumentIndexFieldKeywords { Keyword = new List<string>() };
                        keywords.Keyword.Add(FieldValue);
                        f = DocuWare.Platform.ServerClient.DocumentIndexField.Create(FieldName, keywords);
                        break;
                    case DWFieldType.Date:
                        DateTime dt;
                        // Parsed with the current culture's date format. Text that fails to parse
                        // adds no field.
                        if (DateTime.TryParse(FieldValue, CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.None, out dt))
                        {
                            // Date fields use CreateDate, while DateTime fields use Create with
                            // the full value.
                            f = DocuWare.Platform.ServerClient.DocumentIndexField.CreateDate(FieldName, dt);
                        }
                        break;
                    case DWFieldType.DateTime:
                        DateTime datet;
                        if (DateTime.TryParse(FieldValue, CultureInfo.CurrentCulture.DateTimeFormat, DateTimeStyles.None, out datet))
                        {
                            f = DocuWare.Platform.ServerClient.DocumentIndexField.Create(FieldName, datet);
                        }
                        break;
                    // Table fields never produce an entry.
                    case DWFieldType.Table:
                        break;
                }

                // Only the first field with a given name is kept, and later calls for the same
                // name do nothing. Values that could not be converted are dropped without an
                // error.
                if (f != null && fields.FindIndex(x => x.FieldName == FieldName) == -1)
                {
                    fields.Add(f);
                }
            }
            //if failed thrw an error message
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
