/*
 * Exposes localized text through static properties whose getters ask one lazily created
 * ResourceManager for the key matching each property's name, using the resources embedded as
 * LorriTo.REST.RC.Resources.service. The manager and the Culture override are static fields of
 * this class only, shared by every thread and every caller of these properties. With Culture null,
 * each read resolves text in the calling thread's CurrentUICulture, falling back through parent
 * cultures to the neutral resources; a key absent everywhere gives null.
 */
namespace LorriTo.REST.RC.Resources
{
    /// <summary>
    ///Esta é uma classe de recurso fortemente tipado, para pesquisar cadeias de caracteres localizadas etc.
    /// </summary>
    // StronglyTypedResourceBuilder gerado automaticamente pela classe
    // através de uma ferramenta como o ResGen ou Visual Studio.
    // Para adicionar ou remover um associado, edite o arquivo .ResX e execute ResGen
    // novamente ou recrie o projeto do VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class service
    {
        
        /// <summary>
        /// Assigned once by the ResourceManager getter and reused by every later property read;
        /// nothing in this class sets it back to null.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default, meaning per-thread CurrentUICulture; a value set here overrides that
        /// for all threads reading this class.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Internal and empty; since every member is static, no instance is needed, and the
        /// attribute stops the analysis rule from flagging a constructor without callers.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal service()
        {
        }
        
        /// <summary>
        ///Retorna a instância de ResourceManager armazenada em cache usada por esta classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    // The literal must match the manifest name of the embedded service resources;
                    // because building the manager loads nothing, a mismatch surfaces as
                    // MissingManifestResourceException on the first string read.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.service", typeof(service).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///Substitui a propriedade CurrentUICulture do thread atual para todas as
        ///pesquisas de recursos que usam essa classe de recurso fortemente tipada.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                // Takes effect on the next read only; text already returned to callers keeps its
                // language.
                resourceCulture = value;
            }
        }
        
        public static string connectionInfo {
            get {
                // Returns the connectionInfo entry as stored, or null when no culture in the
                // fallback chain has the key; the getter adds nothing around the lookup.
                return ResourceManager.GetString("connectionInfo", resourceCulture);
            }
        }
        
        public static string dailyScheduleRun {
            get {
                return ResourceManager.GetString("dailyScheduleRun", resourceCulture);
            }
        }
        
        public static string dailyScheduleStart {
            get {
                return ResourceManager.GetString("dailyScheduleStart", resourceCulture);
            }
        }
        
        public static string failedToStart {
            get {
                return ResourceManager.GetString("failedToStart", resourceCulture);
            }
        }
        
        public static string failedToStop {
            get {
                return ResourceManager.GetString("failedToStop", resourceCulture);
            }
        }
        
        public static string failRunDaily {
            get {
                // Keys are case-sensitive literals, so an entry named FailRunDaily in the .resx
                // would not match and this would return null.
                return ResourceManager.GetString("failRunDaily", resourceCulture);
            }
        }
        
        public static string failRunRecur {
            get {
                return ResourceManager.GetString("failRunRecur", resourceCulture);
            }
        }
        
        public static string failStartConnection {
            get {
                return ResourceManager.GetString("failStartConnection", resourceCulture);
            }
        }
        
        public static string failStartTimer {
            get {
                return ResourceManager.GetString("failStartTimer", resourceCulture);
            }
        }
        
        public static string failStartWatch {
            get {
                return ResourceManager.GetString("failStartWatch", resourceCulture);
            }
        }
        
        public static string failTestConnection {
            get {
                return ResourceManager.GetString("failTestConnection", resourceCulture);
            }
        }
        
        public static string failToRunJob {
            get {
                return ResourceManager.GetString("failToRunJob", resourceCulture);
            }
        }
        
        /// <summary>
        /// EnumHelper.GetResource("jobAdded", typeof(service)) would find this property by
        /// reflection; an unmatched name or null text makes it return the name unchanged.
        /// </summary>
        public static string jobAdded {
            get {
                return ResourceManager.GetString("jobAdded", resourceCulture);
            }
        }
        
        public static string jobFailed {
            get {
                return ResourceManager.GetString("jobFailed", resourceCulture);
            }
        }
        
        public static string jobNotFound {
            get {
                return ResourceManager.GetString("jobNotFound", resourceCulture);
            }
        }
        
        public static string jobSucceeded {
            get {
                return ResourceManager.GetString("jobSucceeded", resourceCulture);
            }
        }
        
        public static string licenseError {
            get {
                return ResourceManager.GetString("licenseError", resourceCulture);
            }
        }
        
        public static string licenseMessage {
            get {
                return ResourceManager.GetString("licenseMessage", resourceCulture);
            }
        }
        
        public static string newConnection {
            get {
                return ResourceManager.GetString("newConnection", resourceCulture);
            }
        }
        
        /// <summary>
        /// Worked example: with Culture set to es-MX, reading nextRunAt tries es-MX, then es, then
        /// the neutral resources, and returns the first entry found.
        /// </summary>
        public static string nextRunAt {
            get {
                return ResourceManager.GetString("nextRunAt", resourceCulture);
            }
        }
        
        public static string noticeNewDaily {
            get {
                return ResourceManager.GetString("noticeNewDaily", resourceCulture);
            }
        }
        
        public static string noticeNewRecur {
            get {
                return ResourceManager.GetString("noticeNewRecur", resourceCulture);
            }
        }

        /// <summary>
        /// An entry stored as a non-string object under this key makes GetString throw
        /// InvalidOperationException.
        /// </summary>
        public static string noticeNewWatch {
            get {
                return ResourceManager.GetString("noticeNewWatch", resourceCulture);
            }
        }
        
        public static string recurInterval {
            get {
                return ResourceManager.GetString("recurInterval", resourceCulture);
            }
        }
        
        public static string recurScheduleRun {
            get {
                return ResourceManager.GetString("recurScheduleRun", resourceCulture);
            }
        }
        
        public static string recurScheduleStart {
            get {
                return ResourceManager.GetString("recurScheduleStart", resourceCulture);
            }
        }

        public static string serviceStarted {
            get {
                return ResourceManager.GetString("serviceStarted", resourceCulture);
            }
        }
        
        /// <summary>
        /// New service text needs another property of this shape or a direct
        /// ResourceManager.GetString call with its key.
        /// </summary>
        public static string serviceStopped {
            get {
                return ResourceManager.GetString("serviceStopped", resourceCulture);
            }
        }
    }
}
