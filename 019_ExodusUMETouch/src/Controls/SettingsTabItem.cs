using System;
using System.ComponentModel;
using log4net;
using System.Reflection;
using Exodus.Controls.ExtensionMethods;

namespace Exodus.UMETouch.Controls
{
    /// <summary>
    /// Use this class for Settings tab items.
    /// The constructor takes a lambda function to produce the tab's content.
    /// </summary>
    public class SettingsTabItem : INotifyPropertyChanged
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private string _header;
        
        private readonly Lazy<Object> _lazyTabCreation;
        private bool _isAllowed = true;
        private string _automationPropertiesId;

        protected SettingsTabItem()
        {    
        }

        public SettingsTabItem(Func<Object> lazyTabCraeation)
        {
            _lazyTabCreation = new Lazy<object>(lazyTabCraeation);
        }


        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        /// <summary>
        /// Gets or sets if the Tab must be displayed
        /// </summary>
        public bool IsAllowed 
        {
            get { return _isAllowed; }
            set
            {
                _isAllowed = value;
                PropertyChanged.Raise(this, "IsAllowed");
            }
        }

        /// <summary>
        /// Gets or sets the tab's header
        /// </summary>
        public string Header
        {
            get { return _header; }
            set
            {
                _header = value;
                PropertyChanged.Raise(this, "Header");
            }
        }

        /// <summary>
        /// Gets the content of the tab.
        /// It has to be cached because the standard binding is to create a new instance every time.
        /// And the biding engine calls "get" more than once.
        /// </summary>
        public object Content
        {
            get
            {
                Object result = null;
                try
                {
                    result = _lazyTabCreation.Value;
                }
                catch (Exception e)
                {
                    Log.Error("Error on getting Settings-tab content.", e);
                }
                return result;
            }
        }

        public string AutomationPropertiesId
        {
            get { return _automationPropertiesId; }
            set 
            {
                _automationPropertiesId = value;
                PropertyChanged.Raise(this, "AutomationPropertiesId");
            }
        }
    }
}
