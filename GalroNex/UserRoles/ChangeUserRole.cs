using System;
using System.Windows.Forms;

using SytaDor.auth;
using SytaDor.UserRole;

using Trident;

namespace GalroNex.UserRoles
{
    /// <summary>
    /// Changes the password of a login account and, in admin mode (an administrator editing
    /// another account), its role. Leaving both password fields empty keeps the password. A new
    /// password is typed twice and handed back encrypted the way the user role file stores it.
    /// </summary>
    public class ChangeUserRole : Form
    {
        private bool isI18N;
        private UserRolesEnum[] roles;

        private TableLayoutPanel tlpFields;
        private Label lblUsername;
        private TextBox txtUsername;
        private Label lblNewPassword;
        private TextBox txtNewPassword;
        private Label lblConfirmPassword;
        private TextBox txtConfirmPassword;
        private Label lblRole;
        private ComboBox cbRole;
        private FlowLayoutPanel flpButtons;
        private Button btnOk;
        private Button btnCancel;

        public ChangeUserRole(INtiUserRole userRole, bool isAdminMode, bool isI18N)
        {
            this.InitializeComponent();
            this.isI18N = isI18N;

            this.txtUsername.Text = userRole.Username;
            // Preset so the role stays as it was when no role is selected.
            this.RoleType = userRole.UserType;

            this.roles = (UserRolesEnum[])Enum.GetValues(typeof(UserRolesEnum));
            foreach (UserRolesEnum role in this.roles)
                this.cbRole.Items.Add(role.Description());
            // If the account's role is not among roles, this is -1 and the combo shows nothing.
            // btnOk_Click then keeps the preset RoleType.
            this.cbRole.SelectedIndex = Array.IndexOf(this.roles, userRole.UserType);
            // Outside admin mode the combo stays on the current role, so OK hands that role back
            // unchanged.
            this.cbRole.Enabled = isAdminMode;
        }

        /// <summary>
        /// The new password, encrypted; empty when the password is kept.
        /// </summary>
        public string NewEncryptedPassword { get; private set; }

        public UserRolesEnum RoleType { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // This runs before the empty check, so filling in only one field is a mismatch, not a
            // kept password.
            if (this.txtNewPassword.Text != this.txtConfirmPassword.Text)
            {
                MessageBox.Show(this, Translator.Lang.GetString("@ChangeUserRole_PasswordMismatch"));
                return;
            }

            if (this.txtNewPassword.Text.Length > 0)
            {
                // isI18N picks UTF-8 or ASCII encryption. It has to agree with how the caller's
                // user role file stores passwords.
                if (this.isI18N)
                    this.NewEncryptedPassword = ByteShift.EncryptPasswordUtf8(this.txtNewPassword.Text);
                else
                    this.NewEncryptedPassword = ByteShift.EncryptPasswordAscii(this.txtNewPassword.Text);
            }
            else
                this.NewEncryptedPassword = string.Empty;

            if (this.cbRole.SelectedIndex >= 0)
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
            this.lblNewPassword = new Label();
            this.txtNewPassword = new TextBox();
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
            this.tlpFields.Controls.Add(this.lblNewPassword, 0, 1);
            this.tlpFields.Controls.Add(this.txtNewPassword, 1, 1);
            this.tlpFields.Controls.Add(this.lblConfirmPassword, 0, 2);
            this.tlpFields.Controls.Add(this.txtConfirmPassword, 1, 2);
            this.tlpFields.Controls.Add(this.lblRole, 0, 3);
            this.tlpFields.Controls.Add(this.cbRole, 1, 3);
            this.tlpFields.Name = "tlpFields";

            this.lblUsername.Anchor = AnchorStyles.Left;
            this.lblUsername.AutoSize = true;
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Text = Translator.Lang.GetString("@ChangeUserRole_Username");

            this.txtUsername.Dock = DockStyle.Fill;
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.ReadOnly = true;
            this.txtUsername.TabStop = false;

            this.lblNewPassword.Anchor = AnchorStyles.Left;
            this.lblNewPassword.AutoSize = true;
            this.lblNewPassword.Name = "lblNewPassword";
            this.lblNewPassword.Text = Translator.Lang.GetString("@ChangeUserRole_NewPassword");

            this.txtNewPassword.Dock = DockStyle.Fill;
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.TabIndex = 0;
            this.txtNewPassword.UseSystemPasswordChar = true;

            this.lblConfirmPassword.Anchor = AnchorStyles.Left;
            this.lblConfirmPassword.AutoSize = true;
            this.lblConfirmPassword.Name = "lblConfirmPassword";
            this.lblConfirmPassword.Text = Translator.Lang.GetString("@ChangeUserRole_ConfirmPassword");

            this.txtConfirmPassword.Dock = DockStyle.Fill;
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.txtConfirmPassword.TabIndex = 1;
            this.txtConfirmPassword.UseSystemPasswordChar = true;

            this.lblRole.Anchor = AnchorStyles.Left;
            this.lblRole.AutoSize = true;
            this.lblRole.Name = "lblRole";
            this.lblRole.Text = Translator.Lang.GetString("@ChangeUserRole_Role");

            this.cbRole.Dock = DockStyle.Fill;
            this.cbRole.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbRole.Name = "cbRole";
            this.cbRole.TabIndex = 2;

            this.flpButtons.AutoSize = true;
            this.flpButtons.Controls.Add(this.btnCancel);
            this.flpButtons.Controls.Add(this.btnOk);
            this.flpButtons.Dock = DockStyle.Bottom;
            this.flpButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flpButtons.Name = "flpButtons";
            this.flpButtons.Padding = new Padding(4);

            this.btnOk.Name = "btnOk";
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = Translator.Lang.GetString("@ChangeUserRole_Ok");
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);

            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = Translator.Lang.GetString("@ChangeUserRole_Cancel");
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
            this.Name = "ChangeUserRole";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Translator.Lang.GetString("@ChangeUserRole_Title");
            this.tlpFields.ResumeLayout(false);
            this.tlpFields.PerformLayout();
            this.flpButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
