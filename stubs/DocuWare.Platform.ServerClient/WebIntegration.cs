// Stand-in for the document-management server's client library (web-integration URLs, optionally encrypted with
// a passphrase), working against a file store; URL building itself needs no server state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DocuWare.WebIntegration
{
    public enum IntegrationType { Viewer, ResultList, VIEWER, NEWVIEWER, RESULTLIST }

    public class DWIntegrationInfo
    {
        public DWIntegrationInfo(string serverUrl, string organization, bool useWindowsLogin)
        {
            ServerUrl = serverUrl; Organization = organization; UseWindowsLogin = useWindowsLogin;
        }
        internal string ServerUrl { get; }
        internal string Organization { get; }
        internal bool UseWindowsLogin { get; }
    }

    public class UserCredentials
    {
        public UserCredentials(string password, string user) { Password = password; User = user; }
        internal string Password { get; }
        internal string User { get; }
    }

    public class DWIntegrationUrlParameters
    {
        internal IntegrationType Type { get; set; }
        public Guid ResultListGuid { get; set; }
        public Guid SearchDialogGuid { get; set; }
        public Guid FileCabinetGuid { get; set; }
        public string DocId { get; set; }
        public string Query { get; set; }

        /// <summary>The parameters as a query string (only those that are set).</summary>
        internal virtual List<KeyValuePair<string, string>> Pairs()
        {
            var p = new List<KeyValuePair<string, string>>();
            void Add(string k, string v) { if (!string.IsNullOrEmpty(v)) p.Add(new KeyValuePair<string, string>(k, v)); }
            string G(Guid g) => g == Guid.Empty ? null : g.ToString();
            bool list = Type == IntegrationType.ResultList || Type == IntegrationType.RESULTLIST;
            Add("type", list ? "resultlist" : Type == IntegrationType.NEWVIEWER ? "newviewer" : "viewer");
            Add("rl", G(ResultListGuid)); Add("sed", G(SearchDialogGuid)); Add("fc", G(FileCabinetGuid));
            Add("did", DocId); Add("q", Query);
            return p;
        }
    }

    public class DWWebUrlLoginParameters : DWIntegrationUrlParameters
    {
        public UserCredentials UserCredentials { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidUntil { get; set; }
        internal override List<KeyValuePair<string, string>> Pairs()
        {
            var p = base.Pairs();
            if (UserCredentials != null)
                p.Add(new KeyValuePair<string, string>("lc", Convert.ToBase64String(Encoding.UTF8.GetBytes(UserCredentials.User + "\n" + UserCredentials.Password))));
            if (ValidFrom != default(DateTime)) p.Add(new KeyValuePair<string, string>("vf", ValidFrom.ToString("s")));
            if (ValidUntil != default(DateTime)) p.Add(new KeyValuePair<string, string>("vu", ValidUntil.ToString("s")));
            return p;
        }
    }

    /// <summary>URL of the web client: server/WebClient/Integration?org=..&amp;type=..&amp;fc=..&amp;q=..</summary>
    public class DWIntegrationUrl
    {
        public DWIntegrationUrl(DWIntegrationInfo info, IntegrationType type)
        {
            Info = info;
            Parameters = info.UseWindowsLogin ? new DWIntegrationUrlParameters() : new DWWebUrlLoginParameters();
            Parameters.Type = type;
        }
        protected DWIntegrationUrl(DWIntegrationInfo info, DWIntegrationUrlParameters parameters) { Info = info; Parameters = parameters; }
        public DWIntegrationInfo Info { get; }
        public DWIntegrationUrlParameters Parameters { get; }
        protected string Base => Info.ServerUrl.TrimEnd('/') + "/WebClient/Integration?org=" + Uri.EscapeDataString(Info.Organization ?? "");
        protected static string Join(IEnumerable<KeyValuePair<string, string>> p) => string.Concat(p.Select(x => "&" + x.Key + "=" + Uri.EscapeDataString(x.Value)));
        public virtual string Url => Base + Join(Parameters.Pairs());
    }

    /// <summary>Same URL with the parameters AES-encrypted by a key derived from the passphrase (ep=...).</summary>
    public class DWIntegrationUrlEncrypted : DWIntegrationUrl
    {
        readonly string passphrase;
        public DWIntegrationUrlEncrypted(DWIntegrationInfo info, DWIntegrationUrlParameters parameters, string passphrase) : base(info, parameters) { this.passphrase = passphrase; }
        public override string Url
        {
            get
            {
                byte[] plain = Encoding.UTF8.GetBytes(Join(Parameters.Pairs()).TrimStart('&'));
                using (var aes = Aes.Create())
                using (var kdf = new Rfc2898DeriveBytes(passphrase ?? "", Encoding.UTF8.GetBytes("LorriTo.WebIntegration"), 1000))
                {
                    aes.Key = kdf.GetBytes(32); aes.IV = kdf.GetBytes(16);
                    byte[] enc = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                    return Base + "&ep=" + Uri.EscapeDataString(Convert.ToBase64String(enc));
                }
            }
        }
    }
}
