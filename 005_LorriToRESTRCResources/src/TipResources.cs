/*
 * Provides localized text for many separate keys, each through a static read-only property whose
 * getter asks a shared ResourceManager for the entry named like the property. The manager is bound
 * to the resources embedded as LorriTo.REST.RC.Resources.tips and is created by the first property
 * read, after which every read reuses it. The text returned depends on the static Culture value
 * when it is set, and on the reading thread's CurrentUICulture otherwise, with per-key fallback to
 * parent cultures and then to the neutral resources. Missing keys yield null, and no property adds
 * caching, trimming or formatting of its own.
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
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class tips
    {
        
        /// <summary>
        /// Starts null and is assigned on the first ResourceManager read; no assignment ever clears
        /// it, so every later property read shares one instance.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// One value for the whole class and every thread; nothing in this class resets it, so a
        /// culture assigned once stays in force until Culture is set again.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is internal, so code outside this assembly cannot make an instance;
        /// nothing here reads instance state, and the attribute suppresses the analysis rule for
        /// code that no caller reaches.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal tips()
        {
        }
        
        /// <summary>
        ///Retorna a instância de ResourceManager armazenada em cache usada por esta classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            // After the first call this only returns the stored manager; the check below is the
            // single place it gets created.
            get
            {
                if ((resourceMan == null))
                {
                    // If the manifest name of the embedded resources changes, for example by
                    // renaming tips.resx, while this literal stays the same, nothing fails here;
                    // the first property read throws MissingManifestResourceException instead.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.tips", typeof(tips).Assembly);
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
                // The new culture is stored without validation; any CultureInfo is accepted, and a
                // culture with no satellite simply falls back to its parent cultures and the
                // neutral resources.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Yields the entry under adminEmailTip for the effective culture; when no culture in the
        /// chain has it, the result is null, not an empty string.
        /// </summary>
        public static string adminEmailTip
        {
            get
            {
                return ResourceManager.GetString("adminEmailTip", resourceCulture);
            }
        }
        
        public static string cancelDepthCalcTip
        {
            get
            {
                return ResourceManager.GetString("cancelDepthCalcTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// GetString(name, null) is treated like the one-argument GetString, so an unset Culture
        /// gives the same result as calling ResourceManager.GetString("connectButtonTip").
        /// </summary>
        public static string connectButtonTip
        {
            get
            {
                return ResourceManager.GetString("connectButtonTip", resourceCulture);
            }
        }
        
        public static string deleteAfterUploadTip
        {
            get
            {
                return ResourceManager.GetString("deleteAfterUploadTip", resourceCulture);
            }
        }
        
        public static string deliveryTip
        {
            get
            {
                return ResourceManager.GetString("deliveryTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Worked example: with Culture set to de-AT, this read checks the de-AT satellite, then
        /// de, then the neutral data, and returns the first value found for dialogTip.
        /// </summary>
        public static string dialogTip
        {
            get
            {
                return ResourceManager.GetString("dialogTip", resourceCulture);
            }
        }
        
        public static string docuWareLoginTip
        {
            get
            {
                return ResourceManager.GetString("docuWareLoginTip", resourceCulture);
            }
        }
        
        public static string dontUploadTip
        {
            get
            {
                return ResourceManager.GetString("dontUploadTip", resourceCulture);
            }
        }
        
        public static string dwPasswordTip
        {
            get
            {
                return ResourceManager.GetString("dwPasswordTip", resourceCulture);
            }
        }
        
        public static string dwUsernameTip
        {
            get
            {
                return ResourceManager.GetString("dwUsernameTip", resourceCulture);
            }
        }
        
        public static string enableSSLTip
        {
            get
            {
                return ResourceManager.GetString("enableSSLTip", resourceCulture);
            }
        }
        
        public static string excludeListTip
        {
            get
            {
                return ResourceManager.GetString("excludeListTip", resourceCulture);
            }
        }
        
        public static string extractTip
        {
            get
            {
                return ResourceManager.GetString("extractTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fallback is per key: if a satellite has some entries but lacks this one, only this read
        /// returns neutral text while its neighbours come back translated.
        /// </summary>
        public static string fileCabinetTip
        {
            get
            {
                return ResourceManager.GetString("fileCabinetTip", resourceCulture);
            }
        }
        
        public static string fileDirectMapTip
        {
            get
            {
                return ResourceManager.GetString("fileDirectMapTip", resourceCulture);
            }
        }
        
        public static string fileRegexListTip
        {
            get
            {
                return ResourceManager.GetString("fileRegexListTip", resourceCulture);
            }
        }
        
        public static string fileTypesTip
        {
            get
            {
                return ResourceManager.GetString("fileTypesTip", resourceCulture);
            }
        }
        
        public static string findDepthTip
        {
            get
            {
                return ResourceManager.GetString("findDepthTip", resourceCulture);
            }
        }
        
        public static string fixedFieldTip
        {
            get
            {
                return ResourceManager.GetString("fixedFieldTip", resourceCulture);
            }
        }
        
        public static string folderDirectMapTip
        {
            get
            {
                return ResourceManager.GetString("folderDirectMapTip", resourceCulture);
            }
        }
        
        public static string folderRegexListTip
        {
            get
            {
                return ResourceManager.GetString("folderRegexListTip", resourceCulture);
            }
        }
        
        public static string groupFieldTip
        {
            get
            {
                return ResourceManager.GetString("groupFieldTip", resourceCulture);
            }
        }
        
        public static string groupIndexTip
        {
            get
            {
                return ResourceManager.GetString("groupIndexTip", resourceCulture);
            }
        }
        
        public static string hostTip
        {
            get
            {
                return ResourceManager.GetString("hostTip", resourceCulture);
            }
        }
        
        public static string ijPropTabDefaultStatus
        {
            get
            {
                // Not every key ends in Tip, and the lookup does not care; the key is simply the
                // literal passed here and must match the .resx entry name.
                return ResourceManager.GetString("ijPropTabDefaultStatus", resourceCulture);
            }
        }
        
        public static string importJobNameTip
        {
            get
            {
                return ResourceManager.GetString("importJobNameTip", resourceCulture);
            }
        }
        
        public static string incompleteJobDelete
        {
            get
            {
                // Case matters in the key: a .resx entry spelled IncompleteJobDelete would not be
                // found, and this property would return null.
                return ResourceManager.GetString("incompleteJobDelete", resourceCulture);
            }
        }
        
        public static string logSkippedDocTip
        {
            get
            {
                return ResourceManager.GetString("logSkippedDocTip", resourceCulture);
            }
        }
        
        public static string mailServerName
        {
            get
            {
                return ResourceManager.GetString("mailServerName", resourceCulture);
            }
        }
        
        public static string maxDepthTip
        {
            get
            {
                // Each read does a fresh lookup through the manager, which keeps the resource sets
                // it has already loaded, so repeated reads do not reload the embedded data.
                return ResourceManager.GetString("maxDepthTip", resourceCulture);
            }
        }
        
        public static string onlyProcessFirstTip
        {
            get
            {
                return ResourceManager.GetString("onlyProcessFirstTip", resourceCulture);
            }
        }
        
        public static string organizationNameTip
        {
            get
            {
                return ResourceManager.GetString("organizationNameTip", resourceCulture);
            }
        }
        
        public static string parseFileDepthTip
        {
            get
            {
                return ResourceManager.GetString("parseFileDepthTip", resourceCulture);
            }
        }
        
        public static string parseFolderDepthTip
        {
            get
            {
                return ResourceManager.GetString("parseFolderDepthTip", resourceCulture);
            }
        }
        
        public static string pickRootTip
        {
            get
            {
                return ResourceManager.GetString("pickRootTip", resourceCulture);
            }
        }
        
        public static string recipientAddressTip
        {
            get
            {
                return ResourceManager.GetString("recipientAddressTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// EnumHelper.GetResource("recipientTip", typeof(tips)) reaches this getter by reflection
        /// and returns its text; if the text is null, it returns the name recipientTip instead.
        /// </summary>
        public static string recipientTip
        {
            get
            {
                return ResourceManager.GetString("recipientTip", resourceCulture);
            }
        }
        
        public static string regexFullPathTip
        {
            get
            {
                return ResourceManager.GetString("regexFullPathTip", resourceCulture);
            }
        }
        
        public static string regexGroupsTip
        {
            get
            {
                return ResourceManager.GetString("regexGroupsTip", resourceCulture);
            }
        }
        
        public static string regexIgnoreCaseTip
        {
            get
            {
                return ResourceManager.GetString("regexIgnoreCaseTip", resourceCulture);
            }
        }
        
        public static string regexStringTip
        {
            get
            {
                // GetString throws InvalidOperationException if the entry under regexStringTip was
                // stored as a non-string object, so the .resx must keep it as a plain string.
                return ResourceManager.GetString("regexStringTip", resourceCulture);
            }
        }
        
        public static string rootDirTip
        {
            get
            {
                return ResourceManager.GetString("rootDirTip", resourceCulture);
            }
        }
        
        public static string runAtTip
        {
            get
            {
                return ResourceManager.GetString("runAtTip", resourceCulture);
            }
        }
        
        /// <summary>
        /// Setting Culture to CultureInfo.InvariantCulture makes this and every other read here go
        /// straight to the neutral resources.
        /// </summary>
        public static string runOnTip
        {
            get
            {
                return ResourceManager.GetString("runOnTip", resourceCulture);
            }
        }
        
        public static string scheduleTypeTip
        {
            get
            {
                return ResourceManager.GetString("scheduleTypeTip", resourceCulture);
            }
        }
        
        public static string senderAddressTip
        {
            get
            {
                return ResourceManager.GetString("senderAddressTip", resourceCulture);
            }
        }
        
        public static string serviceControlTip
        {
            get
            {
                return ResourceManager.GetString("serviceControlTip", resourceCulture);
            }
        }
        
        public static string setRequiredParam
        {
            get
            {
                // Reading this property before any other creates the manager as a side effect, so
                // the first read costs more than later ones.
                return ResourceManager.GetString("setRequiredParam", resourceCulture);
            }
        }
        
        public static string smtpPasswordTip
        {
            get
            {
                return ResourceManager.GetString("smtpPasswordTip", resourceCulture);
            }
        }
        
        public static string smtpPortTip
        {
            get
            {
                return ResourceManager.GetString("smtpPortTip", resourceCulture);
            }
        }
        
        public static string smtpServerTip
        {
            get
            {
                return ResourceManager.GetString("smtpServerTip", resourceCulture);
            }
        }
        
        public static string smtpUsernameTip
        {
            get
            {
                // A null result that reaches string.Format as the format argument throws
                // ArgumentNullException, and calling a method on it throws NullReferenceException,
                // so a missing smtpUsernameTip entry fails in the caller, not here.
                return ResourceManager.GetString("smtpUsernameTip", resourceCulture);
            }
        }
        
        public static string splitByTip
        {
            get
            {
                return ResourceManager.GetString("splitByTip", resourceCulture);
            }
        }
        
        public static string testButtonMailServerTip
        {
            get
            {
                // Because the key is a string literal, a typo in it compiles cleanly and only
                // shows up at run time as a null result.
                return ResourceManager.GetString("testButtonMailServerTip", resourceCulture);
            }
        }
        
        public static string timeoutTip
        {
            get
            {
                return ResourceManager.GetString("timeoutTip", resourceCulture);
            }
        }
        
        public static string useAuthTip
        {
            get
            {
                return ResourceManager.GetString("useAuthTip", resourceCulture);
            }
        }
        
        public static string useDetailLogTip
        {
            get
            {
                return ResourceManager.GetString("useDetailLogTip", resourceCulture);
            }
        }
        
        public static string windowsLoginTip
        {
            get
            {
                // A new entry in the .resx is reachable only through a further property of this
                // shape or through ResourceManager.GetString with its key.
                return ResourceManager.GetString("windowsLoginTip", resourceCulture);
            }
        }
    }
}
