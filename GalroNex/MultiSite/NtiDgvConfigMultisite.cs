using SytaDor.Util;
using ComEnum = SytaDor.Util.ComEnum;

namespace GalroNex.MultiSite
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Net;
    using System.Windows.Forms;
    using General;

    /// <summary>
    /// Datagrid control representing Trident-NT multi-site editing
    /// </summary>
    public class NtiDgvConfigMultisite : NtiDgvConfig
    {
        #region Constants

        /// <summary>
        ///     Minimum column width
        /// </summary>
        public const int COL_MIN_WIDTH = 75;

        /// <summary>
        /// Maximum host port
        /// </summary>
        private const int MAX_PORT_NUM = 65535;

        /// <summary>
        /// Debounce interval in millisecond for duplicate checking
        /// </summary>
        private const int DUPE_CHECK_DEBOUNCE_MS = 1000;

        #endregion Constants

        #region Properties

        /// <summary>
        /// Get/Set Min XR-C ID
        /// </summary>
        public int MinDrarizaId { get; set; }

        /// <summary>
        /// Get/Set Max XR-C ID
        /// </summary>
        public int MaxDrarizaId { get; set; }

        /// <summary>
        /// Get/Set Min XR-T ID
        /// </summary>
        public int MinXrtId { get; set; }

        /// <summary>
        /// Get/Set Max XR-T ID
        /// </summary>
        public int MaxXrtId { get; set; }

        #endregion Properties

        #region Private member vars

        /// <summary>
        /// Debounce timer to perform duplicate checking
        /// </summary>
        private readonly Timer dupeCheckDebounce = new Timer();

        /// <summary>
        /// True when running on Mono (see SetCurrentCellAddressCore)
        /// </summary>
        private static readonly bool IsMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// On Mono, the item last added for the new row (see SetCurrentCellAddressCore)
        /// </summary>
        private NtiMultiSiteData monoAddedItem;

        #endregion Private member vars

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NtiDgvConfigMultisite" /> class.
        /// </summary>
        public NtiDgvConfigMultisite()
        {
            // Columns are not built in the designer. Otherwise the designer would serialize them
            // into the form as well, and they would be added twice at run time.
            bool isDesignTime = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
            if (!isDesignTime)
            {
                // Mono sizes an all-cells column over the grid's new row before that row has the
                // column's cell, and throws: the columns are built without the new row.
                bool allowUserToAddRows = this.AllowUserToAddRows;
                this.AllowUserToAddRows = false;
                this.BuildColumns();
                this.AllowUserToAddRows = allowUserToAddRows;
                this.SetGridDefaults();
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Sets default grid values
        /// </summary>
        private void SetGridDefaults()
        {
            this.AlternatingRowsDefaultCellStyle = new DataGridViewCellStyle { BackColor = Color.FromArgb(255, 192, 255, 255) };
            // Only the columns built here are shown. Column indexes 0-5 (NetworkId, SiteId, Alias,
            // Host, Port, Notes) are hard-coded throughout this class.
            this.AutoGenerateColumns = false;
        }

        /// <summary>
        /// Builds multi-site config columns
        /// </summary>
        private void BuildColumns()
        {
            this.Columns.Add(
                    new DataGridViewTextBoxColumn
                    {
                        DataPropertyName = "NetworkId",
                        Name = NtiMultiSiteColumn.NetworkId.Description(),
                        MaxInputLength = 4,
                        ReadOnly = true,
                        Width = 120,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader,
                        MinimumWidth = COL_MIN_WIDTH
                    });

            this.Columns.Add(
                    new DataGridViewTextBoxColumn
                    {
                        DataPropertyName = "SiteId",
                        Name = NtiMultiSiteColumn.SiteId.Description(),
                        MaxInputLength = 3,
                        Width = 120,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader,
                        MinimumWidth = COL_MIN_WIDTH
                    });

            this.Columns.Add(
                    new DataGridViewTextBoxColumn
                    {
                        DataPropertyName = "Alias",
                        Name = NtiMultiSiteColumn.Alias.Description(),
                        MaxInputLength = 255,
                        Width = 180,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells,
                        MinimumWidth = COL_MIN_WIDTH
                    });

            this.Columns.Add(
                    new DataGridViewTextBoxColumn
                    {
                        DataPropertyName = "Host",
                        Name = NtiMultiSiteColumn.GlobalIp.Description(),
                        Width = 180,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader,
                        MinimumWidth = COL_MIN_WIDTH
                    });

            this.Columns.Add(
                    new DataGridViewTextBoxColumn
                    {
                        DataPropertyName = "Port",
                        Name = NtiMultiSiteColumn.GlobalPort.Description(),
                        MaxInputLength = 5,
                        Width = 150,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader,
                        MinimumWidth = COL_MIN_WIDTH
                    });

            this.Columns.Add(
                    new DataGridViewTextBoxColumn
                    {
                        DataPropertyName = "Notes",
                        Name = NtiMultiSiteColumn.Notes.Description(),
                        MaxInputLength = 255,
                        Width = 180,
                        AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill,
                        MinimumWidth = COL_MIN_WIDTH
                    });
        }

        /// <inheritdoc />
        protected override void HookEvents()
        {
            base.HookEvents();
            this.EditingControlShowing += this.TorririxMultisitesDgv_EditingControlShowing;
            this.Sorted += this.NtiDgvConfigMultisite_Sorted;
            this.CellBeginEdit += this.NtiDgvConfigMultisite_CellBeginEdit;
            this.CellEndEdit += this.NtiDgvConfigMultisite_CellEndEdit;
            this.UserDeletingRow += this.NtiDgvConfigMultisite_UserDeletingRow;
            this.UserDeletedRow += this.NtiDgvConfigMultisite_UserDeletedRow;
            this.RowValidated += this.NtiDgvConfigMultisite_RowValidated;
            this.dupeCheckDebounce.Tick += this.dupeCheckDebounce_Tick;
            this.dupeCheckDebounce.Interval = DUPE_CHECK_DEBOUNCE_MS;
        }

        /// <inheritdoc />
        protected override void UnhookEvents()
        {
            base.UnhookEvents();
            this.EditingControlShowing -= this.TorririxMultisitesDgv_EditingControlShowing;
            this.Sorted -= this.NtiDgvConfigMultisite_Sorted;
            this.CellBeginEdit -= this.NtiDgvConfigMultisite_CellBeginEdit;
            this.CellEndEdit -= this.NtiDgvConfigMultisite_CellEndEdit;
            this.UserDeletingRow -= this.NtiDgvConfigMultisite_UserDeletingRow;
            this.UserDeletedRow -= this.NtiDgvConfigMultisite_UserDeletedRow;
            this.RowValidated -= this.NtiDgvConfigMultisite_RowValidated;
            this.dupeCheckDebounce.Tick -= this.dupeCheckDebounce_Tick;
        }

        /// <summary>
        /// Mono's grid, as the current cell enters the new row of a bound grid, takes that row out
        /// with the current cell in it and throws. There the new row is entered with the mouse
        /// only: its item is added to the list first (as .NET adds it once typing starts), and an
        /// item added so and left untouched is taken out again when the current cell moves to
        /// another row or the grid loses the focus. A move into the new row by key stays where
        /// it is.
        /// </summary>
        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            BindingSource bindingSource = this.DataSource as BindingSource;
            if (IsMono && bindingSource != null && rowIndex >= 0 && !this.ReadOnly)
            {
                if (rowIndex == this.NewRowIndex && !throughMouseClick)
                {
                    return false;
                }

                int removedIndex = this.DropMonoAddedItem(rowIndex);
                rowIndex = removedIndex >= 0 && rowIndex > removedIndex ? rowIndex - 1 : rowIndex;

                if (rowIndex == this.NewRowIndex)
                {
                    this.monoAddedItem = bindingSource.AddNew() as NtiMultiSiteData;
                    this.OnDefaultValuesNeeded(new DataGridViewRowEventArgs(this.Rows[rowIndex]));
                    if (this.monoAddedItem != null)
                    {
                        this.monoAddedItem.ClearDirtyFlag();
                    }
                }
            }

            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
        }

        /// <summary>
        /// Mono's grid deletes the selected rows on the Delete key without raising UserDeletingRow
        /// and UserDeletedRow, so the local site row could go and the form would not see the
        /// change. There the rows are deleted here, with both events, as .NET does.
        /// </summary>
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            BindingSource bindingSource = this.DataSource as BindingSource;
            if (IsMono && bindingSource != null && e.KeyCode == Keys.Delete && this.AllowUserToDeleteRows && !this.ReadOnly
                && !this.IsCurrentCellInEditMode && this.SelectedRows.Count > 0)
            {
                foreach (DataGridViewRow row in this.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).OrderByDescending(r => r.Index).ToList())
                {
                    DataGridViewRowCancelEventArgs args = new DataGridViewRowCancelEventArgs(row);
                    this.OnUserDeletingRow(args);
                    if (!args.Cancel)
                    {
                        this.CurrentCell = null;
                        bindingSource.RemoveAt(row.Index);
                        this.OnUserDeletedRow(new DataGridViewRowEventArgs(row));
                    }
                }

                return true;
            }

            return base.ProcessDataGridViewKey(e);
        }

        /// <inheritdoc />
        protected override void OnLeave(EventArgs e)
        {
            this.DropMonoAddedItem(-1);
            base.OnLeave(e);
        }

        /// <summary>
        /// Takes the item added for the new row on Mono out of the list when it is still
        /// untouched and not at keepRowIndex; returns its former index, or -1.
        /// </summary>
        private int DropMonoAddedItem(int keepRowIndex)
        {
            if (this.monoAddedItem != null && this.monoAddedItem.IsDirty)
            {
                // Typed in: from now on a row like any other.
                this.monoAddedItem = null;
            }

            BindingSource bindingSource = this.DataSource as BindingSource;
            int addedIndex = (this.monoAddedItem == null || bindingSource == null) ? -1 : bindingSource.IndexOf(this.monoAddedItem);
            if (addedIndex < 0 || addedIndex == keepRowIndex)
            {
                return -1;
            }

            this.monoAddedItem = null;
            this.CurrentCell = null;
            bindingSource.RemoveAt(addedIndex);
            return addedIndex;
        }

        /// <summary>
        /// Handle EditingControlShowing event
        /// </summary>
        private void TorririxMultisitesDgv_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editing TextBox is reused across cells, so the handler is always detached first.
            // It is then re-attached only for SiteId (1) and Port (4), which keeps non-numeric
            // filtering off the other columns.
            e.Control.KeyPress -= this.numericTextBox_KeyPress;

            var tb = e.Control as TextBox;
            if (tb != null)
            {
                tb.KeyPress -= this.numericTextBox_KeyPress;
                if ((this.CurrentCell.ColumnIndex == 1) || (this.CurrentCell.ColumnIndex == 4))
                {
                    tb.KeyPress += this.numericTextBox_KeyPress;
                }
            }
        }

        /// <summary>
        /// Check if a SiteId value is valid or not
        /// </summary>
        /// <param name="rowIdx">Grid control row index</param>
        /// <param name="value">Value to check</param>
        /// <returns>True if value is valid, otherwise return false</returns>
        private bool IsValidMultiSiteId(int rowIdx, object value)
        {
            bool returnValue = true;
            int siteId = 0;
            if ((value != null) && int.TryParse(value.ToString(), out siteId))
            {
                var multisitelist = this.GetBindingDs() as BindingList<NtiMultiSiteData>;
                if (multisitelist != null)
                {
                    // The SiteId range check runs only when the data source is a BindingList of
                    // NtiMultiSiteData. Otherwise a parseable value passes without any range
                    // check.
                    returnValue = this.IsValidMultiSiteIdRange(siteId, rowIdx);
                }
            }
            else
            {
                this.Rows[rowIdx].Cells[1].ErrorText =
                    string.Format(Translator.Lang.GetString("@NtiMultiSite_ValidSiteId"));
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Check if a SiteId is within valid range
        /// </summary>
        /// <param name="prmSiteID">SiteId value</param>
        /// <param name="index">Grid control row index</param>
        /// <returns>True if SiteId is within valid range, otherwise return false</returns>
        private bool IsValidMultiSiteIdRange(int prmSiteID, int index)
        {
            // The range covers MinDrarizaId to MaxXrtId as one span. Any gap between the XR-C and XR-T
            // ranges is still accepted here, and GetDeviceTypeFromId reports it as Unknown.
            return this.IsValidMultisiteIntRange(
                        NtiMultiSiteColumn.SiteId.Description(),
                        prmSiteID,
                        this.MinDrarizaId,
                        this.MaxXrtId,
                        index,
                        1);
        }

        /// <summary>
        /// Check if multi-site host value is valid or not
        /// </summary>
        /// <param name="rowIdx">Grid control row index</param>
        /// <param name="value">Value to check</param>
        /// <returns>True if value is valid, otherwise return false</returns>
        private bool IsValidMultisiteIp(int rowIdx, object value)
        {
            bool returnValue = true;
            if (value != null)
            {
                IPAddress ip = null;
                if (!IPAddress.TryParse(value.ToString(), out ip))
                {
                    this.Rows[rowIdx].Cells[3].ErrorText = Translator.Lang.GetString("@NtiMultiSite_InvalidGlobalIp");
                    returnValue = false;
                }
                else
                {
                    // Writes the parsed address back in its normalized text form. This is the form
                    // the duplicate check compares, so equal addresses typed differently still
                    // group together.
                    this.Rows[rowIdx].Cells[3].Value = ip.ToString();
                }
            }
            else
            {
                this.Rows[rowIdx].Cells[3].ErrorText = Translator.Lang.GetString("@NtiMultiSite_InvalidGlobalIp");
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Check if a port value is valid or not
        /// </summary>
        /// <param name="rowIdx">Grid control row index</param>
        /// <param name="value">Value to check</param>
        /// <returns>True if value is valid, otherwise return false</returns>
        private bool IsValidMultisitePort(int rowIdx, object value)
        {
            bool returnValue = true;
            int port = 0;
            if ((value != null) && int.TryParse(value.ToString(), out port))
            {
                returnValue = this.IsValidMultisiteIntRange(
                                    NtiMultiSiteColumn.GlobalPort.Description(),
                                    port,
                                    1,
                                    MAX_PORT_NUM,
                                    rowIdx,
                                    4);
            }
            else
            {
                this.Rows[rowIdx].Cells[4].ErrorText =
                    string.Format(Translator.Lang.GetString("@NtiMultiSite_InvalidGlobalPort"));
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Check if a field value is within min and max range
        /// </summary>
        /// <param name="fieldName">Value field name</param>
        /// <param name="value">Field value</param>
        /// <param name="min">Minimum valid value</param>
        /// <param name="max">Maximum valid value</param>
        /// <param name="rowIdx">Grid control row index</param>
        /// <param name="colIdx">Grid control column index where value is hosted</param>
        /// <returns>True if value is within valid range, otherwise false</returns>
        private bool IsValidMultisiteIntRange(string fieldName, int value, int min, int max, int rowIdx, int colIdx)
        {
            bool returnValue = true;
            if ((value > max) || (value < min))
            {
                // The resource string is a format taking the field name, min and max as {0}, {1}
                // and {2}.
                this.Rows[rowIdx].Cells[colIdx].ErrorText =
                    string.Format(
                        Translator.Lang.GetString("@NtiMultiSite_ValueOutOfRange"),
                        fieldName,
                        min,
                        max);
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Get total number of devices
        /// </summary>
        /// <param name="drarizaCount">XR-C count to return</param>
        /// <param name="xrtCount">XR-T count to return</param>
        public void GetSiteCount(out int drarizaCount, out int xrtCount)
        {
            drarizaCount = 0;
            xrtCount = 0;

            var candidateList = GetBindingDs() as BindingList<NtiMultiSiteData>;
            if (candidateList != null)
            {
                MultiSiteEntryDeviceType deviceTypeTemp;

                // Count total numbers of devices for both local and remote XR-Ts
                foreach (NtiMultiSiteData msConfig in candidateList)
                {
                    // Ids outside both configured ranges are counted in neither total.
                    deviceTypeTemp = this.GetDeviceTypeFromId(msConfig.GetSiteIdAsInt());

                    if (deviceTypeTemp == MultiSiteEntryDeviceType.Drariza)
                    {
                        drarizaCount++;
                    }
                    else if (deviceTypeTemp == MultiSiteEntryDeviceType.Xrt)
                    {
                        xrtCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Grey out local site/gateway row
        /// </summary>
        public void DisableLocalSiteRow()
        {
            var candidateList = GetBindingDs() as BindingList<NtiMultiSiteData>;
            if (candidateList != null)
            {
                // List index i is used as grid row index i. This holds only while the grid shows
                // the list in bound order, which is why Sorted calls this again.
                for (int i = 0; i < candidateList.Count; i++)
                {
                    if (candidateList[i].IsReadOnly)
                    {
                        this.Rows[i].DefaultCellStyle.BackColor = SystemColors.InactiveCaption;
                        this.Rows[i].DefaultCellStyle.ForeColor = SystemColors.InactiveCaptionText;
                        foreach (DataGridViewCell gridRowCell in this.Rows[i].Cells)
                        {
                            gridRowCell.ToolTipText = AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT
                                                          ? Translator.Lang.GetString("@NtiMulitiSite_LocalSiteEditWarning")
                                                          : Translator.Lang.GetString("@NtiMulitiSite_LocalGatewayEditWarning");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handle UserDeletingRow envet.  Don't allow to delete read only row (Local XR-T row)
        /// </summary>
        private void NtiDgvConfigMultisite_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            var candidateList = GetBindingDs() as BindingList<NtiMultiSiteData>;
            if (candidateList != null)
            {
                // Assumes the row index maps directly into the bound list, the same mapping as in
                // DisableLocalSiteRow.
                NtiMultiSiteData candidateData = candidateList[e.Row.Index];
                if (candidateData.IsReadOnly)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Handle UserDeletedRow event, after deleting a row, perform duplicate check
        /// </summary>
        private void NtiDgvConfigMultisite_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // Deleting several selected rows raises this once per row. Running the check only when
            // at most one cell is selected avoids repeating the full scan.
            if (this.SelectedCells.Count <= 1)
            {
                this.MarkAllDupes();
            }
        }

        /// <summary>
        /// Handle CellBeginEdit event, don't allow to edit read only row (Local XR-T row)
        /// </summary>
        private void NtiDgvConfigMultisite_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var candidateList = GetBindingDs() as BindingList<NtiMultiSiteData>;
            if (candidateList != null)
            {
                NtiMultiSiteData candidateData = candidateList[e.RowIndex];
                if (candidateData.IsReadOnly)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Handle Sorted event, after doing a sorting, perform duplicate check
        /// </summary>
        private void NtiDgvConfigMultisite_Sorted(object sender, EventArgs e)
        {
            this.ValidateAllRows();
            this.DisableLocalSiteRow();
        }

        /// <summary>
        /// Mark all duplicate rows with unique SiteId
        /// </summary>
        private void MarkAllSiteIdDupes()
        {
            var candidateList = this.GetBindingDs() as BindingList<NtiMultiSiteData>;
            if (candidateList != null)
            {
                // Items with an empty SiteId never count as duplicates. Every member of a group of
                // two or more is marked, not just the second one.
                var duplicateIndices = candidateList
                    .Select((v, i) => new { SiteId = v.GetSiteIdAsIntString(), Index = i })
                    .Where(candidate => !string.IsNullOrEmpty(candidate.SiteId))
                    .GroupBy(candidate => candidate.SiteId)
                    .Where(group => group.Count() > 1)
                    .SelectMany(group => group)
                    .Select(item => item.Index);

                for (int i = 0; i < this.Rows.Count; i++)
                {
                    // duplicateIndices is a deferred query, so each Contains call re-runs the
                    // grouping. The cost is O(n²) over the rows.
                    if (duplicateIndices.Contains(i))
                    {
                        this.Rows[i].Cells[1].ErrorText =
                            Translator.Lang.GetString("@NtiMultiSite_DupSiteId");
                    }
                    else if (this.Rows[i].Cells[1].ErrorText.Equals(Translator.Lang.GetString("@NtiMultiSite_DupSiteId")))
                    {
                        this.Rows[i].Cells[1].ErrorText = string.Empty;
                    }

                    this.UpdateRowErrorStatus(i);
                }
            }
        }

        /// <summary>
        /// Mark duplicate rows with unique gateway host and IP address
        /// </summary>
        private void MarkAllHostPortDupes()
        {
            var candidateList = this.GetBindingDs() as BindingList<NtiMultiSiteData>;
            if (candidateList != null)
            {
                var duplicateIndices = candidateList
                    .Select((v, i) => new { IpString = v.GetHostAsIpString(), IpPort = v.GetPortAsInt(), Index = i })
                    .Where(candidate => !string.IsNullOrEmpty(candidate.IpString) && candidate.IpPort > -1)
                    .GroupBy(candidate => new { candidate.IpString, candidate.IpPort })
                    .Where(group => group.Count() > 1)
                    .SelectMany(group => group)
                    .Select(item => item.Index);

                for (int i = 0; i < this.Rows.Count; i++)
                {
                    if (duplicateIndices.Contains(i))
                    {
                        this.Rows[i].Cells[3].ErrorText =
                            Translator.Lang.GetString("@NtiMultiSite_DupHostPort");
                        this.Rows[i].Cells[4].ErrorText =
                            Translator.Lang.GetString("@NtiMultiSite_DupHostPort");
                    }
                    else
                    {
                        if (this.Rows[i].Cells[3].ErrorText == Translator.Lang.GetString("@NtiMultiSite_DupHostPort"))
                        {
                            this.Rows[i].Cells[3].ErrorText = string.Empty;
                        }

                        if (this.Rows[i].Cells[4].ErrorText == Translator.Lang.GetString("@NtiMultiSite_DupHostPort"))
                        {
                            this.Rows[i].Cells[4].ErrorText = string.Empty;
                        }
                    }

                    this.UpdateRowErrorStatus(i);
                }
            }
        }

        /// <summary>
        /// Validate a single cell (row, col)
        /// </summary>
        /// <param name="rowIdx">Grid row index</param>
        /// <param name="colIdx">Grid column index</param>
        protected override void ValidateCell(int rowIdx, int colIdx)
        {
            // FormattedValue is validated, meaning the displayed text and not the raw bound value.
            object valueTemp = this.Rows[rowIdx].Cells[colIdx].FormattedValue;
            if (!this.Rows[rowIdx].IsNewRow)
            {
                // Each cell's error is cleared before being checked again. Duplicate errors are
                // set afterwards by MarkAllDupes, so validating a cell also removes its duplicate
                // mark until the next duplicate check.
                this.Rows[rowIdx].Cells[colIdx].ErrorText = string.Empty;
                if (colIdx == 1)
                {
                    this.IsValidMultiSiteId(rowIdx, valueTemp);
                }
                else if (colIdx == 3)
                {
                    this.IsValidMultisiteIp(rowIdx, valueTemp);
                }
                else if (colIdx == 4)
                {
                    this.IsValidMultisitePort(rowIdx, valueTemp);
                }
            }
        }

        /// <summary>
        /// Mark all duplicate rows
        /// </summary>
        private void MarkAllDupes()
        {
            this.MarkAllSiteIdDupes();
            this.MarkAllHostPortDupes();
        }

        /// <summary>
        /// Handle CellEndEdit event, determine if need to mark duplicates 
        /// </summary>
        private void NtiDgvConfigMultisite_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            this.MarkAllDupes();
        }

        /// <summary>
        /// Handle RowValidated event, perform duplicate checking with some delay
        /// </summary>
        private void NtiDgvConfigMultisite_RowValidated(object sender, DataGridViewCellEventArgs e)
        {
            // RowValidated fires repeatedly while moving between rows. Starting the one-shot timer
            // only when it is idle means a burst leads to one duplicate check after
            // DUPE_CHECK_DEBOUNCE_MS, which is 1 second.
            if (!this.dupeCheckDebounce.Enabled)
            {
                this.dupeCheckDebounce.Start();
            }
        }

        /// <summary>
        /// Trigger duplicate checking when debounce timer hits
        /// </summary>
        private void dupeCheckDebounce_Tick(object sender, EventArgs e)
        {
            // Stopped first so the check runs once per burst, not every second.
            this.dupeCheckDebounce.Stop();
            this.MarkAllDupes();
        }

        /// <summary>
        /// Perform validation for all rows
        /// </summary>
        public override void ValidateAllRows()
        {
            base.ValidateAllRows();
            // Duplicates are marked after the per-cell pass, since ValidateCell clears each cell's
            // ErrorText.
            this.MarkAllDupes();
        }

        /// <summary>
        /// Get device type value from a SaiteId value
        /// </summary>
        /// <param name="id">SiteId value</param>
        /// <returns>SiteType enum</returns>
        private MultiSiteEntryDeviceType GetDeviceTypeFromId(int id)
        {
            MultiSiteEntryDeviceType deviceTypeTemp = MultiSiteEntryDeviceType.Unknown;

            // The XR-C range is tested first, so an id in both ranges counts as Drariza.
            if (id >= this.MinDrarizaId && id <= this.MaxDrarizaId)
            {
                deviceTypeTemp = MultiSiteEntryDeviceType.Drariza;
            }
            else if (id >= this.MinXrtId && id <= this.MaxXrtId)
            {
                deviceTypeTemp = MultiSiteEntryDeviceType.Xrt;
            }

            return deviceTypeTemp;
        }

        #endregion Methods
    }
}
