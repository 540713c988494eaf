namespace LorriTo.REST.NM.Resources.UI {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class server {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal server() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.NM.Resources.UI.server", typeof(server).Assembly);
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
        
        public static string failToSaveServerLog {
            get {
                return ResourceManager.GetString("failToSaveServerLog", resourceCulture);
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
        
        public static string mailCancelledDisp {
            get {
                return ResourceManager.GetString("mailCancelledDisp", resourceCulture);
            }
        }
        
        public static string mailCancelledLog {
            get {
                return ResourceManager.GetString("mailCancelledLog", resourceCulture);
            }
        }
        
        public static string mailFailedDisp {
            get {
                return ResourceManager.GetString("mailFailedDisp", resourceCulture);
            }
        }
        
        public static string mailFailedLog {
            get {
                return ResourceManager.GetString("mailFailedLog", resourceCulture);
            }
        }
        
        public static string pleaseFinishEnter {
            get {
                return ResourceManager.GetString("pleaseFinishEnter", resourceCulture);
            }
        }
        
        public static string sendingMail {
            get {
                return ResourceManager.GetString("sendingMail", resourceCulture);
            }
        }
        
        public static string sentSuccessfully {
            get {
                return ResourceManager.GetString("sentSuccessfully", resourceCulture);
            }
        }
    }
}
