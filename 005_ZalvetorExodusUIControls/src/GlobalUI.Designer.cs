namespace Zalvetor.Exodus.UI.Controls
{
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    public sealed class GlobalUI : global::System.Configuration.ApplicationSettingsBase {
        
        private static GlobalUI defaultInstance = ((GlobalUI)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new GlobalUI())));
        
        public static GlobalUI Default 
        { 
            get { return defaultInstance; }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 14pt, style=Bold")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::System.Drawing.Font MessageButtons {
            get {
                return ((global::System.Drawing.Font)(this["MessageButtons"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 12pt")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::System.Drawing.Font MessageText {
            get {
                return ((global::System.Drawing.Font)(this["MessageText"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 16pt")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::System.Drawing.Font Titles {
            get {
                return ((global::System.Drawing.Font)(this["Titles"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 14pt")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::System.Drawing.Font Controls {
            get {
                return ((global::System.Drawing.Font)(this["Controls"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Tahoma, 12pt")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        public global::System.Drawing.Font ControlButtons {
            get {
                return ((global::System.Drawing.Font)(this["ControlButtons"]));
            }
        }
    }
}
