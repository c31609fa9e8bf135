using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zalvetor.Exodus.UI.Controls;
using Exodus.UMETouch.Controls;

namespace Exodus.UMETouch.Dialogs.UserManagement
{
    partial class UserDetails
    {
        private IContainer components;
        private RoundedDialog roundedDialogUserDetails;
        private SmoothLabel userDetailsCaption;
        private TableLayoutPanel tableProperties;
        private Panel panelButtons;
        private PropertyEditor_TextBox propLastName;
        private PropertyEditor_TextBox propUsername;
        private PropertyEditor_TextBox propFirstName;
        private PropertyEditor_TextBox propPassword;
        private PropertyEditor_ListPicker propUserType;
        private PropertyEditor_TextBox propConfirmPassword;
        private YesNoKeyboardButtonsPanel yesNoKeyboardButtonsPanel1;
        private Panel panelProperties;
        private ImageList checkBoxImages;
        private PropertyEditor_ListPicker propRequirePassword;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserDetails));
            this.roundedDialogUserDetails = new RoundedDialog();
            this.panelProperties = new Panel();
            this.tableProperties = new TableLayoutPanel();
            this.propRequirePassword = new PropertyEditor_ListPicker();
            this.propUsername = new PropertyEditor_TextBox();
            this.propPassword = new PropertyEditor_TextBox();
            this.propUserType = new PropertyEditor_ListPicker();
            this.propConfirmPassword = new PropertyEditor_TextBox();
            this.propFirstName = new PropertyEditor_TextBox();
            this.propLastName = new PropertyEditor_TextBox();
            this.panelButtons = new Panel();
            this.userDetailsCaption = new SmoothLabel();
            this.checkBoxImages = new ImageList(this.components);
            this.yesNoKeyboardButtonsPanel1 = new YesNoKeyboardButtonsPanel();
            this.roundedDialogUserDetails.SuspendLayout();
            this.panelProperties.SuspendLayout();
            this.tableProperties.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // roundedDialogUserDetails
            // 
            this.roundedDialogUserDetails.ContentBackColor = Color.White;
            this.roundedDialogUserDetails.Controls.Add(this.panelProperties);
            this.roundedDialogUserDetails.Controls.Add(this.panelButtons);
            this.roundedDialogUserDetails.Controls.Add(this.userDetailsCaption);
            resources.ApplyResources(this.roundedDialogUserDetails, "roundedDialogUserDetails");
            this.roundedDialogUserDetails.Name = "roundedDialogUserDetails";
            this.roundedDialogUserDetails.RoundedCornerRadius = 25;
            this.roundedDialogUserDetails.TitleBackColor = Color.LightGray;
            this.roundedDialogUserDetails.TitleHeight = 30;
            // 
            // panelProperties
            // 
            this.panelProperties.Controls.Add(this.tableProperties);
            resources.ApplyResources(this.panelProperties, "panelProperties");
            this.panelProperties.Name = "panelProperties";
            // 
            // tableProperties
            // 
            resources.ApplyResources(this.tableProperties, "tableProperties");
            this.tableProperties.Controls.Add(this.propRequirePassword, 1, 1);
            this.tableProperties.Controls.Add(this.propUsername, 0, 0);
            this.tableProperties.Controls.Add(this.propPassword, 1, 2);
            this.tableProperties.Controls.Add(this.propUserType, 1, 0);
            this.tableProperties.Controls.Add(this.propConfirmPassword, 1, 3);
            this.tableProperties.Controls.Add(this.propFirstName, 0, 1);
            this.tableProperties.Controls.Add(this.propLastName, 0, 2);
            this.tableProperties.Name = "tableProperties";
            // 
            // propRequirePassword
            // 
            this.propRequirePassword.BackColor = SystemColors.Window;
            this.propRequirePassword.ButtonText = null;
            this.propRequirePassword.Disabled = false;
            resources.ApplyResources(this.propRequirePassword, "propRequirePassword");
            this.propRequirePassword.Name = "propRequirePassword";
            // 
            // propUsername
            // 
            resources.ApplyResources(this.propUsername, "propUsername");
            this.propUsername.InputText = "";
            this.propUsername.IsAsteriskMode = false;
            this.propUsername.MaxLength = 0;
            this.propUsername.MaxLenthError = null;
            this.propUsername.MinLength = 3;
            this.propUsername.MinLengthError = null;
            this.propUsername.Name = "propUsername";
            this.propUsername.PropNameSingleLine = false;
            this.propUsername.TextFont = new Font("Arial", 12F);
            // 
            // propPassword
            // 
            resources.ApplyResources(this.propPassword, "propPassword");
            this.propPassword.InputText = "";
            this.propPassword.IsAsteriskMode = true;
            this.propPassword.MaxLength = 0;
            this.propPassword.MaxLenthError = null;
            this.propPassword.MinLength = 3;
            this.propPassword.MinLengthError = null;
            this.propPassword.Name = "propPassword";
            this.propPassword.PropNameSingleLine = false;
            this.propPassword.TextFont = new Font("Arial", 12F);
            // 
            // propUserType
            // 
            this.propUserType.BackColor = SystemColors.Window;
            this.propUserType.ButtonText = null;
            this.propUserType.Disabled = false;
            resources.ApplyResources(this.propUserType, "propUserType");
            this.propUserType.Name = "propUserType";
            // 
            // propConfirmPassword
            // 
            resources.ApplyResources(this.propConfirmPassword, "propConfirmPassword");
            this.propConfirmPassword.InputText = "";
            this.propConfirmPassword.IsAsteriskMode = true;
            this.propConfirmPassword.MaxLength = 0;
            this.propConfirmPassword.MaxLenthError = null;
            this.propConfirmPassword.MinLength = 3;
            this.propConfirmPassword.MinLengthError = null;
            this.propConfirmPassword.Name = "propConfirmPassword";
            this.propConfirmPassword.PropNameSingleLine = false;
            this.propConfirmPassword.TextFont = new Font("Arial", 12F);
            // 
            // propFirstName
            // 
            resources.ApplyResources(this.propFirstName, "propFirstName");
            this.propFirstName.InputText = "";
            this.propFirstName.IsAsteriskMode = false;
            this.propFirstName.MaxLength = 0;
            this.propFirstName.MaxLenthError = null;
            this.propFirstName.MinLength = 0;
            this.propFirstName.MinLengthError = null;
            this.propFirstName.Name = "propFirstName";
            this.propFirstName.PropNameSingleLine = true;
            this.propFirstName.TextFont = new Font("Arial", 12F);
            // 
            // propLastName
            // 
            resources.ApplyResources(this.propLastName, "propLastName");
            this.propLastName.InputText = "";
            this.propLastName.IsAsteriskMode = false;
            this.propLastName.MaxLength = 0;
            this.propLastName.MaxLenthError = null;
            this.propLastName.MinLength = 0;
            this.propLastName.MinLengthError = null;
            this.propLastName.Name = "propLastName";
            this.propLastName.PropNameSingleLine = true;
            this.propLastName.TextFont = new Font("Arial", 12F);
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.yesNoKeyboardButtonsPanel1);
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Name = "panelButtons";
            // 
            // userDetailsCaption
            // 
            resources.ApplyResources(this.userDetailsCaption, "userDetailsCaption");
            this.userDetailsCaption.Name = "userDetailsCaption";
            // 
            // checkBoxImages
            // 
            this.checkBoxImages.ImageStream = ((ImageListStreamer)(resources.GetObject("checkBoxImages.ImageStream")));
            this.checkBoxImages.TransparentColor = Color.Transparent;
            this.checkBoxImages.Images.SetKeyName(0, "content_disabled.png");
            this.checkBoxImages.Images.SetKeyName(1, "content_off.png");
            this.checkBoxImages.Images.SetKeyName(2, "content_selected.png");
            // 
            // yesNoKeyboardButtonsPanel1
            // 
            resources.ApplyResources(this.yesNoKeyboardButtonsPanel1, "yesNoKeyboardButtonsPanel1");
            this.yesNoKeyboardButtonsPanel1.ButtonKeyboardVisible = true;
            this.yesNoKeyboardButtonsPanel1.ButtonNoVisible = true;
            this.yesNoKeyboardButtonsPanel1.ButtonYesEnabled = false;
            this.yesNoKeyboardButtonsPanel1.Name = "yesNoKeyboardButtonsPanel1";
            this.yesNoKeyboardButtonsPanel1.ButtonNoClicked += new System.EventHandler(this.ButtonNoClicked);
            this.yesNoKeyboardButtonsPanel1.ButtonYesClicked += new System.EventHandler(this.ButtonYesClicked);
            // 
            // UserDetails
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.roundedDialogUserDetails);
            this.Name = "UserDetails";
            this.roundedDialogUserDetails.ResumeLayout(false);
            this.roundedDialogUserDetails.PerformLayout();
            this.panelProperties.ResumeLayout(false);
            this.tableProperties.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.panelButtons.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
