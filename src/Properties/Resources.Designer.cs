namespace CALLAZA.AUTOMOBILY.Properties {
    /// <summary>
    ///   Trieda pre vyh쭀davanie lokalizovan첵ch objektov atd.
    /// </summary>
    // Tento trieda bola automaticky ge_cwujerovan치 triedou StronglyTypedResourceBuilder
    // pomocou n쟳떣opu GenClass. Ak chcete prida콘 alebo odobra콘 꺑en, upravte svoj produktov첹con콢bor 
    // a znova tento s칰bor skompilujte.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Vr치ti콘 do pam칛te ukladan칰 in코tanciu ResourceManager pou쮂셨an칰 touto triedou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CALLAZA.AUTOMOBILY.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Pre칬칤ta vlastnos콘 Current prekra캜ovan칠ho aktu치lneho vl치kna pre v코etky
        ///   vyh쭀danenia tejto triedy prostriedkov pomocou tejto triedy prostriedkov.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}
