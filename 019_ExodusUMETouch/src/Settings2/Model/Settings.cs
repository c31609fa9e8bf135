/*
 * Gathers every kiosk setting behind one object. Each setting property builds its model the first
 * time it is read and caches it in a private field, so a setting that is never touched stays null.
 * Save walks those private fields by reflection and stores each created setting that is both
 * enabled and visible. It then flushes the application, core and INI backing stores. The read-only
 * properties supply version, device, region and operator details and decide which settings buttons
 * the screen shows. FixedNumberSetting is the one value wired to a password prompt: its change
 * preview calls CheckPassword, which uses the two constructor callbacks and vetoes the change on
 * cancel or mismatch.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using log4net;
using Exodus.Configuration;
using Exodus.Core;
using Exodus.Core.Configuration.Ports;
using Exodus.Core.Helpers;
using Exodus.Core.States;
namespace Exodus.UMETouch.Settings2.Model
{
    #region class Settings
    public class Settings : IDisposable
    {
        #region Privates

        private readonly ILog mlog;

        #endregion

        #region Ctor / Dtor
        /// <summary>
        /// Initializes a new instance of Settings
        /// </summary>
        /// <param name="askPwdFunc">Ask user's Ped'd password</param>
        /// <param name="pedError">Notify PED password error</param>
        public Settings(Func<PasswordResult> askPwdFunc, Action pedError)
        {
            // GetType() gives the runtime type, so a subclass of Settings logs under its own type
            // name, not under Settings.
            mlog = LogManager.GetLogger(GetType().ToString());
            // Both callbacks are stored as given and CheckPassword invokes them directly, so the
            // caller must pass non-null delegates before FixedNumberSetting can be changed.
            _askPwdFunc = askPwdFunc;
            _pedError = pedError;
            _password = null;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Virtual so a subclass can hide the custom-list button; every other visibility flag here
        /// is either fixed or derived from other state.
        /// </summary>
        public virtual bool EditCustomListButtonVisible
        {
            get
            {
                return true;
            }
        }

        public bool SetDateButtonVisible
        {
            get
            {
                return true;
            }
        }

        public bool ExportStatisticsButtonVisible
        {
            get
            {
                return true;
            }
        }

        public bool DeviceSupportListButtonVisible
        {
            get
            {
                return true;
            }
        }

        public bool MapUSBPortsButtonVisible
        {
            get
            {
                // Unlike the fixed flags around it, the USB port mapping button follows the port
                // configuration's ChangesAllowed flag, read fresh on every access.
                return UsbPortsConfiguration.ChangesAllowed;
            }
        }

        public bool ExportLogsButtonVisible
        {
            get
            {
                return true;
            }
        }

        public bool BluetoothButtonVisible
        {
            get
            {
                return true;
            }
        }

        public VersionAndDate SoftwareVersion
        {
            get
            {
                // A new VersionAndDate is built on every read. The version comes from the static
                // _INSTALLED_VERSION, which must be assigned before the result's ToString is
                // called, since that calls ToString on it. The build date is the linker timestamp
                // read from the entry assembly's file on disk.
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                return new VersionAndDate(_INSTALLED_VERSION, AssemblyHelpers.GetLinkerTimestamp(entryAssembly.Location));
            }
        }

        public string ImageVersion
        {
            get
            {
                // Read straight from StateInitialize on each access; nothing is cached in this
                // class.
                return StateInitialize.ImageVersion;
            }
        }

        public string Region
        {
            get
            {
                return GenesisSettings.Region;
            }
        }

        public string Operator
        {
            get
            {
                return GenesisSettings.DefaultSourceOperator;
            }
        }

        public string SerialNumber
        {
            get
            {
                // SerialNumber and ID both come from the shared DeviceIdProvider instance: this
                // one uses its AsString form, ID below uses AsUnitHash.
                return DeviceIdProvider.Instance.AsString;
            }
        }

        public string ID
        {
            get
            {
                return DeviceIdProvider.Instance.AsUnitHash;
            }
        }

        public bool InterfaceLanguagesButtonVisible
        {
            get
            {
                // Reading InterfaceLanguage creates that setting if it does not exist yet. The
                // button only appears when there is a choice: with one language Count() is 1 and
                // the button is hidden, with two or more it shows.
                return InterfaceLanguage.Items.Count() > 1;
            }
        }

        public bool ReportLanguageButtonVisible
        {
            get
            {
                // Same rule for report languages: a single entry hides the button. Reading
                // ReportLanguage also creates that setting on first use.
                return ReportLanguage.Items.Count() > 1;
            }
        }

        #endregion

        #region Public Methods

        public void Dispose()
        {
            // Only the Wi-Fi setting is disposed. Reading the property creates the model if it was
            // never accessed, so disposing a fresh Settings still constructs a
            // ConnectedWifiNetwork first.
            ConnectedWifiNetwork.Dispose();
        }

        public void Save()
        {
            // Only instance, non-public fields are scanned. That covers the lazily created setting
            // fields but not the static _INSTALLED_VERSION; the logger, callback and password
            // fields are scanned too but fail the SettingsValue test below.
            FieldInfo[] fields = GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo field in fields)
            {
                object item = field.GetValue(this);

                SettingsValue asValue;
                // A field that is still null (a setting never read) gives null from the as cast,
                // so only settings that were actually created are stored. Created settings that
                // are hidden or disabled are skipped as well.
                if ((asValue = item as SettingsValue) != null && asValue.Enabled && asValue.Visible)
                {
                    // Store is not public, so it is looked up and invoked by reflection. A
                    // SettingsValue subtype with no non-public instance method of that name trips
                    // the assert.
                    var method = asValue.GetType().GetMethod("Store",
                                                             BindingFlags.Instance | BindingFlags.NonPublic);
                    Trace.Assert(method != null,
                                 asValue.GetType().Name + " dont have Store method");
                    method.Invoke(asValue, null);
                }
            }

            // The three backing stores are flushed only after the loop, once every created,
            // enabled and visible value has had Store called. They cover the application settings,
            // the core settings and the connector's INI file.
            Exodus.UMETouch.Properties.Settings.Default.Save();
            Exodus.Core.Properties.Settings.Default.Save();
            Exodus.Connector.DataSource.IniFile.Save();
        }

        #endregion

        #region Settings values

        /// <summary>
        /// For types derived from SettingsModel, construction runs Initialize when Visible is true.
        /// So the first read of one of these properties is the moment that setting loads its state,
        /// and a later read never reloads it.
        /// </summary>
        public ExtractionLocation ExtractionLocation
        {
            get
            {
                return _ExtractionLocation = _ExtractionLocation ?? new ExtractionLocation();
            }
        }

        public InstallContentAfterTransferOrRestoreSetting InstallContentAfterTransferOrRestoreSetting
        {
            get
            {
                return _InstallContentAfterTransferOrRestoreSetting =
                    _InstallContentAfterTransferOrRestoreSetting ?? new InstallContentAfterTransferOrRestoreSetting();
            }
        }

        public SwapFirstAndLastName SwapFirstAndLastName
        {
            get
            {
                return _SwapFirstAndLastName = _SwapFirstAndLastName ?? new SwapFirstAndLastName();
            }
        }

        public VirtualKeyboardLanguage VirtualKeyboardLanguage
        {
            get
            {
                return _VirtualKeyboardLanguage = _VirtualKeyboardLanguage ?? new VirtualKeyboardLanguage();
            }
        }

        public ReportFolderFormatSelector ReportFolderFormatSelector
        {
            get
            {
                return _ReportFolderFormatSelector = _ReportFolderFormatSelector ?? new ReportFolderFormatSelector();
            }
        }

        public DateFormatFormatSelector DateFormatFormatSelector
        {
            get
            {
                return _DateFormatFormatSelector = _DateFormatFormatSelector ?? new DateFormatFormatSelector();
            }
        }

        public TimeFormatFormatSelector TimeFormatFormatSelector
        {
            get
            {
                return _TimeFormatFormatSelector = _TimeFormatFormatSelector ?? new TimeFormatFormatSelector();
            }
        }

        public TimeZoneSelector TimeZoneSelector
        {
            get
            {
                return _TimeZoneSelector = _TimeZoneSelector ?? new TimeZoneSelector();
            }
        }

        public ReportFormat ReportFormat
        {
            get
            {
                return _ReportFormat = _ReportFormat ?? new ReportFormat();
            }

           
        }

        public ExtractionNoteModes ExtractionNoteModes
        {
            get
            {
                return _ExtractionNoteModes = _ExtractionNoteModes ?? new ExtractionNoteModes();
            }
        }

        public ReportLanguage ReportLanguage
        {
            get
            {
                return _ReportLanguage = _ReportLanguage ?? new ReportLanguage();
            }
        }

        public ReportCustomFieldsSetting ReportCustomFieldsSetting
        {
            get
            {
                return _ReportCustomFieldsSetting = _ReportCustomFieldsSetting ?? new ReportCustomFieldsSetting();
            }
        }

        public ReportingClient ReportingClient
        {
            get
            {
                return _ReportingClient = _ReportingClient ?? new ReportingClient();
            }
        }

        public CreateMD5ListFile CreateMD5ListFile
        {
            get
            {
                return _CreateMD5ListFile = _CreateMD5ListFile ?? new CreateMD5ListFile();
            }
        }

        public ConnectedWifiNetwork ConnectedWifiNetwork
        {
            get
            {
                return _ConnectedWifiNetwork = _ConnectedWifiNetwork ?? new ConnectedWifiNetwork();
            }
        }

        public PlayNotificationSounds PlayNotificationSounds
        {
            get
            {
                return _PlayNotificationSounds = _PlayNotificationSounds ?? new PlayNotificationSounds();
            }
        }

        public BlockScreenSaver BlockScreenSaver
        {
            get
            {
                return _BlockScreenSaver = _BlockScreenSaver ?? new BlockScreenSaver();
            }
        }

        public StatCounters StatCounters
        {
            get
            {
                return _StatCounters = _StatCounters ?? new StatCounters();
            }
        }

        public LicenseSettings LicenseSettings
        {
            get
            {
                return _LicenseSettings = _LicenseSettings ?? new LicenseSettings();
            }
        }

        /// <summary>
        /// The first read constructs SoftwareUpdateSettings, whose Initialize asserts on and
        /// queries the static web update watcher. SoftwareUpdateSettings._WEB_UPDATE_WATCHER must
        /// therefore be assigned before this property is first touched.
        /// </summary>
        public SoftwareUpdateSettings SoftwareUpdateSettings
        {
            get
            {
                return _SoftwareUpdateSettings = _SoftwareUpdateSettings ?? new SoftwareUpdateSettings();
            }
        }

        public SystemTime SystemTime
        {
            get
            {
                return _SystemTime = _SystemTime ?? new SystemTime();
            }
        }

        public ShopInfo ShopInfo
        {
            get
            {
                return _ShopInfo = _ShopInfo ?? new ShopInfo();
            }
        }

        public BlueTootSetting BlueTootSetting
        {
            get
            {
                return _BlueTootSetting = _BlueTootSetting ?? new BlueTootSetting();
            }
        }

        public ShowMD5 ShowMD5
        {
            get
            {
                return _ShowMD5 = _ShowMD5 ?? new ShowMD5();
            }
        }

        public DaylightOffset DaylightOffset
        {
            get
            {
                return _DaylightOffset = _DaylightOffset ?? new DaylightOffset();
            }
        }

        public ShowSHA256 ShowSHA256
        {
            get
            {
                return _ShowSHA256 = _ShowSHA256 ?? new ShowSHA256();
            }
        }

        public GenerateXML GenerateXML
        {
            get
            {
                return _GenerateXML = _GenerateXML ?? new GenerateXML();
            }
        }

        public PartialExtraction PartialExtraction
        {
            get
            {
                return _PartialExtraction = _PartialExtraction ?? new PartialExtraction();
            }
        }

        public ReprotThumbnails ReprotThumbnails
        {
            get
            {
                return _ReprotThumbnails = _ReprotThumbnails ?? new ReprotThumbnails();
            }
        }

        /// <summary>
        /// InterfaceLanguagesButtonVisible reads this property, so asking for that button's
        /// visibility also creates and initializes this setting.
        /// </summary>
        public InterfaceLanguage InterfaceLanguage
        {
            get
            {
                return _InterfaceLanguage = _InterfaceLanguage ?? new InterfaceLanguage();
            }
        }

        public OperateInCovertMode OperateInCovertMode
        {
            get
            {
                return _OperateInCovertMode = _OperateInCovertMode ?? new OperateInCovertMode();
            }
        }

        public UninstallReminder UninstallReminder
        {
            get
            {
                return _UninstallReminder = _UninstallReminder ?? new UninstallReminder();
            }
        }

        public FactoryReset FactoryReset
        {
            get
            {
                // Assigns only when the field is null, which gives the same single cached instance
                // as the other getters.
                return _FactoryReset ?? (_FactoryReset = new FactoryReset());
            }
        }

        public Logging_Action_SaveApplicationLogs Logging_Action_SaveApplicationLogs
        {
            get
            {
                return _Logging_Action_SaveApplicationLogs =
                    _Logging_Action_SaveApplicationLogs ?? new Logging_Action_SaveApplicationLogs();
            }
        }

        public Logging_LogLevel_Application Logging_LogLevel_Application
        {
            get
            {
                return _Logging_LogLevel_Application =
                    _Logging_LogLevel_Application ?? new Logging_LogLevel_Application();
            }
        }

        public Logging_LogLevel_ChannelTrace Logging_LogLevel_ChannelTrace
        {
            get
            {
                return _Logging_LogLevel_ChannelTrace =
                    _Logging_LogLevel_ChannelTrace ?? new Logging_LogLevel_ChannelTrace();
            }
        }

        public MuteSettings MuteSettings
        {
            get
            {
                return _MuteSettings = _MuteSettings ?? new MuteSettings();
            }
        }

        public TabVersionSettingsModel TabVersionSettingsModel
        {
            get
            {
                return _TabVersionSettingsModel = _TabVersionSettingsModel ?? new TabVersionSettingsModel();
            }
        }

        public BurnExtractedData BurnExtractedData
        {
            get
            {
                return _BurnExtractedData = _BurnExtractedData ?? new BurnExtractedData();
            }
        }

        public FixedNumberSetting FixedNumberSetting
        {
            get
            {
                // Unlike the other getters, setup goes beyond construction here. The handler is
                // attached only inside the creation branch, so it is subscribed exactly once per
                // instance and each change prompts once.
                if (_FixedNumberSetting == null)
                {
                    _FixedNumberSetting = new FixedNumberSetting();
                    // Every change previewed on this setting goes through the password prompt
                    // first. A false result from CheckPassword makes the handler call DenyChanges
                    // on the sender.
                    _FixedNumberSetting.PreviewChange += settingsValue_PreviewChange_CheckPassword;
                }

                return _FixedNumberSetting;
            }
        }

        public DeleteExtractedDataAfterBurning DeleteExtractedDataAfterBurning
        {
            get
            {
                return _DeleteExtractedDataAfterBurning =
                    _DeleteExtractedDataAfterBurning ?? new DeleteExtractedDataAfterBurning();
            }
        }

        public EjectDiskAfterBurning EjectDiskAfterBurning
        {
            get
            {
                return _EjectDiskAfterBurning = _EjectDiskAfterBurning ?? new EjectDiskAfterBurning();
            }
        }

        public CableAndTipsMode CableAndTipsMode
        {
            get
            {
                return _CableAndTipsMode = _CableAndTipsMode ?? new CableAndTipsMode();
            }
        }

        #endregion

        #region Confirm check PassWord

        /// <summary>
        /// Both are supplied by the constructor. _askPwdFunc shows the prompt and returns the entry
        /// or a cancel; _pedError tells the user that the entry was wrong.
        /// </summary>
        private readonly Func<PasswordResult> _askPwdFunc;
        private readonly Action _pedError;

        /// <summary>
        /// Holds the result of the most recent prompt and is overwritten on every CheckPassword
        /// call.
        /// </summary>
        private PasswordResult _password;

        private void settingsValue_PreviewChange_CheckPassword(SettingsValue sender, EventArgs e)
        {
            // sender is the setting whose change is being previewed, so a failed check refuses
            // only that setting's pending change.
            if (!CheckPassword()) sender.DenyChanges();
        }

        protected bool ValidatePassword(string password)
        {
            return password == Properties.Settings.Default.FixedNumberPassword;
        }

        protected bool CheckPassword()
        {
            // Each call prompts afresh and nothing is remembered between calls, so two guarded
            // changes mean two prompts. If the user cancels (null password) it returns false and
            // shows no error. A wrong entry calls _pedError and then returns false; a matching
            // entry returns true.
            _password = _askPwdFunc();
            if (!_password.CanceledByUser)
            {
                if (!ValidatePassword(_password.Password))
                {
                    _pedError();
                    return false;
                }

                return true;
            }

            return false;
        }

        #endregion

        #region Privates

        /// <summary>
        /// These backing fields are each null until their property is first read. Save finds them
        /// only because they are non-public instance fields, so making one public or static would
        /// drop that setting from Save.
        /// </summary>
        private ExtractionLocation _ExtractionLocation;

        private InstallContentAfterTransferOrRestoreSetting _InstallContentAfterTransferOrRestoreSetting;

        private SwapFirstAndLastName _SwapFirstAndLastName;

        private VirtualKeyboardLanguage _VirtualKeyboardLanguage;

        private ReportFolderFormatSelector _ReportFolderFormatSelector;

        private DateFormatFormatSelector _DateFormatFormatSelector;

        private TimeFormatFormatSelector _TimeFormatFormatSelector;

        private TimeZoneSelector _TimeZoneSelector;

        private ReportFormat _ReportFormat;

        private ExtractionNoteModes _ExtractionNoteModes;

        private ReportLanguage _ReportLanguage;

        private ReportCustomFieldsSetting _ReportCustomFieldsSetting;

        private ReportingClient _ReportingClient;

        private CreateMD5ListFile _CreateMD5ListFile;

        private ConnectedWifiNetwork _ConnectedWifiNetwork;

        private PlayNotificationSounds _PlayNotificationSounds;

        private BlockScreenSaver _BlockScreenSaver;

        private StatCounters _StatCounters;

        private LicenseSettings _LicenseSettings;

        private SoftwareUpdateSettings _SoftwareUpdateSettings;

        private SystemTime _SystemTime;

        private ShopInfo _ShopInfo;

        private BlueTootSetting _BlueTootSetting;

        private ShowMD5 _ShowMD5;

        private DaylightOffset _DaylightOffset;

        private ShowSHA256 _ShowSHA256;

        private GenerateXML _GenerateXML;

        private PartialExtraction _PartialExtraction;

        private ReprotThumbnails _ReprotThumbnails;

        private InterfaceLanguage _InterfaceLanguage;

        private OperateInCovertMode _OperateInCovertMode;

        private UninstallReminder _UninstallReminder;

        private FactoryReset _FactoryReset;

        private Logging_Action_SaveApplicationLogs _Logging_Action_SaveApplicationLogs;

        private Logging_LogLevel_Application _Logging_LogLevel_Application;

        private Logging_LogLevel_ChannelTrace _Logging_LogLevel_ChannelTrace;

        private MuteSettings _MuteSettings;

        private TabVersionSettingsModel _TabVersionSettingsModel;

        private BurnExtractedData _BurnExtractedData;

        private FixedNumberSetting _FixedNumberSetting;

        private DeleteExtractedDataAfterBurning _DeleteExtractedDataAfterBurning;

        private EjectDiskAfterBurning _EjectDiskAfterBurning;

        private CableAndTipsMode _CableAndTipsMode;

        /// <summary>
        /// Public and static, assigned from outside before SoftwareVersion is read. Save never
        /// touches it because its scan covers instance fields only.
        /// </summary>
        public static Exodus.Core.Update.Contracts.VersionDescriptor _INSTALLED_VERSION;
        #endregion

    }
    #endregion

}
