namespace GalroNex.AlertsAlarms
{
    partial class FrmSmtpSetup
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSmtpSetup));
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.groupSmtpSettings = new System.Windows.Forms.GroupBox();
            this.lblIsTslConnection = new System.Windows.Forms.Label();
            this.chkIsTslConnection = new System.Windows.Forms.CheckBox();
            this.lblIsSslConnection = new System.Windows.Forms.Label();
            this.chkIsSslConnection = new System.Windows.Forms.CheckBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblIsAuthRequired = new System.Windows.Forms.Label();
            this.chkIsAuthRequired = new System.Windows.Forms.CheckBox();
            this.nTxtPort = new NumericTextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblHostName = new System.Windows.Forms.Label();
            this.txtHostName = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.groupSmtpSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.errorProvider.SetError(this.btnClose, resources.GetString("btnClose.Error"));
            this.errorProvider.SetIconAlignment(this.btnClose, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnClose.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnClose, ((int)(resources.GetObject("btnClose.IconPadding"))));
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.errorProvider.SetError(this.btnSave, resources.GetString("btnSave.Error"));
            this.errorProvider.SetIconAlignment(this.btnSave, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnSave.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnSave, ((int)(resources.GetObject("btnSave.IconPadding"))));
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // groupSmtpSettings
            // 
            resources.ApplyResources(this.groupSmtpSettings, "groupSmtpSettings");
            this.groupSmtpSettings.Controls.Add(this.lblIsTslConnection);
            this.groupSmtpSettings.Controls.Add(this.chkIsTslConnection);
            this.groupSmtpSettings.Controls.Add(this.lblIsSslConnection);
            this.groupSmtpSettings.Controls.Add(this.chkIsSslConnection);
            this.groupSmtpSettings.Controls.Add(this.txtPassword);
            this.groupSmtpSettings.Controls.Add(this.lblPassword);
            this.groupSmtpSettings.Controls.Add(this.txtUsername);
            this.groupSmtpSettings.Controls.Add(this.lblUsername);
            this.groupSmtpSettings.Controls.Add(this.lblIsAuthRequired);
            this.groupSmtpSettings.Controls.Add(this.chkIsAuthRequired);
            this.groupSmtpSettings.Controls.Add(this.nTxtPort);
            this.groupSmtpSettings.Controls.Add(this.lblPort);
            this.groupSmtpSettings.Controls.Add(this.lblHostName);
            this.groupSmtpSettings.Controls.Add(this.txtHostName);
            this.errorProvider.SetError(this.groupSmtpSettings, resources.GetString("groupSmtpSettings.Error"));
            this.errorProvider.SetIconAlignment(this.groupSmtpSettings, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupSmtpSettings.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.groupSmtpSettings, ((int)(resources.GetObject("groupSmtpSettings.IconPadding"))));
            this.groupSmtpSettings.Name = "groupSmtpSettings";
            this.groupSmtpSettings.TabStop = false;
            this.groupSmtpSettings.Validating += new System.ComponentModel.CancelEventHandler(this.groupSmtpSettings_Validating);
            // 
            // lblIsTslConnection
            // 
            resources.ApplyResources(this.lblIsTslConnection, "lblIsTslConnection");
            this.errorProvider.SetError(this.lblIsTslConnection, resources.GetString("lblIsTslConnection.Error"));
            this.errorProvider.SetIconAlignment(this.lblIsTslConnection, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblIsTslConnection.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblIsTslConnection, ((int)(resources.GetObject("lblIsTslConnection.IconPadding"))));
            this.lblIsTslConnection.Name = "lblIsTslConnection";
            this.lblIsTslConnection.Click += new System.EventHandler(this.lblIsTslConnection_Click);
            // 
            // chkIsTslConnection
            // 
            resources.ApplyResources(this.chkIsTslConnection, "chkIsTslConnection");
            this.errorProvider.SetError(this.chkIsTslConnection, resources.GetString("chkIsTslConnection.Error"));
            this.errorProvider.SetIconAlignment(this.chkIsTslConnection, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkIsTslConnection.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkIsTslConnection, ((int)(resources.GetObject("chkIsTslConnection.IconPadding"))));
            this.chkIsTslConnection.Name = "chkIsTslConnection";
            this.chkIsTslConnection.UseVisualStyleBackColor = true;
            this.chkIsTslConnection.CheckedChanged += new System.EventHandler(this.FieldChangedHandler);
            // 
            // lblIsSslConnection
            // 
            resources.ApplyResources(this.lblIsSslConnection, "lblIsSslConnection");
            this.errorProvider.SetError(this.lblIsSslConnection, resources.GetString("lblIsSslConnection.Error"));
            this.errorProvider.SetIconAlignment(this.lblIsSslConnection, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblIsSslConnection.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblIsSslConnection, ((int)(resources.GetObject("lblIsSslConnection.IconPadding"))));
            this.lblIsSslConnection.Name = "lblIsSslConnection";
            this.lblIsSslConnection.Click += new System.EventHandler(this.lblIsSslConnection_Click);
            // 
            // chkIsSslConnection
            // 
            resources.ApplyResources(this.chkIsSslConnection, "chkIsSslConnection");
            this.errorProvider.SetError(this.chkIsSslConnection, resources.GetString("chkIsSslConnection.Error"));
            this.errorProvider.SetIconAlignment(this.chkIsSslConnection, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkIsSslConnection.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkIsSslConnection, ((int)(resources.GetObject("chkIsSslConnection.IconPadding"))));
            this.chkIsSslConnection.Name = "chkIsSslConnection";
            this.chkIsSslConnection.UseVisualStyleBackColor = true;
            this.chkIsSslConnection.CheckedChanged += new System.EventHandler(this.FieldChangedHandler);
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.errorProvider.SetError(this.txtPassword, resources.GetString("txtPassword.Error"));
            this.errorProvider.SetIconAlignment(this.txtPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtPassword.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtPassword, ((int)(resources.GetObject("txtPassword.IconPadding"))));
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.TextChanged += new System.EventHandler(this.FieldChangedHandler);
            this.txtPassword.Validating += new System.ComponentModel.CancelEventHandler(this.txtPassword_Validating);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.errorProvider.SetError(this.lblPassword, resources.GetString("lblPassword.Error"));
            this.errorProvider.SetIconAlignment(this.lblPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblPassword.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblPassword, ((int)(resources.GetObject("lblPassword.IconPadding"))));
            this.lblPassword.Name = "lblPassword";
            // 
            // txtUsername
            // 
            resources.ApplyResources(this.txtUsername, "txtUsername");
            this.errorProvider.SetError(this.txtUsername, resources.GetString("txtUsername.Error"));
            this.errorProvider.SetIconAlignment(this.txtUsername, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtUsername.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtUsername, ((int)(resources.GetObject("txtUsername.IconPadding"))));
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.TextChanged += new System.EventHandler(this.FieldChangedHandler);
            this.txtUsername.Validating += new System.ComponentModel.CancelEventHandler(this.txtUsername_Validating);
            // 
            // lblUsername
            // 
            resources.ApplyResources(this.lblUsername, "lblUsername");
            this.errorProvider.SetError(this.lblUsername, resources.GetString("lblUsername.Error"));
            this.errorProvider.SetIconAlignment(this.lblUsername, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblUsername.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblUsername, ((int)(resources.GetObject("lblUsername.IconPadding"))));
            this.lblUsername.Name = "lblUsername";
            // 
            // lblIsAuthRequired
            // 
            resources.ApplyResources(this.lblIsAuthRequired, "lblIsAuthRequired");
            this.errorProvider.SetError(this.lblIsAuthRequired, resources.GetString("lblIsAuthRequired.Error"));
            this.errorProvider.SetIconAlignment(this.lblIsAuthRequired, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblIsAuthRequired.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblIsAuthRequired, ((int)(resources.GetObject("lblIsAuthRequired.IconPadding"))));
            this.lblIsAuthRequired.Name = "lblIsAuthRequired";
            this.lblIsAuthRequired.Click += new System.EventHandler(this.lblIsAuthRequired_Click);
            // 
            // chkIsAuthRequired
            // 
            resources.ApplyResources(this.chkIsAuthRequired, "chkIsAuthRequired");
            this.errorProvider.SetError(this.chkIsAuthRequired, resources.GetString("chkIsAuthRequired.Error"));
            this.errorProvider.SetIconAlignment(this.chkIsAuthRequired, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chkIsAuthRequired.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chkIsAuthRequired, ((int)(resources.GetObject("chkIsAuthRequired.IconPadding"))));
            this.chkIsAuthRequired.Name = "chkIsAuthRequired";
            this.chkIsAuthRequired.UseVisualStyleBackColor = true;
            this.chkIsAuthRequired.CheckedChanged += new System.EventHandler(this.chkIsAuthRequired_CheckedChanged);
            // 
            // nTxtPort
            // 
            resources.ApplyResources(this.nTxtPort, "nTxtPort");
            this.nTxtPort.AllowDecimalEntry = false;
            this.nTxtPort.AllowSeparatorChar = false;
            this.nTxtPort.DisplayName = "nTxtPort";
            this.errorProvider.SetError(this.nTxtPort, resources.GetString("nTxtPort.Error"));
            this.errorProvider.SetIconAlignment(this.nTxtPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("nTxtPort.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.nTxtPort, ((int)(resources.GetObject("nTxtPort.IconPadding"))));
            this.nTxtPort.ListSeparationChar = ',';
            this.nTxtPort.MaxValue = 65535D;
            this.nTxtPort.MinValue = 0D;
            this.nTxtPort.Name = "nTxtPort";
            this.nTxtPort.PreventInvalidInput = true;
            this.nTxtPort.TextChanged += new System.EventHandler(this.FieldChangedHandler);
            this.nTxtPort.Validating += new System.ComponentModel.CancelEventHandler(this.nTxtPort_Validating);
            // 
            // lblPort
            // 
            resources.ApplyResources(this.lblPort, "lblPort");
            this.errorProvider.SetError(this.lblPort, resources.GetString("lblPort.Error"));
            this.errorProvider.SetIconAlignment(this.lblPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblPort.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblPort, ((int)(resources.GetObject("lblPort.IconPadding"))));
            this.lblPort.Name = "lblPort";
            // 
            // lblHostName
            // 
            resources.ApplyResources(this.lblHostName, "lblHostName");
            this.errorProvider.SetError(this.lblHostName, resources.GetString("lblHostName.Error"));
            this.errorProvider.SetIconAlignment(this.lblHostName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblHostName.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblHostName, ((int)(resources.GetObject("lblHostName.IconPadding"))));
            this.lblHostName.Name = "lblHostName";
            // 
            // txtHostName
            // 
            resources.ApplyResources(this.txtHostName, "txtHostName");
            this.errorProvider.SetError(this.txtHostName, resources.GetString("txtHostName.Error"));
            this.errorProvider.SetIconAlignment(this.txtHostName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtHostName.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtHostName, ((int)(resources.GetObject("txtHostName.IconPadding"))));
            this.txtHostName.Name = "txtHostName";
            this.txtHostName.TextChanged += new System.EventHandler(this.FieldChangedHandler);
            this.txtHostName.Validating += new System.ComponentModel.CancelEventHandler(this.txtHostName_Validating);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.btnClose);
            this.errorProvider.SetError(this.panel1, resources.GetString("panel1.Error"));
            this.errorProvider.SetIconAlignment(this.panel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.panel1, ((int)(resources.GetObject("panel1.IconPadding"))));
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.groupSmtpSettings);
            this.errorProvider.SetError(this.panel2, resources.GetString("panel2.Error"));
            this.errorProvider.SetIconAlignment(this.panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel2.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.panel2, ((int)(resources.GetObject("panel2.IconPadding"))));
            this.panel2.Name = "panel2";
            // 
            // FrmSmtpSetup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "FrmSmtpSetup";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmSmtpSetup_FormClosing);
            this.Shown += new System.EventHandler(this.FrmSmtpSetup_Shown);
            this.groupSmtpSettings.ResumeLayout(false);
            this.groupSmtpSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.GroupBox groupSmtpSettings;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label lblHostName;
        private System.Windows.Forms.TextBox txtHostName;
        private NumericTextBox nTxtPort;
        private System.Windows.Forms.Label lblIsAuthRequired;
        private System.Windows.Forms.CheckBox chkIsAuthRequired;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label lblIsTslConnection;
        private System.Windows.Forms.CheckBox chkIsTslConnection;
        private System.Windows.Forms.Label lblIsSslConnection;
        private System.Windows.Forms.CheckBox chkIsSslConnection;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
    }
}
