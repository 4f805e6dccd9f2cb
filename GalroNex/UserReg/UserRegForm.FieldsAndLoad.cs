using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GalroNex.General;
using SytaDor;
using SytaDor.Connections;
using static GalroNex.Translator;

namespace GalroNex.UserReg
{
    public partial class UserRegForm : Form, IForceClose, IUploadDownload
    {
        #region Types

        /// <summary>
        /// The kind of record the detail area shows. The values are the record types on the wire,
        /// so they are sent in NnmGetUser and compared with GetRecordType.
        /// </summary>
        public enum RecordType
        {
            None = 0,
            User = NtiSu.RECORD_TYPE,
            Group = NtiGroup.RECORD_TYPE,
            MultiGroup = NtiPrimaryGroup.RECORD_TYPE,
            SacGroup = NtiSiteAllCallGroup.RECORD_TYPE
        }

        /// <summary>
        /// Edit state of a detail panel. None is New: the dirty checks skip a panel in that state,
        /// so a record being created stays New, and is saved as new, until it is saved.
        /// </summary>
        private enum RecordStatus
        {
            New,
            Dirty,
            Clean,
            LoadingNewMessage,
            None = New
        }

        private enum CustomSortDirection
        {
            ASC,
            DESC
        }

        /// <summary>
        /// Nak reason codes this form handles by name.
        /// </summary>
        private enum Nak_Types
        {
            NAK_OBJECT_IN_USE = (int)NnmNak.NAK_REASONS.NR_REGISTRY_LOCKED,
            NAK_ILLEGAL_VALUE = (int)NnmNak.NAK_REASONS.NR_VALIDATION_ERROR
        }

        #endregion

        #region Fields

        // Columns of dtUsers. The grid column of each has the same name, which the sort uses. The
        // hidden columns hold the key, the record type and the ids as text for the search filter.
        private const string COL_KEY = "Key";
        private const string COL_KEY_TYPE = "KeyType";
        private const string COL_ID = "Id";
        private const string COL_TYPE = "Type";
        private const string COL_ALIAS = "Alias";
        private const string COL_MULTIGROUP_ID = "MultigroupId";
        private const string COL_SERIAL_NUMBER = "SerialNumber";
        private const string COL_STATUS = "Status";
        private const string COL_NOTES = "Notes";
        private const string COL_HIDDEN_ID = "HiddenId";
        private const string COL_HIDDEN_MULTIGROUP_ID = "HiddenMultigroupId";

        /// <summary>
        /// 32 bytes of zero as hex: the PSN of a unit without enhanced registration security.
        /// </summary>
        private const string DEFAULT_PSN_STRING = "0000000000000000000000000000000000000000000000000000000000000000";
        private const double FIVE_SECONDS_IN_MILLISECONDS = 5000d;
        /// <summary>
        /// Groups whose ids match in these bits are virtual duplicates for priority monitoring.
        /// </summary>
        private const int VIRTUAL_DUPLICATE_GROUP_BIT_MASK = 0xFFFF;
        /// <summary>
        /// Per attempt, while downloading the unit records.
        /// </summary>
        private const int DOWNLOAD_TIMEOUT_MS = 5000;

        private readonly NtiNetConnection netCon;
        private readonly ulong connectedSiteVersionNumber;
        private readonly CancellationTokenSource tokenSource = new CancellationTokenSource();
        private TaskScheduler GuiTaskScheduler;
        private URChangeTracker urChangeTracker;

        // The records shown in the detail panels.
        private NtiSu user;
        private NtiGroup group;
        private NtiPrimaryGroup multiGroup;
        private NtiSiteAllCallGroup siteAllCallGroup;
        private NtiConfig config;
        private NtiSiteList ntiSiteList;

        // Edit state of the user, group, multigroup and site all-call panels, and the snapshots
        // their dirty checks compare with.
        private RecordStatus us = RecordStatus.Clean;
        private RecordStatus gs = RecordStatus.Clean;
        private RecordStatus ms = RecordStatus.Clean;
        private RecordStatus ss = RecordStatus.Clean;
        private RecordType rt = RecordType.None;
        private string userDirty = string.Empty;
        private string groupDirty = string.Empty;
        private string multiDirty = string.Empty;
        private string siteAllCallDirty = string.Empty;

        // Every record of the site by key, and the grid's data.
        private readonly Dictionary<string, NtiUnitRecord> allUsers = new Dictionary<string, NtiUnitRecord>();
        private readonly DataTable dtUsers = new DataTable();
        private readonly DataView dvUsers;
        private readonly BindingSource bs = new BindingSource();
        private int totalUsers;
        private int totalGroups;
        private int totalMultiGroups;
        private int lstUsersCurIndex = -1;
        private CustomSortDirection csd = CustomSortDirection.ASC;

        // The header of the site restriction panel and its counts.
        private readonly Label l = new Label();
        private readonly CheckBox sa = new CheckBox();
        private int allowCnt;
        private int totalCnt;
        private string siteDeletDisallow = string.Empty;

        private bool isNakReasonLock;
        private bool ignoreSendDisableCommand;
        private bool isClickSaveButton;
        private double lastClickedSaveBtnTime;
        private bool disableSearch;
        private bool disableSelectAll;
        private bool disableAllAllowed;
        private bool isSearch;
        private bool isRefresh;
        private bool isClosing;

        #endregion

        public event UploadDownloadStateChangedEventHandler UploadDownloadStateChange;

        /// <summary>
        /// The registry of the site netCon is connected to. The records are downloaded once the
        /// form is shown.
        /// </summary>
        public UserRegForm(NtiNetConnection netCon)
        {
            InitializeComponent();

            this.netCon = netCon;
            this.connectedSiteVersionNumber = netCon.SiteInfoCache.NtiVersion;

            AddUserColumn(COL_KEY, typeof(string), null);
            AddUserColumn(COL_KEY_TYPE, typeof(int), null);
            AddUserColumn(COL_ID, typeof(int), "@UserRegForm_ColumnId");
            AddUserColumn(COL_TYPE, typeof(string), "@UserRegForm_ColumnType");
            AddUserColumn(COL_ALIAS, typeof(string), "@UserRegForm_ColumnAlias");
            AddUserColumn(COL_MULTIGROUP_ID, typeof(int), "@UserRegForm_ColumnMultigroupId");
            AddUserColumn(COL_SERIAL_NUMBER, typeof(string), "@UserRegForm_ColumnSerialNumber");
            AddUserColumn(COL_STATUS, typeof(string), "@UserRegForm_ColumnStatus");
            AddUserColumn(COL_NOTES, typeof(string), "@UserRegForm_ColumnNotes");
            AddUserColumn(COL_HIDDEN_ID, typeof(string), null);
            AddUserColumn(COL_HIDDEN_MULTIGROUP_ID, typeof(string), null);
            dtUsers.PrimaryKey = new DataColumn[] { dtUsers.Columns[COL_KEY] };

            dvUsers = new DataView(dtUsers);
            dvUsers.Sort = string.Format("{0} {1}", COL_ID, csd);
            bs.DataSource = dvUsers;
            dgvUsers.AutoGenerateColumns = false;
            dgvUsers.DataSource = bs;

            pbDownloading.Style = ProgressBarStyle.Marquee;

            // The status labels change their text with the status, which marks the record dirty.
            lblUserRecordStatus.TextChanged += lblUserRecordStatus_TextChanged;
            lblGroupRecordStatus.TextChanged += lblGroupRecordStatus_TextChanged;
            lblMultigroupRecordStatus.TextChanged += lblMultigroupRecordStatus_TextChanged;
            txtSearch.TextChanged += (sender, e) => LiveSearch(txtSearch.Text);
            // Mono sizes a tool strip's text box to its text: keep the designed width (the .resx's).
            txtSearch.TextBox.MinimumSize = new System.Drawing.Size(120, 0);
        }

        private ToolStripTextBox ChildSearchBox
        {
            get { return txtSearch; }
        }

        /// <summary>
        /// Adds a column to dtUsers and its grid column. A column without a header key is hidden.
        /// </summary>
        private void AddUserColumn(string name, Type type, string headerKey)
        {
            dtUsers.Columns.Add(name, type);

            DataGridViewTextBoxColumn gridColumn = new DataGridViewTextBoxColumn();
            gridColumn.Name = name;
            gridColumn.DataPropertyName = name;
            gridColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
            gridColumn.Visible = headerKey != null;
            if (headerKey != null)
            {
                gridColumn.HeaderText = Lang.GetString(headerKey);
            }
            dgvUsers.Columns.Add(gridColumn);
        }

        private void UserReg_Load(object sender, EventArgs e)
        {
            GuiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            urChangeTracker = new URChangeTracker(this, netCon.Con, tokenSource.Token, Lang.GetString("@UserRegForm_RegistryChangedWarning"), GuiTaskScheduler);
            PopPriorityBox();
        }

        private void UserRegForm_Shown(object sender, EventArgs e)
        {
            FormLoadUsers();
        }

        /// <summary>
        /// Unsaved edits are discarded only when the user agrees; a forced close does not ask.
        /// </summary>
        private void UserRegForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!isClosing && new[] { us, gs, ms, ss }.Any(s => s == RecordStatus.New || s == RecordStatus.Dirty)
                && MessageBox.Show(this, Lang.GetString("@UserRegForm_KEY_86"), Lang.GetString("@UserRegForm_KEY_87"), MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                e.Cancel = true;
                return;
            }

            isClosing = true;
            tokenSource.Cancel();
            // A download cut short leaves the main menu disabled; SetEnable gives it back.
            if (!splitContainer1.Enabled)
            {
                SetEnable();
            }
            if (urChangeTracker != null)
            {
                urChangeTracker.Dispose();
            }
            DisposeDgvUser();
        }

        private void RaiseUploadDownloadStateChange(bool isDownloading)
        {
            UploadDownloadStateChangedEventHandler handler = UploadDownloadStateChange;
            if (handler != null)
            {
                handler(this, new UploadDownloadStateChangedEventArgs(UploadDownloadType.UserRegOpen, isDownloading));
            }
        }

        /// <summary>
        /// Tells the change tracker whether the next change of the site's unit registry fingerprint
        /// is this form's own, so that it does not warn about it.
        /// </summary>
        private void SetSuFingerprintChangeExpected(bool isExpected)
        {
            if (urChangeTracker != null)
            {
                urChangeTracker.SetSuFingerprintChangeExpected(isExpected);
            }
        }

        /// <summary>
        /// Downloads the multisite table, the site configuration and every unit record of the site
        /// on a worker thread, then fills the grid on the GUI thread. While it runs, the list and
        /// the menus are disabled, the waiting panel shows and the main form is told that the
        /// registry is downloading. A refresh selects the record that was selected before.
        /// </summary>
        private void FormLoadUsers()
        {
            CancellationToken ct = tokenSource.Token;
            string selectedKey = null;
            if (isRefresh && dgvUsers.SelectedRows.Count > 0)
            {
                DataRowView selectedRow = dgvUsers.SelectedRows[0].DataBoundItem as DataRowView;
                if (selectedRow != null)
                {
                    selectedKey = (string)selectedRow[COL_KEY];
                }
            }

            splitContainer1.Enabled = false;
            pnlWaiting.Visible = true;
            SetDisable();
            RaiseUploadDownloadStateChange(true);

            Task.Factory.StartNew(() =>
            {
                LoadMultisiteList();
                NtiConfig siteConfig = GetSiteConfig();
                if (siteConfig != null)
                {
                    config = siteConfig;
                }
                return DownloadUnitRecords(ct);
            }, ct, TaskCreationOptions.LongRunning, TaskScheduler.Default).ContinueWith(task =>
            {
                if (ct.IsCancellationRequested || IsDisposed)
                    return;

                pnlWaiting.Visible = false;
                splitContainer1.Enabled = true;
                SetEnable();
                RaiseUploadDownloadStateChange(false);

                List<NtiUnitRecord> records = (task.Status == TaskStatus.RanToCompletion) ? task.Result : null;
                if (records == null)
                {
                    if (MessageBox.Show(this, Lang.GetString("@UserRegForm_DownloadFailed"), Lang.GetString("@UserRegForm_DownloadFailed_Title"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                    {
                        FormLoadUsers();
                    }
                    return;
                }

                // The grid is filled with its selection handler detached; the details are loaded
                // once at the end.
                dgvUsers.SelectionChanged -= dgvUsers_SelectionChanged;
                dtUsers.BeginLoadData();
                dtUsers.Clear();
                allUsers.Clear();
                totalUsers = 0;
                totalGroups = 0;
                totalMultiGroups = 0;
                foreach (NtiUnitRecord ur in records)
                {
                    if (!allUsers.ContainsKey(ur.GetKey()))
                    {
                        AddDataRecord(ur);
                        DataRow dtr = dtUsers.NewRow();
                        UpdateDataRowWithUnitRecord(ur, dtr);
                        dtUsers.Rows.Add(dtr);
                    }
                }
                dtUsers.EndLoadData();
                dtUsers.AcceptChanges();

                // The search box was cleared for the refresh, so the filter goes too.
                if (isSearch)
                {
                    dvUsers.RowFilter = string.Empty;
                    isSearch = false;
                }
                UpdateDisplayedTotals();

                dgvUsers.ClearSelection();
                if (dgvUsers.Rows.Count > 0)
                {
                    bs.Position = (selectedKey != null) ? Math.Max(bs.Find(COL_KEY, selectedKey), 0) : 0;
                    dgvUsers.Rows[bs.Position].Selected = true;
                }
                isRefresh = false;
                dgvUsers.SelectionChanged += dgvUsers_SelectionChanged;

                // The list now matches the site, so the next fingerprint is the new baseline.
                urChangeTracker.SetLocalFingerprintChanged();

                CleanRecords();
                lstUsersCurIndex = -1;
                CheckForNewSelection();
            }, CancellationToken.None, TaskContinuationOptions.None, GuiTaskScheduler);
        }

        /// <summary>
        /// Asks for all units, then all groups (the reply holds the multigroups too), then the site
        /// all-call group. Returns null when the units or groups could not be had; a site that
        /// refuses the site all-call group request still gives the other records.
        /// </summary>
        private List<NtiUnitRecord> DownloadUnitRecords(CancellationToken ct)
        {
            List<NtiUnitRecord> records = new List<NtiUnitRecord>();

            foreach (RecordType recordType in new[] { RecordType.User, RecordType.Group, RecordType.SacGroup })
            {
                if (ct.IsCancellationRequested)
                    return null;

                NnmGetUser getRecords = new NnmGetUser();
                getRecords.RecordType = (int)recordType;
                getRecords.Id = NnmGetUser.ALL_USERS;

                NnmTrans trans = new NnmTrans(netCon.Con);
                // A long reply keeps the transaction alive while it is being received.
                trans.SatisfyTimerOnMsgType = NnmUserReturn.OP_CODE;
                NtiNetMsg ret = trans.SendWait(getRecords, DOWNLOAD_TIMEOUT_MS);

                if (ret is NnmUserReturn)
                {
                    records.AddRange(((NnmUserReturn)ret).RecordList);
                }
                else if (recordType != RecordType.SacGroup)
                {
                    return null;
                }
            }

            return records;
        }

        /// <summary>
        /// Shows the record of the selected grid row in its detail panel. With no row selected,
        /// every panel is cleared.
        /// </summary>
        private void UpdateSelectedUser()
        {
            NtiUnitRecord ur = null;
            lstUsersCurIndex = -1;

            if (dgvUsers.SelectedRows.Count > 0)
            {
                lstUsersCurIndex = dgvUsers.SelectedRows[0].Index;
                DataRowView selectedRow = dgvUsers.SelectedRows[0].DataBoundItem as DataRowView;
                if (selectedRow != null)
                {
                    allUsers.TryGetValue((string)selectedRow[COL_KEY], out ur);
                }
            }

            // The derived group types are tested before NtiGroup.
            if (ur is NtiSiteAllCallGroup)
            {
                siteAllCallGroup = (NtiSiteAllCallGroup)ur;
                ViewSiteAllCallDetails();
                UpdateSiteAllCallDetails(siteAllCallGroup);
            }
            else if (ur is NtiPrimaryGroup)
            {
                multiGroup = (NtiPrimaryGroup)ur;
                ViewMultiGroupDetails();
                UpdateMultiGroupDetails(multiGroup);
            }
            else if (ur is NtiGroup)
            {
                group = (NtiGroup)ur;
                ViewGroupDetails();
                UpdateGroupDetails(group);
            }
            else if (ur is NtiSu)
            {
                user = (NtiSu)ur;
                ViewUserDetails();
                UpdateUserDetails(user);
            }
            else
            {
                ClearUserDetails();
                ClearGroupDetails();
                ClearMultiGroupDetails();
                ClearSiteAllCallDetails();
                userDirty = GetUserString();
                groupDirty = GetGroupString();
                multiDirty = GetMultiString();
                siteAllCallDirty = GetSiteAllCallString();
                // Clearing ran the dirty checks, so the panels are set clean again.
                CleanRecords();
            }
        }

        /// <summary>
        /// Shows a group in the group panel as it was loaded, so the panel starts clean.
        /// </summary>
        private void UpdateGroupDetails(NtiGroup group)
        {
            // The priority monitor handler would ask about virtual duplicates while loading.
            SetGroupCheckboxHandlers(false);

            txtGroupId.Text = group.Id.ToString(CultureInfo.InvariantCulture);
            // The timestamp the save sends back, as in UpdateUserDetails.
            txtGroupId.Tag = group.TimeStamp;
            txtGroupAlias.Text = group.Alias;
            txtGroupNotes.Text = group.Notes;
            lblGroupRecordStatus.RecordStatus = !group.IsDisabled();
            cmbGroupPriority.SelectedIndex = GetCmbPriorityIndex(group.Priority);
            chbAllowPhoneAccess.Checked = group.InboundInterCon();
            cbEnablePriorityMonitor.Checked = group.IsPriorityMonitor;

            gs = RecordStatus.Clean;
            txtGroupId.Enabled = false;
            btnGroupSave.Enabled = false;
            btnGroupDelete.Enabled = true;
            groupDirty = GetGroupString();

            SetGroupCheckboxHandlers(true);
        }

        /// <summary>
        /// Shows a multigroup in the multigroup panel as it was loaded, so the panel starts clean.
        /// </summary>
        private void UpdateMultiGroupDetails(NtiPrimaryGroup multiGroup)
        {
            SetMultiGroupCheckboxHandlers(false);

            txtMultiGroupId.Text = multiGroup.Id.ToString(CultureInfo.InvariantCulture);
            txtMultiGroupId.Tag = multiGroup.TimeStamp;
            txtMultiAlias.Text = multiGroup.Alias;
            txtMultiNotes.Text = multiGroup.Notes;
            lblMultigroupRecordStatus.RecordStatus = !multiGroup.IsDisabled();
            cmbMultiPriority.SelectedIndex = GetCmbPriorityIndex(multiGroup.Priority);
            chbAllowPhoneAccessMultiGrp.Checked = multiGroup.InboundInterCon();
            cbEnablePriorityMonitorMultiGrp.Checked = multiGroup.IsPriorityMonitor;

            ms = RecordStatus.Clean;
            txtMultiGroupId.Enabled = false;
            btnMultiSave.Enabled = false;
            btnMultiDelete.Enabled = true;
            multiDirty = GetMultiString();

            SetMultiGroupCheckboxHandlers(true);
        }

        /// <summary>
        /// Shows the site all-call group. Its priority monitor setting is kept in the site
        /// configuration, which SaveSiteAllCallGroup saves, so it is read from there when loaded.
        /// </summary>
        private void UpdateSiteAllCallDetails(NtiSiteAllCallGroup siteAllCallGroup)
        {
            ss = RecordStatus.LoadingNewMessage;
            SetSacGroupCheckboxHandlers(false);

            txtSiteAllCallID.Text = siteAllCallGroup.Id.ToString(CultureInfo.InvariantCulture);
            txtSiteAllCallAlias.Text = siteAllCallGroup.Alias;
            cbEnablePriorityMonitorSiteAllCall.Checked = (config != null) ? config.SITE_ALL_CALL_IS_PRIORITY_MONITOR : siteAllCallGroup.IsPriorityMonitor;

            ss = RecordStatus.Clean;
            btnSiteAllCallSave.Enabled = false;
            btnSiteAllCallCancel.Enabled = false;
            siteAllCallDirty = GetSiteAllCallString();

            SetSacGroupCheckboxHandlers(true);
        }

        /// <summary>
        /// Writes a record into its grid row. Ids are kept as numbers for sorting and as text for
        /// the search filter.
        /// </summary>
        private void UpdateDataRowWithUnitRecord(NtiUnitRecord ur, DataRow dtr)
        {
            NtiSu su = ur as NtiSu;

            dtr[COL_KEY] = ur.GetKey();
            dtr[COL_KEY_TYPE] = ur.GetRecordType();
            dtr[COL_ID] = ur.Id;
            dtr[COL_TYPE] = NtiUnitRecord.GetRecordTypeDescription(ur.GetRecordType());
            dtr[COL_ALIAS] = ur.Alias;
            dtr[COL_STATUS] = RecordStatusLabel.GetStatusText(!ur.IsDisabled());
            dtr[COL_NOTES] = ur.Notes;
            dtr[COL_HIDDEN_ID] = ur.Id.ToString(CultureInfo.InvariantCulture);
            dtr[COL_SERIAL_NUMBER] = (su != null) ? su.SerialNo : string.Empty;

            if (su != null && su.MultiGroupId != 0)
            {
                dtr[COL_MULTIGROUP_ID] = su.MultiGroupId;
                dtr[COL_HIDDEN_MULTIGROUP_ID] = su.MultiGroupId.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                dtr[COL_MULTIGROUP_ID] = DBNull.Value;
                dtr[COL_HIDDEN_MULTIGROUP_ID] = string.Empty;
            }
        }

        private void UpdateDisplayedTotals()
        {
            lblTotalUsers.Text = totalUsers.ToString(CultureInfo.CurrentCulture);
            lblTotalGroups.Text = totalGroups.ToString(CultureInfo.CurrentCulture);
            lblTotalMultiGroups.Text = totalMultiGroups.ToString(CultureInfo.CurrentCulture);
        }
    }
}
