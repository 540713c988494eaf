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
    public class mailServerUC
    {
        
        /// <summary>
        /// Cached manager for the "mailServerUC" resources, created on first use.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means CurrentUICulture is used. This culture is independent of the other resource
        /// classes.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal mailServerUC()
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
                // Built once; later calls reuse the same instance.
                if ((resourceMan == null))
                {
                    // The base name must equal the embedded resource name. A mismatch makes every
                    // lookup in this class throw MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.mailServerUC", typeof(mailServerUC).Assembly);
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
            // Changes the language only for the strings in this class.
            set
            {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// The Disp and Log keys form pairs: one text for display and one for the log. Both must
        /// exist in each .resx, or the missing one returns null.
        /// </summary>
        public static string failInitMSWinDisp
        {
            get
            {
                // If the key is missing from every culture, this returns null rather than
                // throwing.
                return ResourceManager.GetString("failInitMSWinDisp", resourceCulture);
            }
        }
        
        public static string failInitMSWinLog
        {
            get
            {
                return ResourceManager.GetString("failInitMSWinLog", resourceCulture);
            }
        }
        
        public static string failSaveObjectDisp
        {
            get
            {
                return ResourceManager.GetString("failSaveObjectDisp", resourceCulture);
            }
        }
        
        public static string failSaveObjectLog
        {
            get
            {
                return ResourceManager.GetString("failSaveObjectLog", resourceCulture);
            }
        }
        
        public static string objectSaveSuccessful
        {
            get
            {
                return ResourceManager.GetString("objectSaveSuccessful", resourceCulture);
            }
        }
        
        /// <summary>
        /// The keys for sending in progress and for a successful send are separate entries.
        /// </summary>
        public static string sendingMail
        {
            get
            {
                return ResourceManager.GetString("sendingMail", resourceCulture);
            }
        }
        
        public static string sendSuccessful
        {
            get
            {
                return ResourceManager.GetString("sendSuccessful", resourceCulture);
            }
        }
        
        public static string testMailFailedDisp
        {
            get
            {
                return ResourceManager.GetString("testMailFailedDisp", resourceCulture);
            }
        }
        
        public static string testMailFailedLog
        {
            get
            {
                return ResourceManager.GetString("testMailFailedLog", resourceCulture);
            }
        }
    }
}
