namespace bControls.Properties {
    
    
    /// <summary>
    ///   Clasă strict tipată pentru căutarea răspunsurilor localizate etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class _Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal _Resources() {
        }
        
        /// <summary>
        ///   Returnează instanţa ResourceManager în cache utilizată de această clasă.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created on first use; two threads racing here could each build
                // one, and the last to be stored is kept.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The lookup name is "bControls.Properties.Resources" even though the class is
                    // _Resources, so the manifest resource has to carry that name.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("bControls.Properties.Resources", typeof(_Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Suprascrie proprietatea CurrentUICulture a threadului curent pentru toate
        ///   căutările de resurse efectuate cu ajutorul acestei clase strict tipate.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            // Null means the current thread's UI culture is used for lookups.
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}
