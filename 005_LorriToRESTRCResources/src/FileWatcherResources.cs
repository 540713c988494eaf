/*
 * Serves localized text to the rest of the program through static read-only properties, each
 * asking one shared ResourceManager for the string stored under the key equal to the property's
 * name. The manager is built on the first property read and kept for the life of the process,
 * bound to the resources embedded under the base name LorriTo.REST.RC.Resources.fsw. Every lookup
 * passes the class-wide Culture value, so setting Culture once changes all later reads from this
 * class, while the sibling resource classes keep their own separate culture fields.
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
    public class fsw
    {
        
        /// <summary>
        /// Single manager for this class; it is null until the ResourceManager getter first runs
        /// and is never reset afterwards.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Culture override handed to each GetString call; while it is null, the manager uses the
        /// calling thread's CurrentUICulture at the moment of each lookup.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The empty internal constructor keeps outside assemblies from creating instances, and
        /// nothing needs an instance since every member is static; the attribute quiets the
        /// analysis rule about a constructor that no code calls.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal fsw()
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
                    // The base name must equal the manifest name of the embedded .resources data;
                    // if it does not, the first GetString throws MissingManifestResourceException
                    // rather than returning text. This type's assembly holds the neutral resources
                    // and anchors the search for satellite assemblies.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.fsw", typeof(fsw).Assembly);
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
            // Assigning a culture leaves the manager as it is, since the manager is not tied to
            // one culture; the value applies from the next property read. Example: with pt-BR set,
            // a read tries pt-BR, then pt, then the neutral resources.
            set
            {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Returns the text under the key changedEventException for the effective culture, or null
        /// when no culture in the fallback chain has that key.
        /// </summary>
        public static string changedEventException
        {
            get
            {
                return ResourceManager.GetString("changedEventException", resourceCulture);
            }
        }
        
        public static string createdEventException
        {
            get
            {
                return ResourceManager.GetString("createdEventException", resourceCulture);
            }
        }
        
        public static string deletedEventException
        {
            get
            {
                return ResourceManager.GetString("deletedEventException", resourceCulture);
            }
        }
        
        public static string directory
        {
            get
            {
                return ResourceManager.GetString("directory", resourceCulture);
            }
        }
        
        public static string disposeException
        {
            get
            {
                // Keys match case-sensitively, so the .resx entry must be spelled exactly like
                // this literal; renaming the property alone leaves the key unchanged.
                return ResourceManager.GetString("disposeException", resourceCulture);
            }
        }
        
        public static string doesNotExist
        {
            get
            {
                return ResourceManager.GetString("doesNotExist", resourceCulture);
            }
        }
        
        public static string enableRaiseEventException
        {
            get
            {
                return ResourceManager.GetString("enableRaiseEventException", resourceCulture);
            }
        }
        
        public static string hasBeenDisconnected
        {
            get
            {
                return ResourceManager.GetString("hasBeenDisconnected", resourceCulture);
            }
        }
        
        public static string hasBeenReconnected
        {
            get
            {
                // EnumHelper.GetResource finds public properties by exact name through reflection,
                // so GetResource("hasBeenReconnected", typeof(fsw)) returns this text, while a
                // name with no matching property, or a null value, comes back as the name itself.
                return ResourceManager.GetString("hasBeenReconnected", resourceCulture);
            }
        }
        
        public static string initStartupException
        {
            get
            {
                return ResourceManager.GetString("initStartupException", resourceCulture);
            }
        }
        
        public static string internalEventException
        {
            get
            {
                return ResourceManager.GetString("internalEventException", resourceCulture);
            }
        }
        
        public static string internalException
        {
            get
            {
                // If the entry under this key holds a non-string object, GetString throws
                // InvalidOperationException instead of converting it.
                return ResourceManager.GetString("internalException", resourceCulture);
            }
        }
        
        public static string isFileValidException
        {
            get
            {
                return ResourceManager.GetString("isFileValidException", resourceCulture);
            }
        }
        
        public static string isFilterMatchException
        {
            get
            {
                return ResourceManager.GetString("isFilterMatchException", resourceCulture);
            }
        }
        
        public static string keepAliveException
        {
            get
            {
                return ResourceManager.GetString("keepAliveException", resourceCulture);
            }
        }
        
        public static string keepAliveTerminate
        {
            get
            {
                return ResourceManager.GetString("keepAliveTerminate", resourceCulture);
            }
        }
        
        public static string onErrorException
        {
            get
            {
                return ResourceManager.GetString("onErrorException", resourceCulture);
            }
        }
        
        public static string onErrorOccurred
        {
            get
            {
                return ResourceManager.GetString("onErrorOccurred", resourceCulture);
            }
        }
        
        public static string onErrorRecoveryException
        {
            get
            {
                return ResourceManager.GetString("onErrorRecoveryException", resourceCulture);
            }
        }
        
        public static string processDirectoriesException
        {
            get
            {
                return ResourceManager.GetString("processDirectoriesException", resourceCulture);
            }
        }
        
        public static string recycleException
        {
            get
            {
                return ResourceManager.GetString("recycleException", resourceCulture);
            }
        }
        
        public static string renamedEventException
        {
            get
            {
                // A new .resx entry can be read only through another property of this shape or by
                // calling ResourceManager.GetString with its key directly.
                return ResourceManager.GetString("renamedEventException", resourceCulture);
            }
        }
    }
}
