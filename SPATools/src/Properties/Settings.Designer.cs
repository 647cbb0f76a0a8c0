namespace SPA.Tools.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator"+
        "", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection TraceToolMRU {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["TraceToolMRU"]));
            }
            set {
                this["TraceToolMRU"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection CircularMRU {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["CircularMRU"]));
            }
            set {
                this["CircularMRU"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection DCMAMRU {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["DCMAMRU"]));
            }
            set {
                this["DCMAMRU"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection CompareMRU1 {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["CompareMRU1"]));
            }
            set {
                this["CompareMRU1"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection CompareMRU2 {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["CompareMRU2"]));
            }
            set {
                this["CompareMRU2"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection LongestPathMRU {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["LongestPathMRU"]));
            }
            set {
                this["LongestPathMRU"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public ProjectHistoryList CompareHistory1 {
            get {
                return ((ProjectHistoryList)(this["CompareHistory1"]));
            }
            set {
                this["CompareHistory1"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public ProjectHistoryList CompareHistory2 {
            get {
                return ((ProjectHistoryList)(this["CompareHistory2"]));
            }
            set {
                this["CompareHistory2"] = value;
            }
        }
    }
}
