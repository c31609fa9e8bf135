/*
 * Loads saved options into bindable option objects when the tab loads, lets staff toggle them, and
 * writes them back only when OnOK is called. The fixed-numbers option is guarded: its view model
 * raises Editing before it accepts a change, and the handler opens a password dialog and refuses
 * the change until the input matches the stored admin password. m_fixedNumberStatus holds that
 * password state and is shared by the load code, the dialog callback and OnOK. A language choice
 * is saved as soon as its dialog closes, not at OnOK.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using log4net;

using Exodus.Core.Helpers;

using Exodus.Core.Properties;
using Exodus.Types;

using Exodus.UMETouch.Controls.WpfSettingsTabControls;

using Exodus.UMETouch.Properties;

using Exodus.Connector;

using Zalvetor.Exodus.UI.Controls;

using System.Windows.Forms;

using Exodus.Configuration;
using Exodus.Controls.Utils;
using Exodus.Controls.ExtensionMethods;
using System.ComponentModel;

namespace Exodus.UMETouch.Controls.WpfSettingsTabControls
{
	/// <summary>
	/// Interaction logic for GeneralTab.xaml
	/// </summary>
	public partial class GeneralTab
	{

		private static readonly ILog __mLog = LogManager.GetLogger(typeof(GeneralTab));
		/// <summary>
		/// Shortcut to the UMETouch settings singleton; core settings are always reached by their
		/// full name.
		/// </summary>
		private static Exodus.UMETouch.Properties.Settings Settings { get { return UMETouch.Properties.Settings.Default; } }

		private MCDSyncProgressDialog _mcdSyncProgressDialog;
		/// <summary>
		/// Holds the stored admin password, whether it has been accepted, and the fixed-numbers
		/// value read at load; OnOK compares against initStatus to decide whether to write.
		/// </summary>
		private readonly CheckboxStatus m_fixedNumberStatus = new CheckboxStatus();
		/// <summary>
		/// At most one password dialog exists; every path that replaces or ends it hides it,
		/// disposes it and nulls this field.
		/// </summary>
		private UserTextDialog _passwordBox;

		public GeneralTab()
		{
			InitializeComponent();

			InitLanguagePanel();
		}


		void InitLanguagePanel()
		{
			// The language button is hidden only outside the designer and only when no additional
			// languages are configured.
			if (!DesignModeUtil.IsDesignMode() && Settings.AdditionalLanguages.Count <= 0)
				buttonChangeLanguage.Visibility = Visibility.Collapsed;
		}

		#region Events
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Skipped in the designer so no settings or INI values are read there.
			if (DesignModeUtil.IsDesignMode())
				return;

			var coreSettings = Exodus.Core.Properties.Settings.Default;

			checkBoxInstallContentAfterTransferOrRestore.Visible = Exodus.Core.Properties.Settings.Features.AppUpload.IsEnabled();
			if (checkBoxInstallContentAfterTransferOrRestore.Visible)
			{
				bool bInstallContent = ContentPackHelper.InstallContentAfterTransferOrRestore;
				__mLog.InfoFormat("SettingsGeneralTabCtrl.OnLoad - setting InstallContentAfterTransferOrRestore to: {0}", bInstallContent);

				checkBoxInstallContentAfterTransferOrRestore.Checked = bInstallContent;
			}

			checkBoxOverwriteSynced.Visible = false;
			checkBoxEraseAndroidAccs.Visible = false;
			if (Settings.ApplicationType == ApplicationType.Genesis)
			{
				checkBoxEraseAndroidAccs.Checked = GenesisSettings.EnableAndroidOverwriteAll;

				if (coreSettings.AllowFeature_AppendPB)
					this.checkBoxOverwriteSynced.Checked = GenesisSettings.EnableOverwriteInSyncPhone;
				else
					this.checkBoxOverwriteSynced.Visible = false;
				
				checkBoxUseFixedNumbers.Visible = Settings.AllowFeature_AddFixedNumber;
				if (checkBoxUseFixedNumbers.Visible)
				{
					// A missing or empty password sets passwordOk at once, so Editing never
					// cancels and no prompt appears.
					m_fixedNumberStatus.Password = DataSource.IniFile.GetString("Passwords", "AdminSettingsPassword", "");
					if (string.IsNullOrEmpty(m_fixedNumberStatus.Password))
						m_fixedNumberStatus.passwordOk = true;
					m_fixedNumberStatus.initStatus = GenesisSettings.EnableFixedNumbers;
					checkBoxUseFixedNumbers.Checked = GenesisSettings.EnableFixedNumbers;
					// Subscribed only when the option is shown; OnOK and OnCancel unsubscribe.
					checkBoxUseFixedNumbers.Editing += checkBoxUseFixedNumbers_Editing;
				}

				checkBoxEnablePrefixChange.Visible = GenesisSettings.Changeable_PrefixChange;
				if (checkBoxEnablePrefixChange.Visible)
				{
					checkBoxEnablePrefixChange.Checked = GenesisSettings.EnablePrefixChange;
				}

			}
			else
			{
				this.checkBoxUseFixedNumbers.Visible = false;
				this.checkBoxEnablePrefixChange.Visible = false;
			}

			var isBuybackEnabled = Exodus.Core.Properties.Settings.Features.Buyback.IsEnabled();
			if (isBuybackEnabled)
			{
				checkBoxAppendBuyback2Transfer.Visible = true;
				checkBoxAppendBuyback2Transfer.Checked = WipeHelper.EnableBuybackAfterTransfer;
			}
			else
				checkBoxAppendBuyback2Transfer.Visible = false;

		}

		/// <summary>
		/// Runs from GeneralOptionVM.CanEdit before a new Checked value is stored. If passwordOk is
		/// still false when EnterPassword returns, the change is vetoed. After a matching password,
		/// PasswordEntered sets Checked to the opposite of initStatus itself, and that set passes
		/// because passwordOk is then true.
		/// </summary>
		private void checkBoxUseFixedNumbers_Editing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			EnterPassword();
			if (!m_fixedNumberStatus.passwordOk)
				e.Cancel = true;
		}

		/// <summary>
		/// Name order is not loaded by UserControl_Loaded; the caller must call this to show the
		/// saved value.
		/// </summary>
		public void RuntimeInit()
		{
			checkBoxSwapFirstLastName.Checked = GenesisSettings.SetLastNameFirst;
		}

		/// <summary>
		/// Writes no setting, so any toggles made on the tab are dropped.
		/// </summary>
		public void OnCancel()
		{
			checkBoxUseFixedNumbers.Editing -= checkBoxUseFixedNumbers_Editing;

			if (_passwordBox != null)
			{
				this._passwordBox.Visible = false;
				this._passwordBox.Dispose();
				this._passwordBox = null;
			}
		}

		public void OnOK()
		{
			checkBoxUseFixedNumbers.Editing -= checkBoxUseFixedNumbers_Editing;

			if (_passwordBox != null)
			{
				this._passwordBox.Visible = false;
				this._passwordBox.Dispose();
				this._passwordBox = null;
			}

			// Hidden options are skipped, so a disabled feature keeps its stored value.
			if (checkBoxInstallContentAfterTransferOrRestore.Visible)
			{
				bool bInstallContent = checkBoxInstallContentAfterTransferOrRestore.Checked;
				__mLog.InfoFormat("SettingsGeneralTabCtrl.OnOK - setting InstallContentAfterTransferOrRestore to: {0}", bInstallContent);

				ContentPackHelper.InstallContentAfterTransferOrRestore = bInstallContent;
			}

			GenesisSettings.SetLastNameFirst = checkBoxSwapFirstLastName.Checked;

			//是否在传送之后进行buyback
			if (checkBoxAppendBuyback2Transfer.Visible)
			{
				// The setter is called only when the value differs from the stored one.
				if (checkBoxAppendBuyback2Transfer.Checked != WipeHelper.EnableBuybackAfterTransfer)
					WipeHelper.EnableBuybackAfterTransfer = checkBoxAppendBuyback2Transfer.Checked;
			}

			if (Settings.ApplicationType == ApplicationType.Genesis)
			{
				if (Exodus.Core.Properties.Settings.Default.AllowFeature_AppendPB)
					GenesisSettings.EnableOverwriteInSyncPhone = this.checkBoxOverwriteSynced.Checked;
				GenesisSettings.EnableAndroidOverwriteAll = checkBoxEraseAndroidAccs.Checked;

				if (checkBoxUseFixedNumbers.Visible)
				{
					// Both conditions are needed. If the password was never accepted, the stored
					// EnableFixedNumbers stays untouched; if Checked equals the load value,
					// nothing is written.
					if (m_fixedNumberStatus.passwordOk && checkBoxUseFixedNumbers.Checked != m_fixedNumberStatus.initStatus)
						GenesisSettings.EnableFixedNumbers = checkBoxUseFixedNumbers.Checked;
				}

				if (checkBoxEnablePrefixChange.Visible)
				{
					GenesisSettings.EnablePrefixChange = checkBoxEnablePrefixChange.Checked;
				}
			}
		}
		#endregion

		#region LanguageChange

		private void buttonChangeLanguage_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// The result is handled in languageDialog_Closed, not here.
			LanguageListDialog dialog = new LanguageListDialog(Settings.AdditionalLanguages);
			dialog.Closed += languageDialog_Closed;
			dialog.ShowDialog(App.MainWindow.DialogContainer);
		}

		void languageDialog_Closed(LightboxDialog dialog, DialogResult result)
		{
			if (result != DialogResult.OK)
				return;

			var languageListDialog = dialog as LanguageListDialog;
			if (languageListDialog == null)
				return;

			// Picking the language already in use saves nothing.
			if (!languageListDialog.SelectedCultureInfo.Equals(System.Threading.Thread.CurrentThread.CurrentUICulture))
			{
				var oldCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
				// Strings.Culture is switched briefly so the restart notice appears in the chosen
				// language, then restored so the running UI keeps its current language.
				Strings.Culture = languageListDialog.SelectedCultureInfo;
				System.Windows.MessageBox.Show(App.MainWindow, Strings.SettingsDialog_RestartForLanguageChange, Strings.MessageBox_Caption_Notice, System.Windows.MessageBoxButton.OK);
				Strings.Culture = oldCulture;

				// Stored in the id form GenesisIni uses; the running UI is not switched here.
				GenesisIni.UserInterface.LanguageId = Exodus.Core.Helpers.LocalizationHelpers.ToUme36UiLanguageId(languageListDialog.SelectedCultureInfo);
			}
		}

		private void buttonEditCustomList_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			var dialog = new CustomListDialog();
			dialog.ShowDialog(App.MainWindow.DialogContainer);
		}
		#endregion

		#region Password

		/// <summary>
		/// Returns at once once the password is accepted; otherwise any earlier dialog is disposed
		/// before a new one opens. The input is limited to 0–20 characters of digits and
		/// punctuation.
		/// </summary>
		void EnterPassword()
		{
			if (m_fixedNumberStatus.passwordOk)
				return;

			if (this._passwordBox != null)
			{
				this._passwordBox.Visible = false;
				this._passwordBox.Dispose();
				this._passwordBox = null;
			}

			this._passwordBox = new UserTextDialog
			{
				Caption = Strings.ChangeSettingDialog_Title,
				Message = Strings.ChangeSettingDialog_SubTitle,
				Mask = (int)UserTextDialog.MaskType.NumAndPunct,
				MinLength = 0,
				MaxLength = 20,
				MinLengthError = DataSource.GetString(Exodus.Types.StringId.PasswordLength_TooShort),
				MaxLengthError = DataSource.GetString(Exodus.Types.StringId.PasswordLength_TooLong)
			};

			this._passwordBox.Closed += PasswordEntered;
			this._passwordBox.ShowContained(App.MainWindow.DialogContainer);
		}
		
		void checkBoxUseFixedNumbers_CheckedChanged()
		{
			EnterPassword();

			if (m_fixedNumberStatus.passwordOk)
				return;


			if (checkBoxUseFixedNumbers.Checked != m_fixedNumberStatus.initStatus)
				checkBoxUseFixedNumbers.Checked = m_fixedNumberStatus.initStatus;
		}

		/// <summary>
		/// Disposes the dialog before looking at the result. Cancel leaves passwordOk false; a
		/// wrong password reopens the dialog, so the prompt repeats until it matches or is
		/// cancelled.
		/// </summary>
		void PasswordEntered(System.Windows.Forms.Control dialog, string input, DialogResult result)
		{
			this._passwordBox.Visible = false;
			this._passwordBox.Dispose();
			this._passwordBox = null;

			if (result != DialogResult.OK)
				return;

			if (m_fixedNumberStatus.ComparePassword(input))
			{
				m_fixedNumberStatus.passwordOk = true;
				checkBoxUseFixedNumbers.Checked = !m_fixedNumberStatus.initStatus;
				return;
			}

			EnterPassword();
		}
		#endregion

	}


	/// <summary>
	/// One bindable checkbox row; the XAML template binds Text, Checked two-way, and Visible
	/// through a visibility converter.
	/// </summary>
	public class GeneralOptionVM : INotifyPropertyChanged
	{
		string _text;
		public string Text
		{
			get { return _text; }
			set
			{
				_text = value;
				PropertyChanged.Raise(this, "Text");
			}
		}
		bool _checked;
		public bool Checked
		{
			get
			{
				return _checked;
			}
			set
			{
				// An unchanged value raises neither Editing nor PropertyChanged.
				if (_checked == value)
					return;

				// On a veto _checked keeps its old value, but PropertyChanged is still raised so a
				// two-way bound CheckBox reads the old value back.
				if (this.CanEdit())
					_checked = value;
				PropertyChanged.Raise(this, "Checked");
			}
		}

		public event System.EventHandler<System.ComponentModel.CancelEventArgs> Editing;
		/// <summary>
		/// Returns true when nobody subscribes; all subscribers share one CancelEventArgs, so the
		/// Cancel value left after the last handler decides.
		/// </summary>
		private bool CanEdit()
		{
			var handler = Editing;
			bool val = true;
			if (handler != null)
			{
				var arg = new System.ComponentModel.CancelEventArgs();
				handler(this, arg);
				val = !arg.Cancel;
			}
			return val;
		}


		/// <summary>
		/// Starts true, so an option shows unless the tab hides it.
		/// </summary>
		bool _visible = true;
		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				PropertyChanged.Raise(this, "Visible");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
