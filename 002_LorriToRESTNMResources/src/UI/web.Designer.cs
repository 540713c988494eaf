namespace LorriTo.REST.NM.Resources.UI {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class web {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal web() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.NM.Resources.UI.web", typeof(web).Assembly);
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
        
        public static string failGetFieldFromDlgDisp {
            get {
                return ResourceManager.GetString("failGetFieldFromDlgDisp", resourceCulture);
            }
        }
        
        public static string failGetFieldFromDlgLog {
            get {
                return ResourceManager.GetString("failGetFieldFromDlgLog", resourceCulture);
            }
        }
        
        public static string failToGetDialogsDisp {
            get {
                return ResourceManager.GetString("failToGetDialogsDisp", resourceCulture);
            }
        }
        
        public static string failToGetDialogsLog {
            get {
                return ResourceManager.GetString("failToGetDialogsLog", resourceCulture);
            }
        }
        
        public static string failToOpenIntegrationDisplay {
            get {
                return ResourceManager.GetString("failToOpenIntegrationDisplay", resourceCulture);
            }
        }
        
        public static string failToOpenIntegrationLog {
            get {
                return ResourceManager.GetString("failToOpenIntegrationLog", resourceCulture);
            }
        }
        
        public static string failToSaveIntegrationLog {
            get {
                return ResourceManager.GetString("failToSaveIntegrationLog", resourceCulture);
            }
        }
        
        public static string failToShowDisp {
            get {
                return ResourceManager.GetString("failToShowDisp", resourceCulture);
            }
        }
        
        public static string failToShowLog {
            get {
                return ResourceManager.GetString("failToShowLog", resourceCulture);
            }
        }
        
        public static string openSuccessful {
            get {
                return ResourceManager.GetString("openSuccessful", resourceCulture);
            }
        }
    }
}
