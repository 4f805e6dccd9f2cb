/*
 * A DataGridView that rolls cell errors up to row errors and raises CheckDirty whenever rows are
 * added, deleted or validated, or an edit ends. When a cell edit ends, the flow is: the virtual
 * ValidateCell runs (it is empty here and is meant to set cell ErrorText), then
 * UpdateRowErrorStatus copies a cell error to the row, then CheckDirty fires. IsEntryError runs
 * ValidateAllRows first, so subclasses that override ValidateCell decide what counts as an error.
 * Cleanup removes every hook that HookEvents added.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace GalroNex.General {
  public class NtiDgvConfig : DataGridView {

    public event EventHandler CheckDirty;

    public NtiDgvConfig() {
      // Only at runtime are double buffering and the event hooks applied; a grid hosted in the
      // designer gets neither.
      bool isDesignTime = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
      if (!isDesignTime) {
        MelderiaControlExt.SetDoubleBuffering(this, true);
        HookEvents();
      }
    }

    protected virtual void HookEvents() {
      this.UserAddedRow += new DataGridViewRowEventHandler(TorririxDgvConfig_UserAddedRow);
      this.UserDeletedRow += new DataGridViewRowEventHandler(TorririxDgvConfig_UserDeletedRow);
      this.CellValidating += new DataGridViewCellValidatingEventHandler(TorririxDataGridView_CellValidating);
      this.CellEndEdit += new DataGridViewCellEventHandler(TorririxDataGridView_CellEndEdit);
      this.RowValidating += new DataGridViewCellCancelEventHandler(TorririxDataGridView_RowValidating);
      this.RowValidated += new DataGridViewCellEventHandler(TorririxDataGridView_RowValidated);
    }

    /// <summary>
    /// Unhooks events so that this object may be garbage collected
    /// </summary>
    protected virtual void UnhookEvents() {
      // Removing a freshly created delegate works because delegates with the same target and
      // method compare equal. This list must match HookEvents, or a handler stays attached.
      this.UserAddedRow -= new DataGridViewRowEventHandler(TorririxDgvConfig_UserAddedRow);
      this.UserDeletedRow -= new DataGridViewRowEventHandler(TorririxDgvConfig_UserDeletedRow);
      this.CellValidating -= new DataGridViewCellValidatingEventHandler(TorririxDataGridView_CellValidating);
      this.CellEndEdit -= new DataGridViewCellEventHandler(TorririxDataGridView_CellEndEdit);
      this.RowValidating -= new DataGridViewCellCancelEventHandler(TorririxDataGridView_RowValidating);
      this.RowValidated -= new DataGridViewCellEventHandler(TorririxDataGridView_RowValidated);
    }

    /// <summary>
    /// Cleans up the datagridview: unhook events and cancel edits
    /// </summary>
    public void Cleanup() {
      UnhookEvents();
      CancelEdit();
    }

    protected virtual void TorririxDgvConfig_UserAddedRow(object sender, DataGridViewRowEventArgs e) {
      RaiseCheckDirty();
    }

    protected virtual void TorririxDgvConfig_UserDeletedRow(object sender, DataGridViewRowEventArgs e) {
      RaiseCheckDirty();
    }

    protected virtual void TorririxDataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
    }

    protected virtual void ValidateCell(int rowIdx, int colIdx) {
    }

    private void TorririxDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
      // The order matters: the cell is validated first so that the row roll-up and the CheckDirty
      // listeners both see the new ErrorText.
      ValidateCell(e.RowIndex, e.ColumnIndex);
      UpdateRowErrorStatus(e.RowIndex);
      RaiseCheckDirty();
    }

    private void TorririxDataGridView_RowValidating(object sender, DataGridViewCellCancelEventArgs e) {
      ValidateRow(e.RowIndex);
    }

    /// <summary>
    /// Validates the row
    /// </summary>
    /// <param name="rowIdx"></param>
    public void ValidateRow(int rowIdx) {
      // The placeholder row used for adding new rows is skipped, so an empty new row never gets an
      // error.
      if (Rows[rowIdx].IsNewRow == false) {
        for (int i = 0; i < Rows[rowIdx].Cells.Count; i++) {
          ValidateCell(rowIdx, i);
        }
        UpdateRowErrorStatus(rowIdx);
      }
    }

    public void UpdateRowErrorStatus(int rowIdx) {
      // The row error is cleared first so that a cell error fixed since the last pass disappears
      // from the row. Only the first non-empty cell error, in column order, is kept; for example,
      // cell errors "", "Required" and "Too long" give the row "Required".
      Rows[rowIdx].ErrorText = string.Empty;
      for (int i = 0; i < Rows[rowIdx].Cells.Count; i++) {
        if (string.IsNullOrEmpty(Rows[rowIdx].Cells[i].ErrorText) == false) {
          Rows[rowIdx].ErrorText = Rows[rowIdx].Cells[i].ErrorText;
          break;
        }
      }
    }
    
    /// <summary>
    /// Validates each row
    /// </summary>
    public virtual void ValidateAllRows() {
      for (int i = 0; i < Rows.Count; i++) {
        ValidateRow(i);
      }
    }

    /// <summary>
    /// Validates each row and returns whether or not there is an error
    /// </summary>
    /// <returns>whether or not there is an error</returns>
    public bool IsEntryError() {
      // Returns false for a grid with no rows. Otherwise it is true as soon as any row has a
      // non-empty ErrorText after full validation.
      bool isEntryError = false;
      ValidateAllRows();
      for(int i=0;i<Rows.Count;i++){
        if (!String.IsNullOrEmpty(Rows[i].ErrorText)) {
          isEntryError = true;
          break;
        }
      }
      return isEntryError;
    }

    private void TorririxDataGridView_RowValidated(object sender, DataGridViewCellEventArgs e) {
      RaiseCheckDirty();
    }

    protected void RaiseCheckDirty() {
      // With no subscribers nothing happens.
      if (CheckDirty != null) {
        CheckDirty(this, EventArgs.Empty);
      }
    }

    protected void numericTextBox_KeyPress(object sender, KeyPressEventArgs e) {
      // Meant as a KeyPress handler for editing controls: any key other than a digit or Backspace
      // is marked handled, so it never reaches the text.
      if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back) {
        e.Handled = true;
      }
    }

    /// <summary>
    /// Returns the datasource for the binding source contained in the datagridview.
    /// </summary>
    /// <returns></returns>
    public object GetBindingDs() {
      // Gives null when DataSource is null or is bound directly rather than through a
      // BindingSource.
      object ds = null;
      BindingSource bindingSource = DataSource as BindingSource;
      if (bindingSource != null) {
        ds = bindingSource.DataSource;
      }
      return ds;
    }
  }
}
