namespace Exodus.UMETouch {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class TouchUI : global::System.Configuration.ApplicationSettingsBase {
        
        private static TouchUI defaultInstance = ((TouchUI)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new TouchUI())));
        
        public static TouchUI Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 14pt, style=Bold")]
        public global::System.Drawing.Font MessageButtons {
            get {
                return ((global::System.Drawing.Font)(this["MessageButtons"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 12pt")]
        public global::System.Drawing.Font MessageText {
            get {
                return ((global::System.Drawing.Font)(this["MessageText"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 16pt")]
        public global::System.Drawing.Font Titles {
            get {
                return ((global::System.Drawing.Font)(this["Titles"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 14pt")]
        public global::System.Drawing.Font Controls {
            get {
                return ((global::System.Drawing.Font)(this["Controls"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 12pt")]
        public global::System.Drawing.Font ControlButtons {
            get {
                return ((global::System.Drawing.Font)(this["ControlButtons"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 13.5pt, style=Bold")]
        public global::System.Drawing.Font TransfetTypeFont {
            get {
                return ((global::System.Drawing.Font)(this["TransfetTypeFont"]));
            }
        }
    }
}
