namespace GalroNex.RealTimeDisplay
{
    partial class NtiRealTimeDisplay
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
        /// Lays the form out in code: the site's resources (one panel per repeater slot) on top,
        /// below them the sessions in progress and the ended calls, one above the other.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpResources = new System.Windows.Forms.GroupBox();
            this.flpResources = new System.Windows.Forms.FlowLayoutPanel();
            this.splitSessions = new System.Windows.Forms.SplitContainer();
            this.grpActive = new System.Windows.Forms.GroupBox();
            this.dgvActive = new System.Windows.Forms.DataGridView();
            this.grpHistory = new System.Windows.Forms.GroupBox();
            this.dgvHistory = new System.Windows.Forms.DataGridView();
            this.timerRunTime = new System.Windows.Forms.Timer(this.components);
            this.grpResources.SuspendLayout();
            this.splitSessions.Panel1.SuspendLayout();
            this.splitSessions.Panel2.SuspendLayout();
            this.splitSessions.SuspendLayout();
            this.grpActive.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvActive)).BeginInit();
            this.grpHistory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHistory)).BeginInit();
            this.SuspendLayout();
            // 
            // grpResources
            // 
            this.grpResources.Controls.Add(this.flpResources);
            this.grpResources.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpResources.Name = "grpResources";
            this.grpResources.Size = new System.Drawing.Size(784, 150);
            this.grpResources.TabIndex = 0;
            this.grpResources.TabStop = false;
            this.grpResources.Text = Translator.Lang.GetString("@NtiRealTimeDisplay_Resources");
            // 
            // flpResources
            // 
            this.flpResources.AutoScroll = true;
            this.flpResources.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpResources.Location = new System.Drawing.Point(3, 16);
            this.flpResources.Name = "flpResources";
            this.flpResources.Size = new System.Drawing.Size(778, 131);
            this.flpResources.TabIndex = 0;
            // 
            // splitSessions
            // 
            this.splitSessions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitSessions.Name = "splitSessions";
            this.splitSessions.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitSessions.Panel1
            // 
            this.splitSessions.Panel1.Controls.Add(this.grpActive);
            // 
            // splitSessions.Panel2
            // 
            this.splitSessions.Panel2.Controls.Add(this.grpHistory);
            this.splitSessions.Size = new System.Drawing.Size(784, 411);
            this.splitSessions.SplitterDistance = 200;
            this.splitSessions.TabIndex = 1;
            // 
            // grpActive
            // 
            this.grpActive.Controls.Add(this.dgvActive);
            this.grpActive.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpActive.Name = "grpActive";
            this.grpActive.TabIndex = 0;
            this.grpActive.TabStop = false;
            this.grpActive.Text = Translator.Lang.GetString("@NtiRealTimeDisplay_ActiveSessions");
            // 
            // dgvActive
            // 
            this.dgvActive.AllowUserToAddRows = false;
            this.dgvActive.AllowUserToDeleteRows = false;
            this.dgvActive.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvActive.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvActive.Name = "dgvActive";
            this.dgvActive.ReadOnly = true;
            this.dgvActive.RowHeadersVisible = false;
            this.dgvActive.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvActive.TabIndex = 0;
            this.dgvActive.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dgv_SortCompare);
            // 
            // grpHistory
            // 
            this.grpHistory.Controls.Add(this.dgvHistory);
            this.grpHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpHistory.Name = "grpHistory";
            this.grpHistory.TabIndex = 0;
            this.grpHistory.TabStop = false;
            this.grpHistory.Text = Translator.Lang.GetString("@NtiRealTimeDisplay_CallHistory");
            // 
            // dgvHistory
            // 
            this.dgvHistory.AllowUserToAddRows = false;
            this.dgvHistory.AllowUserToDeleteRows = false;
            this.dgvHistory.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvHistory.Name = "dgvHistory";
            this.dgvHistory.ReadOnly = true;
            this.dgvHistory.RowHeadersVisible = false;
            this.dgvHistory.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvHistory.TabIndex = 0;
            this.dgvHistory.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.dgv_SortCompare);
            // 
            // timerRunTime
            // 
            this.timerRunTime.Interval = 1000;
            this.timerRunTime.Tick += new System.EventHandler(this.timerRunTime_Tick);
            // 
            // NtiRealTimeDisplay
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.splitSessions);
            this.Controls.Add(this.grpResources);
            this.MinimumSize = new System.Drawing.Size(480, 360);
            this.Name = "NtiRealTimeDisplay";
            this.Text = Translator.Lang.GetString("@NtiRealTimeDisplay_Title");
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.NtiRealTimeDisplay_FormClosed);
            this.Shown += new System.EventHandler(this.NtiRealTimeDisplay_Shown);
            this.grpResources.ResumeLayout(false);
            this.splitSessions.Panel1.ResumeLayout(false);
            this.splitSessions.Panel2.ResumeLayout(false);
            this.splitSessions.ResumeLayout(false);
            this.grpActive.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvActive)).EndInit();
            this.grpHistory.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHistory)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpResources;
        private System.Windows.Forms.FlowLayoutPanel flpResources;
        private System.Windows.Forms.SplitContainer splitSessions;
        private System.Windows.Forms.GroupBox grpActive;
        private System.Windows.Forms.DataGridView dgvActive;
        private System.Windows.Forms.GroupBox grpHistory;
        private System.Windows.Forms.DataGridView dgvHistory;
        private System.Windows.Forms.Timer timerRunTime;
    }
}
