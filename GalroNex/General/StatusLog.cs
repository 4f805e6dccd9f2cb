/*
 * A read-only RichTextBox used as an append-only log that can be written from any thread. Each
 * AddText overload checks InvokeRequired: on the UI thread it moves the caret to the end, applies
 * the requested color or font, inserts the text through the plain AddText, and then restores the
 * previous style so later text is unaffected. Off the UI thread the same call is posted with
 * BeginInvoke and returns before the text appears. TextLength and Dispose are marshalled the same
 * way, and a right-click menu offers Copy and Copy All.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace GalroNex.General {
  public class StatusLog : RichTextBox {
    public delegate void UpdateLogDel(String status);
    public delegate void UpdateLogWithColorDel(String status, Color textColor);
    public delegate void UpdateLogWithFontDel(String status, Font textFont);
    public delegate void UpdateLogWithColorAndFontDel(String status, Color textColor, Font textFont);
    public delegate void UpdateLogWithColorAndFontStyleDel(String status, Color textColor, FontStyle fontStyle);
    private delegate void boolDel(bool bOn);
    private delegate int getTextLenDel();

    /// <summary>
    /// Turning ReadOnly on first re-applies the stored background color. Assigning BackColor
    /// explicitly keeps that color instead of letting the read-only switch change it.
    /// </summary>
    public new bool ReadOnly {
      get {
        return base.ReadOnly;
      }
      set {
        if (value == true) {
          BackColor = defaultBackColor;
        }
        base.ReadOnly = value;
      }
    }

    public override Color BackColor {
      get {
        return base.BackColor;
      }
      set {
        base.BackColor = value;
        // Every assignment is also remembered, so the ReadOnly setter can restore it later.
        defaultBackColor = value;
      }
    }
    
    /// <summary>
    ///  returns length of the txt added to the log
    /// </summary>
    public override int TextLength {
      get {
        // This is a synchronous Invoke, so a worker thread waits for the UI thread and then gets
        // the real length.
        if (this.InvokeRequired) {
          return (int)this.Invoke(new getTextLenDel(getTextLen));
        }
        else {
          return getTextLen();
        }
      }
    }

    private int getTextLen() {
      int len = base.TextLength;
      return base.TextLength;
    }
    private System.ComponentModel.IContainer components;

    private ContextMenuStrip rightClickMenu = new ContextMenuStrip();
    private Color defaultBackColor = Color.White;

    public StatusLog() {
      InitializeComponent();
      buildRightClickMenu();
      // This captures the control's starting background color before ReadOnly is set to true on
      // the next line.
      defaultBackColor = BackColor;
      ReadOnly = true;
      this.ContextMenuStrip = rightClickMenu;
    }

    protected void buildRightClickMenu() {
      rightClickMenu.Items.Add("Copy", null, menuCopy_Click);
      rightClickMenu.Items.Add("Copy All", null, menuCopyAll_Click);
    }

    private void menuCopy_Click(object sender, EventArgs e) {
      Copy();
    }

    private void menuCopyAll_Click(object sender, EventArgs e) {
      // Selects everything, copies it, and then collapses the selection to the end so that the
      // next append lands after the existing text.
      Select(0, TextLength);
      Copy();
      Select(TextLength, 0);
    }

    protected override void OnPaint(PaintEventArgs pe) {
      base.OnPaint(pe);
    }

    public String GetCRString() {
      return Environment.NewLine;
    }

    public virtual void AddText(String text, Color textColor, FontStyle fontStyle) {
      if (this.InvokeRequired == false) {
        Select(TextLength, 0);
        Color origCol = SelectionColor;
        Font origFont = SelectionFont;
        SelectionColor = textColor;
        // Only the style changes; the family and size come from the font currently at the
        // insertion point.
        SelectionFont = new Font(origFont.FontFamily.Name, origFont.Size, fontStyle);
        AddText(text);
        SelectionColor = origCol;
        SelectionFont = origFont;
      }
      else {
        // The arguments are re-posted to this same overload, which then runs on the UI thread and
        // takes the first branch.
        this.BeginInvoke(
          new UpdateLogWithColorAndFontStyleDel(AddText),
          new object[] { text, textColor, fontStyle });
      }
    }

    public virtual void AddText(String text, Color textColor, Font textFont) {
      if (this.InvokeRequired == false) {
        Select(TextLength, 0);
        Color origCol = SelectionColor;
        Font origFont = SelectionFont;
        SelectionColor = textColor;
        SelectionFont = textFont;
        AddText(text);
        SelectionColor = origCol;
        SelectionFont = origFont;
      }
      else {
        this.BeginInvoke(
          new UpdateLogWithColorAndFontDel(AddText),
          new object[] { text, textColor, textFont });
      }
    }

    public virtual void AddText(String text, Font textFont) {
      if (this.InvokeRequired == false) {
        Select(TextLength, 0);
        Font origFont = SelectionFont;
        SelectionFont = textFont;
        AddText(text);
        SelectionFont = origFont;
      }
      else {
        this.BeginInvoke(
          new UpdateLogWithFontDel(AddText),
          new object[] { text, textFont });
      }
    }

    public virtual void AddText(String text, Color textColor) {
      if (this.InvokeRequired == false) {
        Select(TextLength, 0);
        Color origCol = SelectionColor;
        SelectionColor = textColor;
        AddText(text);
        SelectionColor = origCol;
      }
      else {
        this.BeginInvoke(
          new UpdateLogWithColorDel(AddText),
          new object[] { text, textColor });
      }
    }

    /// <summary>
    /// Adds carriage returns for emphasis
    /// </summary>
    /// <param name="numberOfCarriageReturns">number of CRs to add at the end of the text</param>
    public void AddCR(int numberOfCarriageReturns) {
      StringBuilder crSB = new StringBuilder();
      // Zero or negative counts add nothing. For example, a count of 3 appends three
      // Environment.NewLine strings in a single AddText call.
      if (numberOfCarriageReturns > 0) {
        for (int i = 0; i < numberOfCarriageReturns; i++) {
          crSB.Append(GetCRString());
        }
        AddText(crSB.ToString());
      }
    }

    public void AddText(String text) {
      if (this.InvokeRequired == false) {
        // Collapsing the selection at the end makes the SelectedText assignment an append rather
        // than a replacement of whatever the user has selected.
        Select(TextLength, 0);
        SelectedText = text; // Changed to SelectedText.  Developer notes says that's the more efficient way to update.
        // append see description of SelectedText here: http://dotnetperls.com/richtextbox  
        ControlHelper.ScrollToPageBottom(this);
      }
      else {
        this.BeginInvoke(
          new UpdateLogDel(AddText),
          new object[] { text });
      }
    }

    public void AddLine(String text) {
      // The text and the line break are two separate appends. Off the UI thread, each one is
      // posted on its own.
      AddText(text);
      AddCR(1);
    }

    public void AddLine(String text, Color color) {
      AddText(text, color);
      AddCR(1);
    }

    protected override void Dispose(bool disposing) {
      // Called from another thread, disposal is posted to the UI thread and this call returns
      // before the control is disposed.
      if (this.InvokeRequired == false) {
        if (disposing && (components != null)) {
          components.Dispose();
        }
        base.Dispose(disposing);
      }
      else {
        this.BeginInvoke(
          new boolDel(Dispose),
          new object[] { disposing });
      }
    }

    private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
    }
  }
}
