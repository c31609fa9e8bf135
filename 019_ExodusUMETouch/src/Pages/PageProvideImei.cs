/*
 * A kiosk page that collects the IMEI of the source and target handsets. ConnectToState reads the
 * StateProvideImei object to decide which input dialogs show, restores any stored numbers and
 * opens a numeric keyboard. While the operator types, the TextChanged handlers strip every
 * non-digit character. OnNextClicked validates each requested number, marks it with an ok or
 * cancel icon, and writes it back to the state; it calls SetUserSelection only when every
 * requested number passes. AdaptResolutions rescales the layout and then rebuilds the source and
 * target fields so they line up with the hidden middle dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Properties;
using Exodus.Core;
using Exodus.Types;
using Exodus.Core.States;
using Exodus.Core.Helpers;

namespace Exodus.UMETouch.Pages
{
    public class PageProvideImei : UIPageBase
    {
        /// <summary>
        /// Offset added to both X and Y of the middle border label, so -15 moves it 15 pixels up
        /// and 15 left of its text box.
        /// </summary>
        private const int VerticalShift = -15;
        /// <summary>
        /// Padding unit for the fields built in NormalizeDestinationDialog; the integer SizeFit/2
        /// is 3, so the inner margins are 3 pixels each.
        /// </summary>
        private const int SizeFit = 7;

        /// <summary>
        /// Set in ConnectToState; true when the state asks for the number or already holds one, so
        /// a stored number stays visible even when not requested.
        /// </summary>
        private bool _sourceVisible;
        private bool _targetVisible;
        /// <summary>
        /// Shared by the text boxes, status pictures and rounded corners so that each field reads
        /// as one coloured block.
        /// </summary>
        private static readonly Color InputBackColor = Color.FromArgb(88, 139, 178);

        private System.ComponentModel.IContainer components;
        private AutoFontSizeLabel labelSourceInfo;
        private AutoFontSizeLabel labelTargetInfo;
        private PictureBox pictureSource;
        private PictureBox pictureTarget;
        private RoundedDialog roundedDialogSource;
        private RoundedDialog roundedDialogTarget;
        private PictureBox pictureBoxArrow;
        private Label labelSource;
        private Label labelTarget;
        private RoundedDialog intsructionsRoundedDialog;
        private Label labelHelp;
        private AutoFontSizeLabel autoFontSizeLabel1;
        private TextBox sourceImeiTextBox;
        private TextBox targetImeiTextBox;
        private PictureBox sourceValidStatusPicture;
        private PictureBox targetValidStatusPicture;
        private LabelWithRoundedBorders sourceLabelWithRoundedBorders;
        private LabelWithRoundedBorders targetLabelWithRoundedBorders;
        private RoundedDialog middleDialog;
        private LabelWithRoundedBorders middleLabelWithRoundedBorders;
        private PictureBox middleValidationPictureBox;
        private TextBox middleImeiTextBox;
        private Label labelMiddle;
        private PictureBox middlePicture;
        private AutoFontSizeLabel labelMiddleInfo;
        private TextBox labelHelpContent;

        /// <summary>
        /// Only Next is offered; Start stays hidden and Back follows the state's permission.
        /// </summary>
        public PageProvideImei(MainWindow owner, StateProvideImei state)
            : base(owner, state)
        {
            InitializeComponent();
            ShowStartButton = false;
            ShowNextButton = true;
            ShowBackButton = State.IsGoBackAllowBackAllowed;
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if _state holds any other type.
        /// </summary>
        private StateProvideImei State
        {
            get { return (StateProvideImei) _state; }
        }

        /// <summary>
        /// Stretching makes the status bitmap fill the picture box whatever its native size.
        /// </summary>
        private static void SetImage(PictureBox pictureBox, Bitmap bitmap)
        {
            pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;

            pictureBox.Image = bitmap;
        }

        /// <summary>
        /// Aligns one side's info label and title label vertically with the middle dialog's labels,
        /// then lays out the border, text box and status picture under the title label, using sizes
        /// the controls already hold.
        /// </summary>
        private static void NormalizeDestinationDialog(AutoFontSizeLabel labelMiddleInfo,
                                                       Label labelMiddle,
                                                       AutoFontSizeLabel labeDestinationInfo,
                                                       Label labelDestination,
                                                       LabelWithRoundedBorders destinationLabelWithRoundedBorders,
                                                       TextBox destinationImeiTextBox,
                                                       PictureBox destinationValidStatusPicture)
        {
            //normalize label info dialog
            labeDestinationInfo.Location = new Point(labeDestinationInfo.Location.X, labelMiddleInfo.Location.Y);

            //normaalize label
            labelDestination.Location = new Point(labelDestination.Location.X, labelMiddle.Location.Y);

            //normalize text containner
            destinationLabelWithRoundedBorders.AutoSize = false;
            // Example: with a label 200 wide and a 32x32 picture, the border is 200-14=186 wide
            // and 39 tall, placed 7 pixels right of the label and 7 pixels below it.
            destinationLabelWithRoundedBorders.Size =
                new Size(labelDestination.Width - 2 * SizeFit, destinationValidStatusPicture.Height + SizeFit);
            destinationLabelWithRoundedBorders.Location =
                new Point(labelDestination.Location.X + SizeFit,
                          labelDestination.Location.Y + labelDestination.Height + SizeFit);

            // Using the same numbers, the text box is 186-32-3-3=148 wide and 39-3=36 tall, so it
            // leaves room for the status picture on the right.
            destinationImeiTextBox.Size =
                new Size(
                    destinationLabelWithRoundedBorders.Width - destinationValidStatusPicture.Width - SizeFit/2 -
                    SizeFit/2,
                    destinationLabelWithRoundedBorders.Height - SizeFit/2);
            // Centers the text box vertically inside the border, 3 pixels in from its left edge.
            destinationImeiTextBox.Location =
                new Point(destinationLabelWithRoundedBorders.Location.X + SizeFit/2,
                          destinationLabelWithRoundedBorders.Location.Y +
                          (destinationLabelWithRoundedBorders.Height - destinationImeiTextBox.Height)/2);

            //normalize status picture
            destinationValidStatusPicture.Location = new Point(
                destinationLabelWithRoundedBorders.Location.X + destinationLabelWithRoundedBorders.Width
                - destinationValidStatusPicture.Width - SizeFit/2,
                destinationLabelWithRoundedBorders.Location.Y + (destinationLabelWithRoundedBorders.Height -
                                                                 destinationValidStatusPicture.Height)/2);

            // With these anchors the border, text box and picture widen with the dialog while
            // keeping their top-left offsets.
            destinationLabelWithRoundedBorders.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            destinationImeiTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            destinationValidStatusPicture.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        }

        private void NormalizeSourceDialog()
        {
            NormalizeDestinationDialog(labelMiddleInfo, labelMiddle, labelSourceInfo, labelSource,
                                       sourceLabelWithRoundedBorders, sourceImeiTextBox, sourceValidStatusPicture);
        }

        private void NormalizeTargetDialog()
        {
            NormalizeDestinationDialog(labelMiddleInfo, labelMiddle, labelTargetInfo, labelTarget,
                                       targetLabelWithRoundedBorders, targetImeiTextBox, targetValidStatusPicture);
        }

        /// <summary>
        /// The middle dialog is never shown; its labels serve only as vertical references for
        /// NormalizeDestinationDialog.
        /// </summary>
        public override void ConnectToState()
        {
            base.ConnectToState();
            middleDialog.Visible = false;
            _sourceVisible = State.AskForSourceImei || !string.IsNullOrEmpty(State.ProvidedSourceImei);
            _targetVisible = State.AskForTargetImei || !string.IsNullOrEmpty(State.ProvidedTargetImei);
            roundedDialogSource.Visible = _sourceVisible;
            roundedDialogTarget.Visible = _targetVisible;

            // Gives both bordered input labels the 10-pixel corner radius that the dialogs use.
            sourceLabelWithRoundedBorders.RoundedCornerRadius = targetLabelWithRoundedBorders.RoundedCornerRadius = 10;
            sourceImeiTextBox.BackColor = InputBackColor;
            targetImeiTextBox.BackColor = InputBackColor;

            // Tab goes from source to target.
            sourceImeiTextBox.TabIndex = 1;
            targetImeiTextBox.TabIndex = 2;

            // Sizes the middle border 7 pixels taller than its text box and shifts it by
            // VerticalShift on both axes.
            middleLabelWithRoundedBorders.AutoSize = false;
            middleLabelWithRoundedBorders.Size = new Size(middleImeiTextBox.Size.Width, middleImeiTextBox.Size.Height + SizeFit);
            middleLabelWithRoundedBorders.Location = new Point(middleImeiTextBox.Location.X + VerticalShift, middleImeiTextBox.Location.Y + VerticalShift);

            sourceLabelWithRoundedBorders.RoundedCornerBackColor = InputBackColor;
            targetLabelWithRoundedBorders.RoundedCornerBackColor = InputBackColor;

            // The ok icon appears whenever a stored value is non-empty; IsValidImei is not called
            // here.
            sourceImeiTextBox.Text = State.ProvidedSourceImei;
            targetImeiTextBox.Text = State.ProvidedTargetImei;
            if (!string.IsNullOrEmpty(State.ProvidedSourceImei))
            {
                SetImage(sourceValidStatusPicture, Resources.status_ok);
            }
            if (!string.IsNullOrEmpty(State.ProvidedTargetImei))
            {
                SetImage(targetValidStatusPicture, Resources.status_ok);
            }

            sourceValidStatusPicture.BackColor = InputBackColor;
            targetValidStatusPicture.BackColor = InputBackColor;

            var setup = _state.Context.TransferSetup;
            pictureSource.Image = setup.GetPhoneImage(Side.Source);
            pictureTarget.Image = setup.GetPhoneImage(Side.Target);
            // The arrow shows only when the source is requested and the target dialog is visible.
            pictureBoxArrow.Visible = State.AskForSourceImei && _targetVisible;
            labelSourceInfo.Text = GetDeviceCaption(Side.Source,true);
            // The source caption follows _sourceVisible, and the target caption follows
            // _targetVisible.
            labelSourceInfo.Visible = _sourceVisible;
            labelTargetInfo.Text = GetDeviceCaption(Side.Target, true);
            labelTargetInfo.Visible = _targetVisible;
            _owner.Caption = FormatStandardCaption(Strings.PageProvideImei_Caption, Side.Both);

            // Requests the numeric keyboard layout, which suits the digits-only fields.
            OnOpenKeyboard(Zalvetor.Exodus.Utilities.Events.KeyboardHintEnum.Number);
        }

        /// <summary>
        /// Focuses the first requested field, source before target; when neither is requested,
        /// nothing gets focus.
        /// </summary>
        public override void PostPageActivation()
        {
            if (State.AskForSourceImei)
            {
                sourceImeiTextBox.Focus();
            }
            else if (State.AskForTargetImei)
            {
                targetImeiTextBox.Focus();
            }
        }

        /// <summary>
        /// A side that is not requested counts as valid. Each requested side is validated, given an
        /// icon and stored in the state even when invalid. Example: source requested, text "12345"
        /// failing IsValidImei, so the source gets the cancel icon, the text is stored and
        /// SetUserSelection is skipped, leaving the operator on this page.
        /// </summary>
        protected override void OnNextClicked()
        {
            bool sourceImeiValid = true;
            bool targetImeiValid = true;

            if (State.AskForSourceImei)
            {
                sourceImeiValid = StateProvideImei.IsValidImei(sourceImeiTextBox.Text);
                SetImage(sourceValidStatusPicture, sourceImeiValid ? Resources.status_ok : Resources.status_cancel);
                State.ProvidedSourceImei = sourceImeiTextBox.Text;
            }

            if (State.AskForTargetImei)
            {
                targetImeiValid = StateProvideImei.IsValidImei(targetImeiTextBox.Text);
                SetImage(targetValidStatusPicture, targetImeiValid ? Resources.status_ok : Resources.status_cancel);
                State.ProvidedTargetImei = targetImeiTextBox.Text;
            }

            if (sourceImeiValid && targetImeiValid)
            {
                State.SetUserSelection();
            }
        }

        /// <summary>
        /// Start and Next share the same validation path.
        /// </summary>
        protected override void OnStartClicked()
        {
            OnNextClicked();
        }

        /// <summary>
        /// First scales the top-level dialogs relative to the page, then the children relative to
        /// their dialogs, then the title heights. The Normalize calls come last among the layout
        /// steps because they read the scaled label positions and sizes; run earlier, their layout
        /// would be overwritten by the scaling.
        /// </summary>
        protected override void AdaptResolutions()
        {
            //normalize
            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[]
                {
                    roundedDialogSource, roundedDialogTarget,middleDialog,
                    intsructionsRoundedDialog, pictureBoxArrow
                },
                                                         this);

            LowResSupport.AdaptRoundedCorners(roundedDialogSource, roundedDialogTarget, intsructionsRoundedDialog);

            LowResSupport.AdaptAnchoredLocationsAndSizes(
                new Control[] {labelSource, sourceImeiTextBox, sourceValidStatusPicture}, roundedDialogSource);

            LowResSupport.AdaptAnchoredLocationsAndSizes(
                new Control[] {labelTarget, targetImeiTextBox, targetValidStatusPicture}, roundedDialogTarget);

            LowResSupport.AdaptAnchoredLocationsAndSizes(
                new Control[] {labelMiddle, middleImeiTextBox, middleValidationPictureBox}, roundedDialogTarget);

            LowResSupport.AdaptAnchoredLocationsAndSizes(new Control[] {labelHelp, labelHelpContent},
                                                         intsructionsRoundedDialog);

            LowResSupport.AdaptRoundedDialogsTitleHeight(roundedDialogSource, roundedDialogTarget, middleDialog,
                                                         intsructionsRoundedDialog);
            NormalizeSourceDialog();
            NormalizeTargetDialog();

            base.AdaptResolutions();
        }

        /// <summary>
        /// Both fields share RemoveNonDigits, so the digits-only rule is identical on each side.
        /// </summary>
        private void sourceImeiTextBox_TextChanged(object sender, EventArgs e)
        {
            RemoveNonDigits(sender as TextBox);
        }

        private void targetImeiTextBox_TextChanged(object sender, EventArgs e)
        {
            RemoveNonDigits(sender as TextBox);
        }

        /// <summary>
        /// Each call removes only the first non-digit character and moves the caret back one from
        /// where it was. Assigning Text raises TextChanged again, so the handler runs again until
        /// only digits remain; for example, pasting "12a4b" first drops 'a' and then, on the
        /// re-raised event, 'b', giving "124". Any exception, including the NullReferenceException
        /// that follows when the sender is not a TextBox, is swallowed.
        /// </summary>
        private static void RemoveNonDigits(TextBox textBox)
        {
            try
            {
                if (textBox.Text.Length > 0)
                {
                    int selecttionStart = textBox.SelectionStart;
                    foreach (char data in textBox.Text.ToCharArray())
                    {
                        if (!char.IsDigit(data))
                        {
                            var sb = new System.Text.StringBuilder(textBox.Text);
                            textBox.Text = sb.Remove(textBox.Text.IndexOf(data), 1).ToString();
                            textBox.SelectionStart = selecttionStart - 1;

                            break;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            // The base class disposes the child controls added in InitializeComponent.
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary> 
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageProvideImei));
            this.pictureTarget = new System.Windows.Forms.PictureBox();
            this.pictureSource = new System.Windows.Forms.PictureBox();
            this.labelTargetInfo = new Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel();
            this.labelSourceInfo = new Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel();
            this.roundedDialogSource = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.middleDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.middleLabelWithRoundedBorders = new Zalvetor.Exodus.UI.Controls.LabelWithRoundedBorders();
            this.middleValidationPictureBox = new System.Windows.Forms.PictureBox();
            this.middleImeiTextBox = new System.Windows.Forms.TextBox();
            this.labelMiddle = new System.Windows.Forms.Label();
            this.middlePicture = new System.Windows.Forms.PictureBox();
            this.labelMiddleInfo = new Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel();
            this.sourceValidStatusPicture = new System.Windows.Forms.PictureBox();
            this.sourceImeiTextBox = new System.Windows.Forms.TextBox();
            this.labelSource = new System.Windows.Forms.Label();
            this.sourceLabelWithRoundedBorders = new Zalvetor.Exodus.UI.Controls.LabelWithRoundedBorders();
            this.roundedDialogTarget = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.targetValidStatusPicture = new System.Windows.Forms.PictureBox();
            this.targetImeiTextBox = new System.Windows.Forms.TextBox();
            this.labelTarget = new System.Windows.Forms.Label();
            this.targetLabelWithRoundedBorders = new Zalvetor.Exodus.UI.Controls.LabelWithRoundedBorders();
            this.pictureBoxArrow = new System.Windows.Forms.PictureBox();
            this.intsructionsRoundedDialog = new Zalvetor.Exodus.UI.Controls.RoundedDialog();
            this.labelHelpContent = new System.Windows.Forms.TextBox();
            this.labelHelp = new System.Windows.Forms.Label();
            this.autoFontSizeLabel1 = new Zalvetor.Exodus.UI.Controls.AutoFontSizeLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSource)).BeginInit();
            this.roundedDialogSource.SuspendLayout();
            this.middleDialog.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.middleValidationPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.middlePicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sourceValidStatusPicture)).BeginInit();
            this.roundedDialogTarget.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.targetValidStatusPicture)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow)).BeginInit();
            this.intsructionsRoundedDialog.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureTarget
            // 
            resources.ApplyResources(this.pictureTarget, "pictureTarget");
            this.pictureTarget.BackColor = System.Drawing.Color.Transparent;
            this.pictureTarget.Name = "pictureTarget";
            this.pictureTarget.TabStop = false;
            // 
            // pictureSource
            // 
            resources.ApplyResources(this.pictureSource, "pictureSource");
            this.pictureSource.BackColor = System.Drawing.Color.Transparent;
            this.pictureSource.Name = "pictureSource";
            this.pictureSource.TabStop = false;
            // 
            // labelTargetInfo
            // 
            resources.ApplyResources(this.labelTargetInfo, "labelTargetInfo");
            this.labelTargetInfo.BackColor = System.Drawing.Color.White;
            this.labelTargetInfo.Font = TouchUI.Default.MessageText;
            this.labelTargetInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelTargetInfo.Name = "labelTargetInfo";
            // 
            // labelSourceInfo
            // 
            resources.ApplyResources(this.labelSourceInfo, "labelSourceInfo");
            this.labelSourceInfo.BackColor = System.Drawing.Color.White;
            this.labelSourceInfo.Font = TouchUI.Default.MessageText;
            this.labelSourceInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelSourceInfo.Name = "labelSourceInfo";
            // 
            // roundedDialogSource
            // 
            this.roundedDialogSource.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialogSource.Controls.Add(this.middleDialog);
            this.roundedDialogSource.Controls.Add(this.sourceValidStatusPicture);
            this.roundedDialogSource.Controls.Add(this.sourceImeiTextBox);
            this.roundedDialogSource.Controls.Add(this.labelSource);
            this.roundedDialogSource.Controls.Add(this.pictureSource);
            this.roundedDialogSource.Controls.Add(this.labelSourceInfo);
            this.roundedDialogSource.Controls.Add(this.sourceLabelWithRoundedBorders);
            resources.ApplyResources(this.roundedDialogSource, "roundedDialogSource");
            this.roundedDialogSource.Name = "roundedDialogSource";
            this.roundedDialogSource.RoundedCornerRadius = 10;
            this.roundedDialogSource.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialogSource.TitleHeight = 25;
            // 
            // middleDialog
            // 
            this.middleDialog.ContentBackColor = System.Drawing.Color.White;
            this.middleDialog.Controls.Add(this.middleLabelWithRoundedBorders);
            this.middleDialog.Controls.Add(this.middleValidationPictureBox);
            this.middleDialog.Controls.Add(this.middleImeiTextBox);
            this.middleDialog.Controls.Add(this.labelMiddle);
            this.middleDialog.Controls.Add(this.middlePicture);
            this.middleDialog.Controls.Add(this.labelMiddleInfo);
            resources.ApplyResources(this.middleDialog, "middleDialog");
            this.middleDialog.Name = "middleDialog";
            this.middleDialog.RoundedCornerRadius = 10;
            this.middleDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.middleDialog.TitleHeight = 25;
            // 
            // middleLabelWithRoundedBorders
            // 
            resources.ApplyResources(this.middleLabelWithRoundedBorders, "middleLabelWithRoundedBorders");
            this.middleLabelWithRoundedBorders.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.middleLabelWithRoundedBorders.Name = "middleLabelWithRoundedBorders";
            this.middleLabelWithRoundedBorders.RoundedBorderWidth = 0;
            this.middleLabelWithRoundedBorders.RoundedCornerBackColor = System.Drawing.Color.Empty;
            // 
            // middleValidationPictureBox
            // 
            resources.ApplyResources(this.middleValidationPictureBox, "middleValidationPictureBox");
            this.middleValidationPictureBox.Name = "middleValidationPictureBox";
            this.middleValidationPictureBox.TabStop = false;
            // 
            // middleImeiTextBox
            // 
            this.middleImeiTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.middleImeiTextBox.Font = TouchUI.Default.MessageText;
            resources.ApplyResources(this.middleImeiTextBox, "middleImeiTextBox");
            this.middleImeiTextBox.Name = "middleImeiTextBox";
            // 
            // labelMiddle
            // 
            resources.ApplyResources(this.labelMiddle, "labelMiddle");
            this.labelMiddle.Font = TouchUI.Default.MessageText;
            this.labelMiddle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelMiddle.Name = "labelMiddle";
            // 
            // middlePicture
            // 
            resources.ApplyResources(this.middlePicture, "middlePicture");
            this.middlePicture.BackColor = System.Drawing.Color.Transparent;
            this.middlePicture.Name = "middlePicture";
            this.middlePicture.TabStop = false;
            // 
            // labelMiddleInfo
            // 
            resources.ApplyResources(this.labelMiddleInfo, "labelMiddleInfo");
            this.labelMiddleInfo.BackColor = System.Drawing.Color.White;
            this.labelMiddleInfo.Font = TouchUI.Default.MessageText;
            this.labelMiddleInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelMiddleInfo.Name = "labelMiddleInfo";
            // 
            // sourceValidStatusPicture
            // 
            resources.ApplyResources(this.sourceValidStatusPicture, "sourceValidStatusPicture");
            this.sourceValidStatusPicture.Name = "sourceValidStatusPicture";
            this.sourceValidStatusPicture.TabStop = false;
            // 
            // sourceImeiTextBox
            // 
            this.sourceImeiTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.sourceImeiTextBox.Font = TouchUI.Default.MessageText;
            this.sourceImeiTextBox.ForeColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.sourceImeiTextBox, "sourceImeiTextBox");
            this.sourceImeiTextBox.Name = "sourceImeiTextBox";
            this.sourceImeiTextBox.TextChanged += new System.EventHandler(this.sourceImeiTextBox_TextChanged);
            // 
            // labelSource
            // 
            resources.ApplyResources(this.labelSource, "labelSource");
            this.labelSource.Font = TouchUI.Default.MessageText;
            this.labelSource.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelSource.Name = "labelSource";
            // 
            // sourceLabelWithRoundedBorders
            // 
            resources.ApplyResources(this.sourceLabelWithRoundedBorders, "sourceLabelWithRoundedBorders");
            this.sourceLabelWithRoundedBorders.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.sourceLabelWithRoundedBorders.Name = "sourceLabelWithRoundedBorders";
            this.sourceLabelWithRoundedBorders.RoundedBorderWidth = 0;
            this.sourceLabelWithRoundedBorders.RoundedCornerBackColor = System.Drawing.Color.Empty;
            // 
            // roundedDialogTarget
            // 
            this.roundedDialogTarget.ContentBackColor = System.Drawing.Color.White;
            this.roundedDialogTarget.Controls.Add(this.targetValidStatusPicture);
            this.roundedDialogTarget.Controls.Add(this.targetImeiTextBox);
            this.roundedDialogTarget.Controls.Add(this.labelTarget);
            this.roundedDialogTarget.Controls.Add(this.pictureTarget);
            this.roundedDialogTarget.Controls.Add(this.labelTargetInfo);
            this.roundedDialogTarget.Controls.Add(this.targetLabelWithRoundedBorders);
            resources.ApplyResources(this.roundedDialogTarget, "roundedDialogTarget");
            this.roundedDialogTarget.Name = "roundedDialogTarget";
            this.roundedDialogTarget.RoundedCornerRadius = 10;
            this.roundedDialogTarget.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.roundedDialogTarget.TitleHeight = 25;
            // 
            // targetValidStatusPicture
            // 
            resources.ApplyResources(this.targetValidStatusPicture, "targetValidStatusPicture");
            this.targetValidStatusPicture.Name = "targetValidStatusPicture";
            this.targetValidStatusPicture.TabStop = false;
            // 
            // targetImeiTextBox
            // 
            this.targetImeiTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.targetImeiTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.targetImeiTextBox.Font = TouchUI.Default.MessageText;
            this.targetImeiTextBox.ForeColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.targetImeiTextBox, "targetImeiTextBox");
            this.targetImeiTextBox.Name = "targetImeiTextBox";
            this.targetImeiTextBox.TextChanged += new System.EventHandler(this.targetImeiTextBox_TextChanged);
            // 
            // labelTarget
            // 
            resources.ApplyResources(this.labelTarget, "labelTarget");
            this.labelTarget.Font = TouchUI.Default.MessageText;
            this.labelTarget.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelTarget.Name = "labelTarget";
            // 
            // targetLabelWithRoundedBorders
            // 
            resources.ApplyResources(this.targetLabelWithRoundedBorders, "targetLabelWithRoundedBorders");
            this.targetLabelWithRoundedBorders.ForeColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.targetLabelWithRoundedBorders.Name = "targetLabelWithRoundedBorders";
            this.targetLabelWithRoundedBorders.RoundedBorderWidth = 0;
            this.targetLabelWithRoundedBorders.RoundedCornerBackColor = System.Drawing.Color.Empty;
            // 
            // pictureBoxArrow
            // 
            this.pictureBoxArrow.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxArrow.Image = global::Exodus.UMETouch.Properties.Resources.content_source_target_arrow;
            resources.ApplyResources(this.pictureBoxArrow, "pictureBoxArrow");
            this.pictureBoxArrow.Name = "pictureBoxArrow";
            this.pictureBoxArrow.TabStop = false;
            // 
            // intsructionsRoundedDialog
            // 
            this.intsructionsRoundedDialog.ContentBackColor = System.Drawing.Color.White;
            this.intsructionsRoundedDialog.Controls.Add(this.labelHelpContent);
            this.intsructionsRoundedDialog.Controls.Add(this.labelHelp);
            this.intsructionsRoundedDialog.Controls.Add(this.autoFontSizeLabel1);
            resources.ApplyResources(this.intsructionsRoundedDialog, "intsructionsRoundedDialog");
            this.intsructionsRoundedDialog.Name = "intsructionsRoundedDialog";
            this.intsructionsRoundedDialog.RoundedCornerRadius = 10;
            this.intsructionsRoundedDialog.TitleBackColor = System.Drawing.Color.WhiteSmoke;
            this.intsructionsRoundedDialog.TitleHeight = 25;
            // 
            // labelHelpContent
            // 
            this.labelHelpContent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labelHelpContent.Font = TouchUI.Default.MessageText;
            resources.ApplyResources(this.labelHelpContent, "labelHelpContent");
            this.labelHelpContent.Name = "labelHelpContent";
            // 
            // labelHelp
            // 
            resources.ApplyResources(this.labelHelp, "labelHelp");
            this.labelHelp.Font = TouchUI.Default.MessageText;
            this.labelHelp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.labelHelp.Name = "labelHelp";
            // 
            // autoFontSizeLabel1
            // 
            resources.ApplyResources(this.autoFontSizeLabel1, "autoFontSizeLabel1");
            this.autoFontSizeLabel1.BackColor = System.Drawing.Color.White;
            this.autoFontSizeLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(128)))));
            this.autoFontSizeLabel1.Name = "autoFontSizeLabel1";
            // 
            // PageProvideImei
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.DarkBlue;
            this.Controls.Add(this.roundedDialogTarget);
            this.Controls.Add(this.intsructionsRoundedDialog);
            this.Controls.Add(this.pictureBoxArrow);
            this.Controls.Add(this.roundedDialogSource);
            this.Name = "PageProvideImei";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pictureTarget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSource)).EndInit();
            this.roundedDialogSource.ResumeLayout(false);
            this.roundedDialogSource.PerformLayout();
            this.middleDialog.ResumeLayout(false);
            this.middleDialog.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.middleValidationPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.middlePicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sourceValidStatusPicture)).EndInit();
            this.roundedDialogTarget.ResumeLayout(false);
            this.roundedDialogTarget.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.targetValidStatusPicture)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxArrow)).EndInit();
            this.intsructionsRoundedDialog.ResumeLayout(false);
            this.intsructionsRoundedDialog.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
