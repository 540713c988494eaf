/*
 * Describes a saved DocuWare web integration and turns it into a DWIntegrationUrl. Most settings
 * come in pairs of a UseX flag and its value, and GetUrl applies them in order. It sets the server
 * and organization, then the login credentials unless Windows login is used. Next come the result
 * list or search dialog GUIDs, the validity window, a document ID, and a query built from
 * QueryFields. When UsePassphrase is set, the same info and parameters are wrapped in an encrypted
 * URL with that passphrase; otherwise the plain URL is returned.
 */
using DocuWare.WebIntegration;
using System;

namespace LorriTo.REST.NM.Models
{
    [System.Serializable]
    public class NamedIntegration
    {
        public NamedIntegration()
        {
            Name = "";
            ID = -1;

            Protocol = "http";
            ServerName = "";
            OrganizationID = "1";
            
            UseWindowsLogin = false;
            DWLoginCreds = new App.Credentials();
            
            // new Guid() is Guid.Empty, so both GUIDs start empty until they are assigned.
            FileCabinetGUID = new Guid();
            DialogGUID = new Guid();

            integrationType = IntegrationType.VIEWER;

            UsePassphrase = false;
            Passphrase = "";
            
            UseValidDays = false;
            ValidDays = 0;
            
            UseValidFrom = false;
            // ValidFrom and ValidTo default to the time of construction, but GetUrl reads them
            // only when their Use flags are set.
            ValidFrom = DateTime.Now;
            
            UseValidTo = false;
            ValidTo = DateTime.Now;
            
            UseDisplayText = false;
            DisplayText = "";
            
            UseFieldName = false;
            FieldName = "";
            
            UseDocID = false;
            DocID = "";
            
            UseQueryFields = false;
            QueryFields = new System.Collections.Generic.List<App.TwoTuple>();
        }

        public string Name { get; set; }
        public int ID { get; set; }

        public string Protocol { get; set; }
        public string ServerName { get; set; }
        public string OrganizationID { get; set; }
        public bool UseWindowsLogin { get; set; }
        public App.Credentials DWLoginCreds { get; set; }
        public Guid FileCabinetGUID { get; set; }
        public Guid DialogGUID { get; set; }
        public IntegrationType integrationType { get; set; }

        public bool UsePassphrase { get; set; }
        public string Passphrase { get; set; }

        public bool UseValidDays { get; set; }
        public int ValidDays { get; set; }

        public bool UseValidFrom { get; set; }
        public DateTime ValidFrom { get; set; }

        public bool UseValidTo { get; set; }
        public DateTime ValidTo { get; set; }

        public bool UseDisplayText { get; set; }
        public string DisplayText { get; set; }

        public bool UseFieldName { get; set; }
        public string FieldName { get; set; }

        public bool UseDocID { get; set; }
        public string DocID { get; set; }

        public bool UseQueryFields { get; set; }
        public System.Collections.Generic.List<App.TwoTuple> QueryFields { get; set; }
        
        public DateTime GetValidToFromDays()
        {
            // Counts days from the moment of the call, not from ValidFrom; with ValidDays 7 the
            // result is the current time plus seven days.
            return DateTime.Now.AddDays(Convert.ToInt32(ValidDays));
        }

        public DWIntegrationUrl GetUrl()
        {
            
            // Protocol and ServerName are joined with "://", and the Windows login flag is passed
            // to the integration info.
            var clearUrl = new DWIntegrationUrl(new DWIntegrationInfo(Protocol + "://" + ServerName, OrganizationID, UseWindowsLogin), integrationType);
            
            // For a named login the stored Credentials are decrypted here, and pw() is passed
            // before un() to UserCredentials.
            if (!UseWindowsLogin)
                ((DWWebUrlLoginParameters)clearUrl.Parameters).UserCredentials = new UserCredentials(DWLoginCreds.pw(), DWLoginCreds.un());
            
            // A result list integration uses DialogGUID as the result list GUID; every other type
            // uses it as the search dialog and also sets FileCabinetGUID.
            if (integrationType == IntegrationType.RESULTLIST)
                clearUrl.Parameters.ResultListGuid = DialogGUID;
            else
            {
                clearUrl.Parameters.SearchDialogGuid = DialogGUID;
                clearUrl.Parameters.FileCabinetGuid = FileCabinetGUID;
            }

            if (UseValidFrom)
                ((DWWebUrlLoginParameters)clearUrl.Parameters).ValidFrom = ValidFrom;
            // UseValidTo wins, so ValidDays is used only when UseValidTo is false.
            if (UseValidTo)
                ((DWWebUrlLoginParameters)clearUrl.Parameters).ValidUntil = ValidTo;
            else if (UseValidDays)
                ((DWWebUrlLoginParameters)clearUrl.Parameters).ValidUntil = GetValidToFromDays();

            if (UseDocID)
                clearUrl.Parameters.DocId = DocID;

            if (UseQueryFields)
            {
                // Each field becomes [name]="value" followed by AND, and EMPTY() or NOTEMPTY() are
                // written without quotes; fields A=x and B=EMPTY() give [A]="x" AND [B]=EMPTY().
                clearUrl.Parameters.Query = "";
                foreach (var queryField in QueryFields)
                {
                    if (queryField.Item2 == "EMPTY()" || queryField.Item2 == "NOTEMPTY()")
                        clearUrl.Parameters.Query += "[" + queryField.Item1 + "]=" + queryField.Item2 + " AND ";
                    else
                        clearUrl.Parameters.Query += "[" + queryField.Item1 + "]=\"" + queryField.Item2 + "\" AND ";
                }
                // Removes the five characters of the trailing " AND "; with an empty QueryFields
                // list the query stays an empty string.
                if (clearUrl.Parameters.Query.EndsWith(" AND "))
                    clearUrl.Parameters.Query = clearUrl.Parameters.Query.Substring(0, clearUrl.Parameters.Query.Length - 5);
            }

            // Return the new url based on whether we are using encryption or not

            if (UsePassphrase)
                return new DWIntegrationUrlEncrypted(clearUrl.Info, clearUrl.Parameters, Passphrase);
            else
                return clearUrl;
        }
    }
}
