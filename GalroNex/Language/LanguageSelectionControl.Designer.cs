namespace GalroNex.Language
{
  partial class LanguageSelectionControl
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.Panel panelLangSelector;
    private System.Windows.Forms.GroupBox groupLangauge;
    private System.Windows.Forms.ComboBox cmbLanguage;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnSave;
    private System.Windows.Forms.Label lblWarning;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguageSelectionControl));
      this.panelLangSelector = new System.Windows.Forms.Panel();
      this.groupLangauge = new System.Windows.Forms.GroupBox();
      this.cmbLanguage = new System.Windows.Forms.ComboBox();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnSave = new System.Windows.Forms.Button();
      this.lblWarning = new System.Windows.Forms.Label();
      this.panelLangSelector.SuspendLayout();
      this.groupLangauge.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelLangSelector
      // 
      this.panelLangSelector.Controls.Add(this.groupLangauge);
      this.panelLangSelector.Controls.Add(this.btnCancel);
      this.panelLangSelector.Controls.Add(this.btnSave);
      resources.ApplyResources(this.panelLangSelector, "panelLangSelector");
      this.panelLangSelector.Name = "panelLangSelector";
      // 
      // groupLangauge
      // 
      resources.ApplyResources(this.groupLangauge, "groupLangauge");
      this.groupLangauge.Controls.Add(this.cmbLanguage);
      this.groupLangauge.Name = "groupLangauge";
      this.groupLangauge.TabStop = false;
      // 
      // cmbLanguage
      // 
      resources.ApplyResources(this.cmbLanguage, "cmbLanguage");
      this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbLanguage.FormattingEnabled = true;
      this.cmbLanguage.Name = "cmbLanguage";
      this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnSave
      // 
      resources.ApplyResources(this.btnSave, "btnSave");
      this.btnSave.Name = "btnSave";
      this.btnSave.UseVisualStyleBackColor = true;
      this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
      // 
      // lblWarning
      // 
      this.lblWarning.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
      resources.ApplyResources(this.lblWarning, "lblWarning");
      this.lblWarning.Name = "lblWarning";
      // 
      // LanguageSelectionControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panelLangSelector);
      this.Controls.Add(this.lblWarning);
      this.Name = "LanguageSelectionControl";
      this.panelLangSelector.ResumeLayout(false);
      this.groupLangauge.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
