namespace OLBUICustomControlLibrary.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("OLBUICustomControlLibrary.Resources.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string StatusBar_NewTxnsLabel {
            get {
                return ResourceManager.GetString("StatusBar_NewTxnsLabel", resourceCulture);
            }
        }
        
        public static string StatusBar_TxnsInRegLabel {
            get {
                return ResourceManager.GetString("StatusBar_TxnsInRegLabel", resourceCulture);
            }
        }
        
        public static string StatusBar_TxnCntUnmatchedLabel {
            get {
                return ResourceManager.GetString("StatusBar_TxnCntUnmatchedLabel", resourceCulture);
            }
        }
        
        public static string StatusBar_TxnCntUnmatchedLabelSmall {
            get {
                return ResourceManager.GetString("StatusBar_TxnCntUnmatchedLabelSmall", resourceCulture);
            }
        }
        
        public static string StatusBar_TxnCntRuleAppldLabel {
            get {
                return ResourceManager.GetString("StatusBar_TxnCntRuleAppldLabel", resourceCulture);
            }
        }
        
        public static string StatusBar_TxnCntRuleAppldLabelSmall {
            get {
                return ResourceManager.GetString("StatusBar_TxnCntRuleAppldLabelSmall", resourceCulture);
            }
        }
        
        public static string StatusBar_TxnCntAutoMatchdLabel {
            get {
                return ResourceManager.GetString("StatusBar_TxnCntAutoMatchdLabel", resourceCulture);
            }
        }
        
        public static string StatusBar_TxnCntAutoMatchdLabelSmall {
            get {
                return ResourceManager.GetString("StatusBar_TxnCntAutoMatchdLabelSmall", resourceCulture);
            }
        }
        
        public static string StatusBar_TxnCntManAddedLabel {
            get {
                return ResourceManager.GetString("StatusBar_TxnCntManAddedLabel", resourceCulture);
            }
        }
        
        public static string StatusBar_TxnCntManAddedLabelSmall {
            get {
                return ResourceManager.GetString("StatusBar_TxnCntManAddedLabelSmall", resourceCulture);
            }
        }
    }
}
