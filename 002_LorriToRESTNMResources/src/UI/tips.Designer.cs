namespace LorriTo.REST.NM.Resources.UI {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class tips {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal tips() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.NM.Resources.UI.tips", typeof(tips).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string adminEmailTip {
            get {
                return ResourceManager.GetString("adminEmailTip", resourceCulture);
            }
        }
        
        public static string allDayCalcTip {
            get {
                return ResourceManager.GetString("allDayCalcTip", resourceCulture);
            }
        }
        
        public static string allDayDWTip {
            get {
                return ResourceManager.GetString("allDayDWTip", resourceCulture);
            }
        }
        
        public static string annotationsTip {
            get {
                return ResourceManager.GetString("annotationsTip", resourceCulture);
            }
        }
        
        public static string attachFromFileTip {
            get {
                return ResourceManager.GetString("attachFromFileTip", resourceCulture);
            }
        }
        
        public static string attachFromIdsTip {
            get {
                return ResourceManager.GetString("attachFromIdsTip", resourceCulture);
            }
        }
        
        public static string attachmentIdsTip {
            get {
                return ResourceManager.GetString("attachmentIdsTip", resourceCulture);
            }
        }
        
        public static string attachNameTip {
            get {
                return ResourceManager.GetString("attachNameTip", resourceCulture);
            }
        }
        
        public static string bccTip {
            get {
                return ResourceManager.GetString("bccTip", resourceCulture);
            }
        }
        
        public static string bodyMessageTip {
            get {
                return ResourceManager.GetString("bodyMessageTip", resourceCulture);
            }
        }
        
        public static string boldButtonTip {
            get {
                return ResourceManager.GetString("boldButtonTip", resourceCulture);
            }
        }
        
        public static string ccFieldTip {
            get {
                return ResourceManager.GetString("ccFieldTip", resourceCulture);
            }
        }
        
        public static string ccTip {
            get {
                return ResourceManager.GetString("ccTip", resourceCulture);
            }
        }
        
        public static string centerAlignTip {
            get {
                return ResourceManager.GetString("centerAlignTip", resourceCulture);
            }
        }
        
        public static string changeTextColorTip {
            get {
                return ResourceManager.GetString("changeTextColorTip", resourceCulture);
            }
        }
        
        public static string connectButtonTip {
            get {
                return ResourceManager.GetString("connectButtonTip", resourceCulture);
            }
        }
        
        public static string customSelectListValueTip {
            get {
                return ResourceManager.GetString("customSelectListValueTip", resourceCulture);
            }
        }
        
        public static string defaultGroupTip {
            get {
                return ResourceManager.GetString("defaultGroupTip", resourceCulture);
            }
        }
        
        public static string defaultIntegrationIntParamTip {
            get {
                return ResourceManager.GetString("defaultIntegrationIntParamTip", resourceCulture);
            }
        }
        
        public static string defaultIntegrationQueryClickTest {
            get {
                return ResourceManager.GetString("defaultIntegrationQueryClickTest", resourceCulture);
            }
        }
        
        public static string defaultIntegrationQueryMissingDocsTip {
            get {
                return ResourceManager.GetString("defaultIntegrationQueryMissingDocsTip", resourceCulture);
            }
        }
        
        public static string defaultIntegrationQueryTip {
            get {
                return ResourceManager.GetString("defaultIntegrationQueryTip", resourceCulture);
            }
        }
        
        public static string defaultIntegrationTip {
            get {
                return ResourceManager.GetString("defaultIntegrationTip", resourceCulture);
            }
        }
        
        public static string defaultMailJobMissingDocsTip {
            get {
                return ResourceManager.GetString("defaultMailJobMissingDocsTip", resourceCulture);
            }
        }
        
        public static string defaultMailJobResultListTip {
            get {
                return ResourceManager.GetString("defaultMailJobResultListTip", resourceCulture);
            }
        }
        
        public static string defaultMailJobSearchCriteriaTip {
            get {
                return ResourceManager.GetString("defaultMailJobSearchCriteriaTip", resourceCulture);
            }
        }
        
        public static string defaultMailJobTip {
            get {
                return ResourceManager.GetString("defaultMailJobTip", resourceCulture);
            }
        }
        
        public static string defaultMailServerTip {
            get {
                return ResourceManager.GetString("defaultMailServerTip", resourceCulture);
            }
        }
        
        public static string defaultUserTip {
            get {
                return ResourceManager.GetString("defaultUserTip", resourceCulture);
            }
        }
        
        public static string dialogTip {
            get {
                return ResourceManager.GetString("dialogTip", resourceCulture);
            }
        }
        
        public static string directoryDeliveryTip {
            get {
                return ResourceManager.GetString("directoryDeliveryTip", resourceCulture);
            }
        }
        
        public static string docuWareLoginTip {
            get {
                return ResourceManager.GetString("docuWareLoginTip", resourceCulture);
            }
        }
        
        public static string docuwareLoginWebIntegrationTip {
            get {
                return ResourceManager.GetString("docuwareLoginWebIntegrationTip", resourceCulture);
            }
        }
        
        public static string dwdocidQueryTip {
            get {
                return ResourceManager.GetString("dwdocidQueryTip", resourceCulture);
            }
        }
        
        public static string dwPasswordTip {
            get {
                return ResourceManager.GetString("dwPasswordTip", resourceCulture);
            }
        }
        
        public static string dwUsernameTip {
            get {
                return ResourceManager.GetString("dwUsernameTip", resourceCulture);
            }
        }
        
        public static string enableSSLTip {
            get {
                return ResourceManager.GetString("enableSSLTip", resourceCulture);
            }
        }
        
        public static string eventAttendeeTip {
            get {
                return ResourceManager.GetString("eventAttendeeTip", resourceCulture);
            }
        }
        
        public static string eventEndTip {
            get {
                return ResourceManager.GetString("eventEndTip", resourceCulture);
            }
        }
        
        public static string eventOrganizerTip {
            get {
                return ResourceManager.GetString("eventOrganizerTip", resourceCulture);
            }
        }
        
        public static string eventStartTip {
            get {
                return ResourceManager.GetString("eventStartTip", resourceCulture);
            }
        }
        
        public static string fieldQueryTip {
            get {
                return ResourceManager.GetString("fieldQueryTip", resourceCulture);
            }
        }
        
        public static string fileCabinetTip {
            get {
                return ResourceManager.GetString("fileCabinetTip", resourceCulture);
            }
        }
        
        public static string fileCabinetWebIntegrationTip {
            get {
                return ResourceManager.GetString("fileCabinetWebIntegrationTip", resourceCulture);
            }
        }
        
        public static string filePathTip {
            get {
                return ResourceManager.GetString("filePathTip", resourceCulture);
            }
        }
        
        public static string filterTip {
            get {
                return ResourceManager.GetString("filterTip", resourceCulture);
            }
        }
        
        public static string fontFamilyTip {
            get {
                return ResourceManager.GetString("fontFamilyTip", resourceCulture);
            }
        }
        
        public static string fontSizeTip {
            get {
                return ResourceManager.GetString("fontSizeTip", resourceCulture);
            }
        }
        
        public static string footerMessageTip {
            get {
                return ResourceManager.GetString("footerMessageTip", resourceCulture);
            }
        }
        
        public static string groupDocsTip {
            get {
                return ResourceManager.GetString("groupDocsTip", resourceCulture);
            }
        }
        
        public static string groupingMiscDocTip {
            get {
                return ResourceManager.GetString("groupingMiscDocTip", resourceCulture);
            }
        }
        
        public static string groupName {
            get {
                return ResourceManager.GetString("groupName", resourceCulture);
            }
        }
        
        public static string groupTviTip {
            get {
                return ResourceManager.GetString("groupTviTip", resourceCulture);
            }
        }
        
        public static string headerMessageTip {
            get {
                return ResourceManager.GetString("headerMessageTip", resourceCulture);
            }
        }
        
        public static string hostTip {
            get {
                return ResourceManager.GetString("hostTip", resourceCulture);
            }
        }
        
        public static string hyperlinkFieldValTip {
            get {
                return ResourceManager.GetString("hyperlinkFieldValTip", resourceCulture);
            }
        }
        
        public static string hyperlinkTextTip {
            get {
                return ResourceManager.GetString("hyperlinkTextTip", resourceCulture);
            }
        }
        
        public static string iisDeliveryTip {
            get {
                return ResourceManager.GetString("iisDeliveryTip", resourceCulture);
            }
        }
        
        public static string incompleteConfigTip {
            get {
                return ResourceManager.GetString("incompleteConfigTip", resourceCulture);
            }
        }
        
        public static string insertFileCabinetFieldTip {
            get {
                return ResourceManager.GetString("insertFileCabinetFieldTip", resourceCulture);
            }
        }
        
        public static string insertHyperlinkTip {
            get {
                return ResourceManager.GetString("insertHyperlinkTip", resourceCulture);
            }
        }
        
        public static string insertIntegrationTip {
            get {
                return ResourceManager.GetString("insertIntegrationTip", resourceCulture);
            }
        }
        
        public static string insertMissingDocsTip {
            get {
                return ResourceManager.GetString("insertMissingDocsTip", resourceCulture);
            }
        }
        
        public static string integrationName {
            get {
                return ResourceManager.GetString("integrationName", resourceCulture);
            }
        }
        
        public static string integrationTip {
            get {
                return ResourceManager.GetString("integrationTip", resourceCulture);
            }
        }
        
        public static string integrationTviTip {
            get {
                return ResourceManager.GetString("integrationTviTip", resourceCulture);
            }
        }
        
        public static string italicButtonTip {
            get {
                return ResourceManager.GetString("italicButtonTip", resourceCulture);
            }
        }
        
        public static string leftAlignTip {
            get {
                return ResourceManager.GetString("leftAlignTip", resourceCulture);
            }
        }
        
        public static string lineSeparatorTip {
            get {
                return ResourceManager.GetString("lineSeparatorTip", resourceCulture);
            }
        }
        
        public static string locDWTip {
            get {
                return ResourceManager.GetString("locDWTip", resourceCulture);
            }
        }
        
        public static string locFixedTip {
            get {
                return ResourceManager.GetString("locFixedTip", resourceCulture);
            }
        }
        
        public static string mailIdFieldTip {
            get {
                return ResourceManager.GetString("mailIdFieldTip", resourceCulture);
            }
        }
        
        public static string mailIdTip {
            get {
                return ResourceManager.GetString("mailIdTip", resourceCulture);
            }
        }
        
        public static string mailJobName {
            get {
                return ResourceManager.GetString("mailJobName", resourceCulture);
            }
        }
        
        public static string mailJobTviTip {
            get {
                return ResourceManager.GetString("mailJobTviTip", resourceCulture);
            }
        }
        
        public static string mailServerName {
            get {
                return ResourceManager.GetString("mailServerName", resourceCulture);
            }
        }
        
        public static string mailServerTip {
            get {
                return ResourceManager.GetString("mailServerTip", resourceCulture);
            }
        }
        
        public static string mailServerTviTip {
            get {
                return ResourceManager.GetString("mailServerTviTip", resourceCulture);
            }
        }
        
        public static string mailSubjectBuildTip {
            get {
                return ResourceManager.GetString("mailSubjectBuildTip", resourceCulture);
            }
        }
        
        public static string mailSubjectTip {
            get {
                return ResourceManager.GetString("mailSubjectTip", resourceCulture);
            }
        }
        
        public static string makeCalendarTip {
            get {
                return ResourceManager.GetString("makeCalendarTip", resourceCulture);
            }
        }
        
        public static string matchFieldsTip {
            get {
                return ResourceManager.GetString("matchFieldsTip", resourceCulture);
            }
        }
        
        public static string missingDocsSearchTip {
            get {
                return ResourceManager.GetString("missingDocsSearchTip", resourceCulture);
            }
        }
        
        public static string networkDeliveryTip {
            get {
                return ResourceManager.GetString("networkDeliveryTip", resourceCulture);
            }
        }
        
        public static string openHtmlFileTip {
            get {
                return ResourceManager.GetString("openHtmlFileTip", resourceCulture);
            }
        }
        
        public static string organizationIDTip {
            get {
                return ResourceManager.GetString("organizationIDTip", resourceCulture);
            }
        }
        
        public static string organizationNameTip {
            get {
                return ResourceManager.GetString("organizationNameTip", resourceCulture);
            }
        }
        
        public static string passphraseTip {
            get {
                return ResourceManager.GetString("passphraseTip", resourceCulture);
            }
        }
        
        public static string recipientTip {
            get {
                return ResourceManager.GetString("recipientTip", resourceCulture);
            }
        }
        
        public static string resultListTip {
            get {
                return ResourceManager.GetString("resultListTip", resourceCulture);
            }
        }
        
        public static string rightAlignTip {
            get {
                return ResourceManager.GetString("rightAlignTip", resourceCulture);
            }
        }
        
        public static string runJobOnceTip {
            get {
                return ResourceManager.GetString("runJobOnceTip", resourceCulture);
            }
        }
        
        public static string saveHtmlFileTip {
            get {
                return ResourceManager.GetString("saveHtmlFileTip", resourceCulture);
            }
        }
        
        public static string searchButtonTip {
            get {
                return ResourceManager.GetString("searchButtonTip", resourceCulture);
            }
        }
        
        public static string searchDialogTip {
            get {
                return ResourceManager.GetString("searchDialogTip", resourceCulture);
            }
        }
        
        public static string selectListFieldTip {
            get {
                return ResourceManager.GetString("selectListFieldTip", resourceCulture);
            }
        }
        
        public static string selectListValueListTip {
            get {
                return ResourceManager.GetString("selectListValueListTip", resourceCulture);
            }
        }
        
        public static string sendAttachmentTip {
            get {
                return ResourceManager.GetString("sendAttachmentTip", resourceCulture);
            }
        }
        
        public static string senderAddressTip {
            get {
                return ResourceManager.GetString("senderAddressTip", resourceCulture);
            }
        }
        
        public static string serverNameTip {
            get {
                return ResourceManager.GetString("serverNameTip", resourceCulture);
            }
        }
        
        public static string setRequiredParam {
            get {
                return ResourceManager.GetString("setRequiredParam", resourceCulture);
            }
        }
        
        public static string smtpPasswordTip {
            get {
                return ResourceManager.GetString("smtpPasswordTip", resourceCulture);
            }
        }
        
        public static string smtpPortTip {
            get {
                return ResourceManager.GetString("smtpPortTip", resourceCulture);
            }
        }
        
        public static string smtpServerTip {
            get {
                return ResourceManager.GetString("smtpServerTip", resourceCulture);
            }
        }
        
        public static string smtpUsernameTip {
            get {
                return ResourceManager.GetString("smtpUsernameTip", resourceCulture);
            }
        }
        
        public static string sortFieldTip {
            get {
                return ResourceManager.GetString("sortFieldTip", resourceCulture);
            }
        }
        
        public static string splitByTip {
            get {
                return ResourceManager.GetString("splitByTip", resourceCulture);
            }
        }
        
        public static string standardAttachmentTip {
            get {
                return ResourceManager.GetString("standardAttachmentTip", resourceCulture);
            }
        }
        
        public static string standardSearchTip {
            get {
                return ResourceManager.GetString("standardSearchTip", resourceCulture);
            }
        }
        
        public static string statusFieldTip {
            get {
                return ResourceManager.GetString("statusFieldTip", resourceCulture);
            }
        }
        
        public static string statusValueTip {
            get {
                return ResourceManager.GetString("statusValueTip", resourceCulture);
            }
        }
        
        public static string taskListTip {
            get {
                return ResourceManager.GetString("taskListTip", resourceCulture);
            }
        }
        
        public static string testButton {
            get {
                return ResourceManager.GetString("testButton", resourceCulture);
            }
        }
        
        public static string testButtonMailServerTip {
            get {
                return ResourceManager.GetString("testButtonMailServerTip", resourceCulture);
            }
        }
        
        public static string trackFieldTip {
            get {
                return ResourceManager.GetString("trackFieldTip", resourceCulture);
            }
        }
        
        public static string underlineButton {
            get {
                return ResourceManager.GetString("underlineButton", resourceCulture);
            }
        }
        
        public static string updateDateFieldTip {
            get {
                return ResourceManager.GetString("updateDateFieldTip", resourceCulture);
            }
        }
        
        public static string updateFieldTip {
            get {
                return ResourceManager.GetString("updateFieldTip", resourceCulture);
            }
        }
        
        public static string updateValueTip {
            get {
                return ResourceManager.GetString("updateValueTip", resourceCulture);
            }
        }
        
        public static string useAuthTip {
            get {
                return ResourceManager.GetString("useAuthTip", resourceCulture);
            }
        }
        
        public static string userTviTip {
            get {
                return ResourceManager.GetString("userTviTip", resourceCulture);
            }
        }
        
        public static string validDaysTip {
            get {
                return ResourceManager.GetString("validDaysTip", resourceCulture);
            }
        }
        
        public static string validFromTip {
            get {
                return ResourceManager.GetString("validFromTip", resourceCulture);
            }
        }
        
        public static string validToTip {
            get {
                return ResourceManager.GetString("validToTip", resourceCulture);
            }
        }
        
        public static string windowsLoginTip {
            get {
                return ResourceManager.GetString("windowsLoginTip", resourceCulture);
            }
        }
        
        public static string windowsLoginWebIntegrationTip {
            get {
                return ResourceManager.GetString("windowsLoginWebIntegrationTip", resourceCulture);
            }
        }
    }
}
