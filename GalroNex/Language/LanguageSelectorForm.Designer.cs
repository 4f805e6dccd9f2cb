namespace GalroNex.Language
{
  partial class LanguageSelectorForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private LanguageSelectionControl langSelControl;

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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguageSelectorForm));
      this.langSelControl = new GalroNex.Language.LanguageSelectionControl();
      this.SuspendLayout();
      // 
      // langSelControl
      // 
      resources.ApplyResources(this.langSelControl, "langSelControl");
      this.langSelControl.LangSelMgr = null;
      this.langSelControl.Name = "langSelControl";
      this.langSelControl.SaveClick += new System.EventHandler(this.langSelControl_SaveClick);
      this.langSelControl.CancelClick += new System.EventHandler(this.langSelControl_CancelClick);
      // 
      // LanguageSelectorForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.langSelControl);
      this.Name = "LanguageSelectorForm";
      this.ShowIcon = false;
      this.ResumeLayout(false);

    }

    #endregion
  }
}
