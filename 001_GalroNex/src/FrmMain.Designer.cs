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
                this.mnuConnect, this.mnuDisconnect, this.mnuReconnect, new System.Windows.Forms.ToolStripSeparator(), this.mnuExit });
            this.mnuConnection.Text = Translator.Lang.GetString("@FrmMain_KEY_1");
            this.mnuConnect.Text = Translator.Lang.GetString("@FrmMain_KEY_2");
            this.mnuConnect.Click += new System.EventHandler(this.mnuConnect_Click);
            this.mnuDisconnect.Text = Translator.Lang.GetString("@FrmMain_KEY_3");
            this.mnuDisconnect.Click += new System.EventHandler(this.mnuDisconnect_Click);
            this.mnuReconnect.Text = Translator.Lang.GetString("@FrmMain_KEY_4");
            this.mnuReconnect.Click += new System.EventHandler(this.mnuReconnect_Click);
            this.mnuExit.Text = Translator.Lang.GetString("@FrmMain_KEY_5");
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuSite
            // 
            this.mnuSite.Text = Translator.Lang.GetString("@FrmMain_KEY_6");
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
            this.lvSites.Size = new System.Drawing.Size(984, 110);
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
            this.ClientSize = new System.Drawing.Size(984, 661);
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
        private System.Windows.Forms.ListView lvSites;
        private System.Windows.Forms.StatusStrip statusMain;
        private System.Windows.Forms.ToolStripStatusLabel lblSite;
        private System.Windows.Forms.ToolStripStatusLabel lblReboot;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
    }
}
