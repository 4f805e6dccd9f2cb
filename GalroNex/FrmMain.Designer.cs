namespace GalroNex
{
    partial class FrmMain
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

        private void InitializeComponent()
        {
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.mnuConnection = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDisconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSite = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUserReg = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAlertsAlarms = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAlertNotifications = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSmtpSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMultiSite = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUserRoles = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuResetConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAirLog = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRealTimeDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSiteAccess = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEventLog = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.lvSites = new System.Windows.Forms.ListView();
            this.statusMain = new System.Windows.Forms.StatusStrip();
            this.lblSite = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblReboot = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuMain.SuspendLayout();
            this.statusMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuConnection, this.mnuSite });
            this.menuMain.Name = "menuMain";
            // 
            // mnuConnection
            // 
            this.mnuConnection.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuConnect, this.mnuDisconnect, this.mnuReconnect, new System.Windows.Forms.ToolStripSeparator(),
                this.mnuEventLog, this.mnuLanguage, new System.Windows.Forms.ToolStripSeparator(), this.mnuExit });
            this.mnuConnection.Text = Translator.Lang.GetString("@FrmMain_KEY_1");
            this.mnuConnect.Text = Translator.Lang.GetString("@FrmMain_KEY_2");
            this.mnuConnect.Click += new System.EventHandler(this.mnuConnect_Click);
            this.mnuDisconnect.Text = Translator.Lang.GetString("@FrmMain_KEY_3");
            this.mnuDisconnect.Click += new System.EventHandler(this.mnuDisconnect_Click);
            this.mnuReconnect.Text = Translator.Lang.GetString("@FrmMain_KEY_4");
            this.mnuReconnect.Click += new System.EventHandler(this.mnuReconnect_Click);
            this.mnuExit.Text = Translator.Lang.GetString("@FrmMain_KEY_5");
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            this.mnuEventLog.Text = Translator.Lang.GetString("@FrmMain_KEY_32");
            this.mnuEventLog.Click += new System.EventHandler(this.mnuEventLog_Click);
            this.mnuLanguage.Text = Translator.Lang.GetString("@FrmMain_KEY_30");
            this.mnuLanguage.Click += new System.EventHandler(this.mnuLanguage_Click);
            // 
            // mnuSite
            // 
            this.mnuSite.Text = Translator.Lang.GetString("@FrmMain_KEY_6");
            this.mnuSite.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuUserReg, this.mnuAlertsAlarms, this.mnuAlertNotifications, this.mnuSmtpSetup, this.mnuMultiSite, this.mnuUserRoles, this.mnuResetConfig, this.mnuAirLog, this.mnuRealTimeDisplay, this.mnuSiteAccess });
            this.mnuUserReg.Text = Translator.Lang.GetString("@FrmMain_KEY_21");
            this.mnuUserReg.Click += new System.EventHandler(this.mnuUserReg_Click);
            this.mnuAlertsAlarms.Text = Translator.Lang.GetString("@FrmMain_KEY_22");
            this.mnuAlertsAlarms.Click += new System.EventHandler(this.mnuAlertsAlarms_Click);
            this.mnuAlertNotifications.Text = Translator.Lang.GetString("@FrmMain_KEY_23");
            this.mnuAlertNotifications.Click += new System.EventHandler(this.mnuAlertNotifications_Click);
            this.mnuSmtpSetup.Text = Translator.Lang.GetString("@FrmMain_KEY_24");
            this.mnuSmtpSetup.Click += new System.EventHandler(this.mnuSmtpSetup_Click);
            this.mnuMultiSite.Text = Translator.Lang.GetString("@FrmMain_KEY_25");
            this.mnuMultiSite.Click += new System.EventHandler(this.mnuMultiSite_Click);
            this.mnuUserRoles.Text = Translator.Lang.GetString("@FrmMain_KEY_26");
            this.mnuUserRoles.Click += new System.EventHandler(this.mnuUserRoles_Click);
            this.mnuResetConfig.Text = Translator.Lang.GetString("@FrmMain_KEY_27");
            this.mnuResetConfig.Click += new System.EventHandler(this.mnuResetConfig_Click);
            this.mnuAirLog.Text = Translator.Lang.GetString("@FrmMain_KEY_28");
            this.mnuAirLog.Click += new System.EventHandler(this.mnuAirLog_Click);
            this.mnuRealTimeDisplay.Text = Translator.Lang.GetString("@FrmMain_KEY_29");
            this.mnuRealTimeDisplay.Click += new System.EventHandler(this.mnuRealTimeDisplay_Click);
            this.mnuSiteAccess.Text = Translator.Lang.GetString("@FrmMain_KEY_33");
            this.mnuSiteAccess.Click += new System.EventHandler(this.mnuSiteAccess_Click);
            // 
            // lvSites
            // 
            this.lvSites.Columns.Add(Translator.Lang.GetString("@FrmMain_KEY_7"), 220);
            this.lvSites.Columns.Add(Translator.Lang.GetString("@FrmMain_KEY_8"), 120);
            this.lvSites.Columns.Add(Translator.Lang.GetString("@FrmMain_KEY_9"), 80);
            this.lvSites.Columns.Add(Translator.Lang.GetString("@FrmMain_KEY_10"), 80);
            this.lvSites.Dock = System.Windows.Forms.DockStyle.Top;
            this.lvSites.FullRowSelect = true;
            this.lvSites.HideSelection = false;
            this.lvSites.MultiSelect = false;
            this.lvSites.Name = "lvSites";
            this.lvSites.Size = new System.Drawing.Size(1200, 90);
            this.lvSites.View = System.Windows.Forms.View.Details;
            this.lvSites.ItemActivate += new System.EventHandler(this.lvSites_ItemActivate);
            // 
            // statusMain
            // 
            this.statusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.lblSite, this.lblReboot, this.lblStatus });
            this.statusMain.Name = "statusMain";
            this.lblReboot.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.lblStatus.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.lblStatus.Spring = true;
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FrmMain
            // 
            this.ClientSize = new System.Drawing.Size(1200, 860);
            this.Controls.Add(this.lvSites);
            this.Controls.Add(this.statusMain);
            this.Controls.Add(this.menuMain);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuMain;
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Translator.Lang.GetString("@FrmMain_KEY_11");
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
            this.statusMain.ResumeLayout(false);
            this.statusMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem mnuConnection;
        private System.Windows.Forms.ToolStripMenuItem mnuConnect;
        private System.Windows.Forms.ToolStripMenuItem mnuDisconnect;
        private System.Windows.Forms.ToolStripMenuItem mnuReconnect;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuSite;
        private System.Windows.Forms.ToolStripMenuItem mnuUserReg;
        private System.Windows.Forms.ToolStripMenuItem mnuAlertsAlarms;
        private System.Windows.Forms.ToolStripMenuItem mnuAlertNotifications;
        private System.Windows.Forms.ToolStripMenuItem mnuSmtpSetup;
        private System.Windows.Forms.ToolStripMenuItem mnuMultiSite;
        private System.Windows.Forms.ToolStripMenuItem mnuUserRoles;
        private System.Windows.Forms.ToolStripMenuItem mnuResetConfig;
        private System.Windows.Forms.ToolStripMenuItem mnuAirLog;
        private System.Windows.Forms.ToolStripMenuItem mnuRealTimeDisplay;
        private System.Windows.Forms.ToolStripMenuItem mnuSiteAccess;
        private System.Windows.Forms.ToolStripMenuItem mnuEventLog;
        private System.Windows.Forms.ToolStripMenuItem mnuLanguage;
        private System.Windows.Forms.ListView lvSites;
        private System.Windows.Forms.StatusStrip statusMain;
        private System.Windows.Forms.ToolStripStatusLabel lblSite;
        private System.Windows.Forms.ToolStripStatusLabel lblReboot;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
    }
}
