using System.Drawing;
using System.Windows.Forms;
using GalroNex.General;
namespace GalroNex.MultiSite
{
    partial class NtiMultiSiteConfigSpreadsheet
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NtiMultiSiteConfigSpreadsheet));
            this.pnlRebootRequiredWarning = new System.Windows.Forms.Panel();
            this.lblRebootRequiredWarning = new System.Windows.Forms.Label();
            this.pnlSiteDownloadProgress = new System.Windows.Forms.Panel();
            this.lblDownloadStatusValue = new System.Windows.Forms.Label();
            this.lblDownloadStatusLbl = new System.Windows.Forms.Label();
            this.pnlMultisiteDisabledWarning = new System.Windows.Forms.Panel();
            this.lblMultisiteFeatureDisabled = new System.Windows.Forms.Label();
            this.pnlDataGrid = new System.Windows.Forms.Panel();
            this.dgMultiSites = new NtiDgvConfigMultisite();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsDrarizaCountLbl = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsDrarizaCountValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsXrtCountLbl = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsXrtCountVal = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlRebootRequiredWarning.SuspendLayout();
            this.pnlSiteDownloadProgress.SuspendLayout();
            this.pnlMultisiteDisabledWarning.SuspendLayout();
            this.pnlDataGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMultiSites)).BeginInit();
            this.pnlButtons.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlRebootRequiredWarning
            // 
            this.pnlRebootRequiredWarning.Controls.Add(this.lblRebootRequiredWarning);
            resources.ApplyResources(this.pnlRebootRequiredWarning, "pnlRebootRequiredWarning");
            this.pnlRebootRequiredWarning.Name = "pnlRebootRequiredWarning";
            // 
            // lblRebootRequiredWarning
            // 
            this.lblRebootRequiredWarning.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            resources.ApplyResources(this.lblRebootRequiredWarning, "lblRebootRequiredWarning");
            this.lblRebootRequiredWarning.Name = "lblRebootRequiredWarning";
            // 
            // pnlSiteDownloadProgress
            // 
            this.pnlSiteDownloadProgress.Controls.Add(this.lblDownloadStatusValue);
            this.pnlSiteDownloadProgress.Controls.Add(this.lblDownloadStatusLbl);
            resources.ApplyResources(this.pnlSiteDownloadProgress, "pnlSiteDownloadProgress");
            this.pnlSiteDownloadProgress.Name = "pnlSiteDownloadProgress";
            // 
            // lblDownloadStatusValue
            // 
            resources.ApplyResources(this.lblDownloadStatusValue, "lblDownloadStatusValue");
            this.lblDownloadStatusValue.Name = "lblDownloadStatusValue";
            // 
            // lblDownloadStatusLbl
            // 
            resources.ApplyResources(this.lblDownloadStatusLbl, "lblDownloadStatusLbl");
            this.lblDownloadStatusLbl.Name = "lblDownloadStatusLbl";
            // 
            // pnlMultisiteDisabledWarning
            // 
            this.pnlMultisiteDisabledWarning.Controls.Add(this.lblMultisiteFeatureDisabled);
            resources.ApplyResources(this.pnlMultisiteDisabledWarning, "pnlMultisiteDisabledWarning");
            this.pnlMultisiteDisabledWarning.Name = "pnlMultisiteDisabledWarning";
            // 
            // lblMultisiteFeatureDisabled
            // 
            resources.ApplyResources(this.lblMultisiteFeatureDisabled, "lblMultisiteFeatureDisabled");
            this.lblMultisiteFeatureDisabled.ForeColor = System.Drawing.Color.Red;
            this.lblMultisiteFeatureDisabled.Name = "lblMultisiteFeatureDisabled";
            // 
            // pnlDataGrid
            // 
            this.pnlDataGrid.Controls.Add(this.dgMultiSites);
            resources.ApplyResources(this.pnlDataGrid, "pnlDataGrid");
            this.pnlDataGrid.Name = "pnlDataGrid";
            // 
            // dgMultiSites
            // 
            this.dgMultiSites.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dgMultiSites, "dgMultiSites");
            this.dgMultiSites.MaxDrarizaId = 0;
            this.dgMultiSites.MaxXrtId = 0;
            this.dgMultiSites.MinDrarizaId = 0;
            this.dgMultiSites.MinXrtId = 0;
            this.dgMultiSites.Name = "dgMultiSites";
            this.dgMultiSites.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgMultiSites_DefaultValuesNeeded);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Controls.Add(this.btnClose);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsDrarizaCountLbl,
            this.tsDrarizaCountValue,
            this.tsXrtCountLbl,
            this.tsXrtCountVal});
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            // 
            // tsDrarizaCountLbl
            // 
            this.tsDrarizaCountLbl.Name = "tsDrarizaCountLbl";
            resources.ApplyResources(this.tsDrarizaCountLbl, "tsDrarizaCountLbl");
            // 
            // tsDrarizaCountValue
            // 
            this.tsDrarizaCountValue.Name = "tsDrarizaCountValue";
            resources.ApplyResources(this.tsDrarizaCountValue, "tsDrarizaCountValue");
            // 
            // tsXrtCountLbl
            // 
            this.tsXrtCountLbl.Name = "tsXrtCountLbl";
            resources.ApplyResources(this.tsXrtCountLbl, "tsXrtCountLbl");
            // 
            // tsXrtCountVal
            // 
            this.tsXrtCountVal.Name = "tsXrtCountVal";
            resources.ApplyResources(this.tsXrtCountVal, "tsXrtCountVal");
            // 
            // NtiMultiSiteConfigSpreadsheet
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlDataGrid);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.pnlSiteDownloadProgress);
            this.Controls.Add(this.pnlMultisiteDisabledWarning);
            this.Controls.Add(this.pnlRebootRequiredWarning);
            this.Name = "NtiMultiSiteConfigSpreadsheet";
            this.ShowIcon = false;
            this.Activated += new System.EventHandler(this.NtiMultiSiteConfigSpreadsheet_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NtiMultiSiteConfigSpreadsheet_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NtiMultiSiteConfigSpreadsheet_FormClosed);
            this.Load += new System.EventHandler(this.NtiMultiSiteConfigSpreadsheet_Load);
            this.Shown += new System.EventHandler(this.NtiMultiSiteConfigSpreadsheet_Shown);
            this.pnlRebootRequiredWarning.ResumeLayout(false);
            this.pnlSiteDownloadProgress.ResumeLayout(false);
            this.pnlSiteDownloadProgress.PerformLayout();
            this.pnlMultisiteDisabledWarning.ResumeLayout(false);
            this.pnlDataGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgMultiSites)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Panel pnlRebootRequiredWarning;
        private Panel pnlSiteDownloadProgress;
        private Panel pnlMultisiteDisabledWarning;
        private Panel pnlDataGrid;
        private NtiDgvConfigMultisite dgMultiSites;
        private Panel pnlButtons;
        private Button btnSave;
        private Button btnClose;
        private Label lblRebootRequiredWarning;
        private Label lblMultisiteFeatureDisabled;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel tsDrarizaCountLbl;
        private ToolStripStatusLabel tsDrarizaCountValue;
        private ToolStripStatusLabel tsXrtCountLbl;
        private ToolStripStatusLabel tsXrtCountVal;
        private Label lblDownloadStatusValue;
        private Label lblDownloadStatusLbl;

    }
}
