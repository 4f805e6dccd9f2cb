using System.ComponentModel;
using GalroNex.General;
namespace GalroNex.AlertsAlarms
{
    partial class FrmAlertNotifications  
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAlertNotifications));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.pnlEmailNotifications = new System.Windows.Forms.Panel();
            this.grbNotification = new System.Windows.Forms.GroupBox();
            this.lstbEmailNfc = new System.Windows.Forms.ListBox();
            this.pnlNotificationDetail = new System.Windows.Forms.Panel();
            this.groupTriggers = new System.Windows.Forms.GroupBox();
            this.tlpTriggers = new System.Windows.Forms.TableLayoutPanel();
            this.chbSelectAll = new System.Windows.Forms.CheckBox();
            this.flpCtrlNfcTriggers = new System.Windows.Forms.FlowLayoutPanel();
            this.lblTriggerErrorDisplay = new System.Windows.Forms.Label();
            this.groupEmailRecipients = new System.Windows.Forms.GroupBox();
            this.lblEmailRecipientErrorDisplay = new System.Windows.Forms.Label();
            this.txtEmailRcp = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chbGroupEnabled = new System.Windows.Forms.CheckBox();
            this.lblIsGroupEnabled = new System.Windows.Forms.Label();
            this.txtEmailSubjectPrefix = new System.Windows.Forms.TextBox();
            this.lblEmailSubjectPrefix = new System.Windows.Forms.Label();
            this.txtSourceEmailAddress = new System.Windows.Forms.TextBox();
            this.lblSourceEmailAddress = new System.Windows.Forms.Label();
            this.lblNotificationTitle = new System.Windows.Forms.Label();
            this.txtNotificationTitle = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnlButton = new System.Windows.Forms.Panel();
            this.btnSendTestEmail = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlEmailNotifications.SuspendLayout();
            this.grbNotification.SuspendLayout();
            this.pnlNotificationDetail.SuspendLayout();
            this.groupTriggers.SuspendLayout();
            this.tlpTriggers.SuspendLayout();
            this.groupEmailRecipients.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panel1.SuspendLayout();
            this.pnlButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.errorProvider.SetError(this.splitContainer1, resources.GetString("splitContainer1.Error"));
            this.errorProvider.SetIconAlignment(this.splitContainer1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("splitContainer1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.splitContainer1, ((int)(resources.GetObject("splitContainer1.IconPadding"))));
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.pnlEmailNotifications);
            this.errorProvider.SetError(this.splitContainer1.Panel1, resources.GetString("splitContainer1.Panel1.Error"));
            this.errorProvider.SetIconAlignment(this.splitContainer1.Panel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("splitContainer1.Panel1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.splitContainer1.Panel1, ((int)(resources.GetObject("splitContainer1.Panel1.IconPadding"))));
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.pnlNotificationDetail);
            this.errorProvider.SetError(this.splitContainer1.Panel2, resources.GetString("splitContainer1.Panel2.Error"));
            this.errorProvider.SetIconAlignment(this.splitContainer1.Panel2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("splitContainer1.Panel2.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.splitContainer1.Panel2, ((int)(resources.GetObject("splitContainer1.Panel2.IconPadding"))));
            // 
            // pnlEmailNotifications
            // 
            resources.ApplyResources(this.pnlEmailNotifications, "pnlEmailNotifications");
            this.pnlEmailNotifications.Controls.Add(this.grbNotification);
            this.errorProvider.SetError(this.pnlEmailNotifications, resources.GetString("pnlEmailNotifications.Error"));
            this.errorProvider.SetIconAlignment(this.pnlEmailNotifications, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlEmailNotifications.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.pnlEmailNotifications, ((int)(resources.GetObject("pnlEmailNotifications.IconPadding"))));
            this.pnlEmailNotifications.Name = "pnlEmailNotifications";
            // 
            // grbNotification
            // 
            resources.ApplyResources(this.grbNotification, "grbNotification");
            this.grbNotification.Controls.Add(this.lstbEmailNfc);
            this.errorProvider.SetError(this.grbNotification, resources.GetString("grbNotification.Error"));
            this.errorProvider.SetIconAlignment(this.grbNotification, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("grbNotification.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.grbNotification, ((int)(resources.GetObject("grbNotification.IconPadding"))));
            this.grbNotification.Name = "grbNotification";
            this.grbNotification.TabStop = false;
            // 
            // lstbEmailNfc
            // 
            resources.ApplyResources(this.lstbEmailNfc, "lstbEmailNfc");
            this.errorProvider.SetError(this.lstbEmailNfc, resources.GetString("lstbEmailNfc.Error"));
            this.lstbEmailNfc.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.lstbEmailNfc, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lstbEmailNfc.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lstbEmailNfc, ((int)(resources.GetObject("lstbEmailNfc.IconPadding"))));
            this.lstbEmailNfc.Name = "lstbEmailNfc";
            this.lstbEmailNfc.SelectedIndexChanged += new System.EventHandler(this.lstbEmailNfc_SelectedIndexChanged);
            this.lstbEmailNfc.MouseEnter += new System.EventHandler(this.lstbEmailNfc_MouseEnter);
            this.lstbEmailNfc.MouseLeave += new System.EventHandler(this.lstbEmailNfc_MouseLeave);
            // 
            // pnlNotificationDetail
            // 
            resources.ApplyResources(this.pnlNotificationDetail, "pnlNotificationDetail");
            this.pnlNotificationDetail.Controls.Add(this.groupTriggers);
            this.pnlNotificationDetail.Controls.Add(this.groupEmailRecipients);
            this.pnlNotificationDetail.Controls.Add(this.groupBox2);
            this.errorProvider.SetError(this.pnlNotificationDetail, resources.GetString("pnlNotificationDetail.Error"));
            this.errorProvider.SetIconAlignment(this.pnlNotificationDetail, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlNotificationDetail.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.pnlNotificationDetail, ((int)(resources.GetObject("pnlNotificationDetail.IconPadding"))));
            this.pnlNotificationDetail.Name = "pnlNotificationDetail";
            this.pnlNotificationDetail.Validating += new System.ComponentModel.CancelEventHandler(this.pnlNotificationDetail_Validating);
            // 
            // groupTriggers
            // 
            resources.ApplyResources(this.groupTriggers, "groupTriggers");
            this.groupTriggers.Controls.Add(this.tlpTriggers);
            this.groupTriggers.Controls.Add(this.lblTriggerErrorDisplay);
            this.errorProvider.SetError(this.groupTriggers, resources.GetString("groupTriggers.Error"));
            this.errorProvider.SetIconAlignment(this.groupTriggers, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupTriggers.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.groupTriggers, ((int)(resources.GetObject("groupTriggers.IconPadding"))));
            this.groupTriggers.Name = "groupTriggers";
            this.groupTriggers.TabStop = false;
            // 
            // tlpTriggers
            // 
            resources.ApplyResources(this.tlpTriggers, "tlpTriggers");
            this.tlpTriggers.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tlpTriggers.Controls.Add(this.chbSelectAll, 1, 0);
            this.tlpTriggers.Controls.Add(this.flpCtrlNfcTriggers, 0, 1);
            this.errorProvider.SetError(this.tlpTriggers, resources.GetString("tlpTriggers.Error"));
            this.errorProvider.SetIconAlignment(this.tlpTriggers, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("tlpTriggers.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.tlpTriggers, ((int)(resources.GetObject("tlpTriggers.IconPadding"))));
            this.tlpTriggers.Name = "tlpTriggers";
            // 
            // chbSelectAll
            // 
            resources.ApplyResources(this.chbSelectAll, "chbSelectAll");
            this.errorProvider.SetError(this.chbSelectAll, resources.GetString("chbSelectAll.Error"));
            this.errorProvider.SetIconAlignment(this.chbSelectAll, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chbSelectAll.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chbSelectAll, ((int)(resources.GetObject("chbSelectAll.IconPadding"))));
            this.chbSelectAll.Name = "chbSelectAll";
            this.chbSelectAll.UseVisualStyleBackColor = true;
            this.chbSelectAll.CheckedChanged += new System.EventHandler(this.chbSelectAll_CheckedChanged);
            this.chbSelectAll.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chbSelectAll_MouseUp);
            // 
            // flpCtrlNfcTriggers
            // 
            resources.ApplyResources(this.flpCtrlNfcTriggers, "flpCtrlNfcTriggers");
            this.flpCtrlNfcTriggers.BackColor = System.Drawing.Color.White;
            this.tlpTriggers.SetColumnSpan(this.flpCtrlNfcTriggers, 2);
            this.errorProvider.SetError(this.flpCtrlNfcTriggers, resources.GetString("flpCtrlNfcTriggers.Error"));
            this.errorProvider.SetIconAlignment(this.flpCtrlNfcTriggers, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("flpCtrlNfcTriggers.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.flpCtrlNfcTriggers, ((int)(resources.GetObject("flpCtrlNfcTriggers.IconPadding"))));
            this.flpCtrlNfcTriggers.Name = "flpCtrlNfcTriggers";
            // 
            // lblTriggerErrorDisplay
            // 
            resources.ApplyResources(this.lblTriggerErrorDisplay, "lblTriggerErrorDisplay");
            this.lblTriggerErrorDisplay.BackColor = System.Drawing.Color.Transparent;
            this.errorProvider.SetError(this.lblTriggerErrorDisplay, resources.GetString("lblTriggerErrorDisplay.Error"));
            this.errorProvider.SetIconAlignment(this.lblTriggerErrorDisplay, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblTriggerErrorDisplay.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblTriggerErrorDisplay, ((int)(resources.GetObject("lblTriggerErrorDisplay.IconPadding"))));
            this.lblTriggerErrorDisplay.Name = "lblTriggerErrorDisplay";
            // 
            // groupEmailRecipients
            // 
            resources.ApplyResources(this.groupEmailRecipients, "groupEmailRecipients");
            this.groupEmailRecipients.Controls.Add(this.lblEmailRecipientErrorDisplay);
            this.groupEmailRecipients.Controls.Add(this.txtEmailRcp);
            this.errorProvider.SetError(this.groupEmailRecipients, resources.GetString("groupEmailRecipients.Error"));
            this.errorProvider.SetIconAlignment(this.groupEmailRecipients, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupEmailRecipients.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.groupEmailRecipients, ((int)(resources.GetObject("groupEmailRecipients.IconPadding"))));
            this.groupEmailRecipients.Name = "groupEmailRecipients";
            this.groupEmailRecipients.TabStop = false;
            // 
            // lblEmailRecipientErrorDisplay
            // 
            resources.ApplyResources(this.lblEmailRecipientErrorDisplay, "lblEmailRecipientErrorDisplay");
            this.lblEmailRecipientErrorDisplay.BackColor = System.Drawing.Color.Transparent;
            this.errorProvider.SetError(this.lblEmailRecipientErrorDisplay, resources.GetString("lblEmailRecipientErrorDisplay.Error"));
            this.errorProvider.SetIconAlignment(this.lblEmailRecipientErrorDisplay, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblEmailRecipientErrorDisplay.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblEmailRecipientErrorDisplay, ((int)(resources.GetObject("lblEmailRecipientErrorDisplay.IconPadding"))));
            this.lblEmailRecipientErrorDisplay.Name = "lblEmailRecipientErrorDisplay";
            // 
            // txtEmailRcp
            // 
            resources.ApplyResources(this.txtEmailRcp, "txtEmailRcp");
            this.txtEmailRcp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.errorProvider.SetError(this.txtEmailRcp, resources.GetString("txtEmailRcp.Error"));
            this.errorProvider.SetIconAlignment(this.txtEmailRcp, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtEmailRcp.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtEmailRcp, ((int)(resources.GetObject("txtEmailRcp.IconPadding"))));
            this.txtEmailRcp.Name = "txtEmailRcp";
            this.txtEmailRcp.TextChanged += new System.EventHandler(this.fieldChangedHandler);
            this.txtEmailRcp.Validating += new System.ComponentModel.CancelEventHandler(this.txtEmailRcp_Validating);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.chbGroupEnabled);
            this.groupBox2.Controls.Add(this.lblIsGroupEnabled);
            this.groupBox2.Controls.Add(this.txtEmailSubjectPrefix);
            this.groupBox2.Controls.Add(this.lblEmailSubjectPrefix);
            this.groupBox2.Controls.Add(this.txtSourceEmailAddress);
            this.groupBox2.Controls.Add(this.lblSourceEmailAddress);
            this.groupBox2.Controls.Add(this.lblNotificationTitle);
            this.groupBox2.Controls.Add(this.txtNotificationTitle);
            this.errorProvider.SetError(this.groupBox2, resources.GetString("groupBox2.Error"));
            this.errorProvider.SetIconAlignment(this.groupBox2, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBox2.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.groupBox2, ((int)(resources.GetObject("groupBox2.IconPadding"))));
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // chbGroupEnabled
            // 
            resources.ApplyResources(this.chbGroupEnabled, "chbGroupEnabled");
            this.errorProvider.SetError(this.chbGroupEnabled, resources.GetString("chbGroupEnabled.Error"));
            this.errorProvider.SetIconAlignment(this.chbGroupEnabled, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("chbGroupEnabled.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.chbGroupEnabled, ((int)(resources.GetObject("chbGroupEnabled.IconPadding"))));
            this.chbGroupEnabled.Name = "chbGroupEnabled";
            this.chbGroupEnabled.UseVisualStyleBackColor = true;
            // 
            // lblIsGroupEnabled
            // 
            resources.ApplyResources(this.lblIsGroupEnabled, "lblIsGroupEnabled");
            this.errorProvider.SetError(this.lblIsGroupEnabled, resources.GetString("lblIsGroupEnabled.Error"));
            this.errorProvider.SetIconAlignment(this.lblIsGroupEnabled, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblIsGroupEnabled.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblIsGroupEnabled, ((int)(resources.GetObject("lblIsGroupEnabled.IconPadding"))));
            this.lblIsGroupEnabled.Name = "lblIsGroupEnabled";
            // 
            // txtEmailSubjectPrefix
            // 
            resources.ApplyResources(this.txtEmailSubjectPrefix, "txtEmailSubjectPrefix");
            this.errorProvider.SetError(this.txtEmailSubjectPrefix, resources.GetString("txtEmailSubjectPrefix.Error"));
            this.errorProvider.SetIconAlignment(this.txtEmailSubjectPrefix, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtEmailSubjectPrefix.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtEmailSubjectPrefix, ((int)(resources.GetObject("txtEmailSubjectPrefix.IconPadding"))));
            this.txtEmailSubjectPrefix.Name = "txtEmailSubjectPrefix";
            this.txtEmailSubjectPrefix.TextChanged += new System.EventHandler(this.fieldChangedHandler);
            // 
            // lblEmailSubjectPrefix
            // 
            resources.ApplyResources(this.lblEmailSubjectPrefix, "lblEmailSubjectPrefix");
            this.errorProvider.SetError(this.lblEmailSubjectPrefix, resources.GetString("lblEmailSubjectPrefix.Error"));
            this.errorProvider.SetIconAlignment(this.lblEmailSubjectPrefix, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblEmailSubjectPrefix.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblEmailSubjectPrefix, ((int)(resources.GetObject("lblEmailSubjectPrefix.IconPadding"))));
            this.lblEmailSubjectPrefix.Name = "lblEmailSubjectPrefix";
            // 
            // txtSourceEmailAddress
            // 
            resources.ApplyResources(this.txtSourceEmailAddress, "txtSourceEmailAddress");
            this.errorProvider.SetError(this.txtSourceEmailAddress, resources.GetString("txtSourceEmailAddress.Error"));
            this.errorProvider.SetIconAlignment(this.txtSourceEmailAddress, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtSourceEmailAddress.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtSourceEmailAddress, ((int)(resources.GetObject("txtSourceEmailAddress.IconPadding"))));
            this.txtSourceEmailAddress.Name = "txtSourceEmailAddress";
            this.txtSourceEmailAddress.TextChanged += new System.EventHandler(this.fieldChangedHandler);
            this.txtSourceEmailAddress.Validating += new System.ComponentModel.CancelEventHandler(this.txtSourceEmailAddress_Validating);
            // 
            // lblSourceEmailAddress
            // 
            resources.ApplyResources(this.lblSourceEmailAddress, "lblSourceEmailAddress");
            this.errorProvider.SetError(this.lblSourceEmailAddress, resources.GetString("lblSourceEmailAddress.Error"));
            this.errorProvider.SetIconAlignment(this.lblSourceEmailAddress, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblSourceEmailAddress.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblSourceEmailAddress, ((int)(resources.GetObject("lblSourceEmailAddress.IconPadding"))));
            this.lblSourceEmailAddress.Name = "lblSourceEmailAddress";
            // 
            // lblNotificationTitle
            // 
            resources.ApplyResources(this.lblNotificationTitle, "lblNotificationTitle");
            this.errorProvider.SetError(this.lblNotificationTitle, resources.GetString("lblNotificationTitle.Error"));
            this.errorProvider.SetIconAlignment(this.lblNotificationTitle, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblNotificationTitle.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.lblNotificationTitle, ((int)(resources.GetObject("lblNotificationTitle.IconPadding"))));
            this.lblNotificationTitle.Name = "lblNotificationTitle";
            // 
            // txtNotificationTitle
            // 
            resources.ApplyResources(this.txtNotificationTitle, "txtNotificationTitle");
            this.errorProvider.SetError(this.txtNotificationTitle, resources.GetString("txtNotificationTitle.Error"));
            this.errorProvider.SetIconAlignment(this.txtNotificationTitle, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("txtNotificationTitle.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.txtNotificationTitle, ((int)(resources.GetObject("txtNotificationTitle.IconPadding"))));
            this.txtNotificationTitle.Name = "txtNotificationTitle";
            this.txtNotificationTitle.TextChanged += new System.EventHandler(this.fieldChangedHandler);
            this.txtNotificationTitle.Validating += new System.ComponentModel.CancelEventHandler(this.txtNotificationTitle_Validating);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Controls.Add(this.pnlButton);
            this.errorProvider.SetError(this.panel1, resources.GetString("panel1.Error"));
            this.errorProvider.SetIconAlignment(this.panel1, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panel1.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.panel1, ((int)(resources.GetObject("panel1.IconPadding"))));
            this.panel1.Name = "panel1";
            // 
            // pnlButton
            // 
            resources.ApplyResources(this.pnlButton, "pnlButton");
            this.pnlButton.Controls.Add(this.btnSendTestEmail);
            this.pnlButton.Controls.Add(this.btnRemove);
            this.pnlButton.Controls.Add(this.btnAdd);
            this.pnlButton.Controls.Add(this.btnClose);
            this.pnlButton.Controls.Add(this.btnSave);
            this.errorProvider.SetError(this.pnlButton, resources.GetString("pnlButton.Error"));
            this.errorProvider.SetIconAlignment(this.pnlButton, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("pnlButton.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.pnlButton, ((int)(resources.GetObject("pnlButton.IconPadding"))));
            this.pnlButton.Name = "pnlButton";
            // 
            // btnSendTestEmail
            // 
            resources.ApplyResources(this.btnSendTestEmail, "btnSendTestEmail");
            this.errorProvider.SetError(this.btnSendTestEmail, resources.GetString("btnSendTestEmail.Error"));
            this.errorProvider.SetIconAlignment(this.btnSendTestEmail, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnSendTestEmail.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnSendTestEmail, ((int)(resources.GetObject("btnSendTestEmail.IconPadding"))));
            this.btnSendTestEmail.Name = "btnSendTestEmail";
            this.btnSendTestEmail.UseVisualStyleBackColor = true;
            this.btnSendTestEmail.Click += new System.EventHandler(this.btnSendTestEmail_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.CausesValidation = false;
            this.errorProvider.SetError(this.btnRemove, resources.GetString("btnRemove.Error"));
            this.errorProvider.SetIconAlignment(this.btnRemove, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnRemove.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnRemove, ((int)(resources.GetObject("btnRemove.IconPadding"))));
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            this.btnRemove.MouseEnter += new System.EventHandler(this.btnDisableValidation_MouseEnter);
            this.btnRemove.MouseLeave += new System.EventHandler(this.btnDisableValidation_MouseLeave);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.errorProvider.SetError(this.btnAdd, resources.GetString("btnAdd.Error"));
            this.errorProvider.SetIconAlignment(this.btnAdd, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnAdd.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnAdd, ((int)(resources.GetObject("btnAdd.IconPadding"))));
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.CausesValidation = false;
            this.errorProvider.SetError(this.btnClose, resources.GetString("btnClose.Error"));
            this.errorProvider.SetIconAlignment(this.btnClose, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnClose.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnClose, ((int)(resources.GetObject("btnClose.IconPadding"))));
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnClose.MouseEnter += new System.EventHandler(this.btnDisableValidation_MouseEnter);
            this.btnClose.MouseLeave += new System.EventHandler(this.btnDisableValidation_MouseLeave);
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
            // FrmAlertNotifications
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.panel1);
            this.Name = "FrmAlertNotifications";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FaultNotifications_FormClosing);
            this.Shown += new System.EventHandler(this.FrmAlertNotifications_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlEmailNotifications.ResumeLayout(false);
            this.grbNotification.ResumeLayout(false);
            this.pnlNotificationDetail.ResumeLayout(false);
            this.groupTriggers.ResumeLayout(false);
            this.tlpTriggers.ResumeLayout(false);
            this.tlpTriggers.PerformLayout();
            this.groupEmailRecipients.ResumeLayout(false);
            this.groupEmailRecipients.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panel1.ResumeLayout(false);
            this.pnlButton.ResumeLayout(false);
            this.pnlButton.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlButton;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel pnlEmailNotifications;
        private System.Windows.Forms.GroupBox grbNotification;
        private System.Windows.Forms.ListBox lstbEmailNfc;
        private System.Windows.Forms.Panel pnlNotificationDetail;
        private System.Windows.Forms.Button btnSendTestEmail;
        private System.Windows.Forms.GroupBox groupTriggers;
        private System.Windows.Forms.Label lblTriggerErrorDisplay;
        private System.Windows.Forms.FlowLayoutPanel flpCtrlNfcTriggers;
        private System.Windows.Forms.GroupBox groupEmailRecipients;
        private System.Windows.Forms.TextBox txtEmailRcp;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtEmailSubjectPrefix;
        private System.Windows.Forms.Label lblEmailSubjectPrefix;
        private System.Windows.Forms.TextBox txtSourceEmailAddress;
        private System.Windows.Forms.Label lblSourceEmailAddress;
        private System.Windows.Forms.Label lblNotificationTitle;
        private System.Windows.Forms.TextBox txtNotificationTitle;
        private System.Windows.Forms.CheckBox chbGroupEnabled;
        private System.Windows.Forms.Label lblIsGroupEnabled;
        private System.Windows.Forms.TableLayoutPanel tlpTriggers;
        private System.Windows.Forms.CheckBox chbSelectAll;
        private System.Windows.Forms.Label lblEmailRecipientErrorDisplay;
    }
}
