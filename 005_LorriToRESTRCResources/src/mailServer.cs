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
    public class mailServer
    {
        
        /// <summary>
        /// Cached manager for the "mailServer" resources, created by the getter below.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null means CurrentUICulture is used for this class.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal mailServer()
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
                    // The base name must match the embedded resource. Otherwise every getter here
                    // throws MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.mailServer", typeof(mailServer).Assembly);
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
            // Affects only this class's lookups.
            set
            {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// If a key is not in the .resx, the getter returns null.
        /// </summary>
        public static string failConvertError
        {
            get
            {
                return ResourceManager.GetString("failConvertError", resourceCulture);
            }
        }
        
        public static string failSendMail
        {
            get
            {
                return ResourceManager.GetString("failSendMail", resourceCulture);
            }
        }
        
        public static string failSendMailAsync
        {
            get
            {
                return ResourceManager.GetString("failSendMailAsync", resourceCulture);
            }
        }
        
        /// <summary>
        /// The header text and the subject are separate keys. Both must be present in each
        /// translation.
        /// </summary>
        public static string rcHeaderMessage
        {
            get
            {
                return ResourceManager.GetString("rcHeaderMessage", resourceCulture);
            }
        }
        
        public static string rcSubject
        {
            get
            {
                return ResourceManager.GetString("rcSubject", resourceCulture);
            }
        }
    }
}
