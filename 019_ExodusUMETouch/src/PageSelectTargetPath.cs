/*
 * Lets the operator choose the local folder that holds phone data and shows the current choice as
 * the link's tooltip. The constructor caches the transfer setup and seeds the tooltip. The link
 * handler runs the folder picker through MiscUtils and refreshes the tooltip only on success. Next
 * hands control to the state's GoNext.
 */
using Zalvetor.Exodus.UI.Controls;
using System.Windows.Forms;
using Exodus.Core.States.Ufed;
using Exodus.Types;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Properties;

namespace Exodus.UMETouch
{
    public partial class PageSelectTargetPath : UIPageBase
    {
        /// <summary>
        /// This is the object whose PhoneDataLocation the link handler both updates and reads.
        /// </summary>
        private TransferSetup _transferSetup;

        public PageSelectTargetPath(MainWindow owner, StateSelectTargetPath state) : base(owner, state)
        {
            InitializeComponent();

            ShowBackButton = true;
            ShowNextButton = true;

            labelTarget.ForeColor = Settings.Default.LabelForeColor;
            _transferSetup = State.Context.TransferSetup;
            // If no data location has been chosen yet, the tooltip falls back to the configured
            // local backup path.
            toolTipTargetInfo.SetToolTip(linkTargetInfo, _transferSetup.PhoneDataLocation != null ? _transferSetup.PhoneDataLocation.Path : State.Context.Settings.LocalBackupPath);
            linkTargetInfo.Visible = true;
        }

        public override void ConnectToState()
        {
            base.ConnectToState();

            pictureTarget.Image = Resources.local_folder;

            _owner.Caption = FormatStandardCaption(Strings.PageSelectPhoneDataLocation_Caption, Side.Target);
        }

        protected override void OnNextClicked()
        {
            (State as StateSelectTargetPath).GoNext();
        }

        protected override void AdaptResolutions()
        {
            LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[] { roundedDialogTarget });

            LowResSupport.AdaptRoundedDialogsTitleHeight(roundedDialogTarget);

            base.AdaptResolutions();
        }

        private void linkTargetInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // On false the tooltip keeps its previous path. On true PhoneDataLocation is read
            // directly, so the helper must have set it.
            if (MiscUtils.GetAndVerifyDataLocationFolder(folderBrowserTargetInfo, _transferSetup, _log, App.MainWindow.DialogContainer))
            {
                toolTipTargetInfo.SetToolTip(linkTargetInfo, _transferSetup.PhoneDataLocation.Path);
            }
        }
    }
}
