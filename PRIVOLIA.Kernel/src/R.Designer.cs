namespace PRIVOLIA.Kernel {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class R {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal R() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PRIVOLIA.Kernel.R", typeof(R).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        
        /// <summary>
        ///   Looks up a localized string similar to The keyboard could not be imported..
        /// </summary>
        internal static string ImportKeyboardFail {
            get {
                return ResourceManager.GetString("ImportKeyboardFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1}).
        /// </summary>
        internal static string KeyboardAutoNumPattern {
            get {
                return ResourceManager.GetString("KeyboardAutoNumPattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  \(\d+\)$.
        /// </summary>
        internal static string KeyboardAutoNumRegex {
            get {
                return ResourceManager.GetString("KeyboardAutoNumRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The keyboard does not belong to this context..
        /// </summary>
        internal static string KeyboardErrorUnknown {
            get {
                return ResourceManager.GetString("KeyboardErrorUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The mode '{0}' must be a single mode (no '+')..
        /// </summary>
        internal static string ModeCompositeError {
            get {
                return ResourceManager.GetString("ModeCompositeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value must not be null or empty..
        /// </summary>
        internal static string MustNotBeNullOrEmpty {
            get {
                return ResourceManager.GetString("MustNotBeNullOrEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The last context could not be restored; the default context is loaded..
        /// </summary>
        internal static string RestoreLastContextFail {
            get {
                return ResourceManager.GetString("RestoreLastContextFail", resourceCulture);
            }
        }
    }
}
