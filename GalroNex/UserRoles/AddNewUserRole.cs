using System;
using System.Collections.Generic;
using System.Windows.Forms;

using SytaDor.auth;
using SytaDor.UserRole;

namespace GalroNex.UserRoles
{
    /// <summary>
    /// Asks for the name, password (typed twice) and role of a new login account. OK is accepted
    /// only for a name that is not empty and not in use and for matching passwords. The password is
    /// handed back unencrypted; the caller encrypts it for its user role file.
    /// </summary>
    public class AddNewUserRole : Form
    {
        private List<INtiUserRole> userRolesList;
        private UserRolesEnum[] roles;

        private TableLayoutPanel tlpFields;
        private Label lblUsername;
        private TextBox txtUsername;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblConfirmPassword;
        private TextBox txtConfirmPassword;
        private Label lblRole;
        private ComboBox cbRole;
        private FlowLayoutPanel flpButtons;
        private Button btnOk;
        private Button btnCancel;

        public AddNewUserRole(List<INtiUserRole> userRolesList, bool isI18N)
        {
            this.InitializeComponent();
            this.userRolesList = userRolesList;

            // Combo items are added in enum order, so SelectedIndex is also an index into roles.
            // Keep the two in step.
            this.roles = (UserRolesEnum[])Enum.GetValues(typeof(UserRolesEnum));
            foreach (UserRolesEnum role in this.roles)
                this.cbRole.Items.Add(role.Description());
            // New accounts start with the Monitor role.
            this.cbRole.SelectedIndex = Array.IndexOf(this.roles, UserRolesEnum.Monitor);
        }

        /// <summary>
        /// Name of the new account, without leading or trailing blanks.
        /// </summary>
        public string Username { get; private set; }

        /// <summary>
        /// The password as typed.
        /// </summary>
        public string DecryptedPassword { get; private set; }

        public UserRolesEnum RoleType { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Blanks are trimmed before both checks, so a name of only blanks counts as empty and
            // "bob " clashes with "bob".
            string name = this.txtUsername.Text.Trim();

            if (name.Length == 0)
            {
                MessageBox.Show(this, Translator.Lang.GetString("@AddNewUserRole_EmptyName"));
                return;
            }

            foreach (INtiUserRole userRole in this.userRolesList)
            {
                // Case is ignored under the current culture, so "Admin" and "ADMIN" are the same
                // name. Stored names are compared as they are, untrimmed.
                if (string.Equals(userRole.Username, name, StringComparison.CurrentCultureIgnoreCase))
                {
                    MessageBox.Show(this, string.Format(Translator.Lang.GetString("@AddNewUserRole_NameInUse"), name));
                    return;
                }
            }

            // Compared exactly. Two empty fields pass, so an empty password is accepted.
            if (this.txtPassword.Text != this.txtConfirmPassword.Text)
            {
                MessageBox.Show(this, Translator.Lang.GetString("@AddNewUserRole_PasswordMismatch"));
                return;
            }

            // The results are set only once every check passes. Until then they stay null,
            // including after Cancel.
            this.Username = name;
            this.DecryptedPassword = this.txtPassword.Text;
            this.RoleType = this.roles[this.cbRole.SelectedIndex];

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #region WINFORMS CONTROLLERS

        /// <summary>
        /// Lays the dialog out in code: a label and a field per row, the buttons below.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpFields = new TableLayoutPanel();
            this.lblUsername = new Label();
            this.txtUsername = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.lblConfirmPassword = new Label();
            this.txtConfirmPassword = new TextBox();
            this.lblRole = new Label();
            this.cbRole = new ComboBox();
            this.flpButtons = new FlowLayoutPanel();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.tlpFields.SuspendLayout();
            this.flpButtons.SuspendLayout();
            this.SuspendLayout();

            this.tlpFields.ColumnCount = 2;
            this.tlpFields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tlpFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpFields.Dock = DockStyle.Fill;
            this.tlpFields.Padding = new Padding(8);
            this.tlpFields.RowCount = 4;
            this.tlpFields.Controls.Add(this.lblUsername, 0, 0);
            this.tlpFields.Controls.Add(this.txtUsername, 1, 0);
            this.tlpFields.Controls.Add(this.lblPassword, 0, 1);
            this.tlpFields.Controls.Add(this.txtPassword, 1, 1);
            this.tlpFields.Controls.Add(this.lblConfirmPassword, 0, 2);
            this.tlpFields.Controls.Add(this.txtConfirmPassword, 1, 2);
            this.tlpFields.Controls.Add(this.lblRole, 0, 3);
            this.tlpFields.Controls.Add(this.cbRole, 1, 3);
            this.tlpFields.Name = "tlpFields";

            this.lblUsername.Anchor = AnchorStyles.Left;
            this.lblUsername.AutoSize = true;
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Text = Translator.Lang.GetString("@AddNewUserRole_Username");

            this.txtUsername.Dock = DockStyle.Fill;
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.TabIndex = 0;

            this.lblPassword.Anchor = AnchorStyles.Left;
            this.lblPassword.AutoSize = true;
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Text = Translator.Lang.GetString("@AddNewUserRole_Password");

            this.txtPassword.Dock = DockStyle.Fill;
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;

            this.lblConfirmPassword.Anchor = AnchorStyles.Left;
            this.lblConfirmPassword.AutoSize = true;
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            this.lblConfirmPassword.Text = Translator.Lang.GetString("@AddNewUserRole_ConfirmPassword");

            this.txtConfirmPassword.Dock = DockStyle.Fill;
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.TabIndex = 2;
            this.txtConfirmPassword.UseSystemPasswordChar = true;

            this.lblRole.Anchor = AnchorStyles.Left;
            this.lblRole.AutoSize = true;
            this.lblRole.Name = "lblRole";
            this.lblRole.Text = Translator.Lang.GetString("@AddNewUserRole_Role");

            this.cbRole.Dock = DockStyle.Fill;
            this.cbRole.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRole.Name = "cbRole";
            this.cbRole.TabIndex = 3;

            this.flpButtons.AutoSize = true;
            this.flpButtons.Controls.Add(this.btnCancel);
            this.flpButtons.Controls.Add(this.btnOk);
            this.flpButtons.Dock = DockStyle.Bottom;
            this.flpButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flpButtons.Name = "flpButtons";
            this.flpButtons.Padding = new Padding(4);

            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = Translator.Lang.GetString("@AddNewUserRole_Ok");
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);

            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = Translator.Lang.GetString("@AddNewUserRole_Cancel");
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnOk;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 170);
            this.Controls.Add(this.tlpFields);
            this.Controls.Add(this.flpButtons);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddNewUserRole";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Translator.Lang.GetString("@AddNewUserRole_Title");
            this.tlpFields.ResumeLayout(false);
            this.tlpFields.PerformLayout();
            this.flpButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
