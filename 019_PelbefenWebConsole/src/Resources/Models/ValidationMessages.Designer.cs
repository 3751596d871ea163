namespace Pelbefen.Web.Console.Resources.Models {
    using System;
    
    
    /// <summary>
    ///   Klasa zasobu z ciągiem wyszukiwania o określonym typie itd.
    /// </summary>
    // Ta klasa została automatycznie wygenerowana przez klasę StronglyTypedResourceBuilder.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class ValidationMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ValidationMessages() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie ResourceManager używane przez tą klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pelbefen.Web.Console.Resources.Models.ValidationMessages", typeof(ValidationMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Zastępuje właściwość CurrentUICulture bieżącego wątku dla wszystkich wyszukiwań zasobów w tej klasie.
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
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wprowadź poprawny adres IPv4.
        /// </summary>
        public static string IPv4Invalid {
            get {
                return ResourceManager.GetString("IPv4Invalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Podaj adres IPv4..
        /// </summary>
        public static string IPv4Required {
            get {
                return ResourceManager.GetString("IPv4Required", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wprowadź poprawną maskę podsieci IPv4.
        /// </summary>
        public static string SubnetMaskInvalid {
            get {
                return ResourceManager.GetString("SubnetMaskInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Podaj maskę podsieci IPv4.
        /// </summary>
        public static string SubnetMaskRequired {
            get {
                return ResourceManager.GetString("SubnetMaskRequired", resourceCulture);
            }
        }
    }
}
