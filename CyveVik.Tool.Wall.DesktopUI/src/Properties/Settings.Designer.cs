namespace CyveVik.Tool.Wall.DesktopUI.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string AxesConverter {
            get {
                return ((string)(this["AxesConverter"]));
            }
            set {
                this["AxesConverter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string StringersOffsetConverter {
            get {
                return ((string)(this["StringersOffsetConverter"]));
            }
            set {
                this["StringersOffsetConverter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ForceConverter {
            get {
                return ((string)(this["ForceConverter"]));
            }
            set {
                this["ForceConverter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DistributedForceConverter {
            get {
                return ((string)(this["DistributedForceConverter"]));
            }
            set {
                this["DistributedForceConverter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PDFHeaderImage {
            get {
                return ((string)(this["PDFHeaderImage"]));
            }
            set {
                this["PDFHeaderImage"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PDFHeaderTopLeft {
            get {
                return ((string)(this["PDFHeaderTopLeft"]));
            }
            set {
                this["PDFHeaderTopLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PDFHeaderTopCenter {
            get {
                return ((string)(this["PDFHeaderTopCenter"]));
            }
            set {
                this["PDFHeaderTopCenter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PDFHeaderTopRight {
            get {
                return ((string)(this["PDFHeaderTopRight"]));
            }
            set {
                this["PDFHeaderTopRight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PDFHeaderMiddleLeft {
            get {
                return ((string)(this["PDFHeaderMiddleLeft"]));
            }
            set {
                this["PDFHeaderMiddleLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PDFHeaderMiddleCenter {
            get {
                return ((string)(this["PDFHeaderMiddleCenter"]));
            }
            set {
                this["PDFHeaderMiddleCenter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PDFHeaderMiddleRight {
            get {
                return ((string)(this["PDFHeaderMiddleRight"]));
            }
            set {
                this["PDFHeaderMiddleRight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PDFHeaderBottomLeft {
            get {
                return ((string)(this["PDFHeaderBottomLeft"]));
            }
            set {
                this["PDFHeaderBottomLeft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PDFHeaderBottomCenter {
            get {
                return ((string)(this["PDFHeaderBottomCenter"]));
            }
            set {
                this["PDFHeaderBottomCenter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PDFHeaderBottomRight {
            get {
                return ((string)(this["PDFHeaderBottomRight"]));
            }
            set {
                this["PDFHeaderBottomRight"] = value;
            }
        }
    }
}
