namespace GalroNex.Config
{
    partial class ConfigRebootDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigRebootDialog));
            this.groupRebootOption = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbRebootNow = new System.Windows.Forms.RadioButton();
            this.rbRebootLater = new System.Windows.Forms.RadioButton();
            this.groupWarning = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.tlpSiteAllCallButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupRebootOption.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.groupWarning.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.tlpSiteAllCallButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupRebootOption
            // 
            resources.ApplyResources(this.groupRebootOption, "groupRebootOption");
            this.groupRebootOption.Controls.Add(this.flowLayoutPanel1);
            this.groupRebootOption.Name = "groupRebootOption";
            this.groupRebootOption.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.rbRebootNow);
            this.flowLayoutPanel1.Controls.Add(this.rbRebootLater);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // rbRebootNow
            // 
            resources.ApplyResources(this.rbRebootNow, "rbRebootNow");
            this.rbRebootNow.Checked = true;
            this.rbRebootNow.Name = "rbRebootNow";
            this.rbRebootNow.TabStop = true;
            this.rbRebootNow.UseVisualStyleBackColor = true;
            this.rbRebootNow.CheckedChanged += new System.EventHandler(this.rbReboot_CheckedChanged);
            // 
            // rbRebootLater
            // 
            resources.ApplyResources(this.rbRebootLater, "rbRebootLater");
            this.rbRebootLater.Name = "rbRebootLater";
            this.rbRebootLater.UseVisualStyleBackColor = true;
            this.rbRebootLater.CheckedChanged += new System.EventHandler(this.rbReboot_CheckedChanged);
            // 
            // groupWarning
            // 
            resources.ApplyResources(this.groupWarning, "groupWarning");
            this.groupWarning.Controls.Add(this.label1);
            this.groupWarning.Name = "groupWarning";
            this.groupWarning.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.tlpSiteAllCallButtons);
            this.panelButtons.Name = "panelButtons";
            // 
            // tlpSiteAllCallButtons
            // 
            resources.ApplyResources(this.tlpSiteAllCallButtons, "tlpSiteAllCallButtons");
            this.tlpSiteAllCallButtons.Controls.Add(this.btnSave, 0, 0);
            this.tlpSiteAllCallButtons.Controls.Add(this.btnCancel, 1, 0);
            this.tlpSiteAllCallButtons.Name = "tlpSiteAllCallButtons";
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ConfigRebootDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.groupWarning);
            this.Controls.Add(this.groupRebootOption);
            this.Name = "ConfigRebootDialog";
            this.groupRebootOption.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.groupWarning.ResumeLayout(false);
            this.panelButtons.ResumeLayout(false);
            this.tlpSiteAllCallButtons.ResumeLayout(false);
            this.tlpSiteAllCallButtons.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupRebootOption;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton rbRebootNow;
        private System.Windows.Forms.RadioButton rbRebootLater;
        private System.Windows.Forms.GroupBox groupWarning;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.TableLayoutPanel tlpSiteAllCallButtons;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;
    }
}
