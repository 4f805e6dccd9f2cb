namespace GalroNex.UserReg
{
    #region using statements

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using GalroNex.General;
    using GalroNex.Properties;

    #endregion

    public partial class UserRegForm : Form, IForceClose, IUploadDownload
    {
        /// <summary>
        /// Builds the control tree; layout stays suspended until every child is added, then resumes
        /// once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserRegForm));
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            this.splitContainer1 = new SplitContainer();
            this.pnlUserSelect = new Panel();
            this.dgvUsers = new DataGridView();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.newToolStripMenuItem2 = new ToolStripMenuItem();
            this.saveToolStripMenuItem2 = new ToolStripMenuItem();
            this.deleteToolStripMenuItem2 = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.findToolStripMenuItem2 = new ToolStripMenuItem();
            this.pnlUserDetails = new Panel();
            this.gbGroupDetails = new GroupBox();
            this.panelUserButtons = new Panel();
            this.tlpUserButtons = new TableLayoutPanel();
            this.btnUserCancel = new Button();
            this.btnUserDelete = new Button();
            this.btnUserSave = new Button();
            this.grpEnhancedRegistrationSecurity = new GroupBox();
            this.label21 = new Label();
            this.txtPSN = new TextBox();
            this.cbEnableEnhRegSecurity = new CheckBox();
            this.gbMultigroupSettings = new GroupBox();
            this.rbMultigroupIdUse = new RadioButton();
            this.rbMultigroupIdNone = new RadioButton();
            this.txtUserMultigroupId = new TextBox();
            this.label1 = new Label();
            this.txtUserNotes = new TextBox();
            this.txtUserId = new TextBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.txtUserAlias = new TextBox();
            this.txtSerialNumber = new TextBox();
            this.label4 = new Label();
            this.label6 = new Label();
            this.cmbPriority = new ComboBox();
            this.gbUserStatus = new GroupBox();
            this.lblUserRecordStatus = new RecordStatusLabel();
            this.btnUserStatusDisable = new Button();
            this.btnUserStatusEnable = new Button();
            this.gbEmergencySettings = new GroupBox();
            this.rbEmergencyRevertUseMultigroup = new RadioButton();
            this.rbEmergencyRevertUse = new RadioButton();
            this.rbEmergencyRevertNone = new RadioButton();
            this.txtUserEmergencyRevertGroup = new TextBox();
            this.tabControl1 = new TabControl();
            this.tabCallPrivileges = new TabPage();
            this.panelCallPrivs = new Panel();
            this.tableCallPrivs = new TableLayoutPanel();
            this.cbMci = new CheckBoxWrap();
            this.label8 = new Label();
            this.cbEi = new CheckBoxWrap();
            this.label5 = new Label();
            this.cbDr = new CheckBoxWrap();
            this.cbDi = new CheckBoxWrap();
            this.label9 = new Label();
            this.cbRmr = new CheckBoxWrap();
            this.cbRmi = new CheckBoxWrap();
            this.label13 = new Label();
            this.cbDataCallEnabled = new CheckBoxWrap();
            this.lblDataCallOptions = new Label();
            this.cbPcr = new CheckBoxWrap();
            this.cbPci = new CheckBoxWrap();
            this.label15 = new Label();
            this.cbGps = new CheckBoxWrap();
            this.cbText = new CheckBoxWrap();
            this.lblGpsTextOptions = new Label();
            this.cbSelectAll = new CheckBoxWrap();
            this.label20 = new Label();
            this.cbSwa = new CheckBoxWrap();
            this.cbEmi = new CheckBoxWrap();
            this.cbCai = new CheckBoxWrap();
            this.cbRci = new CheckBoxWrap();
            this.chbCallReceive = new CheckBox();
            this.label14 = new Label();
            this.chbPrivateCallInit = new CheckBox();
            this.cbEnableUnconfirmedLrrp = new CheckBoxWrap();
            this.cbEnableFgps = new CheckBoxWrap();
            this.cbGenericDataCall = new CheckBox();
            this.cbEr = new CheckBoxWrap();
            this.cbConfirmedTransmission = new CheckBox();
            this.cbSwt = new CheckBoxWrap();
            this.cbIndoorLocRptCapable = new CheckBoxWrap();
            this.tabSitePrivileges = new TabPage();
            this.flpSiteRestrict = new FlowLayoutPanel();
            this.pnlSiteAllCall = new Panel();
            this.gbSiteAllCall = new GroupBox();
            this.panelSiteAllCallButtons = new Panel();
            this.tlpSiteAllCallButtons = new TableLayoutPanel();
            this.btnSiteAllCallSave = new Button();
            this.btnSiteAllCallCancel = new Button();
            this.txtSiteAllCallAlias = new TextBox();
            this.txtSiteAllCallID = new TextBox();
            this.cbEnablePriorityMonitorSiteAllCall = new CheckBox();
            this.lblAlias = new Label();
            this.lblSiteAllCallID = new Label();
            this.pnlMultiGroup = new Panel();
            this.groupBox3 = new GroupBox();
            this.chbAllowPhoneAccessMultiGrp = new CheckBox();
            this.cbEnablePriorityMonitorMultiGrp = new CheckBox();
            this.panelMultigroupButtons = new Panel();
            this.tlpMultigroupButtons = new TableLayoutPanel();
            this.btnMultiDelete = new Button();
            this.btnMultiSave = new Button();
            this.btnMultiCancel = new Button();
            this.gbMultiGroupStatus = new GroupBox();
            this.lblMultigroupRecordStatus = new RecordStatusLabel();
            this.btnMultiGroupStatusDisable = new Button();
            this.btnMultiGroupStatusEnable = new Button();
            this.cmbMultiPriority = new ComboBox();
            this.label16 = new Label();
            this.label17 = new Label();
            this.txtMultiNotes = new TextBox();
            this.txtMultiAlias = new TextBox();
            this.label18 = new Label();
            this.label19 = new Label();
            this.txtMultiGroupId = new TextBox();
            this.pnlGroupDetails = new Panel();
            this.groupBox2 = new GroupBox();
            this.panelGroupButtons = new Panel();
            this.tlpGroupButtons = new TableLayoutPanel();
            this.btnGroupCancel = new Button();
            this.btnGroupDelete = new Button();
            this.btnGroupSave = new Button();
            this.chbAllowPhoneAccess = new CheckBox();
            this.cbEnablePriorityMonitor = new CheckBox();
            this.gbGroupStatus = new GroupBox();
            this.lblGroupRecordStatus = new RecordStatusLabel();
            this.btnGroupStatusDisable = new Button();
            this.btnGroupStatusEnable = new Button();
            this.cmbGroupPriority = new ComboBox();
            this.label7 = new Label();
            this.label10 = new Label();
            this.txtGroupNotes = new TextBox();
            this.txtGroupAlias = new TextBox();
            this.label11 = new Label();
            this.label12 = new Label();
            this.txtGroupId = new TextBox();
            this.menuStrip1 = new MenuStrip();
            this.userToolStripMenuItem = new ToolStripMenuItem();
            this.newToolStripMenuItem = new ToolStripMenuItem();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.findToolStripMenuItem = new ToolStripMenuItem();
            this.groupToolStripMenuItem = new ToolStripMenuItem();
            this.newToolStripMenuItem1 = new ToolStripMenuItem();
            this.saveToolStripMenuItem1 = new ToolStripMenuItem();
            this.deleteToolStripMenuItem1 = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.findToolStripMenuItem1 = new ToolStripMenuItem();
            this.multiGroupToolStripMenuItem = new ToolStripMenuItem();
            this.newMultiToolStripMenuItem = new ToolStripMenuItem();
            this.saveMultiToolStripMenuItem = new ToolStripMenuItem();
            this.deleteMultiToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.findMultiToolStripMenuItem = new ToolStripMenuItem();
            this.pnlWaiting = new Panel();
            this.pbDownloading = new ProgressBar();
            this.lblDownloading = new Label();
            this.toolStrip1 = new ToolStrip();
            this.tsbtnNewUser = new ToolStripButton();
            this.tsbtnNewGroup = new ToolStripButton();
            this.tsbtnNewMultiGroup = new ToolStripButton();
            this.tsbtnSave = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.tsbtnDelete = new ToolStripButton();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.tsbtnFind = new ToolStripButton();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.toolStripLabel1 = new ToolStripLabel();
            this.txtSearch = new ToolStripTextBox();
            this.tsbtnClearSearch = new ToolStripButton();
            this.contextMenuStrip2 = new ContextMenuStrip(this.components);
            this.userRegError = new ErrorProvider(this.components);
            this.statusStrip1 = new StatusStrip();
            this.btnRefreshList = new ToolStripSplitButton();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.lblTotalUsers = new ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new ToolStripStatusLabel();
            this.lblTotalGroups = new ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new ToolStripStatusLabel();
            this.toolStripStatusLabel6 = new ToolStripStatusLabel();
            this.lblTotalMultiGroups = new ToolStripStatusLabel();
            this.panel2 = new Panel();
            this.ttSiteInfo = new ToolTip(this.components);
            this.cbNoCirc = new CheckBoxWrap();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.pnlUserSelect.SuspendLayout();
            ((ISupportInitialize)(this.dgvUsers)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.pnlUserDetails.SuspendLayout();
            this.gbGroupDetails.SuspendLayout();
            this.panelUserButtons.SuspendLayout();
            this.tlpUserButtons.SuspendLayout();
            this.grpEnhancedRegistrationSecurity.SuspendLayout();
            this.gbMultigroupSettings.SuspendLayout();
            this.gbUserStatus.SuspendLayout();
            this.gbEmergencySettings.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabCallPrivileges.SuspendLayout();
            this.panelCallPrivs.SuspendLayout();
            this.tableCallPrivs.SuspendLayout();
            this.tabSitePrivileges.SuspendLayout();
            this.pnlSiteAllCall.SuspendLayout();
            this.gbSiteAllCall.SuspendLayout();
            this.panelSiteAllCallButtons.SuspendLayout();
            this.tlpSiteAllCallButtons.SuspendLayout();
            this.pnlMultiGroup.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panelMultigroupButtons.SuspendLayout();
            this.tlpMultigroupButtons.SuspendLayout();
            this.gbMultiGroupStatus.SuspendLayout();
            this.pnlGroupDetails.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panelGroupButtons.SuspendLayout();
            this.tlpGroupButtons.SuspendLayout();
            this.gbGroupStatus.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.pnlWaiting.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            ((ISupportInitialize)(this.userRegError)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.pnlUserSelect);
            this.splitContainer1.Panel2.Controls.Add(this.pnlUserDetails);
            this.splitContainer1.Panel2.Controls.Add(this.pnlSiteAllCall);
            this.splitContainer1.Panel2.Controls.Add(this.pnlMultiGroup);
            this.splitContainer1.Panel2.Controls.Add(this.pnlGroupDetails);
            // 
            // pnlUserSelect
            // 
            resources.ApplyResources(this.pnlUserSelect, "pnlUserSelect");
            this.pnlUserSelect.Controls.Add(this.dgvUsers);
            this.pnlUserSelect.Name = "pnlUserSelect";
            // 
            // dgvUsers
            // 
            this.dgvUsers.AllowUserToAddRows = false;
            this.dgvUsers.AllowUserToDeleteRows = false;
            this.dgvUsers.AllowUserToResizeRows = false;
            this.dgvUsers.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvUsers.BackgroundColor = Color.White;
            this.dgvUsers.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgvUsers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvUsers.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvUsers.ContextMenuStrip = this.contextMenuStrip1;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.dgvUsers.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.dgvUsers, "dgvUsers");
            this.dgvUsers.MultiSelect = false;
            this.dgvUsers.Name = "dgvUsers";
            this.dgvUsers.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dgvUsers.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvUsers.RowHeadersVisible = false;
            this.dgvUsers.RowTemplate.Height = 24;
            this.dgvUsers.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvUsers.StandardTab = true;
            this.dgvUsers.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dgvUsers_ColumnHeaderMouseClick);
            this.dgvUsers.SelectionChanged += new EventHandler(this.dgvUsers_SelectionChanged);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.newToolStripMenuItem2,
                this.saveToolStripMenuItem2,
                this.deleteToolStripMenuItem2,
                this.toolStripSeparator3,
                this.findToolStripMenuItem2});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // newToolStripMenuItem2
            // 
            this.newToolStripMenuItem2.Name = "newToolStripMenuItem2";
            resources.ApplyResources(this.newToolStripMenuItem2, "newToolStripMenuItem2");
            this.newToolStripMenuItem2.Click += new EventHandler(this.newToolStripMenuItem2_Click);
            // 
            // saveToolStripMenuItem2
            // 
            resources.ApplyResources(this.saveToolStripMenuItem2, "saveToolStripMenuItem2");
            this.saveToolStripMenuItem2.Name = "saveToolStripMenuItem2";
            this.saveToolStripMenuItem2.Click += new EventHandler(this.saveToolStripMenuItem2_Click);
            // 
            // deleteToolStripMenuItem2
            // 
            resources.ApplyResources(this.deleteToolStripMenuItem2, "deleteToolStripMenuItem2");
            this.deleteToolStripMenuItem2.Name = "deleteToolStripMenuItem2";
            this.deleteToolStripMenuItem2.Click += new EventHandler(this.deleteToolStripMenuItem2_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // findToolStripMenuItem2
            // 
            this.findToolStripMenuItem2.Name = "findToolStripMenuItem2";
            resources.ApplyResources(this.findToolStripMenuItem2, "findToolStripMenuItem2");
            this.findToolStripMenuItem2.Click += new EventHandler(this.findToolStripMenuItem2_Click);
            // 
            // pnlUserDetails
            // 
            resources.ApplyResources(this.pnlUserDetails, "pnlUserDetails");
            this.pnlUserDetails.Controls.Add(this.gbGroupDetails);
            this.pnlUserDetails.Name = "pnlUserDetails";
            // 
            // gbGroupDetails
            // 
            this.gbGroupDetails.Controls.Add(this.panelUserButtons);
            this.gbGroupDetails.Controls.Add(this.grpEnhancedRegistrationSecurity);
            this.gbGroupDetails.Controls.Add(this.gbMultigroupSettings);
            this.gbGroupDetails.Controls.Add(this.label1);
            this.gbGroupDetails.Controls.Add(this.txtUserNotes);
            this.gbGroupDetails.Controls.Add(this.txtUserId);
            this.gbGroupDetails.Controls.Add(this.label3);
            this.gbGroupDetails.Controls.Add(this.label2);
            this.gbGroupDetails.Controls.Add(this.txtUserAlias);
            this.gbGroupDetails.Controls.Add(this.txtSerialNumber);
            this.gbGroupDetails.Controls.Add(this.label4);
            this.gbGroupDetails.Controls.Add(this.label6);
            this.gbGroupDetails.Controls.Add(this.cmbPriority);
            this.gbGroupDetails.Controls.Add(this.gbUserStatus);
            this.gbGroupDetails.Controls.Add(this.gbEmergencySettings);
            this.gbGroupDetails.Controls.Add(this.tabControl1);
            resources.ApplyResources(this.gbGroupDetails, "gbGroupDetails");
            this.gbGroupDetails.Name = "gbGroupDetails";
            this.gbGroupDetails.TabStop = false;
            // 
            // panelUserButtons
            // 
            resources.ApplyResources(this.panelUserButtons, "panelUserButtons");
            this.panelUserButtons.Controls.Add(this.tlpUserButtons);
            this.panelUserButtons.Name = "panelUserButtons";
            // 
            // tlpUserButtons
            // 
            resources.ApplyResources(this.tlpUserButtons, "tlpUserButtons");
            this.tlpUserButtons.Controls.Add(this.btnUserCancel, 1, 0);
            this.tlpUserButtons.Controls.Add(this.btnUserDelete, 1, 0);
            this.tlpUserButtons.Controls.Add(this.btnUserSave, 0, 0);
            this.tlpUserButtons.Name = "tlpUserButtons";
            // 
            // btnUserCancel
            // 
            resources.ApplyResources(this.btnUserCancel, "btnUserCancel");
            this.btnUserCancel.Name = "btnUserCancel";
            this.btnUserCancel.UseVisualStyleBackColor = true;
            this.btnUserCancel.Click += new EventHandler(this.btnCancelUser_Click);
            // 
            // btnUserDelete
            // 
            resources.ApplyResources(this.btnUserDelete, "btnUserDelete");
            this.btnUserDelete.Name = "btnUserDelete";
            this.btnUserDelete.UseVisualStyleBackColor = true;
            this.btnUserDelete.EnabledChanged += new EventHandler(this.btnUserDelete_EnabledChanged);
            this.btnUserDelete.Click += new EventHandler(this.btnUserDelete_Click);
            // 
            // btnUserSave
            // 
            resources.ApplyResources(this.btnUserSave, "btnUserSave");
            this.btnUserSave.Name = "btnUserSave";
            this.btnUserSave.UseVisualStyleBackColor = true;
            this.btnUserSave.EnabledChanged += new EventHandler(this.btnUserSave_EnabledChanged);
            this.btnUserSave.Click += new EventHandler(this.btnUserSave_Click);
            // 
            // grpEnhancedRegistrationSecurity
            // 
            resources.ApplyResources(this.grpEnhancedRegistrationSecurity, "grpEnhancedRegistrationSecurity");
            this.grpEnhancedRegistrationSecurity.Controls.Add(this.label21);
            this.grpEnhancedRegistrationSecurity.Controls.Add(this.txtPSN);
            this.grpEnhancedRegistrationSecurity.Controls.Add(this.cbEnableEnhRegSecurity);
            this.grpEnhancedRegistrationSecurity.Name = "grpEnhancedRegistrationSecurity";
            this.grpEnhancedRegistrationSecurity.TabStop = false;
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // txtPSN
            // 
            this.txtPSN.AllowDrop = true;
            this.txtPSN.CharacterCasing = CharacterCasing.Upper;
            resources.ApplyResources(this.txtPSN, "txtPSN");
            this.txtPSN.Name = "txtPSN";
            this.txtPSN.TextChanged += new EventHandler(this.txtPSN_TextChanged);
            this.txtPSN.Leave += new EventHandler(this.txtPSN_Leave);
            this.txtPSN.Validating += new CancelEventHandler(this.txtPSN_Validating);
            // 
            // cbEnableEnhRegSecurity
            // 
            resources.ApplyResources(this.cbEnableEnhRegSecurity, "cbEnableEnhRegSecurity");
            this.cbEnableEnhRegSecurity.Name = "cbEnableEnhRegSecurity";
            this.cbEnableEnhRegSecurity.UseVisualStyleBackColor = true;
            this.cbEnableEnhRegSecurity.CheckedChanged += new EventHandler(this.chkEnableEnhRegSecurity_CheckedChanged);
            // 
            // gbMultigroupSettings
            // 
            this.gbMultigroupSettings.Controls.Add(this.rbMultigroupIdUse);
            this.gbMultigroupSettings.Controls.Add(this.rbMultigroupIdNone);
            this.gbMultigroupSettings.Controls.Add(this.txtUserMultigroupId);
            resources.ApplyResources(this.gbMultigroupSettings, "gbMultigroupSettings");
            this.gbMultigroupSettings.Name = "gbMultigroupSettings";
            this.gbMultigroupSettings.TabStop = false;
            // 
            // rbMultigroupIdUse
            // 
            resources.ApplyResources(this.rbMultigroupIdUse, "rbMultigroupIdUse");
            this.rbMultigroupIdUse.Name = "rbMultigroupIdUse";
            this.rbMultigroupIdUse.TabStop = true;
            this.rbMultigroupIdUse.UseVisualStyleBackColor = true;
            // 
            // rbMultigroupIdNone
            // 
            resources.ApplyResources(this.rbMultigroupIdNone, "rbMultigroupIdNone");
            this.rbMultigroupIdNone.Checked = true;
            this.rbMultigroupIdNone.Name = "rbMultigroupIdNone";
            this.rbMultigroupIdNone.TabStop = true;
            this.rbMultigroupIdNone.UseVisualStyleBackColor = true;
            this.rbMultigroupIdNone.CheckedChanged += new EventHandler(this.rbMultigroupIdNone_CheckedChanged);
            // 
            // txtUserMultigroupId
            // 
            resources.ApplyResources(this.txtUserMultigroupId, "txtUserMultigroupId");
            this.txtUserMultigroupId.Name = "txtUserMultigroupId";
            this.txtUserMultigroupId.TextChanged += new EventHandler(this.txtUserMultigroupId_TextChanged);
            this.txtUserMultigroupId.Validating += new CancelEventHandler(this.txtUserMultigroupId_Validating);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtUserNotes
            // 
            resources.ApplyResources(this.txtUserNotes, "txtUserNotes");
            this.txtUserNotes.Name = "txtUserNotes";
            this.txtUserNotes.TextChanged += new EventHandler(this.txtUserNotes_TextChanged);
            this.txtUserNotes.Validating += new CancelEventHandler(this.txtUserNotes_Validating);
            // 
            // txtUserId
            // 
            resources.ApplyResources(this.txtUserId, "txtUserId");
            this.txtUserId.Name = "txtUserId";
            this.txtUserId.TextChanged += new EventHandler(this.txtUserId_TextChanged);
            this.txtUserId.Validating += new CancelEventHandler(this.txtUserId_Validating_1);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtUserAlias
            // 
            resources.ApplyResources(this.txtUserAlias, "txtUserAlias");
            this.txtUserAlias.Name = "txtUserAlias";
            this.txtUserAlias.TextChanged += new EventHandler(this.txtUserAlias_TextChanged);
            this.txtUserAlias.Validating += new CancelEventHandler(this.txtUserAlias_Validating_1);
            // 
            // txtSerialNumber
            // 
            this.txtSerialNumber.CharacterCasing = CharacterCasing.Upper;
            resources.ApplyResources(this.txtSerialNumber, "txtSerialNumber");
            this.txtSerialNumber.Name = "txtSerialNumber";
            this.txtSerialNumber.TextChanged += new EventHandler(this.txtEsn_TextChanged);
            this.txtSerialNumber.Validating += new CancelEventHandler(this.txtEsn_Validating);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // cmbPriority
            // 
            this.cmbPriority.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPriority.FormatString = "N0";
            this.cmbPriority.FormattingEnabled = true;
            this.cmbPriority.Items.AddRange(new object[] {
                resources.GetString("cmbPriority.Items"),
                resources.GetString("cmbPriority.Items1"),
                resources.GetString("cmbPriority.Items2"),
                resources.GetString("cmbPriority.Items3"),
                resources.GetString("cmbPriority.Items4"),
                resources.GetString("cmbPriority.Items5"),
                resources.GetString("cmbPriority.Items6")});
            resources.ApplyResources(this.cmbPriority, "cmbPriority");
            this.cmbPriority.Name = "cmbPriority";
            this.cmbPriority.SelectedIndexChanged += new EventHandler(this.cmbPriority_SelectedIndexChanged);
            // 
            // gbUserStatus
            // 
            resources.ApplyResources(this.gbUserStatus, "gbUserStatus");
            this.gbUserStatus.Controls.Add(this.lblUserRecordStatus);
            this.gbUserStatus.Controls.Add(this.btnUserStatusDisable);
            this.gbUserStatus.Controls.Add(this.btnUserStatusEnable);
            this.gbUserStatus.Name = "gbUserStatus";
            this.gbUserStatus.TabStop = false;
            // 
            // lblUserRecordStatus
            // 
            resources.ApplyResources(this.lblUserRecordStatus, "lblUserRecordStatus");
            this.lblUserRecordStatus.BackColor = Color.LightCoral;
            this.lblUserRecordStatus.Name = "lblUserRecordStatus";
            this.lblUserRecordStatus.RecordStatus = false;
            // 
            // btnUserStatusDisable
            // 
            resources.ApplyResources(this.btnUserStatusDisable, "btnUserStatusDisable");
            this.btnUserStatusDisable.Name = "btnUserStatusDisable";
            this.btnUserStatusDisable.UseVisualStyleBackColor = true;
            this.btnUserStatusDisable.Click += new EventHandler(this.btnUserStatusDisable_Click);
            // 
            // btnUserStatusEnable
            // 
            resources.ApplyResources(this.btnUserStatusEnable, "btnUserStatusEnable");
            this.btnUserStatusEnable.Name = "btnUserStatusEnable";
            this.btnUserStatusEnable.UseVisualStyleBackColor = true;
            this.btnUserStatusEnable.Click += new EventHandler(this.btnUserStatusEnable_Click);
            // 
            // gbEmergencySettings
            // 
            this.gbEmergencySettings.Controls.Add(this.rbEmergencyRevertUseMultigroup);
            this.gbEmergencySettings.Controls.Add(this.rbEmergencyRevertUse);
            this.gbEmergencySettings.Controls.Add(this.rbEmergencyRevertNone);
            this.gbEmergencySettings.Controls.Add(this.txtUserEmergencyRevertGroup);
            resources.ApplyResources(this.gbEmergencySettings, "gbEmergencySettings");
            this.gbEmergencySettings.Name = "gbEmergencySettings";
            this.gbEmergencySettings.TabStop = false;
            // 
            // rbEmergencyRevertUseMultigroup
            // 
            resources.ApplyResources(this.rbEmergencyRevertUseMultigroup, "rbEmergencyRevertUseMultigroup");
            this.rbEmergencyRevertUseMultigroup.Name = "rbEmergencyRevertUseMultigroup";
            this.rbEmergencyRevertUseMultigroup.TabStop = true;
            this.rbEmergencyRevertUseMultigroup.UseVisualStyleBackColor = true;
            this.rbEmergencyRevertUseMultigroup.CheckedChanged += new EventHandler(this.rbEmergencyRevertUseMultigroup_CheckedChanged);
            // 
            // rbEmergencyRevertUse
            // 
            resources.ApplyResources(this.rbEmergencyRevertUse, "rbEmergencyRevertUse");
            this.rbEmergencyRevertUse.Name = "rbEmergencyRevertUse";
            this.rbEmergencyRevertUse.TabStop = true;
            this.rbEmergencyRevertUse.UseVisualStyleBackColor = true;
            this.rbEmergencyRevertUse.CheckedChanged += new EventHandler(this.rbEmergencyRevertUse_CheckedChanged);
            // 
            // rbEmergencyRevertNone
            // 
            resources.ApplyResources(this.rbEmergencyRevertNone, "rbEmergencyRevertNone");
            this.rbEmergencyRevertNone.Checked = true;
            this.rbEmergencyRevertNone.Name = "rbEmergencyRevertNone";
            this.rbEmergencyRevertNone.TabStop = true;
            this.rbEmergencyRevertNone.UseVisualStyleBackColor = true;
            this.rbEmergencyRevertNone.CheckedChanged += new EventHandler(this.rbEmergencyRevertNone_CheckedChanged);
            // 
            // txtUserEmergencyRevertGroup
            // 
            resources.ApplyResources(this.txtUserEmergencyRevertGroup, "txtUserEmergencyRevertGroup");
            this.txtUserEmergencyRevertGroup.Name = "txtUserEmergencyRevertGroup";
            this.txtUserEmergencyRevertGroup.TextChanged += new EventHandler(this.txtUserEmergencyRevertGroup_TextChanged);
            this.txtUserEmergencyRevertGroup.Validating += new CancelEventHandler(this.txtUserEmergencyRevertGroup_Validating);
            // 
            // tabControl1
            // 
            this.tabControl1.AllowDrop = true;
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabCallPrivileges);
            this.tabControl1.Controls.Add(this.tabSitePrivileges);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabCallPrivileges
            // 
            this.tabCallPrivileges.Controls.Add(this.panelCallPrivs);
            resources.ApplyResources(this.tabCallPrivileges, "tabCallPrivileges");
            this.tabCallPrivileges.Name = "tabCallPrivileges";
            this.tabCallPrivileges.UseVisualStyleBackColor = true;
            // 
            // panelCallPrivs
            // 
            this.panelCallPrivs.Controls.Add(this.tableCallPrivs);
            resources.ApplyResources(this.panelCallPrivs, "panelCallPrivs");
            this.panelCallPrivs.Name = "panelCallPrivs";
            // 
            // tableCallPrivs
            // 
            resources.ApplyResources(this.tableCallPrivs, "tableCallPrivs");
            this.tableCallPrivs.BackColor = SystemColors.Window;
            this.tableCallPrivs.Controls.Add(this.cbMci, 0, 23);
            this.tableCallPrivs.Controls.Add(this.label8, 0, 22);
            this.tableCallPrivs.Controls.Add(this.cbEi, 0, 21);
            this.tableCallPrivs.Controls.Add(this.label5, 0, 20);
            this.tableCallPrivs.Controls.Add(this.cbDr, 1, 19);
            this.tableCallPrivs.Controls.Add(this.cbDi, 0, 19);
            this.tableCallPrivs.Controls.Add(this.label9, 0, 18);
            this.tableCallPrivs.Controls.Add(this.cbRmr, 1, 17);
            this.tableCallPrivs.Controls.Add(this.cbRmi, 0, 17);
            this.tableCallPrivs.Controls.Add(this.label13, 0, 16);
            this.tableCallPrivs.Controls.Add(this.cbDataCallEnabled, 0, 14);
            this.tableCallPrivs.Controls.Add(this.lblDataCallOptions, 0, 13);
            this.tableCallPrivs.Controls.Add(this.cbPcr, 1, 10);
            this.tableCallPrivs.Controls.Add(this.cbPci, 0, 10);
            this.tableCallPrivs.Controls.Add(this.label15, 0, 9);
            this.tableCallPrivs.Controls.Add(this.cbGps, 0, 4);
            this.tableCallPrivs.Controls.Add(this.cbText, 1, 4);
            this.tableCallPrivs.Controls.Add(this.lblGpsTextOptions, 0, 3);
            this.tableCallPrivs.Controls.Add(this.cbSelectAll, 1, 2);
            this.tableCallPrivs.Controls.Add(this.label20, 0, 7);
            this.tableCallPrivs.Controls.Add(this.cbSwa, 0, 8);
            this.tableCallPrivs.Controls.Add(this.cbEmi, 1, 23);
            this.tableCallPrivs.Controls.Add(this.cbCai, 0, 28);
            this.tableCallPrivs.Controls.Add(this.cbRci, 0, 24);
            this.tableCallPrivs.Controls.Add(this.chbCallReceive, 1, 12);
            this.tableCallPrivs.Controls.Add(this.label14, 0, 11);
            this.tableCallPrivs.Controls.Add(this.chbPrivateCallInit, 0, 12);
            this.tableCallPrivs.Controls.Add(this.cbEnableUnconfirmedLrrp, 0, 5);
            this.tableCallPrivs.Controls.Add(this.cbEnableFgps, 0, 6);
            this.tableCallPrivs.Controls.Add(this.cbGenericDataCall, 0, 15);
            this.tableCallPrivs.Controls.Add(this.cbEr, 1, 21);
            this.tableCallPrivs.Controls.Add(this.cbConfirmedTransmission, 1, 15);
            this.tableCallPrivs.Controls.Add(this.cbSwt, 1, 8);
            this.tableCallPrivs.Controls.Add(this.cbIndoorLocRptCapable, 1, 5);
            this.tableCallPrivs.Controls.Add(this.cbNoCirc, 1, 24);
            this.tableCallPrivs.Name = "tableCallPrivs";
            // 
            // cbMci
            // 
            resources.ApplyResources(this.cbMci, "cbMci");
            this.cbMci.Name = "cbMci";
            this.cbMci.UseVisualStyleBackColor = true;
            this.cbMci.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // cbEi
            // 
            resources.ApplyResources(this.cbEi, "cbEi");
            this.cbEi.Name = "cbEi";
            this.cbEi.UseVisualStyleBackColor = true;
            this.cbEi.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbDr
            // 
            resources.ApplyResources(this.cbDr, "cbDr");
            this.cbDr.Name = "cbDr";
            this.cbDr.UseVisualStyleBackColor = true;
            this.cbDr.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // cbDi
            // 
            resources.ApplyResources(this.cbDi, "cbDi");
            this.cbDi.Name = "cbDi";
            this.cbDi.UseVisualStyleBackColor = true;
            this.cbDi.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // cbRmr
            // 
            resources.ApplyResources(this.cbRmr, "cbRmr");
            this.cbRmr.Name = "cbRmr";
            this.cbRmr.UseVisualStyleBackColor = true;
            this.cbRmr.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // cbRmi
            // 
            resources.ApplyResources(this.cbRmi, "cbRmi");
            this.cbRmi.Name = "cbRmi";
            this.cbRmi.UseVisualStyleBackColor = true;
            this.cbRmi.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // cbDataCallEnabled
            // 
            resources.ApplyResources(this.cbDataCallEnabled, "cbDataCallEnabled");
            this.cbDataCallEnabled.Name = "cbDataCallEnabled";
            this.cbDataCallEnabled.UseVisualStyleBackColor = true;
            this.cbDataCallEnabled.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // lblDataCallOptions
            // 
            resources.ApplyResources(this.lblDataCallOptions, "lblDataCallOptions");
            this.lblDataCallOptions.Name = "lblDataCallOptions";
            // 
            // cbPcr
            // 
            resources.ApplyResources(this.cbPcr, "cbPcr");
            this.cbPcr.Name = "cbPcr";
            this.cbPcr.UseVisualStyleBackColor = true;
            this.cbPcr.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // cbPci
            // 
            resources.ApplyResources(this.cbPci, "cbPci");
            this.cbPci.Name = "cbPci";
            this.cbPci.UseVisualStyleBackColor = true;
            this.cbPci.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // cbGps
            // 
            resources.ApplyResources(this.cbGps, "cbGps");
            this.cbGps.Name = "cbGps";
            this.cbGps.UseVisualStyleBackColor = true;
            this.cbGps.CheckedChanged += new EventHandler(this.cbGps_CheckedChanged);
            // 
            // cbText
            // 
            resources.ApplyResources(this.cbText, "cbText");
            this.cbText.Name = "cbText";
            this.cbText.UseVisualStyleBackColor = true;
            this.cbText.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // lblGpsTextOptions
            // 
            resources.ApplyResources(this.lblGpsTextOptions, "lblGpsTextOptions");
            this.lblGpsTextOptions.Name = "lblGpsTextOptions";
            // 
            // cbSelectAll
            // 
            resources.ApplyResources(this.cbSelectAll, "cbSelectAll");
            this.cbSelectAll.Name = "cbSelectAll";
            this.cbSelectAll.UseVisualStyleBackColor = true;
            this.cbSelectAll.CheckedChanged += new EventHandler(this.cbSelectAll_CheckedChanged);
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // cbSwa
            // 
            resources.ApplyResources(this.cbSwa, "cbSwa");
            this.cbSwa.Name = "cbSwa";
            this.cbSwa.UseVisualStyleBackColor = true;
            this.cbSwa.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // cbEmi
            // 
            resources.ApplyResources(this.cbEmi, "cbEmi");
            this.cbEmi.Name = "cbEmi";
            this.cbEmi.UseVisualStyleBackColor = true;
            this.cbEmi.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // cbCai
            // 
            resources.ApplyResources(this.cbCai, "cbCai");
            this.cbCai.Name = "cbCai";
            this.cbCai.UseVisualStyleBackColor = true;
            this.cbCai.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // cbRci
            // 
            resources.ApplyResources(this.cbRci, "cbRci");
            this.cbRci.Name = "cbRci";
            this.cbRci.UseVisualStyleBackColor = true;
            this.cbRci.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // chbCallReceive
            // 
            resources.ApplyResources(this.chbCallReceive, "chbCallReceive");
            this.chbCallReceive.Name = "chbCallReceive";
            this.chbCallReceive.UseVisualStyleBackColor = true;
            this.chbCallReceive.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // chbPrivateCallInit
            // 
            resources.ApplyResources(this.chbPrivateCallInit, "chbPrivateCallInit");
            this.chbPrivateCallInit.Name = "chbPrivateCallInit";
            this.chbPrivateCallInit.UseVisualStyleBackColor = true;
            this.chbPrivateCallInit.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // cbEnableUnconfirmedLrrp
            // 
            resources.ApplyResources(this.cbEnableUnconfirmedLrrp, "cbEnableUnconfirmedLrrp");
            this.cbEnableUnconfirmedLrrp.Name = "cbEnableUnconfirmedLrrp";
            this.cbEnableUnconfirmedLrrp.UseVisualStyleBackColor = true;
            this.cbEnableUnconfirmedLrrp.CheckedChanged += new EventHandler(this.cbEnableUnconfirmedLrrp_CheckedChanged);
            // 
            // cbEnableFgps
            // 
            resources.ApplyResources(this.cbEnableFgps, "cbEnableFgps");
            this.cbEnableFgps.Name = "cbEnableFgps";
            this.cbEnableFgps.UseVisualStyleBackColor = true;
            this.cbEnableFgps.CheckedChanged += new EventHandler(this.cbEnableFgps_CheckedChanged);
            // 
            // cbGenericDataCall
            // 
            resources.ApplyResources(this.cbGenericDataCall, "cbGenericDataCall");
            this.cbGenericDataCall.Name = "cbGenericDataCall";
            this.cbGenericDataCall.UseVisualStyleBackColor = true;
            this.cbGenericDataCall.CheckedChanged += new EventHandler(this.cbGenericDataCall_CheckedChanged);
            // 
            // cbEr
            // 
            resources.ApplyResources(this.cbEr, "cbEr");
            this.cbEr.Name = "cbEr";
            this.cbEr.UseVisualStyleBackColor = true;
            this.cbEr.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // cbConfirmedTransmission
            // 
            resources.ApplyResources(this.cbConfirmedTransmission, "cbConfirmedTransmission");
            this.cbConfirmedTransmission.Checked = true;
            this.cbConfirmedTransmission.CheckState = CheckState.Checked;
            this.cbConfirmedTransmission.Name = "cbConfirmedTransmission";
            this.cbConfirmedTransmission.UseVisualStyleBackColor = true;
            this.cbConfirmedTransmission.CheckedChanged += new EventHandler(this.cbConfirmedTransmission_CheckedChanged);
            // 
            // cbSwt
            // 
            resources.ApplyResources(this.cbSwt, "cbSwt");
            this.cbSwt.Name = "cbSwt";
            this.cbSwt.UseVisualStyleBackColor = true;
            this.cbSwt.CheckedChanged += new EventHandler(this.cb_CheckedChanged);
            // 
            // cbIndoorLocRptCapable
            // 
            resources.ApplyResources(this.cbIndoorLocRptCapable, "cbIndoorLocRptCapable");
            this.cbIndoorLocRptCapable.Name = "cbIndoorLocRptCapable";
            this.cbIndoorLocRptCapable.UseVisualStyleBackColor = true;
            this.cbIndoorLocRptCapable.CheckedChanged += new EventHandler(this.cbIndoorLocation_CheckedChanged);
            // 
            // tabSitePrivileges
            // 
            this.tabSitePrivileges.Controls.Add(this.flpSiteRestrict);
            resources.ApplyResources(this.tabSitePrivileges, "tabSitePrivileges");
            this.tabSitePrivileges.Name = "tabSitePrivileges";
            this.tabSitePrivileges.UseVisualStyleBackColor = true;
            // 
            // flpSiteRestrict
            // 
            resources.ApplyResources(this.flpSiteRestrict, "flpSiteRestrict");
            this.flpSiteRestrict.BorderStyle = BorderStyle.FixedSingle;
            this.flpSiteRestrict.Name = "flpSiteRestrict";
            // 
            // pnlSiteAllCall
            // 
            resources.ApplyResources(this.pnlSiteAllCall, "pnlSiteAllCall");
            this.pnlSiteAllCall.Controls.Add(this.gbSiteAllCall);
            this.pnlSiteAllCall.Name = "pnlSiteAllCall";
            // 
            // gbSiteAllCall
            // 
            this.gbSiteAllCall.Controls.Add(this.panelSiteAllCallButtons);
            this.gbSiteAllCall.Controls.Add(this.txtSiteAllCallAlias);
            this.gbSiteAllCall.Controls.Add(this.txtSiteAllCallID);
            this.gbSiteAllCall.Controls.Add(this.cbEnablePriorityMonitorSiteAllCall);
            this.gbSiteAllCall.Controls.Add(this.lblAlias);
            this.gbSiteAllCall.Controls.Add(this.lblSiteAllCallID);
            resources.ApplyResources(this.gbSiteAllCall, "gbSiteAllCall");
            this.gbSiteAllCall.Name = "gbSiteAllCall";
            this.gbSiteAllCall.TabStop = false;
            // 
            // panelSiteAllCallButtons
            // 
            resources.ApplyResources(this.panelSiteAllCallButtons, "panelSiteAllCallButtons");
            this.panelSiteAllCallButtons.Controls.Add(this.tlpSiteAllCallButtons);
            this.panelSiteAllCallButtons.Name = "panelSiteAllCallButtons";
            // 
            // tlpSiteAllCallButtons
            // 
            resources.ApplyResources(this.tlpSiteAllCallButtons, "tlpSiteAllCallButtons");
            this.tlpSiteAllCallButtons.Controls.Add(this.btnSiteAllCallSave, 0, 0);
            this.tlpSiteAllCallButtons.Controls.Add(this.btnSiteAllCallCancel, 1, 0);
            this.tlpSiteAllCallButtons.Name = "tlpSiteAllCallButtons";
            // 
            // btnSiteAllCallSave
            // 
            resources.ApplyResources(this.btnSiteAllCallSave, "btnSiteAllCallSave");
            this.btnSiteAllCallSave.Name = "btnSiteAllCallSave";
            this.btnSiteAllCallSave.UseVisualStyleBackColor = true;
            this.btnSiteAllCallSave.EnabledChanged += new EventHandler(this.btnSiteAllCallSave_EnabledChanged);
            this.btnSiteAllCallSave.Click += new EventHandler(this.btnSiteAllCallSave_Click);
            // 
            // btnSiteAllCallCancel
            // 
            resources.ApplyResources(this.btnSiteAllCallCancel, "btnSiteAllCallCancel");
            this.btnSiteAllCallCancel.Name = "btnSiteAllCallCancel";
            this.btnSiteAllCallCancel.UseVisualStyleBackColor = true;
            this.btnSiteAllCallCancel.Click += new EventHandler(this.btnSiteAllCallCancel_Click);
            // 
            // txtSiteAllCallAlias
            // 
            resources.ApplyResources(this.txtSiteAllCallAlias, "txtSiteAllCallAlias");
            this.txtSiteAllCallAlias.Name = "txtSiteAllCallAlias";
            // 
            // txtSiteAllCallID
            // 
            resources.ApplyResources(this.txtSiteAllCallID, "txtSiteAllCallID");
            this.txtSiteAllCallID.Name = "txtSiteAllCallID";
            // 
            // cbEnablePriorityMonitorSiteAllCall
            // 
            resources.ApplyResources(this.cbEnablePriorityMonitorSiteAllCall, "cbEnablePriorityMonitorSiteAllCall");
            this.cbEnablePriorityMonitorSiteAllCall.Name = "cbEnablePriorityMonitorSiteAllCall";
            this.cbEnablePriorityMonitorSiteAllCall.UseVisualStyleBackColor = true;
            this.cbEnablePriorityMonitorSiteAllCall.CheckedChanged += new EventHandler(this.cbEnablePriorityMonitorSiteAllCall_CheckedChanged);
            // 
            // lblAlias
            // 
            resources.ApplyResources(this.lblAlias, "lblAlias");
            this.lblAlias.Name = "lblAlias";
            // 
            // lblSiteAllCallID
            // 
            resources.ApplyResources(this.lblSiteAllCallID, "lblSiteAllCallID");
            this.lblSiteAllCallID.Name = "lblSiteAllCallID";
            // 
            // pnlMultiGroup
            // 
            resources.ApplyResources(this.pnlMultiGroup, "pnlMultiGroup");
            this.pnlMultiGroup.Controls.Add(this.groupBox3);
            this.pnlMultiGroup.Name = "pnlMultiGroup";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chbAllowPhoneAccessMultiGrp);
            this.groupBox3.Controls.Add(this.cbEnablePriorityMonitorMultiGrp);
            this.groupBox3.Controls.Add(this.panelMultigroupButtons);
            this.groupBox3.Controls.Add(this.gbMultiGroupStatus);
            this.groupBox3.Controls.Add(this.cmbMultiPriority);
            this.groupBox3.Controls.Add(this.label16);
            this.groupBox3.Controls.Add(this.label17);
            this.groupBox3.Controls.Add(this.txtMultiNotes);
            this.groupBox3.Controls.Add(this.txtMultiAlias);
            this.groupBox3.Controls.Add(this.label18);
            this.groupBox3.Controls.Add(this.label19);
            this.groupBox3.Controls.Add(this.txtMultiGroupId);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // chbAllowPhoneAccessMultiGrp
            // 
            resources.ApplyResources(this.chbAllowPhoneAccessMultiGrp, "chbAllowPhoneAccessMultiGrp");
            this.chbAllowPhoneAccessMultiGrp.Name = "chbAllowPhoneAccessMultiGrp";
            this.chbAllowPhoneAccessMultiGrp.UseVisualStyleBackColor = true;
            this.chbAllowPhoneAccessMultiGrp.CheckedChanged += new EventHandler(this.chbAllowPhoneAccessMultiGrp_CheckedChanged);
            // 
            // cbEnablePriorityMonitorMultiGrp
            // 
            resources.ApplyResources(this.cbEnablePriorityMonitorMultiGrp, "cbEnablePriorityMonitorMultiGrp");
            this.cbEnablePriorityMonitorMultiGrp.Name = "cbEnablePriorityMonitorMultiGrp";
            this.cbEnablePriorityMonitorMultiGrp.UseVisualStyleBackColor = true;
            this.cbEnablePriorityMonitorMultiGrp.CheckedChanged += new EventHandler(this.cbEnablePriorityMonitorMultiGrp_CheckedChanged);
            // 
            // panelMultigroupButtons
            // 
            resources.ApplyResources(this.panelMultigroupButtons, "panelMultigroupButtons");
            this.panelMultigroupButtons.Controls.Add(this.tlpMultigroupButtons);
            this.panelMultigroupButtons.Name = "panelMultigroupButtons";
            // 
            // tlpMultigroupButtons
            // 
            resources.ApplyResources(this.tlpMultigroupButtons, "tlpMultigroupButtons");
            this.tlpMultigroupButtons.Controls.Add(this.btnMultiDelete, 3, 0);
            this.tlpMultigroupButtons.Controls.Add(this.btnMultiSave, 0, 0);
            this.tlpMultigroupButtons.Controls.Add(this.btnMultiCancel, 1, 0);
            this.tlpMultigroupButtons.Name = "tlpMultigroupButtons";
            // 
            // btnMultiDelete
            // 
            resources.ApplyResources(this.btnMultiDelete, "btnMultiDelete");
            this.btnMultiDelete.Name = "btnMultiDelete";
            this.btnMultiDelete.UseVisualStyleBackColor = true;
            this.btnMultiDelete.EnabledChanged += new EventHandler(this.btnMultiDelete_EnabledChanged);
            this.btnMultiDelete.Click += new EventHandler(this.btnMultiDelete_Click);
            // 
            // btnMultiSave
            // 
            resources.ApplyResources(this.btnMultiSave, "btnMultiSave");
            this.btnMultiSave.Name = "btnMultiSave";
            this.btnMultiSave.UseVisualStyleBackColor = true;
            this.btnMultiSave.EnabledChanged += new EventHandler(this.btnMultiSave_EnabledChanged);
            this.btnMultiSave.Click += new EventHandler(this.btnMultiSave_Click);
            // 
            // btnMultiCancel
            // 
            resources.ApplyResources(this.btnMultiCancel, "btnMultiCancel");
            this.btnMultiCancel.Name = "btnMultiCancel";
            this.btnMultiCancel.UseVisualStyleBackColor = true;
            this.btnMultiCancel.Click += new EventHandler(this.btnCancelMultigroup_Click);
            // 
            // gbMultiGroupStatus
            // 
            resources.ApplyResources(this.gbMultiGroupStatus, "gbMultiGroupStatus");
            this.gbMultiGroupStatus.Controls.Add(this.lblMultigroupRecordStatus);
            this.gbMultiGroupStatus.Controls.Add(this.btnMultiGroupStatusDisable);
            this.gbMultiGroupStatus.Controls.Add(this.btnMultiGroupStatusEnable);
            this.gbMultiGroupStatus.Name = "gbMultiGroupStatus";
            this.gbMultiGroupStatus.TabStop = false;
            // 
            // lblMultigroupRecordStatus
            // 
            resources.ApplyResources(this.lblMultigroupRecordStatus, "lblMultigroupRecordStatus");
            this.lblMultigroupRecordStatus.BackColor = Color.LightCoral;
            this.lblMultigroupRecordStatus.Name = "lblMultigroupRecordStatus";
            this.lblMultigroupRecordStatus.RecordStatus = false;
            // 
            // btnMultiGroupStatusDisable
            // 
            resources.ApplyResources(this.btnMultiGroupStatusDisable, "btnMultiGroupStatusDisable");
            this.btnMultiGroupStatusDisable.Name = "btnMultiGroupStatusDisable";
            this.btnMultiGroupStatusDisable.UseVisualStyleBackColor = true;
            this.btnMultiGroupStatusDisable.Click += new EventHandler(this.btnMultiGroupStatusDisable_Click);
            // 
            // btnMultiGroupStatusEnable
            // 
            resources.ApplyResources(this.btnMultiGroupStatusEnable, "btnMultiGroupStatusEnable");
            this.btnMultiGroupStatusEnable.Name = "btnMultiGroupStatusEnable";
            this.btnMultiGroupStatusEnable.UseVisualStyleBackColor = true;
            this.btnMultiGroupStatusEnable.Click += new EventHandler(this.btnMultiGroupStatusEnable_Click);
            // 
            // cmbMultiPriority
            // 
            this.cmbMultiPriority.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMultiPriority.FormatString = "N0";
            this.cmbMultiPriority.FormattingEnabled = true;
            this.cmbMultiPriority.Items.AddRange(new object[] {
                resources.GetString("cmbMultiPriority.Items"),
                resources.GetString("cmbMultiPriority.Items1"),
                resources.GetString("cmbMultiPriority.Items2"),
                resources.GetString("cmbMultiPriority.Items3"),
                resources.GetString("cmbMultiPriority.Items4"),
                resources.GetString("cmbMultiPriority.Items5"),
                resources.GetString("cmbMultiPriority.Items6")});
            resources.ApplyResources(this.cmbMultiPriority, "cmbMultiPriority");
            this.cmbMultiPriority.Name = "cmbMultiPriority";
            this.cmbMultiPriority.Sorted = true;
            this.cmbMultiPriority.SelectedIndexChanged += new EventHandler(this.cmbMultiPriority_SelectedIndexChanged);
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // txtMultiNotes
            // 
            resources.ApplyResources(this.txtMultiNotes, "txtMultiNotes");
            this.txtMultiNotes.Name = "txtMultiNotes";
            this.txtMultiNotes.TextChanged += new EventHandler(this.txtMultiNotes_TextChanged);
            this.txtMultiNotes.Validating += new CancelEventHandler(this.txtMultiNotes_Validating);
            // 
            // txtMultiAlias
            // 
            resources.ApplyResources(this.txtMultiAlias, "txtMultiAlias");
            this.txtMultiAlias.Name = "txtMultiAlias";
            this.txtMultiAlias.TextChanged += new EventHandler(this.txtMultiAlias_TextChanged);
            this.txtMultiAlias.Validating += new CancelEventHandler(this.txtMultiAlias_Validating);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // txtMultiGroupId
            // 
            resources.ApplyResources(this.txtMultiGroupId, "txtMultiGroupId");
            this.txtMultiGroupId.Name = "txtMultiGroupId";
            this.txtMultiGroupId.TextChanged += new EventHandler(this.txtMultiGroupId_TextChanged_1);
            this.txtMultiGroupId.Validating += new CancelEventHandler(this.txtMultiGroupId_Validating_1);
            // 
            // pnlGroupDetails
            // 
            resources.ApplyResources(this.pnlGroupDetails, "pnlGroupDetails");
            this.pnlGroupDetails.Controls.Add(this.groupBox2);
            this.pnlGroupDetails.Name = "pnlGroupDetails";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.panelGroupButtons);
            this.groupBox2.Controls.Add(this.chbAllowPhoneAccess);
            this.groupBox2.Controls.Add(this.cbEnablePriorityMonitor);
            this.groupBox2.Controls.Add(this.gbGroupStatus);
            this.groupBox2.Controls.Add(this.cmbGroupPriority);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.txtGroupNotes);
            this.groupBox2.Controls.Add(this.txtGroupAlias);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.txtGroupId);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // panelGroupButtons
            // 
            resources.ApplyResources(this.panelGroupButtons, "panelGroupButtons");
            this.panelGroupButtons.Controls.Add(this.tlpGroupButtons);
            this.panelGroupButtons.Name = "panelGroupButtons";
            // 
            // tlpGroupButtons
            // 
            resources.ApplyResources(this.tlpGroupButtons, "tlpGroupButtons");
            this.tlpGroupButtons.Controls.Add(this.btnGroupCancel, 1, 0);
            this.tlpGroupButtons.Controls.Add(this.btnGroupDelete, 2, 0);
            this.tlpGroupButtons.Controls.Add(this.btnGroupSave, 0, 0);
            this.tlpGroupButtons.Name = "tlpGroupButtons";
            // 
            // btnGroupCancel
            // 
            resources.ApplyResources(this.btnGroupCancel, "btnGroupCancel");
            this.btnGroupCancel.Name = "btnGroupCancel";
            this.btnGroupCancel.UseVisualStyleBackColor = true;
            this.btnGroupCancel.Click += new EventHandler(this.btnCancelGroup_Click);
            // 
            // btnGroupDelete
            // 
            resources.ApplyResources(this.btnGroupDelete, "btnGroupDelete");
            this.btnGroupDelete.Name = "btnGroupDelete";
            this.btnGroupDelete.UseVisualStyleBackColor = true;
            this.btnGroupDelete.EnabledChanged += new EventHandler(this.btnGroupDelete_EnabledChanged);
            this.btnGroupDelete.Click += new EventHandler(this.btnGroupDelete_Click);
            // 
            // btnGroupSave
            // 
            resources.ApplyResources(this.btnGroupSave, "btnGroupSave");
            this.btnGroupSave.Name = "btnGroupSave";
            this.btnGroupSave.UseVisualStyleBackColor = true;
            this.btnGroupSave.EnabledChanged += new EventHandler(this.btnGroupSave_EnabledChanged);
            this.btnGroupSave.Click += new EventHandler(this.btnGroupSave_Click);
            // 
            // chbAllowPhoneAccess
            // 
            resources.ApplyResources(this.chbAllowPhoneAccess, "chbAllowPhoneAccess");
            this.chbAllowPhoneAccess.Name = "chbAllowPhoneAccess";
            this.chbAllowPhoneAccess.UseVisualStyleBackColor = true;
            this.chbAllowPhoneAccess.CheckedChanged += new EventHandler(this.chbAllowPhoneAccess_CheckedChanged);
            // 
            // cbEnablePriorityMonitor
            // 
            resources.ApplyResources(this.cbEnablePriorityMonitor, "cbEnablePriorityMonitor");
            this.cbEnablePriorityMonitor.Name = "cbEnablePriorityMonitor";
            this.cbEnablePriorityMonitor.UseVisualStyleBackColor = true;
            this.cbEnablePriorityMonitor.CheckedChanged += new EventHandler(this.cbEnablePriorityMonitor_CheckedChanged);
            // 
            // gbGroupStatus
            // 
            resources.ApplyResources(this.gbGroupStatus, "gbGroupStatus");
            this.gbGroupStatus.Controls.Add(this.lblGroupRecordStatus);
            this.gbGroupStatus.Controls.Add(this.btnGroupStatusDisable);
            this.gbGroupStatus.Controls.Add(this.btnGroupStatusEnable);
            this.gbGroupStatus.Name = "gbGroupStatus";
            this.gbGroupStatus.TabStop = false;
            // 
            // lblGroupRecordStatus
            // 
            resources.ApplyResources(this.lblGroupRecordStatus, "lblGroupRecordStatus");
            this.lblGroupRecordStatus.BackColor = Color.LightCoral;
            this.lblGroupRecordStatus.Name = "lblGroupRecordStatus";
            this.lblGroupRecordStatus.RecordStatus = false;
            // 
            // btnGroupStatusDisable
            // 
            resources.ApplyResources(this.btnGroupStatusDisable, "btnGroupStatusDisable");
            this.btnGroupStatusDisable.Name = "btnGroupStatusDisable";
            this.btnGroupStatusDisable.UseVisualStyleBackColor = true;
            this.btnGroupStatusDisable.Click += new EventHandler(this.btnGroupStatusDisable_Click);
            // 
            // btnGroupStatusEnable
            // 
            resources.ApplyResources(this.btnGroupStatusEnable, "btnGroupStatusEnable");
            this.btnGroupStatusEnable.Name = "btnGroupStatusEnable";
            this.btnGroupStatusEnable.UseVisualStyleBackColor = true;
            this.btnGroupStatusEnable.Click += new EventHandler(this.btnGroupStatusEnable_Click);
            // 
            // cmbGroupPriority
            // 
            this.cmbGroupPriority.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbGroupPriority.FormatString = "N0";
            this.cmbGroupPriority.FormattingEnabled = true;
            this.cmbGroupPriority.Items.AddRange(new object[] {
                resources.GetString("cmbGroupPriority.Items"),
                resources.GetString("cmbGroupPriority.Items1"),
                resources.GetString("cmbGroupPriority.Items2"),
                resources.GetString("cmbGroupPriority.Items3"),
                resources.GetString("cmbGroupPriority.Items4"),
                resources.GetString("cmbGroupPriority.Items5"),
                resources.GetString("cmbGroupPriority.Items6")});
            resources.ApplyResources(this.cmbGroupPriority, "cmbGroupPriority");
            this.cmbGroupPriority.Name = "cmbGroupPriority";
            this.cmbGroupPriority.SelectedIndexChanged += new EventHandler(this.cmbGroupPriority_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // txtGroupNotes
            // 
            resources.ApplyResources(this.txtGroupNotes, "txtGroupNotes");
            this.txtGroupNotes.Name = "txtGroupNotes";
            this.txtGroupNotes.TextChanged += new EventHandler(this.txtGroupNotes_TextChanged);
            this.txtGroupNotes.Validating += new CancelEventHandler(this.txtGroupNotes_Validating);
            // 
            // txtGroupAlias
            // 
            resources.ApplyResources(this.txtGroupAlias, "txtGroupAlias");
            this.txtGroupAlias.Name = "txtGroupAlias";
            this.txtGroupAlias.TextChanged += new EventHandler(this.txtGroupAlias_TextChanged);
            this.txtGroupAlias.Validating += new CancelEventHandler(this.txtGroupAlias_Validating);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // txtGroupId
            // 
            resources.ApplyResources(this.txtGroupId, "txtGroupId");
            this.txtGroupId.Name = "txtGroupId";
            this.txtGroupId.TextChanged += new EventHandler(this.txtGroupId_TextChanged);
            this.txtGroupId.Validating += new CancelEventHandler(this.txtGroupId_Validating);
            // 
            // menuStrip1
            // 
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.userToolStripMenuItem,
                this.groupToolStripMenuItem,
                this.multiGroupToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // userToolStripMenuItem
            // 
            this.userToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.newToolStripMenuItem,
                this.saveToolStripMenuItem,
                this.deleteToolStripMenuItem,
                this.toolStripSeparator1,
                this.findToolStripMenuItem});
            this.userToolStripMenuItem.Name = "userToolStripMenuItem";
            resources.ApplyResources(this.userToolStripMenuItem, "userToolStripMenuItem");
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            resources.ApplyResources(this.newToolStripMenuItem, "newToolStripMenuItem");
            this.newToolStripMenuItem.Click += new EventHandler(this.newToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // findToolStripMenuItem
            // 
            this.findToolStripMenuItem.Name = "findToolStripMenuItem";
            resources.ApplyResources(this.findToolStripMenuItem, "findToolStripMenuItem");
            this.findToolStripMenuItem.Click += new EventHandler(this.findToolStripMenuItem_Click);
            // 
            // groupToolStripMenuItem
            // 
            this.groupToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.newToolStripMenuItem1,
                this.saveToolStripMenuItem1,
                this.deleteToolStripMenuItem1,
                this.toolStripSeparator2,
                this.findToolStripMenuItem1});
            this.groupToolStripMenuItem.Name = "groupToolStripMenuItem";
            resources.ApplyResources(this.groupToolStripMenuItem, "groupToolStripMenuItem");
            // 
            // newToolStripMenuItem1
            // 
            this.newToolStripMenuItem1.Name = "newToolStripMenuItem1";
            resources.ApplyResources(this.newToolStripMenuItem1, "newToolStripMenuItem1");
            this.newToolStripMenuItem1.Click += new EventHandler(this.newToolStripMenuItem1_Click);
            // 
            // saveToolStripMenuItem1
            // 
            resources.ApplyResources(this.saveToolStripMenuItem1, "saveToolStripMenuItem1");
            this.saveToolStripMenuItem1.Name = "saveToolStripMenuItem1";
            this.saveToolStripMenuItem1.Click += new EventHandler(this.saveToolStripMenuItem1_Click);
            // 
            // deleteToolStripMenuItem1
            // 
            resources.ApplyResources(this.deleteToolStripMenuItem1, "deleteToolStripMenuItem1");
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            this.deleteToolStripMenuItem1.Click += new EventHandler(this.deleteToolStripMenuItem1_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // findToolStripMenuItem1
            // 
            this.findToolStripMenuItem1.Name = "findToolStripMenuItem1";
            resources.ApplyResources(this.findToolStripMenuItem1, "findToolStripMenuItem1");
            this.findToolStripMenuItem1.Click += new EventHandler(this.findToolStripMenuItem1_Click);
            // 
            // multiGroupToolStripMenuItem
            // 
            this.multiGroupToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                this.newMultiToolStripMenuItem,
                this.saveMultiToolStripMenuItem,
                this.deleteMultiToolStripMenuItem,
                this.toolStripSeparator7,
                this.findMultiToolStripMenuItem});
            this.multiGroupToolStripMenuItem.Name = "multiGroupToolStripMenuItem";
            resources.ApplyResources(this.multiGroupToolStripMenuItem, "multiGroupToolStripMenuItem");
            // 
            // newMultiToolStripMenuItem
            // 
            this.newMultiToolStripMenuItem.Name = "newMultiToolStripMenuItem";
            resources.ApplyResources(this.newMultiToolStripMenuItem, "newMultiToolStripMenuItem");
            this.newMultiToolStripMenuItem.Click += new EventHandler(this.newMultiToolStripMenuItem_Click);
            // 
            // saveMultiToolStripMenuItem
            // 
            resources.ApplyResources(this.saveMultiToolStripMenuItem, "saveMultiToolStripMenuItem");
            this.saveMultiToolStripMenuItem.Name = "saveMultiToolStripMenuItem";
            this.saveMultiToolStripMenuItem.Click += new EventHandler(this.saveMultiToolStripMenuItem_Click);
            // 
            // deleteMultiToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteMultiToolStripMenuItem, "deleteMultiToolStripMenuItem");
            this.deleteMultiToolStripMenuItem.Name = "deleteMultiToolStripMenuItem";
            this.deleteMultiToolStripMenuItem.Click += new EventHandler(this.deleteMultiToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // findMultiToolStripMenuItem
            // 
            this.findMultiToolStripMenuItem.Name = "findMultiToolStripMenuItem";
            resources.ApplyResources(this.findMultiToolStripMenuItem, "findMultiToolStripMenuItem");
            this.findMultiToolStripMenuItem.Click += new EventHandler(this.findMultiToolStripMenuItem_Click);
            // 
            // pnlWaiting
            // 
            this.pnlWaiting.Controls.Add(this.pbDownloading);
            this.pnlWaiting.Controls.Add(this.lblDownloading);
            resources.ApplyResources(this.pnlWaiting, "pnlWaiting");
            this.pnlWaiting.Name = "pnlWaiting";
            // 
            // pbDownloading
            // 
            resources.ApplyResources(this.pbDownloading, "pbDownloading");
            this.pbDownloading.Name = "pbDownloading";
            // 
            // lblDownloading
            // 
            resources.ApplyResources(this.lblDownloading, "lblDownloading");
            this.lblDownloading.Name = "lblDownloading";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
                this.tsbtnNewUser,
                this.tsbtnNewGroup,
                this.tsbtnNewMultiGroup,
                this.tsbtnSave,
                this.toolStripSeparator4,
                this.tsbtnDelete,
                this.toolStripSeparator5,
                this.tsbtnFind,
                this.toolStripSeparator6,
                this.toolStripLabel1,
                this.txtSearch,
                this.tsbtnClearSearch});
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsbtnNewUser
            // 
            this.tsbtnNewUser.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtnNewUser.Image = Resources.NewUserHS;
            resources.ApplyResources(this.tsbtnNewUser, "tsbtnNewUser");
            this.tsbtnNewUser.Name = "tsbtnNewUser";
            this.tsbtnNewUser.Click += new EventHandler(this.tsbtnNew_Click);
            // 
            // tsbtnNewGroup
            // 
            this.tsbtnNewGroup.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtnNewGroup.Image = Resources.NewGroupHS;
            resources.ApplyResources(this.tsbtnNewGroup, "tsbtnNewGroup");
            this.tsbtnNewGroup.Name = "tsbtnNewGroup";
            this.tsbtnNewGroup.Click += new EventHandler(this.tsbtnNewGroup_Click);
            // 
            // tsbtnNewMultiGroup
            // 
            this.tsbtnNewMultiGroup.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtnNewMultiGroup.Image = Resources.NewMultiGroupHS;
            resources.ApplyResources(this.tsbtnNewMultiGroup, "tsbtnNewMultiGroup");
            this.tsbtnNewMultiGroup.Name = "tsbtnNewMultiGroup";
            this.tsbtnNewMultiGroup.Click += new EventHandler(this.tsbtnNewMultiGroup_Click);
            // 
            // tsbtnSave
            // 
            this.tsbtnSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnSave, "tsbtnSave");
            this.tsbtnSave.Image = Resources.saveHS;
            this.tsbtnSave.Name = "tsbtnSave";
            this.tsbtnSave.Click += new EventHandler(this.tsbtnSave_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // tsbtnDelete
            // 
            this.tsbtnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbtnDelete, "tsbtnDelete");
            this.tsbtnDelete.Image = Resources.DeleteHS;
            this.tsbtnDelete.Name = "tsbtnDelete";
            this.tsbtnDelete.Click += new EventHandler(this.tsbtnDelete_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // tsbtnFind
            // 
            this.tsbtnFind.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.tsbtnFind.Image = Resources.FindHS;
            resources.ApplyResources(this.tsbtnFind, "tsbtnFind");
            this.tsbtnFind.Name = "tsbtnFind";
            this.tsbtnFind.Click += new EventHandler(this.tsbtnFind_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // txtSearch
            // 
            this.txtSearch.BackColor = Color.White;
            this.txtSearch.BorderStyle = BorderStyle.FixedSingle;
            this.txtSearch.Name = "txtSearch";
            resources.ApplyResources(this.txtSearch, "txtSearch");
            this.txtSearch.KeyPress += new KeyPressEventHandler(this.txtSearch_KeyPress);
            // 
            // tsbtnClearSearch
            // 
            this.tsbtnClearSearch.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnClearSearch, "tsbtnClearSearch");
            this.tsbtnClearSearch.Name = "tsbtnClearSearch";
            this.tsbtnClearSearch.Click += new EventHandler(this.tsbtnClearSearch_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            resources.ApplyResources(this.contextMenuStrip2, "contextMenuStrip2");
            // 
            // userRegError
            // 
            this.userRegError.ContainerControl = this;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.btnRefreshList,
                this.toolStripStatusLabel1,
                this.lblTotalUsers,
                this.toolStripStatusLabel2,
                this.toolStripStatusLabel3,
                this.lblTotalGroups,
                this.toolStripStatusLabel4,
                this.toolStripStatusLabel6,
                this.lblTotalMultiGroups});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // btnRefreshList
            // 
            this.btnRefreshList.BackColor = SystemColors.Control;
            this.btnRefreshList.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnRefreshList.DropDownButtonWidth = 0;
            resources.ApplyResources(this.btnRefreshList, "btnRefreshList");
            this.btnRefreshList.Name = "btnRefreshList";
            this.btnRefreshList.ButtonClick += new EventHandler(this.btnRefreshList_ButtonClick);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Padding = new Padding(50, 0, 0, 0);
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            // 
            // lblTotalUsers
            // 
            this.lblTotalUsers.Name = "lblTotalUsers";
            resources.ApplyResources(this.lblTotalUsers, "lblTotalUsers");
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Padding = new Padding(0, 0, 35, 0);
            resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
            // 
            // lblTotalGroups
            // 
            this.lblTotalGroups.Name = "lblTotalGroups";
            resources.ApplyResources(this.lblTotalGroups, "lblTotalGroups");
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            this.toolStripStatusLabel4.Padding = new Padding(0, 0, 35, 0);
            resources.ApplyResources(this.toolStripStatusLabel4, "toolStripStatusLabel4");
            // 
            // toolStripStatusLabel6
            // 
            this.toolStripStatusLabel6.Name = "toolStripStatusLabel6";
            resources.ApplyResources(this.toolStripStatusLabel6, "toolStripStatusLabel6");
            // 
            // lblTotalMultiGroups
            // 
            this.lblTotalMultiGroups.Name = "lblTotalMultiGroups";
            resources.ApplyResources(this.lblTotalMultiGroups, "lblTotalMultiGroups");
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.splitContainer1);
            this.panel2.Controls.Add(this.statusStrip1);
            this.panel2.Controls.Add(this.pnlWaiting);
            this.panel2.Name = "panel2";
            // 
            // ttSiteInfo
            // 
            this.ttSiteInfo.ShowAlways = true;
            // 
            // cbNoCirc
            // 
            resources.ApplyResources(this.cbNoCirc, "cbNoCirc");
            this.cbNoCirc.Name = "cbNoCirc";
            this.cbNoCirc.UseVisualStyleBackColor = true;
            // 
            // UserRegForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.menuStrip1);
            this.Name = "UserRegForm";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.FormClosing += new FormClosingEventHandler(this.UserRegForm_FormClosing);
            this.Load += new EventHandler(this.UserReg_Load);
            this.Shown += new EventHandler(this.UserRegForm_Shown);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.pnlUserSelect.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvUsers)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.pnlUserDetails.ResumeLayout(false);
            this.gbGroupDetails.ResumeLayout(false);
            this.gbGroupDetails.PerformLayout();
            this.panelUserButtons.ResumeLayout(false);
            this.tlpUserButtons.ResumeLayout(false);
            this.tlpUserButtons.PerformLayout();
            this.grpEnhancedRegistrationSecurity.ResumeLayout(false);
            this.grpEnhancedRegistrationSecurity.PerformLayout();
            this.gbMultigroupSettings.ResumeLayout(false);
            this.gbMultigroupSettings.PerformLayout();
            this.gbUserStatus.ResumeLayout(false);
            this.gbUserStatus.PerformLayout();
            this.gbEmergencySettings.ResumeLayout(false);
            this.gbEmergencySettings.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabCallPrivileges.ResumeLayout(false);
            this.panelCallPrivs.ResumeLayout(false);
            this.panelCallPrivs.PerformLayout();
            this.tableCallPrivs.ResumeLayout(false);
            this.tableCallPrivs.PerformLayout();
            this.tabSitePrivileges.ResumeLayout(false);
            this.pnlSiteAllCall.ResumeLayout(false);
            this.gbSiteAllCall.ResumeLayout(false);
            this.gbSiteAllCall.PerformLayout();
            this.panelSiteAllCallButtons.ResumeLayout(false);
            this.tlpSiteAllCallButtons.ResumeLayout(false);
            this.tlpSiteAllCallButtons.PerformLayout();
            this.pnlMultiGroup.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panelMultigroupButtons.ResumeLayout(false);
            this.tlpMultigroupButtons.ResumeLayout(false);
            this.tlpMultigroupButtons.PerformLayout();
            this.gbMultiGroupStatus.ResumeLayout(false);
            this.gbMultiGroupStatus.PerformLayout();
            this.pnlGroupDetails.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panelGroupButtons.ResumeLayout(false);
            this.tlpGroupButtons.ResumeLayout(false);
            this.tlpGroupButtons.PerformLayout();
            this.gbGroupStatus.ResumeLayout(false);
            this.gbGroupStatus.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.pnlWaiting.ResumeLayout(false);
            this.pnlWaiting.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((ISupportInitialize)(this.userRegError)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private SplitContainer splitContainer1;
        private Panel pnlUserSelect;
        private DataGridView dgvUsers;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem newToolStripMenuItem2;
        private ToolStripMenuItem saveToolStripMenuItem2;
        private ToolStripMenuItem deleteToolStripMenuItem2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem findToolStripMenuItem2;
        private Panel pnlUserDetails;
        private GroupBox gbGroupDetails;
        private Panel panelUserButtons;
        private TableLayoutPanel tlpUserButtons;
        private Button btnUserCancel;
        private Button btnUserDelete;
        private Button btnUserSave;
        private GroupBox grpEnhancedRegistrationSecurity;
        private Label label21;
        private TextBox txtPSN;
        private CheckBox cbEnableEnhRegSecurity;
        private GroupBox gbMultigroupSettings;
        private RadioButton rbMultigroupIdUse;
        private RadioButton rbMultigroupIdNone;
        private TextBox txtUserMultigroupId;
        private Label label1;
        private TextBox txtUserNotes;
        private TextBox txtUserId;
        private Label label3;
        private Label label2;
        private TextBox txtUserAlias;
        private TextBox txtSerialNumber;
        private Label label4;
        private Label label6;
        private ComboBox cmbPriority;
        private GroupBox gbUserStatus;
        private RecordStatusLabel lblUserRecordStatus;
        private Button btnUserStatusDisable;
        private Button btnUserStatusEnable;
        private GroupBox gbEmergencySettings;
        private RadioButton rbEmergencyRevertUseMultigroup;
        private RadioButton rbEmergencyRevertUse;
        private RadioButton rbEmergencyRevertNone;
        private TextBox txtUserEmergencyRevertGroup;
        private TabControl tabControl1;
        private TabPage tabCallPrivileges;
        private Panel panelCallPrivs;
        private TableLayoutPanel tableCallPrivs;
        private CheckBoxWrap cbMci;
        private Label label8;
        private CheckBoxWrap cbEi;
        private Label label5;
        private CheckBoxWrap cbDr;
        private CheckBoxWrap cbDi;
        private Label label9;
        private CheckBoxWrap cbRmr;
        private CheckBoxWrap cbRmi;
        private Label label13;
        private CheckBoxWrap cbDataCallEnabled;
        private Label lblDataCallOptions;
        private CheckBoxWrap cbPcr;
        private CheckBoxWrap cbPci;
        private Label label15;
        private CheckBoxWrap cbGps;
        private CheckBoxWrap cbText;
        private Label lblGpsTextOptions;
        private CheckBoxWrap cbSelectAll;
        private Label label20;
        private CheckBoxWrap cbSwa;
        private CheckBoxWrap cbEmi;
        private CheckBoxWrap cbCai;
        private CheckBoxWrap cbRci;
        private CheckBox chbCallReceive;
        private Label label14;
        private CheckBox chbPrivateCallInit;
        private CheckBoxWrap cbEnableUnconfirmedLrrp;
        private CheckBoxWrap cbEnableFgps;
        private CheckBox cbGenericDataCall;
        private CheckBoxWrap cbEr;
        private CheckBox cbConfirmedTransmission;
        private CheckBoxWrap cbSwt;
        private CheckBoxWrap cbIndoorLocRptCapable;
        private TabPage tabSitePrivileges;
        private FlowLayoutPanel flpSiteRestrict;
        private Panel pnlSiteAllCall;
        private GroupBox gbSiteAllCall;
        private Panel panelSiteAllCallButtons;
        private TableLayoutPanel tlpSiteAllCallButtons;
        private Button btnSiteAllCallSave;
        private Button btnSiteAllCallCancel;
        private TextBox txtSiteAllCallAlias;
        private TextBox txtSiteAllCallID;
        private CheckBox cbEnablePriorityMonitorSiteAllCall;
        private Label lblAlias;
        private Label lblSiteAllCallID;
        private Panel pnlMultiGroup;
        private GroupBox groupBox3;
        private CheckBox chbAllowPhoneAccessMultiGrp;
        private CheckBox cbEnablePriorityMonitorMultiGrp;
        private Panel panelMultigroupButtons;
        private TableLayoutPanel tlpMultigroupButtons;
        private Button btnMultiDelete;
        private Button btnMultiSave;
        private Button btnMultiCancel;
        private GroupBox gbMultiGroupStatus;
        private RecordStatusLabel lblMultigroupRecordStatus;
        private Button btnMultiGroupStatusDisable;
        private Button btnMultiGroupStatusEnable;
        private ComboBox cmbMultiPriority;
        private Label label16;
        private Label label17;
        private TextBox txtMultiNotes;
        private TextBox txtMultiAlias;
        private Label label18;
        private Label label19;
        private TextBox txtMultiGroupId;
        private Panel pnlGroupDetails;
        private GroupBox groupBox2;
        private Panel panelGroupButtons;
        private TableLayoutPanel tlpGroupButtons;
        private Button btnGroupCancel;
        private Button btnGroupDelete;
        private Button btnGroupSave;
        private CheckBox chbAllowPhoneAccess;
        private CheckBox cbEnablePriorityMonitor;
        private GroupBox gbGroupStatus;
        private RecordStatusLabel lblGroupRecordStatus;
        private Button btnGroupStatusDisable;
        private Button btnGroupStatusEnable;
        private ComboBox cmbGroupPriority;
        private Label label7;
        private Label label10;
        private TextBox txtGroupNotes;
        private TextBox txtGroupAlias;
        private Label label11;
        private Label label12;
        private TextBox txtGroupId;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem userToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem findToolStripMenuItem;
        private ToolStripMenuItem groupToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem1;
        private ToolStripMenuItem saveToolStripMenuItem1;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem findToolStripMenuItem1;
        private ToolStripMenuItem multiGroupToolStripMenuItem;
        private ToolStripMenuItem newMultiToolStripMenuItem;
        private ToolStripMenuItem saveMultiToolStripMenuItem;
        private ToolStripMenuItem deleteMultiToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem findMultiToolStripMenuItem;
        private Panel pnlWaiting;
        private ProgressBar pbDownloading;
        private Label lblDownloading;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbtnNewUser;
        private ToolStripButton tsbtnNewGroup;
        private ToolStripButton tsbtnNewMultiGroup;
        private ToolStripButton tsbtnSave;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton tsbtnDelete;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton tsbtnFind;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox txtSearch;
        private ToolStripButton tsbtnClearSearch;
        private ContextMenuStrip contextMenuStrip2;
        private ErrorProvider userRegError;
        private StatusStrip statusStrip1;
        private ToolStripSplitButton btnRefreshList;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripStatusLabel lblTotalUsers;
        private ToolStripStatusLabel toolStripStatusLabel2;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel lblTotalGroups;
        private ToolStripStatusLabel toolStripStatusLabel4;
        private ToolStripStatusLabel toolStripStatusLabel6;
        private ToolStripStatusLabel lblTotalMultiGroups;
        private Panel panel2;
        private ToolTip ttSiteInfo;
        private CheckBoxWrap cbNoCirc;
    }
}
