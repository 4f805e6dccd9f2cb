namespace GalroNex.Config
{
    partial class FrmResetConfigurationStatus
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmResetConfigurationStatus));
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).BeginInit();
            this.groupInfo.SuspendLayout();
            this.groupStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            // 
            // FrmResetConfigurationStatus
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "FrmResetConfigurationStatus";
            ((System.ComponentModel.ISupportInitialize)(this.pbStatus)).EndInit();
            this.groupInfo.ResumeLayout(false);
            this.groupStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
