using System;
using System.Windows.Forms;

namespace GalroNex.Find
{
    /// <summary>
    /// Asks for the id to find. After OK, id holds the text entered, without leading or trailing
    /// blanks; the caller searches the records for it.
    /// </summary>
    public class FindForm : Form
    {
        /// <summary>
        /// The text entered; empty until OK is pressed.
        /// </summary>
        public string id = string.Empty;

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tlpFields;
        private Label lblId;
        private TextBox txtId;
        private FlowLayoutPanel flpButtons;
        private Button btnFind;
        private Button btnCancel;

        public FindForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Find is offered only once something is entered.
        /// </summary>
        private void txtId_TextChanged(object sender, EventArgs e)
        {
            btnFind.Enabled = txtId.Text.Trim().Length > 0;
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            id = txtId.Text.Trim();
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        /// Lays the dialog out in code: the label and the field, the buttons below.
        /// </summary>
        private void InitializeComponent()
        {
            this.tlpFields = new TableLayoutPanel();
            this.lblId = new Label();
            this.txtId = new TextBox();
            this.flpButtons = new FlowLayoutPanel();
            this.btnFind = new Button();
            this.btnCancel = new Button();
            this.tlpFields.SuspendLayout();
            this.flpButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlpFields
            // 
            this.tlpFields.ColumnCount = 2;
            this.tlpFields.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.tlpFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpFields.Controls.Add(this.lblId, 0, 0);
            this.tlpFields.Controls.Add(this.txtId, 1, 0);
            this.tlpFields.Dock = DockStyle.Fill;
            this.tlpFields.Name = "tlpFields";
            this.tlpFields.Padding = new Padding(8);
            this.tlpFields.RowCount = 1;
            // 
            // lblId
            // 
            this.lblId.Anchor = AnchorStyles.Left;
            this.lblId.AutoSize = true;
            this.lblId.Name = "lblId";
            this.lblId.Text = Translator.Lang.GetString("@FindForm_Id");
            // 
            // txtId
            // 
            this.txtId.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtId.Name = "txtId";
            this.txtId.TabIndex = 0;
            this.txtId.TextChanged += new EventHandler(this.txtId_TextChanged);
            // 
            // flpButtons
            // 
            this.flpButtons.AutoSize = true;
            this.flpButtons.Controls.Add(this.btnCancel);
            this.flpButtons.Controls.Add(this.btnFind);
            this.flpButtons.Dock = DockStyle.Bottom;
            this.flpButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flpButtons.Name = "flpButtons";
            this.flpButtons.Padding = new Padding(4);
            // 
            // btnFind
            // 
            this.btnFind.Enabled = false;
            this.btnFind.Name = "btnFind";
            this.btnFind.TabIndex = 1;
            this.btnFind.Text = Translator.Lang.GetString("@FindForm_Find");
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new EventHandler(this.btnFind_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = Translator.Lang.GetString("@FindForm_Cancel");
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // FindForm
            // 
            this.AcceptButton = this.btnFind;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(300, 90);
            this.Controls.Add(this.tlpFields);
            this.Controls.Add(this.flpButtons);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Translator.Lang.GetString("@FindForm_Title");
            this.tlpFields.ResumeLayout(false);
            this.tlpFields.PerformLayout();
            this.flpButtons.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
