namespace Exodus.UMETouch.Dialogs.UserManagement
{
    partial class UsersList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UsersList));
            this.tableManageUsersButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnDeleteUser = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.btnEditUser = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.btnAddUser = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.btnGetUserDataFromUSB = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.btnGetUserDataFromServer = new Zalvetor.Exodus.UI.Controls.ExodusButton();
            this.gridUsers = new System.Windows.Forms.DataGridView();
            this.tableMain = new System.Windows.Forms.TableLayoutPanel();
            this.labelCurrentUserData = new System.Windows.Forms.Label();
            this.tableGetDataButtons = new System.Windows.Forms.TableLayoutPanel();
            this.colUsername = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFirstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLastName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colUserType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableManageUsersButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridUsers)).BeginInit();
            this.tableMain.SuspendLayout();
            this.tableGetDataButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableManageUsersButtons
            // 
            resources.ApplyResources(this.tableManageUsersButtons, "tableManageUsersButtons");
            this.tableManageUsersButtons.Controls.Add(this.btnDeleteUser, 0, 0);
            this.tableManageUsersButtons.Controls.Add(this.btnEditUser, 0, 0);
            this.tableManageUsersButtons.Controls.Add(this.btnAddUser, 0, 0);
            this.tableManageUsersButtons.Name = "tableManageUsersButtons";
            // 
            // btnDeleteUser
            // 
            resources.ApplyResources(this.btnDeleteUser, "btnDeleteUser");
            this.btnDeleteUser.Name = "btnDeleteUser";
            this.btnDeleteUser.Click += new System.EventHandler(this.btnDeleteUser_Click);
            // 
            // btnEditUser
            // 
            resources.ApplyResources(this.btnEditUser, "btnEditUser");
            this.btnEditUser.Name = "btnEditUser";
            this.btnEditUser.Click += new System.EventHandler(this.btnEditUser_Click);
            // 
            // btnAddUser
            // 
            resources.ApplyResources(this.btnAddUser, "btnAddUser");
            this.btnAddUser.Name = "btnAddUser";
            this.btnAddUser.Click += new System.EventHandler(this.btnAddUser_Click);
            // 
            // btnGetUserDataFromUSB
            // 
            resources.ApplyResources(this.btnGetUserDataFromUSB, "btnGetUserDataFromUSB");
            this.btnGetUserDataFromUSB.Name = "btnGetUserDataFromUSB";
            this.btnGetUserDataFromUSB.UseCompatibleTextRendering = true;
            // 
            // btnGetUserDataFromServer
            // 
            resources.ApplyResources(this.btnGetUserDataFromServer, "btnGetUserDataFromServer");
            this.btnGetUserDataFromServer.Name = "btnGetUserDataFromServer";
            // 
            // gridUsers
            // 
            this.gridUsers.AllowUserToAddRows = false;
            this.gridUsers.AllowUserToDeleteRows = false;
            this.gridUsers.AllowUserToResizeColumns = false;
            this.gridUsers.AllowUserToResizeRows = false;
            this.gridUsers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.gridUsers.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.gridUsers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridUsers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colUsername,
            this.colFirstName,
            this.colLastName,
            this.colUserType});
            resources.ApplyResources(this.gridUsers, "gridUsers");
            this.gridUsers.MinimumSize = new System.Drawing.Size(650, 150);
            this.gridUsers.MultiSelect = false;
            this.gridUsers.Name = "gridUsers";
            this.gridUsers.ReadOnly = true;
            this.gridUsers.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.gridUsers.RowTemplate.Height = 40;
            this.gridUsers.RowTemplate.ReadOnly = true;
            this.gridUsers.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.gridUsers.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridUsers.SelectionChanged += new System.EventHandler(this.gridUsers_SelectionChanged);
            // 
            // tableMain
            // 
            resources.ApplyResources(this.tableMain, "tableMain");
            this.tableMain.Controls.Add(this.tableManageUsersButtons, 0, 1);
            this.tableMain.Controls.Add(this.labelCurrentUserData, 0, 0);
            this.tableMain.Controls.Add(this.gridUsers, 0, 2);
            this.tableMain.Controls.Add(this.tableGetDataButtons, 0, 4);
            this.tableMain.Name = "tableMain";
            // 
            // labelCurrentUserData
            // 
            resources.ApplyResources(this.labelCurrentUserData, "labelCurrentUserData");
            this.labelCurrentUserData.Name = "labelCurrentUserData";
            // 
            // tableGetDataButtons
            // 
            resources.ApplyResources(this.tableGetDataButtons, "tableGetDataButtons");
            this.tableGetDataButtons.Controls.Add(this.btnGetUserDataFromUSB, 2, 0);
            this.tableGetDataButtons.Controls.Add(this.btnGetUserDataFromServer, 0, 0);
            this.tableGetDataButtons.Name = "tableGetDataButtons";
            // 
            // colUsername
            // 
            this.colUsername.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colUsername.DataPropertyName = "UserName";
            resources.ApplyResources(this.colUsername, "colUsername");
            this.colUsername.Name = "colUsername";
            this.colUsername.ReadOnly = true;
            // 
            // colFirstName
            // 
            this.colFirstName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colFirstName.DataPropertyName = "FirstName";
            resources.ApplyResources(this.colFirstName, "colFirstName");
            this.colFirstName.Name = "colFirstName";
            this.colFirstName.ReadOnly = true;
            // 
            // colLastName
            // 
            this.colLastName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colLastName.DataPropertyName = "LastName";
            resources.ApplyResources(this.colLastName, "colLastName");
            this.colLastName.Name = "colLastName";
            this.colLastName.ReadOnly = true;
            this.colLastName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colUserType
            // 
            this.colUserType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colUserType.DataPropertyName = "Role";
            resources.ApplyResources(this.colUserType, "colUserType");
            this.colUserType.Name = "colUserType";
            this.colUserType.ReadOnly = true;
            // 
            // UsersList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.tableMain);
            this.MinimumSize = new System.Drawing.Size(700, 380);
            this.Name = "UsersList";
            this.tableManageUsersButtons.ResumeLayout(false);
            this.tableManageUsersButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridUsers)).EndInit();
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            this.tableGetDataButtons.ResumeLayout(false);
            this.tableGetDataButtons.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableManageUsersButtons;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnDeleteUser;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnEditUser;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnAddUser;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnGetUserDataFromUSB;
        private Zalvetor.Exodus.UI.Controls.ExodusButton btnGetUserDataFromServer;
        private System.Windows.Forms.DataGridView gridUsers;
        private System.Windows.Forms.TableLayoutPanel tableMain;
        private System.Windows.Forms.Label labelCurrentUserData;
        private System.Windows.Forms.TableLayoutPanel tableGetDataButtons;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUsername;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFirstName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLastName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colUserType;
    }
}
