/*
 * A dialog that hosts the language control and closes on either Save or Cancel. Because the
 * control's own save handler runs before langSelControl_SaveClick, the choice is already stored
 * when the form closes.
 */
namespace GalroNex.Language {
  using System;
  using System.Windows.Forms;

  public partial class LanguageSelectorForm : Form, IForceClose {
    #region Fields

    private LanguageSelectionMgr langMgr;
    private Boolean isClosing;

    #endregion Fields

    #region Constructors

    public LanguageSelectorForm(LanguageSelectionMgr langMgr) {
      InitializeComponent();
      this.langSelControl.LangSelMgr = langMgr;
    }

    #endregion Constructors

    public void ForceClose() {
      // The flag makes repeated ForceClose calls invoke Close only once. Closing through Save or
      // Cancel does not set it.
      if (!this.isClosing) {
        this.isClosing = true;
        Close();
      }
    }

    #region Methods

    private void langSelControl_SaveClick(object sender, EventArgs e) {
      Close();
    }

    private void langSelControl_CancelClick(object sender, EventArgs e) {
      Close();
    }
    #endregion Methods
  }

}
