namespace LorriTo.REST.RC.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class logPaths {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal logPaths() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.logPaths", typeof(logPaths).Assembly);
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

        public static string appDataFile {
            get {
                return ResourceManager.GetString("appDataFile", resourceCulture);
            }
        }

        public static string appFolder {
            get {
                return ResourceManager.GetString("appFolder", resourceCulture);
            }
        }

        public static string appLogFile {
            get {
                return ResourceManager.GetString("appLogFile", resourceCulture);
            }
        }

        public static string appLogFolder {
            get {
                return ResourceManager.GetString("appLogFolder", resourceCulture);
            }
        }

        public static string appStoreFolder {
            get {
                return ResourceManager.GetString("appStoreFolder", resourceCulture);
            }
        }

        public static string copiedFileDirectory {
            get {
                return ResourceManager.GetString("copiedFileDirectory", resourceCulture);
            }
        }

        public static string deletedFolder {
            get {
                return ResourceManager.GetString("deletedFolder", resourceCulture);
            }
        }

        public static string detailLogFile {
            get {
                return ResourceManager.GetString("detailLogFile", resourceCulture);
            }
        }

        public static string fileWatcherLogFile {
            get {
                return ResourceManager.GetString("fileWatcherLogFile", resourceCulture);
            }
        }

        public static string ijLocsFile {
            get {
                return ResourceManager.GetString("ijLocsFile", resourceCulture);
            }
        }

        public static string importJobsFolder {
            get {
                return ResourceManager.GetString("importJobsFolder", resourceCulture);
            }
        }

        public static string mailServerLogFile {
            get {
                return ResourceManager.GetString("mailServerLogFile", resourceCulture);
            }
        }

        public static string mailServersFolder {
            get {
                return ResourceManager.GetString("mailServersFolder", resourceCulture);
            }
        }

        public static string msLocsFile {
            get {
                return ResourceManager.GetString("msLocsFile", resourceCulture);
            }
        }

        public static string serviceDirectory {
            get {
                return ResourceManager.GetString("serviceDirectory", resourceCulture);
            }
        }

        public static string serviceLog {
            get {
                return ResourceManager.GetString("serviceLog", resourceCulture);
            }
        }
    }
}
