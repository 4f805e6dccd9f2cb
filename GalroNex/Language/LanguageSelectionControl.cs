/*
 * A user control that fills a drop-down with the languages offered by a LanguageSelectionMgr and
 * pre-selects the manager's current culture. The Save button is enabled when a different language
 * is picked; clicking it writes the choice back to the manager and disables Save again. SaveClick
 * and CancelClick forward straight to the buttons' Click events, so the host form can react to
 * them.
 */
namespace GalroNex.Language {
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Windows.Forms;

  public partial class LanguageSelectionControl : UserControl {
    #region Fields

    private LanguageSelectionMgr langSelMgr;

    #endregion Fields

    #region Properties

    [Category("Custom")]
    [Description("When false the Cancel button is disabled on the control.")]
    public bool IsCancelButtonEnabled {
      get { return this.btnCancel.Enabled; }
      set { this.btnCancel.Enabled = value; }
    }

    [Browsable(false)]
    public LanguageSelectionMgr LangSelMgr {
      get { return this.langSelMgr; }
      set {
        // The handler is detached while the list is being filled, so pre-selecting the current
        // culture does not enable Save. A null value changes neither the manager nor the list.
        this.cmbLanguage.SelectedIndexChanged -= cmbLanguage_SelectedIndexChanged;
        if (value != null) {
          this.langSelMgr = value;
          ICollection<LanguageSelectionMgr.LanguageOption> langOptions = this.langSelMgr.GetLangSelOptions();
          foreach (LanguageSelectionMgr.LanguageOption langOpt in langOptions) {
            this.cmbLanguage.Items.Add(langOpt);
            // Languages are matched by their two-letter code only, so a region-specific culture
            // still selects the neutral entry.
            if (this.langSelMgr.SelectedCulture != null && langOpt.Language.TwoLetterISOLanguageName.Equals(this.langSelMgr.SelectedCulture.TwoLetterISOLanguageName)) {
              this.cmbLanguage.SelectedItem = langOpt;
            }
          }
        }
        this.cmbLanguage.SelectedIndexChanged += cmbLanguage_SelectedIndexChanged;
      }
    }

    #endregion Properties

    #region Events

    [Category("Language Selection Control")]
    [Description("Provides access to the Click event of the Save button of the control.")]
    public event EventHandler SaveClick {
      // Subscribers are added next to the control's own btnSave_Click, which was hooked in
      // InitializeComponent and therefore runs first.
      add { this.btnSave.Click += value; }
      remove { this.btnSave.Click -= value; }
    }

    [Category("Language Selection Control")]
    [Description("Provides access to the Click event of the Cancel button of the control.")]
    public event EventHandler CancelClick {
      add { this.btnCancel.Click += value; }
      remove { this.btnCancel.Click -= value; }
    }

    #endregion Events

    #region Constructors

    public LanguageSelectionControl() {
      InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    private void btnSave_Click(object sender, EventArgs e) {
      if (this.cmbLanguage.SelectedItem != null) {
        // Assigning SelectedCulture persists the choice through the manager. Save then stays
        // disabled until a different language is picked.
        this.langSelMgr.SelectedCulture = ((LanguageSelectionMgr.LanguageOption)this.cmbLanguage.SelectedItem).Language;
        this.btnSave.Enabled = false;
      }
    }

    private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e) {
      if (this.cmbLanguage.SelectedItem != null) {
        var currOption = ((LanguageSelectionMgr.LanguageOption)this.cmbLanguage.SelectedItem).Language;
        // Save is enabled only for a choice that differs from the manager's culture; picking the
        // current language again does not disable it.
        if (currOption.TwoLetterISOLanguageName != this.langSelMgr.SelectedCulture.TwoLetterISOLanguageName) {
          this.btnSave.Enabled = true;
        }
      }
    }
    #endregion Methods
  }
}
