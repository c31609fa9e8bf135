/*
 * Shows the source phone's side caption, picture and name next to a prompt to attach the device
 * adapter. The constructor reads the label colour from settings once. ConnectToState applies that
 * colour to three labels and fills their text and the picture from the state's transfer setup.
 * AdaptResolutions scales the panels, corners and fonts, then calls the base step last.
 */
using Zalvetor.Exodus.UI.Controls;
using Exodus.Core.Helpers;
using Exodus.Types;
using Exodus.UMETouch.Helpers;
using Exodus.UMETouch.Properties;
using Exodus.Core.Helpers.Controls;
using Exodus.Core.States.Ufed;

namespace Exodus.UMETouch.Pages.UFED
{
    public partial class PageRequireHub: UIPageBase
    {
        /// <summary>
        /// Read from settings once in the constructor and reused for the side, name and instruction
        /// labels on every connect.
        /// </summary>
        private readonly System.Drawing.Color LabelForeColor;
        
        public PageRequireHub(MainWindow owner, StateRequireHub state)
            : base(owner, state)
        {
            InitializeComponent();
            
            ShowBackButton = true;

            LabelForeColor = Exodus.UMETouch.Properties.Settings.Default.LabelForeColor;
        }

        public override void ConnectToState()
        {
            base.ConnectToState();

            _owner.Caption = FormatStandardCaption(Strings.PageRequireHub_Caption_WaitingForDeviceAdapter);

            labelModelSide.ForeColor = LabelForeColor;
            labelModelSide.Text = CaptionHelper.GetPageCaptionSide(Side.Source);

            pictureModel.Image = State.Context.TransferSetup.GetPhoneImage(Side.Source);

            labelModelName.ForeColor = LabelForeColor;
            labelModelName.Text = GetDeviceCaption(Side.Source);

            labelInstructions.ForeColor = LabelForeColor;
            labelInstructions.Text = Strings.PageRequireHub_Caption_PromptForDeviceAdapter;
        }

        protected override void AdaptResolutions()
        {
            LowResSupport.AdaptAnchoredLocationsAndSizes(new[] { roundedAdapterPanel, panelContent }, this);
            
            LowResSupport.AdaptRoundedCorners(new IControlWithRoundedCorners[] { roundedAdapterPanel, panelContent });

            LowResSupport.AdaptFontSizes(new[] { labelInstructions, labelModelName });

            // A picture smaller than its box in both width and height is shown at its own size,
            // not zoomed up. For example, a 200×300 image in the 265×316 box is centred, while a
            // 300×200 one keeps Zoom and is scaled down. Image must already be set here.
            if (IsSizeLess(pictureModel.Image.Size, pictureModel.Size))
            {
                pictureModel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            }

            base.AdaptResolutions();
        }

        /// <summary>
        /// Strict in both dimensions, so an equal height or width gives false.
        /// </summary>
        private static bool IsSizeLess(System.Drawing.Size size1, System.Drawing.Size size2)
        {
            return size1.Height < size2.Height && size1.Width < size2.Width;
        }
    }
}
