namespace LorriTo.REST.RC.Resources {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class importJobUC {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal importJobUC() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.importJobUC", typeof(importJobUC).Assembly);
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
        
        public static string csvFields {
            get {
                return ResourceManager.GetString("csvFields", resourceCulture);
            }
        }
        
        public static string failFindDepthDisp {
            get {
                return ResourceManager.GetString("failFindDepthDisp", resourceCulture);
            }
        }
        
        public static string failFindDepthLog {
            get {
                return ResourceManager.GetString("failFindDepthLog", resourceCulture);
            }
        }
        
        public static string failGetDialogsDisp {
            get {
                return ResourceManager.GetString("failGetDialogsDisp", resourceCulture);
            }
        }
        
        public static string failGetDialogsLog {
            get {
                return ResourceManager.GetString("failGetDialogsLog", resourceCulture);
            }
        }
        
        public static string failGetFieldsDisp {
            get {
                return ResourceManager.GetString("failGetFieldsDisp", resourceCulture);
            }
        }
        
        public static string failGetFieldsLog {
            get {
                return ResourceManager.GetString("failGetFieldsLog", resourceCulture);
            }
        }
        
        public static string failInitIJWinDisp {
            get {
                return ResourceManager.GetString("failInitIJWinDisp", resourceCulture);
            }
        }
        
        public static string failInitIJWinLog {
            get {
                return ResourceManager.GetString("failInitIJWinLog", resourceCulture);
            }
        }
        
        public static string failSaveObjectDisp {
            get {
                return ResourceManager.GetString("failSaveObjectDisp", resourceCulture);
            }
        }
        
        public static string failSaveObjectLog {
            get {
                return ResourceManager.GetString("failSaveObjectLog", resourceCulture);
            }
        }
        
        public static string failStartTaskDisp {
            get {
                return ResourceManager.GetString("failStartTaskDisp", resourceCulture);
            }
        }
        
        public static string failStartTaskLog {
            get {
                return ResourceManager.GetString("failStartTaskLog", resourceCulture);
            }
        }
        
        public static string fileTypes {
            get {
                return ResourceManager.GetString("fileTypes", resourceCulture);
            }
        }
        
        public static string maxFolderDepth {
            get {
                return ResourceManager.GetString("maxFolderDepth", resourceCulture);
            }
        }
        
        public static string objectSaveSuccessful {
            get {
                return ResourceManager.GetString("objectSaveSuccessful", resourceCulture);
            }
        }
        
        public static string onlyProcessFirst {
            get {
                return ResourceManager.GetString("onlyProcessFirst", resourceCulture);
            }
        }
        
        public static string onlyProcessFirstGreater {
            get {
                return ResourceManager.GetString("onlyProcessFirstGreater", resourceCulture);
            }
        }
        
        public static string rootDirectoryValid {
            get {
                return ResourceManager.GetString("rootDirectoryValid", resourceCulture);
            }
        }
        
        public static string rootDirNotValid {
            get {
                return ResourceManager.GetString("rootDirNotValid", resourceCulture);
            }
        }
        
        public static string runOnceResults {
            get {
                return ResourceManager.GetString("runOnceResults", resourceCulture);
            }
        }
        
        public static string splitBy {
            get {
                return ResourceManager.GetString("splitBy", resourceCulture);
            }
        }
    }
}
