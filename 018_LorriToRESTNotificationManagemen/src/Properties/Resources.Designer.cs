namespace LorriTo.REST.NotificationManagement.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [DebuggerNonUserCode]
    public class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("LorriTo.REST.NotificationManagement.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        public static string @add { get { return ResourceManager.GetString("add", resourceCulture); } }
        public static string addField { get { return ResourceManager.GetString("addField", resourceCulture); } }
        public static string addHere { get { return ResourceManager.GetString("addHere", resourceCulture); } }
        public static string addr1 { get { return ResourceManager.GetString("addr1", resourceCulture); } }
        public static string addr2 { get { return ResourceManager.GetString("addr2", resourceCulture); } }
        public static string addText { get { return ResourceManager.GetString("addText", resourceCulture); } }
        public static string adminEmail { get { return ResourceManager.GetString("adminEmail", resourceCulture); } }
        public static string afterNext { get { return ResourceManager.GetString("afterNext", resourceCulture); } }
        public static string afterPast { get { return ResourceManager.GetString("afterPast", resourceCulture); } }
        public static string allDay { get { return ResourceManager.GetString("allDay", resourceCulture); } }
        public static string @and { get { return ResourceManager.GetString("and", resourceCulture); } }
        public static string annotations { get { return ResourceManager.GetString("annotations", resourceCulture); } }
        public static string apply { get { return ResourceManager.GetString("apply", resourceCulture); } }
        public static string asc { get { return ResourceManager.GetString("asc", resourceCulture); } }
        public static string attachFile { get { return ResourceManager.GetString("attachFile", resourceCulture); } }
        public static string attachID { get { return ResourceManager.GetString("attachID", resourceCulture); } }
        public static string attachNameField { get { return ResourceManager.GetString("attachNameField", resourceCulture); } }
        public static string attendeeName { get { return ResourceManager.GetString("attendeeName", resourceCulture); } }
        public static string BCC { get { return ResourceManager.GetString("BCC", resourceCulture); } }
        public static string beforeNext { get { return ResourceManager.GetString("beforeNext", resourceCulture); } }
        public static string beforePast { get { return ResourceManager.GetString("beforePast", resourceCulture); } }
        public static string between { get { return ResourceManager.GetString("between", resourceCulture); } }
        public static string body { get { return ResourceManager.GetString("body", resourceCulture); } }
        public static string builder { get { return ResourceManager.GetString("builder", resourceCulture); } }
        public static string calculated { get { return ResourceManager.GetString("calculated", resourceCulture); } }
        public static string cancel { get { return ResourceManager.GetString("cancel", resourceCulture); } }
        public static string cancellation { get { return ResourceManager.GetString("cancellation", resourceCulture); } }
        public static string CC { get { return ResourceManager.GetString("CC", resourceCulture); } }
        public static string ccEamilField { get { return ResourceManager.GetString("ccEamilField", resourceCulture); } }
        public static string city { get { return ResourceManager.GetString("city", resourceCulture); } }
        public static string clientInfo { get { return ResourceManager.GetString("clientInfo", resourceCulture); } }
        public static string company { get { return ResourceManager.GetString("company", resourceCulture); } }
        public static string connect { get { return ResourceManager.GetString("connect", resourceCulture); } }
        public static string contact { get { return ResourceManager.GetString("contact", resourceCulture); } }
        public static string creds { get { return ResourceManager.GetString("creds", resourceCulture); } }
        public static string days { get { return ResourceManager.GetString("days", resourceCulture); } }
        public static string DefaultResponse { get { return ResourceManager.GetString("DefaultResponse", resourceCulture); } }
        public static string deliveryMethod { get { return ResourceManager.GetString("deliveryMethod", resourceCulture); } }
        public static string desc { get { return ResourceManager.GetString("desc", resourceCulture); } }
        public static string detailedLogging { get { return ResourceManager.GetString("detailedLogging", resourceCulture); } }
        public static string dialog { get { return ResourceManager.GetString("dialog", resourceCulture); } }
        public static string displayText { get { return ResourceManager.GetString("displayText", resourceCulture); } }
        public static string docids { get { return ResourceManager.GetString("docids", resourceCulture); } }
        public static string domainUN { get { return ResourceManager.GetString("domainUN", resourceCulture); } }
        public static string dwConnInfo { get { return ResourceManager.GetString("dwConnInfo", resourceCulture); } }
        public static string dwLogin { get { return ResourceManager.GetString("dwLogin", resourceCulture); } }
        public static string dwVersion { get { return ResourceManager.GetString("dwVersion", resourceCulture); } }
        public static string email { get { return ResourceManager.GetString("email", resourceCulture); } }
        public static string empty { get { return ResourceManager.GetString("empty", resourceCulture); } }
        public static string enableScheduler { get { return ResourceManager.GetString("enableScheduler", resourceCulture); } }
        public static string enableSSL { get { return ResourceManager.GetString("enableSSL", resourceCulture); } }
        public static string end { get { return ResourceManager.GetString("end", resourceCulture); } }
        public static string equal { get { return ResourceManager.GetString("equal", resourceCulture); } }
        public static string eventGt { get { return ResourceManager.GetString("eventGt", resourceCulture); } }
        public static string fieldName { get { return ResourceManager.GetString("fieldName", resourceCulture); } }
        public static string fieldSelection { get { return ResourceManager.GetString("fieldSelection", resourceCulture); } }
        public static string fieldVal2Disp { get { return ResourceManager.GetString("fieldVal2Disp", resourceCulture); } }
        public static string fileCabinet { get { return ResourceManager.GetString("fileCabinet", resourceCulture); } }
        public static string filePath { get { return ResourceManager.GetString("filePath", resourceCulture); } }
        public static string fixedEntry { get { return ResourceManager.GetString("fixedEntry", resourceCulture); } }
        public static string footer { get { return ResourceManager.GetString("footer", resourceCulture); } }
        public static string friday { get { return ResourceManager.GetString("friday", resourceCulture); } }
        public static string fromDW { get { return ResourceManager.GetString("fromDW", resourceCulture); } }
        public static string fromIIS { get { return ResourceManager.GetString("fromIIS", resourceCulture); } }
        public static string group { get { return ResourceManager.GetString("group", resourceCulture); } }
        public static string groupConfig { get { return ResourceManager.GetString("groupConfig", resourceCulture); } }
        public static string groupDocuments { get { return ResourceManager.GetString("groupDocuments", resourceCulture); } }
        public static string groupingField { get { return ResourceManager.GetString("groupingField", resourceCulture); } }
        public static string groupingOptions { get { return ResourceManager.GetString("groupingOptions", resourceCulture); } }
        public static string hardware { get { return ResourceManager.GetString("hardware", resourceCulture); } }
        public static string header { get { return ResourceManager.GetString("header", resourceCulture); } }
        public static string hostname { get { return ResourceManager.GetString("hostname", resourceCulture); } }
        public static string hours { get { return ResourceManager.GetString("hours", resourceCulture); } }
        public static string hr { get { return ResourceManager.GetString("hr", resourceCulture); } }
        public static string hyperLinkEdit { get { return ResourceManager.GetString("hyperLinkEdit", resourceCulture); } }
        public static string hyperlinkTxt { get { return ResourceManager.GetString("hyperlinkTxt", resourceCulture); } }
        public static string includeAnnot { get { return ResourceManager.GetString("includeAnnot", resourceCulture); } }
        public static string integrateParams { get { return ResourceManager.GetString("integrateParams", resourceCulture); } }
        public static string ip { get { return ResourceManager.GetString("ip", resourceCulture); } }
        public static string IS { get { return ResourceManager.GetString("IS", resourceCulture); } }
        public static string location { get { return ResourceManager.GetString("location", resourceCulture); } }
        public static string login { get { return ResourceManager.GetString("login", resourceCulture); } }
        public static string loginPanel { get { return ResourceManager.GetString("loginPanel", resourceCulture); } }
        public static string mailJob { get { return ResourceManager.GetString("mailJob", resourceCulture); } }
        public static string mailServer { get { return ResourceManager.GetString("mailServer", resourceCulture); } }
        public static string mailServerConfig { get { return ResourceManager.GetString("mailServerConfig", resourceCulture); } }
        public static string mailSubject { get { return ResourceManager.GetString("mailSubject", resourceCulture); } }
        public static string makeCalendarEvent { get { return ResourceManager.GetString("makeCalendarEvent", resourceCulture); } }
        public static string matchField { get { return ResourceManager.GetString("matchField", resourceCulture); } }
        public static string minutes { get { return ResourceManager.GetString("minutes", resourceCulture); } }
        public static string missingDocs { get { return ResourceManager.GetString("missingDocs", resourceCulture); } }
        public static string monday { get { return ResourceManager.GetString("monday", resourceCulture); } }
        public static string nativeViewer { get { return ResourceManager.GetString("nativeViewer", resourceCulture); } }
        public static string network { get { return ResourceManager.GetString("network", resourceCulture); } }
        public static string networkName { get { return ResourceManager.GetString("networkName", resourceCulture); } }
        public static string NewPage { get { return ResourceManager.GetString("NewPage", resourceCulture); } }
        public static string next { get { return ResourceManager.GetString("next", resourceCulture); } }
        public static string nmVersion { get { return ResourceManager.GetString("nmVersion", resourceCulture); } }
        public static string noScheduler { get { return ResourceManager.GetString("noScheduler", resourceCulture); } }
        public static string notEmpty { get { return ResourceManager.GetString("notEmpty", resourceCulture); } }
        public static string notEqual { get { return ResourceManager.GetString("notEqual", resourceCulture); } }
        public static string notificationManagement { get { return ResourceManager.GetString("notificationManagement", resourceCulture); } }
        public static string onePerDoc { get { return ResourceManager.GetString("onePerDoc", resourceCulture); } }
        public static string org { get { return ResourceManager.GetString("org", resourceCulture); } }
        public static string organizerName { get { return ResourceManager.GetString("organizerName", resourceCulture); } }
        public static string orgid { get { return ResourceManager.GetString("orgid", resourceCulture); } }
        public static string os { get { return ResourceManager.GetString("os", resourceCulture); } }
        public static string pleaseEnterCred { get { return ResourceManager.GetString("pleaseEnterCred", resourceCulture); } }
        public static string pleaseSelectFields { get { return ResourceManager.GetString("pleaseSelectFields", resourceCulture); } }
        public static string port { get { return ResourceManager.GetString("port", resourceCulture); } }
        public static string previous { get { return ResourceManager.GetString("previous", resourceCulture); } }
        public static string properties { get { return ResourceManager.GetString("properties", resourceCulture); } }
        public static string protocol { get { return ResourceManager.GetString("protocol", resourceCulture); } }
        public static string pw { get { return ResourceManager.GetString("pw", resourceCulture); } }
        public static string query { get { return ResourceManager.GetString("query", resourceCulture); } }
        public static string queryParams { get { return ResourceManager.GetString("queryParams", resourceCulture); } }
        public static string recipient { get { return ResourceManager.GetString("recipient", resourceCulture); } }
        public static string recipientGrpField { get { return ResourceManager.GetString("recipientGrpField", resourceCulture); } }
        public static string recurScheduler { get { return ResourceManager.GetString("recurScheduler", resourceCulture); } }
        public static string rememberLogin { get { return ResourceManager.GetString("rememberLogin", resourceCulture); } }
        public static string @remove { get { return ResourceManager.GetString("remove", resourceCulture); } }
        public static string removeAll { get { return ResourceManager.GetString("removeAll", resourceCulture); } }
        public static string reset { get { return ResourceManager.GetString("reset", resourceCulture); } }
        public static string resultList { get { return ResourceManager.GetString("resultList", resourceCulture); } }
        public static string resultListViewer { get { return ResourceManager.GetString("resultListViewer", resourceCulture); } }
        public static string runDayAt { get { return ResourceManager.GetString("runDayAt", resourceCulture); } }
        public static string runEvery { get { return ResourceManager.GetString("runEvery", resourceCulture); } }
        public static string runOn { get { return ResourceManager.GetString("runOn", resourceCulture); } }
        public static string runOnce { get { return ResourceManager.GetString("runOnce", resourceCulture); } }
        public static string saturday { get { return ResourceManager.GetString("saturday", resourceCulture); } }
        public static string save { get { return ResourceManager.GetString("save", resourceCulture); } }
        public static string scheduler { get { return ResourceManager.GetString("scheduler", resourceCulture); } }
        public static string search { get { return ResourceManager.GetString("search", resourceCulture); } }
        public static string searchCriteria { get { return ResourceManager.GetString("searchCriteria", resourceCulture); } }
        public static string searchDialog { get { return ResourceManager.GetString("searchDialog", resourceCulture); } }
        public static string searchGUID { get { return ResourceManager.GetString("searchGUID", resourceCulture); } }
        public static string searchResultViewer { get { return ResourceManager.GetString("searchResultViewer", resourceCulture); } }
        public static string searchStyle { get { return ResourceManager.GetString("searchStyle", resourceCulture); } }
        public static string seconds { get { return ResourceManager.GetString("seconds", resourceCulture); } }
        public static string selectList { get { return ResourceManager.GetString("selectList", resourceCulture); } }
        public static string selectListVals { get { return ResourceManager.GetString("selectListVals", resourceCulture); } }
        public static string sendAsync { get { return ResourceManager.GetString("sendAsync", resourceCulture); } }
        public static string sendAttach { get { return ResourceManager.GetString("sendAttach", resourceCulture); } }
        public static string sendCancelUpdate { get { return ResourceManager.GetString("sendCancelUpdate", resourceCulture); } }
        public static string senderEmail { get { return ResourceManager.GetString("senderEmail", resourceCulture); } }
        public static string server { get { return ResourceManager.GetString("server", resourceCulture); } }
        public static string serverNameExample { get { return ResourceManager.GetString("serverNameExample", resourceCulture); } }
        public static string serverParams { get { return ResourceManager.GetString("serverParams", resourceCulture); } }
        public static string serviceControl { get { return ResourceManager.GetString("serviceControl", resourceCulture); } }
        public static string smtpPort { get { return ResourceManager.GetString("smtpPort", resourceCulture); } }
        public static string smtpServer { get { return ResourceManager.GetString("smtpServer", resourceCulture); } }
        public static string sortOrder { get { return ResourceManager.GetString("sortOrder", resourceCulture); } }
        public static string specificDir { get { return ResourceManager.GetString("specificDir", resourceCulture); } }
        public static string splitBy { get { return ResourceManager.GetString("splitBy", resourceCulture); } }
        public static string standardAttach { get { return ResourceManager.GetString("standardAttach", resourceCulture); } }
        public static string standardSearch { get { return ResourceManager.GetString("standardSearch", resourceCulture); } }
        public static string starAllRequired { get { return ResourceManager.GetString("starAllRequired", resourceCulture); } }
        public static string starRequired { get { return ResourceManager.GetString("starRequired", resourceCulture); } }
        public static string starRequiredForTest { get { return ResourceManager.GetString("starRequiredForTest", resourceCulture); } }
        public static string start { get { return ResourceManager.GetString("start", resourceCulture); } }
        public static string startScheduleAt { get { return ResourceManager.GetString("startScheduleAt", resourceCulture); } }
        public static string state { get { return ResourceManager.GetString("state", resourceCulture); } }
        public static string statusField { get { return ResourceManager.GetString("statusField", resourceCulture); } }
        public static string statusPanel { get { return ResourceManager.GetString("statusPanel", resourceCulture); } }
        public static string statusValue { get { return ResourceManager.GetString("statusValue", resourceCulture); } }
        public static string subjectBuilder { get { return ResourceManager.GetString("subjectBuilder", resourceCulture); } }
        public static string sunday { get { return ResourceManager.GetString("sunday", resourceCulture); } }
        public static string taskList { get { return ResourceManager.GetString("taskList", resourceCulture); } }
        public static string taskListViewer { get { return ResourceManager.GetString("taskListViewer", resourceCulture); } }
        public static string tel { get { return ResourceManager.GetString("tel", resourceCulture); } }
        public static string template { get { return ResourceManager.GetString("template", resourceCulture); } }
        public static string test { get { return ResourceManager.GetString("test", resourceCulture); } }
        public static string text2Disp { get { return ResourceManager.GetString("text2Disp", resourceCulture); } }
        public static string thursday { get { return ResourceManager.GetString("thursday", resourceCulture); } }
        public static string trackField { get { return ResourceManager.GetString("trackField", resourceCulture); } }
        public static string tuesday { get { return ResourceManager.GetString("tuesday", resourceCulture); } }
        public static string type { get { return ResourceManager.GetString("type", resourceCulture); } }
        public static string updateDateField { get { return ResourceManager.GetString("updateDateField", resourceCulture); } }
        public static string updateField { get { return ResourceManager.GetString("updateField", resourceCulture); } }
        public static string updateVal { get { return ResourceManager.GetString("updateVal", resourceCulture); } }
        public static string url { get { return ResourceManager.GetString("url", resourceCulture); } }
        public static string useAuth { get { return ResourceManager.GetString("useAuth", resourceCulture); } }
        public static string useFilter { get { return ResourceManager.GetString("useFilter", resourceCulture); } }
        public static string usePassphrase { get { return ResourceManager.GetString("usePassphrase", resourceCulture); } }
        public static string user { get { return ResourceManager.GetString("user", resourceCulture); } }
        public static string userAdmin { get { return ResourceManager.GetString("userAdmin", resourceCulture); } }
        public static string userConfig { get { return ResourceManager.GetString("userConfig", resourceCulture); } }
        public static string userNotSelected { get { return ResourceManager.GetString("userNotSelected", resourceCulture); } }
        public static string users { get { return ResourceManager.GetString("users", resourceCulture); } }
        public static string userSelected { get { return ResourceManager.GetString("userSelected", resourceCulture); } }
        public static string useSelectLists { get { return ResourceManager.GetString("useSelectLists", resourceCulture); } }
        public static string useViewer { get { return ResourceManager.GetString("useViewer", resourceCulture); } }
        public static string validFrom { get { return ResourceManager.GetString("validFrom", resourceCulture); } }
        public static string validTo { get { return ResourceManager.GetString("validTo", resourceCulture); } }
        public static string validXDay { get { return ResourceManager.GetString("validXDay", resourceCulture); } }
        public static string viewerOpt { get { return ResourceManager.GetString("viewerOpt", resourceCulture); } }
        public static string webIntegration { get { return ResourceManager.GetString("webIntegration", resourceCulture); } }
        public static string webLink { get { return ResourceManager.GetString("webLink", resourceCulture); } }
        public static string wednesday { get { return ResourceManager.GetString("wednesday", resourceCulture); } }
        public static string winLogin { get { return ResourceManager.GetString("winLogin", resourceCulture); } }
        public static string withinNext { get { return ResourceManager.GetString("withinNext", resourceCulture); } }
        public static string withinPast { get { return ResourceManager.GetString("withinPast", resourceCulture); } }
        public static string zip { get { return ResourceManager.GetString("zip", resourceCulture); } }
    }
}
