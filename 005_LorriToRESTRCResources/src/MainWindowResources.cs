/*
 * Supplies localized text through static read-only properties that each look up the key equal to
 * their own name in the resources embedded as LorriTo.REST.RC.Resources.main. The first property
 * read creates the shared ResourceManager, and every later read reuses it together with the static
 * Culture override. A key missing from every culture in the fallback chain yields null rather than
 * an exception, so callers receive null text instead of a failure. Culture and the manager are
 * static to this class alone, so changing one here has no effect on the other resource classes.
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
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class main
    {
        
        /// <summary>
        /// Created once by the ResourceManager getter and then returned unchanged by every later
        /// call, so reference comparisons between two reads hold.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Static, so one value serves every thread: while it is null each thread gets text in its
        /// own CurrentUICulture, but once it is set, all threads read this culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// Internal and empty, so no code outside this assembly can create an instance; all reading
        /// goes through static members.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal main()
        {
        }
        
        /// <summary>
        ///Retorna a instância de ResourceManager armazenada em cache usada por esta classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            // Public but marked Advanced, so editors may hide it from completion lists; callers
            // can still use it to read a key that has no property, such as
            // ResourceManager.GetString("error", someCulture).
            get
            {
                if ((resourceMan == null))
                {
                    // Constructing the manager opens no resources; the embedded data is loaded
                    // when the first GetString needs it, so a wrong base name shows up at that
                    // call, not here.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.main", typeof(main).Assembly);
                    // Whichever assembly reads a property, lookups go to the assembly that defines
                    // main and its satellites.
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
                // Setting null returns to per-thread behaviour; setting
                // CultureInfo.InvariantCulture sends each lookup straight to the neutral
                // resources.
                resourceCulture = value;
            }
        }
        
        public static string addnew {
            get {
                // A missing key makes this null, so a caller that invokes a method on the result
                // gets NullReferenceException, and one that passes it as the format string to
                // string.Format gets ArgumentNullException.
                return ResourceManager.GetString("addnew", resourceCulture);
            }
        }
        
        public static string clickToStart {
            get {
                return ResourceManager.GetString("clickToStart", resourceCulture);
            }
        }
        
        public static string copyExisting {
            get {
                return ResourceManager.GetString("copyExisting", resourceCulture);
            }
        }
        
        public static string deletecur {
            get {
                return ResourceManager.GetString("deletecur", resourceCulture);
            }
        }
        
        public static string deleteImportJob {
            get {
                return ResourceManager.GetString("deleteImportJob", resourceCulture);
            }
        }
        
        public static string deleteMailServer {
            get {
                return ResourceManager.GetString("deleteMailServer", resourceCulture);
            }
        }
        
        public static string error {
            get {
                return ResourceManager.GetString("error", resourceCulture);
            }
        }
        
        public static string exit {
            get {
                return ResourceManager.GetString("exit", resourceCulture);
            }
        }
        
        public static string failDeleteImportJobDisp {
            get {
                // This key and failDeleteImportJobLog below are looked up independently; a
                // translation present for one and absent for the other gives mixed-language
                // results.
                return ResourceManager.GetString("failDeleteImportJobDisp", resourceCulture);
            }
        }
        
        public static string failDeleteImportJobLog {
            get {
                return ResourceManager.GetString("failDeleteImportJobLog", resourceCulture);
            }
        }
        
        public static string failDeleteRCSYS {
            get {
                return ResourceManager.GetString("failDeleteRCSYS", resourceCulture);
            }
        }
        
        public static string failedToImportDisplay {
            get {
                return ResourceManager.GetString("failedToImportDisplay", resourceCulture);
            }
        }
        
        public static string failedToImportLog {
            get {
                return ResourceManager.GetString("failedToImportLog", resourceCulture);
            }
        }
        
        public static string failedToStartDisplay {
            get {
                return ResourceManager.GetString("failedToStartDisplay", resourceCulture);
            }
        }
        
        public static string failedToStartLog {
            get {
                return ResourceManager.GetString("failedToStartLog", resourceCulture);
            }
        }
        
        public static string failOpenObjectImportJobDisp {
            get {
                return ResourceManager.GetString("failOpenObjectImportJobDisp", resourceCulture);
            }
        }
        
        public static string failOpenObjectImportJobLog {
            get {
                return ResourceManager.GetString("failOpenObjectImportJobLog", resourceCulture);
            }
        }
        
        public static string failOpenObjectMailServerDisp {
            get {
                return ResourceManager.GetString("failOpenObjectMailServerDisp", resourceCulture);
            }
        }
        
        public static string failOpenObjectMailServerLog {
            get {
                return ResourceManager.GetString("failOpenObjectMailServerLog", resourceCulture);
            }
        }
        
        public static string failRunService {
            get {
                // With Culture null and a thread whose CurrentUICulture is fr-FR, this read tries
                // fr-FR, then fr, then the neutral resources, stopping at the first that has the
                // key.
                return ResourceManager.GetString("failRunService", resourceCulture);
            }
        }
        
        public static string failStartService {
            get {
                return ResourceManager.GetString("failStartService", resourceCulture);
            }
        }
        
        public static string failStartServiceOnStart {
            get {
                return ResourceManager.GetString("failStartServiceOnStart", resourceCulture);
            }
        }
        
        public static string failStopService {
            get {
                return ResourceManager.GetString("failStopService", resourceCulture);
            }
        }

        public static string ijSaveSuccessful {
            get {
                // GetString(name, culture) with a null culture behaves like GetString(name), so
                // leaving Culture unset is the same as using the one-argument overload.
                return ResourceManager.GetString("ijSaveSuccessful", resourceCulture);
            }
        }

        public static string importJob {
            get {
                return ResourceManager.GetString("importJob", resourceCulture);
            }
        }
        
        public static string mailServer {
            get {
                return ResourceManager.GetString("mailServer", resourceCulture);
            }
        }
        
        public static string msSaveSuccessful {
            get {
                return ResourceManager.GetString("msSaveSuccessful", resourceCulture);
            }
        }
        
        public static string newImportJob {
            get {
                return ResourceManager.GetString("newImportJob", resourceCulture);
            }
        }
        
        public static string newMailServer {
            get {
                return ResourceManager.GetString("newMailServer", resourceCulture);
            }
        }
        
        public static string noJobExist {
            get {
                return ResourceManager.GetString("noJobExist", resourceCulture);
            }
        }
        
        public static string plsChkLog {
            get {
                return ResourceManager.GetString("plsChkLog", resourceCulture);
            }
        }
        
        public static string rcStarted {
            get {
                return ResourceManager.GetString("rcStarted", resourceCulture);
            }
        }
        
        public static string remoteCapture {
            get {
                return ResourceManager.GetString("remoteCapture", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is an ordinary string literal, so renaming this property through tooling leaves
        /// remoteCaptureV as the lookup key; the two must be changed together to stay in step with
        /// the .resx.
        /// </summary>
        public static string remoteCaptureV {
            get {
                return ResourceManager.GetString("remoteCaptureV", resourceCulture);
            }
        }
        
        public static string running {
            get {
                return ResourceManager.GetString("running", resourceCulture);
            }
        }
        
        public static string savecur {
            get {
                return ResourceManager.GetString("savecur", resourceCulture);
            }
        }
        
        public static string settings {
            get {
                return ResourceManager.GetString("settings", resourceCulture);
            }
        }
        
        public static string spacers {
            get {
                // Returns whatever the entry holds, with no trimming or formatting; any spacing
                // inside the value reaches the caller as stored.
                return ResourceManager.GetString("spacers", resourceCulture);
            }
        }
        
        public static string starting {
            get {
                return ResourceManager.GetString("starting", resourceCulture);
            }
        }
        
        public static string startingRC {
            get {
                return ResourceManager.GetString("startingRC", resourceCulture);
            }
        }
        
        public static string stopped {
            get {
                return ResourceManager.GetString("stopped", resourceCulture);
            }
        }
        
        public static string stopping {
            get {
                return ResourceManager.GetString("stopping", resourceCulture);
            }
        }
        
        public static string sureDeleteRCSYSFile {
            get {
                return ResourceManager.GetString("sureDeleteRCSYSFile", resourceCulture);
            }
        }
        
        public static string wantDeleteImportJob {
            get {
                return ResourceManager.GetString("wantDeleteImportJob", resourceCulture);
            }
        }
        
        public static string wantDeleteMailServer {
            get {
                return ResourceManager.GetString("wantDeleteMailServer", resourceCulture);
            }
        }
        
        public static string wantSaveImportJob {
            get {
                // Like every other accessor here, it reads through the shared manager and culture,
                // so an entry added to the .resx is reachable only by a new property of this shape
                // or through ResourceManager directly.
                return ResourceManager.GetString("wantSaveImportJob", resourceCulture);
            }
        }
    }
}
