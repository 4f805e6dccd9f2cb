namespace GalroNex.AlertsAlarms
{
  partial class FrmAlertNotificationTester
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

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAlertNotificationTester));
      this.btnClose = new System.Windows.Forms.Button();
      this.panelContainerAll = new System.Windows.Forms.Panel();
      this.grbEmailLog = new System.Windows.Forms.GroupBox();
      this.rtbEmailLog = new System.Windows.Forms.RichTextBox();
      this.grpStatus = new System.Windows.Forms.GroupBox();
      this.lblStatus = new System.Windows.Forms.Label();
      this.pnlUpdate = new System.Windows.Forms.Panel();
      this.progressAnimator = new ProgressAnimator();
      this.panelContainerAll.SuspendLayout();
      this.grbEmailLog.SuspendLayout();
      this.grpStatus.SuspendLayout();
      this.pnlUpdate.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnClose
      // 
      resources.ApplyResources(this.btnClose, "btnClose");
      this.btnClose.Name = "btnClose";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // panelContainerAll
      // 
      resources.ApplyResources(this.panelContainerAll, "panelContainerAll");
      this.panelContainerAll.Controls.Add(this.grbEmailLog);
      this.panelContainerAll.Controls.Add(this.grpStatus);
      this.panelContainerAll.Controls.Add(this.pnlUpdate);
      this.panelContainerAll.Name = "panelContainerAll";
      // 
      // grbEmailLog
      // 
      resources.ApplyResources(this.grbEmailLog, "grbEmailLog");
      this.grbEmailLog.Controls.Add(this.rtbEmailLog);
      this.grbEmailLog.Name = "grbEmailLog";
      this.grbEmailLog.TabStop = false;
      // 
      // rtbEmailLog
      // 
      resources.ApplyResources(this.rtbEmailLog, "rtbEmailLog");
      this.rtbEmailLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.rtbEmailLog.Name = "rtbEmailLog";
      // 
      // grpStatus
      // 
      resources.ApplyResources(this.grpStatus, "grpStatus");
      this.grpStatus.Controls.Add(this.lblStatus);
      this.grpStatus.Name = "grpStatus";
      this.grpStatus.TabStop = false;
      // 
      // lblStatus
      // 
      resources.ApplyResources(this.lblStatus, "lblStatus");
      this.lblStatus.Name = "lblStatus";
      // 
      // pnlUpdate
      // 
      resources.ApplyResources(this.pnlUpdate, "pnlUpdate");
      this.pnlUpdate.Controls.Add(this.progressAnimator);
      this.pnlUpdate.Name = "pnlUpdate";
      // 
      // progressAnimator
      // 
      resources.ApplyResources(this.progressAnimator, "progressAnimator");
      this.progressAnimator.AnimationMode = PROGRESS_ANIMATION_CONTROL_MODES.FILL_AND_REMOVE;
      this.progressAnimator.IndicatorBoxFillColor = System.Drawing.Color.Black;
      this.progressAnimator.IndicatorBoxHeight = 26;
      this.progressAnimator.IndicatorBoxSpacerWidth = 2;
      this.progressAnimator.IndicatorBoxWidth = 26;
      this.progressAnimator.Name = "progressAnimator";
      this.progressAnimator.TickInterval = 350D;
      // 
      // FrmAlertNotificationTester
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelContainerAll);
      this.Controls.Add(this.btnClose);
      this.Name = "FrmAlertNotificationTester";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmAlertNotificationTester_FormClosing);
      this.Load += new System.EventHandler(this.FrmAlertNotificationTester_Load);
      this.Shown += new System.EventHandler(this.FrmAlertNotificationTester_Shown);
      this.panelContainerAll.ResumeLayout(false);
      this.grbEmailLog.ResumeLayout(false);
      this.grpStatus.ResumeLayout(false);
      this.grpStatus.PerformLayout();
      this.pnlUpdate.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Button btnClose;
    private System.Windows.Forms.Panel panelContainerAll;
    private System.Windows.Forms.GroupBox grbEmailLog;
    private System.Windows.Forms.GroupBox grpStatus;
    private System.Windows.Forms.Label lblStatus;
    private System.Windows.Forms.RichTextBox rtbEmailLog;
    private System.Windows.Forms.Panel pnlUpdate;
    private ProgressAnimator progressAnimator;
  }
}
