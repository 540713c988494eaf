namespace LorriTo.REST.RC.Resources
{
    using System;
    using System.Linq;


    /// <summary>
    /// Looks up a localized string by the name of a static string property on a resource class,
    /// such as typeof(enums), so an enum value's name can be shown as localized text.
    /// </summary>
    public static class EnumHelper {
        /// <summary>
        /// If no public property has exactly that name (case-sensitive), or its value is null, the
        /// name itself is returned. For example, "Watch" yields the localized text, and an unknown
        /// "Foo" yields "Foo".
        /// </summary>
        public static string GetResource(string propname, Type resourceType) {
            // The argument passed to GetValue is ignored for static properties, so this reads the
            // static getter. A property that is not a string is returned through ToString.
            return resourceType.GetProperties().FirstOrDefault(m => m.Name == propname)
                ?.GetValue(propname)?.ToString() ?? propname;
        }
    }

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
    public class enums
    {
        /// <summary>
        /// Created on first access by the ResourceManager getter and then reused for every lookup
        /// in this class.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null means lookups use the current thread's CurrentUICulture. This value is separate
        /// from the Culture of every other resource class in this namespace.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal enums()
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
                // The manager is created only once. Later calls return the cached instance.
                if ((resourceMan == null))
                {
                    // The base name must match the embedded .resources name ("namespace.enums").
                    // If the .resx is renamed or moved without updating it, every property below
                    // throws MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.enums", typeof(enums).Assembly);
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
            // Setting this affects only this class. Setting it to null returns to
            // CurrentUICulture.
            set
            {
                resourceCulture = value;
            }
        }

        public static string Daily
        {
            get
            {
                // The key must match a .resx entry name exactly. If the key is missing from every
                // culture, including the neutral one, GetString returns null rather than throwing.
                return ResourceManager.GetString("Daily", resourceCulture);
            }
        }
        
        public static string Network
        {
            get
            {
                return ResourceManager.GetString("Network", resourceCulture);
            }
        }
        
        public static string None
        {
            get
            {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string PickupDirectoryFromIis
        {
            get
            {
                return ResourceManager.GetString("PickupDirectoryFromIis", resourceCulture);
            }
        }
        
        public static string Recurrent
        {
            get
            {
                return ResourceManager.GetString("Recurrent", resourceCulture);
            }
        }
        
        public static string SpecifiedPickupDirectory
        {
            get
            {
                return ResourceManager.GetString("SpecifiedPickupDirectory", resourceCulture);
            }
        }
        
        public static string Watch
        {
            get
            {
                return ResourceManager.GetString("Watch", resourceCulture);
            }
        }
    }
}
