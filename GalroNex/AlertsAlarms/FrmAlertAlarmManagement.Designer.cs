using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GalroNex.AlertsAlarms
{
	partial class FrmAlertAlarmManagement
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAlertAlarmManagement));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupControllerAlerts = new System.Windows.Forms.GroupBox();
            this.dgvControllerAlerts = new System.Windows.Forms.DataGridView();
            this.groupRepeaterAlarms = new System.Windows.Forms.GroupBox();
            this.dgvRepeaterAlarms = new System.Windows.Forms.DataGridView();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.groupControllerAlerts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvControllerAlerts)).BeginInit();
            this.groupRepeaterAlarms.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRepeaterAlarms)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupControllerAlerts
            // 
            resources.ApplyResources(this.groupControllerAlerts, "groupControllerAlerts");
            this.groupControllerAlerts.Controls.Add(this.dgvControllerAlerts);
            this.groupControllerAlerts.Name = "groupControllerAlerts";
            this.groupControllerAlerts.TabStop = false;
            // 
            // dgvControllerAlerts
            // 
            resources.ApplyResources(this.dgvControllerAlerts, "dgvControllerAlerts");
            this.dgvControllerAlerts.AllowUserToAddRows = false;
            this.dgvControllerAlerts.AllowUserToDeleteRows = false;
            this.dgvControllerAlerts.AllowUserToResizeRows = false;
            this.dgvControllerAlerts.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvControllerAlerts.BackgroundColor = System.Drawing.Color.White;
            this.dgvControllerAlerts.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvControllerAlerts.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvControllerAlerts.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvControllerAlerts.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvControllerAlerts.MultiSelect = false;
            this.dgvControllerAlerts.Name = "dgvControllerAlerts";
            this.dgvControllerAlerts.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvControllerAlerts.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvControllerAlerts.RowHeadersVisible = false;
            this.dgvControllerAlerts.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.dgvControllerAlerts.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.Black;
            this.dgvControllerAlerts.StandardTab = true;
            this.dgvControllerAlerts.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvControllerAlerts_CellClick);
            // 
            // groupRepeaterAlarms
            // 
            resources.ApplyResources(this.groupRepeaterAlarms, "groupRepeaterAlarms");
            this.groupRepeaterAlarms.Controls.Add(this.dgvRepeaterAlarms);
            this.groupRepeaterAlarms.Name = "groupRepeaterAlarms";
            this.groupRepeaterAlarms.TabStop = false;
            // 
            // dgvRepeaterAlarms
            // 
            resources.ApplyResources(this.dgvRepeaterAlarms, "dgvRepeaterAlarms");
            this.dgvRepeaterAlarms.AllowUserToAddRows = false;
            this.dgvRepeaterAlarms.AllowUserToDeleteRows = false;
            this.dgvRepeaterAlarms.AllowUserToResizeRows = false;
            this.dgvRepeaterAlarms.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvRepeaterAlarms.BackgroundColor = System.Drawing.Color.White;
            this.dgvRepeaterAlarms.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRepeaterAlarms.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvRepeaterAlarms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.ControlLightLight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvRepeaterAlarms.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgvRepeaterAlarms.MultiSelect = false;
            this.dgvRepeaterAlarms.Name = "dgvRepeaterAlarms";
            this.dgvRepeaterAlarms.ReadOnly = true;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRepeaterAlarms.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvRepeaterAlarms.RowHeadersVisible = false;
            this.dgvRepeaterAlarms.StandardTab = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnRefresh
            // 
            resources.ApplyResources(this.btnRefresh, "btnRefresh");
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // panelButtons
            // 
            resources.ApplyResources(this.panelButtons, "panelButtons");
            this.panelButtons.Controls.Add(this.btnRefresh);
            this.panelButtons.Controls.Add(this.btnClose);
            this.panelButtons.Name = "panelButtons";
            // 
            // panelContent
            // 
            resources.ApplyResources(this.panelContent, "panelContent");
            this.panelContent.Controls.Add(this.groupControllerAlerts);
            this.panelContent.Controls.Add(this.groupRepeaterAlarms);
            this.panelContent.Name = "panelContent";
            // 
            // FrmAlertAlarmManagement
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelContent);
            this.Controls.Add(this.panelButtons);
            this.Name = "FrmAlertAlarmManagement";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmFaultManagement_FormClosing);
            this.Load += new System.EventHandler(this.FrmFaultManagement_Load);
            this.Shown += new System.EventHandler(this.FrmAlertAlarmManagement_Shown);
            this.groupControllerAlerts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvControllerAlerts)).EndInit();
            this.groupRepeaterAlarms.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRepeaterAlarms)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        #endregion

        private GroupBox groupControllerAlerts;
        private GroupBox groupRepeaterAlarms;
        private Button btnClose;
        private DataGridView dgvControllerAlerts;
        private DataGridView dgvRepeaterAlarms;
        private Button btnRefresh;
        private Panel panelButtons;
        private Panel panelContent;
	}
}
