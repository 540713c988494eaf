namespace LorriTo.REST.RC.Resources {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class importJob {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal importJob() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.importJob", typeof(importJob).Assembly);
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
        
        public static string completeOutput {
            get {
                return ResourceManager.GetString("completeOutput", resourceCulture);
            }
        }
        
        public static string csvSkipInfo {
            get {
                return ResourceManager.GetString("csvSkipInfo", resourceCulture);
            }
        }
        
        public static string deletingFile {
            get {
                return ResourceManager.GetString("deletingFile", resourceCulture);
            }
        }
        
        public static string docInfo {
            get {
                return ResourceManager.GetString("docInfo", resourceCulture);
            }
        }
        
        public static string docReuploadInfo {
            get {
                return ResourceManager.GetString("docReuploadInfo", resourceCulture);
            }
        }
        
        public static string docSkippedInfo {
            get {
                return ResourceManager.GetString("docSkippedInfo", resourceCulture);
            }
        }
        
        public static string docTitle {
            get {
                return ResourceManager.GetString("docTitle", resourceCulture);
            }
        }
        
        public static string docUpdateInfo {
            get {
                return ResourceManager.GetString("docUpdateInfo", resourceCulture);
            }
        }
        
        public static string docUploadInfo {
            get {
                return ResourceManager.GetString("docUploadInfo", resourceCulture);
            }
        }
        
        public static string failEmptyCsv {
            get {
                return ResourceManager.GetString("failEmptyCsv", resourceCulture);
            }
        }
        
        public static string failLogError {
            get {
                return ResourceManager.GetString("failLogError", resourceCulture);
            }
        }
        
        public static string failLogNotice {
            get {
                return ResourceManager.GetString("failLogNotice", resourceCulture);
            }
        }
        
        public static string failMapCsvFile {
            get {
                return ResourceManager.GetString("failMapCsvFile", resourceCulture);
            }
        }
        
        public static string failProcessFile {
            get {
                return ResourceManager.GetString("failProcessFile", resourceCulture);
            }
        }
        
        public static string failProcessQueue {
            get {
                return ResourceManager.GetString("failProcessQueue", resourceCulture);
            }
        }
        
        public static string failUploadDocument {
            get {
                return ResourceManager.GetString("failUploadDocument", resourceCulture);
            }
        }
        
        public static string @field {
            get {
                return ResourceManager.GetString("field", resourceCulture);
            }
        }
        
        public static string fileAlreadyProcessed {
            get {
                return ResourceManager.GetString("fileAlreadyProcessed", resourceCulture);
            }
        }
        
        public static string fileDidntMatchRule {
            get {
                return ResourceManager.GetString("fileDidntMatchRule", resourceCulture);
            }
        }
        
        public static string fileHasLock {
            get {
                return ResourceManager.GetString("fileHasLock", resourceCulture);
            }
        }
        
        public static string fileLengthTooLong {
            get {
                return ResourceManager.GetString("fileLengthTooLong", resourceCulture);
            }
        }
        
        public static string filePath {
            get {
                return ResourceManager.GetString("filePath", resourceCulture);
            }
        }
        
        public static string fileWatcherFailed {
            get {
                return ResourceManager.GetString("fileWatcherFailed", resourceCulture);
            }
        }
        
        public static string incorrectStateSkippedInfo {
            get {
                return ResourceManager.GetString("incorrectStateSkippedInfo", resourceCulture);
            }
        }
        
        public static string indexFields {
            get {
                return ResourceManager.GetString("indexFields", resourceCulture);
            }
        }
        
        public static string lockExceptionInfo {
            get {
                return ResourceManager.GetString("lockExceptionInfo", resourceCulture);
            }
        }
        
        public static string noMatchDocSkippedInfo {
            get {
                return ResourceManager.GetString("noMatchDocSkippedInfo", resourceCulture);
            }
        }
        
        public static string noRcsysFilesFound {
            get {
                return ResourceManager.GetString("noRcsysFilesFound", resourceCulture);
            }
        }
        
        public static string noticeSkippingFile {
            get {
                return ResourceManager.GetString("noticeSkippingFile", resourceCulture);
            }
        }
        
        public static string processingFile {
            get {
                return ResourceManager.GetString("processingFile", resourceCulture);
            }
        }
        
        public static string processingFileShort {
            get {
                return ResourceManager.GetString("processingFileShort", resourceCulture);
            }
        }
        
        public static string rcsysFilesPurged {
            get {
                return ResourceManager.GetString("rcsysFilesPurged", resourceCulture);
            }
        }
        
        public static string skippingFileShort {
            get {
                return ResourceManager.GetString("skippingFileShort", resourceCulture);
            }
        }
        
        public static string uploadFromRC {
            get {
                return ResourceManager.GetString("uploadFromRC", resourceCulture);
            }
        }
    }
}
