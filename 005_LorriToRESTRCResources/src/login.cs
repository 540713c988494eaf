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
    public class login
    {
        
        /// <summary>
        /// Cached manager for the "login" resources, created on first use.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means CurrentUICulture is used for the sign-in text only.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal login()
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
                // Created once and then reused.
                if ((resourceMan == null))
                {
                    // The base name must equal the embedded resource name. A mismatch makes every
                    // lookup here throw MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.login", typeof(login).Assembly);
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
            // Changes the language only for this class.
            set
            {
                resourceCulture = value;
            }
        }
        
        public static string connecting
        {
            get
            {
                return ResourceManager.GetString("connecting", resourceCulture);
            }
        }
        
        public static string enterServer
        {
            get
            {
                return ResourceManager.GetString("enterServer", resourceCulture);
            }
        }
        
        /// <summary>
        /// The display and log texts for a failed connection are separate keys.
        /// </summary>
        public static string failToConnectDisp
        {
            get
            {
                return ResourceManager.GetString("failToConnectDisp", resourceCulture);
            }
        }
        
        public static string failToConnectLog
        {
            get
            {
                return ResourceManager.GetString("failToConnectLog", resourceCulture);
            }
        }
        
        public static string finishEnterCreds
        {
            get
            {
                return ResourceManager.GetString("finishEnterCreds", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is "from", a C# contextual keyword, which is allowed as a property name. A
        /// missing key returns null.
        /// </summary>
        public static string from
        {
            get
            {
                return ResourceManager.GetString("from", resourceCulture);
            }
        }
        
        public static string welcome
        {
            get
            {
                return ResourceManager.GetString("welcome", resourceCulture);
            }
        }
    }
}
