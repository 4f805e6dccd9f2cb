/*
 * Downloads a device's multisite table, shows it in an editable grid, tracks edits against the
 * downloaded copy and writes the table back with a chosen reboot option. Shown calls LoadData,
 * whose background retry loop fetches the configuration and then hands over to the GUI thread,
 * through GuiTaskScheduler, to set limits, build the binding list and bind the grid. Grid edits
 * raise CheckDirty and ListChanged, which recompute the save button state and the status-strip
 * counts. Save checks entries and limits, asks for a reboot choice and then runs a background save
 * loop that offers retries. One CancellationTokenSource, cancelled when a close goes ahead, stops
 * both loops and their GUI-thread steps, while isFormClosing and isForceClosing control the
 * unsaved-changes prompt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GalroNex.Config;
using GalroNex.General;
using SytaDor;
using SytaDor.Connections;
using SytaDor.Failover;
using SytaDor.Features;
using SytaDor.FileXfer;
using SytaDor.Util;
using SytaDor.Util.Communication;
using UserRole = SytaDor.UserRole;
using ComEnum = SytaDor.Util.ComEnum;

namespace GalroNex.MultiSite
{
    public partial class NtiMultiSiteConfigSpreadsheet : Form, IForceClose
    {
        /// <summary>
        /// Every download, feature query and save goes through this connection, either directly or
        /// through the Connection property.
        /// </summary>
        NtiNetConnection netCon;
        SortableBindingList<NtiMultiSiteData> bindingList;//this is the data grid viewes data source
        /// <summary>
        /// Assigned by LoadData through an out parameter, rebuilt by ClearFormDirtyFlag after a
        /// save and edited by CheckForLocalSiteChanges; IsFormDirty compares only its count with
        /// the binding list.
        /// </summary>
        NtiSiteList origSiteList;//this is the list to check agaist to see if the site list has been modified

        /// <summary>
        /// The local site's IP as last seen, taken from the failover config's activeIp in
        /// GetBindingList and replaced in CheckForLocalSiteChanges.
        /// </summary>
        IPAddress origLocalSiteIp;
        /// <summary>
        /// The baseline local site; CheckForLocalSiteChanges compares the device's current local
        /// site against it and swaps it in origSiteList when they differ.
        /// </summary>
        NtiSite origLocalSite;

        readonly List<IDisposable> objectsToDisposeUponClose = new List<IDisposable>();

        /// <summary>
        /// Cancelled once in FormClosing, when a close goes ahead; the load loop, the save loop and
        /// their GUI-thread steps check it and stop.
        /// </summary>
        readonly CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Set only at the end of the GUI part of LoadData, so Activated re-reads the local site
        /// only after the grid holds data.
        /// </summary>
        bool isFormShown = false;
        /// <summary>
        /// Captured in the constructor on the thread that owns the controls, so the background
        /// loops can post control updates back to that thread.
        /// </summary>
        TaskScheduler GuiTaskScheduler;
        /// <summary>
        /// Holds the choice from ConfigRebootDialog in SaveSiteList and stays NoReboot until a save
        /// is attempted.
        /// </summary>
        RebootFlags rebootFlag = RebootFlags.NoReboot;

        /// <summary>
        /// Defaults to Monitor, which makes the form read-only in Load, until a constructor assigns
        /// a role.
        /// </summary>
        UserRole.UserRolesEnum userRole = UserRole.UserRolesEnum.Monitor;

        public NtiNetConnection Connection
        {
            get { return netCon; }
        }

        /// <summary>
        /// Both limits are -1 until SetMaxSiteCounts runs with cached site info; UpdateCounts and
        /// btnSave_Click compare against them, so while they are -1 any count of zero or more
        /// counts as over the limit.
        /// </summary>
        int maxDrarizaSites = -1;
        int maxXrtSites = -1;
        public bool IsRebootNeeded { get; private set; }
        /// <summary>
        /// Set by ForceClose, or after a successful RebootNow save, so that FormClosing skips the
        /// unsaved-changes prompt.
        /// </summary>
        bool isForceClosing = false;
        /// <summary>
        /// Guards FormClosing against re-entry and stops EnableForm and CheckForLocalSiteChanges
        /// once closing has begun; it is reset to false when the user cancels the close.
        /// </summary>
        bool isFormClosing = false;
        /// <summary>
        /// Set true only after a successful save with RebootNow; the form itself never reads it.
        /// </summary>
        public bool IsDisconnectNeeded { get; private set; }

        /// <summary>
        /// The user role comes from the connection's LastKnowUserRole.
        /// </summary>
        public NtiMultiSiteConfigSpreadsheet(NtiNetConnection netCon)
        {
            InitializeComponent();
            // FromCurrentSynchronizationContext needs the UI thread's context, so the form must be
            // constructed on that thread.
            GuiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            userRole = netCon.LastKnowUserRole;
            this.netCon = netCon;
        }

        /// <summary>
        /// Same as the other constructor, except that the caller supplies the role.
        /// </summary>
        public NtiMultiSiteConfigSpreadsheet(NtiNetConnection netCon, UserRole.UserRolesEnum userRole)
        {
            InitializeComponent();
            GuiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            this.netCon = netCon;
            this.userRole = userRole;
        }

        /// <summary>
        /// The dirty notification is hooked before any data arrives; role restrictions then make
        /// the grid read-only for Monitor users.
        /// </summary>
        void NtiMultiSiteConfigSpreadsheet_Load(object sender, EventArgs e)
        {
            dgMultiSites.CheckDirty += dgMultiSites_CheckDirty;
            SetUserRoleRestrictions(userRole);
        }

        /// <summary>
        /// Activations before the first load has finished are ignored, because origSiteList and the
        /// grid are not filled yet.
        /// </summary>
        void NtiMultiSiteConfigSpreadsheet_Activated(object sender, EventArgs e)
        {
            if (isFormShown)
            {
                CheckForLocalSiteChanges();
            }
        }

        /// <summary>
        /// Loading starts on Shown, so the form and its progress panel are already on screen while
        /// the download runs.
        /// </summary>
        void NtiMultiSiteConfigSpreadsheet_Shown(object sender, EventArgs e)
        {
            LoadData();
        }


        public void dgMultiSites_CheckDirty(object sender, EventArgs e)
        {
            SetSaveButtonEnableStatus();
        }

        /// <summary>
        /// The save button is enabled exactly when the form is dirty, so it stays off until loading
        /// has finished.
        /// </summary>
        void SetSaveButtonEnableStatus()
        {
            btnSave.Enabled = IsFormDirty();
        }

        /// <summary>
        /// Dirty when the row count differs from the downloaded list or when any row reports
        /// IsDirty, and false while either list is null. Example: 4 downloaded sites and 5 rows
        /// gives true without checking any row.
        /// </summary>
        bool IsFormDirty()
        {
            bool retVal = false;

            if (origSiteList != null && bindingList != null)
            {
                if (origSiteList.Count != bindingList.Count)
                {
                    retVal = true;
                }
                else if (bindingList.Any(msd => msd.IsDirty == true))
                {
                    retVal = true;
                }
            }


            return retVal;
        }

        /// <summary>
        /// Makes the current rows the new baseline by rebuilding origSiteList from them and
        /// clearing each row's flag, so IsFormDirty then returns false. It is called from the
        /// save's background thread, so the button change is posted to the GUI scheduler.
        /// </summary>
        void ClearFormDirtyFlag()
        {
            origSiteList = new NtiSiteList();
            foreach (var item in bindingList)
            {
                origSiteList.Add(item.ToSite());
                item.ClearDirtyFlag();
            }

            Task.Factory.StartNew(() => btnSave.Enabled = false, tokenSource.Token, TaskCreationOptions.None, GuiTaskScheduler);
        }


        /// <summary>
        /// Only the Monitor role changes anything here; every other role keeps the grid editable.
        /// </summary>
        void SetUserRoleRestrictions(UserRole.UserRolesEnum ur)
        {
            if (ur == UserRole.UserRolesEnum.Monitor)
            {
                SetReadOnlyForm();
            }
        }

        /// <summary>
        /// Can be called from any thread; off the UI thread it calls itself again through a
        /// blocking Invoke.
        /// </summary>
        void UpdateDownloadStatus(string status)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => UpdateDownloadStatus(status)));
            }
            else
            {
                lblDownloadStatusValue.Text = status;
            }
        }


        /// <summary>
        /// Runs on the UI thread: it locks the grid, shows the progress panel and queries the
        /// networking feature before the background loop starts.
        /// </summary>
        void LoadData()
        {
            btnSave.Enabled = false;
            dgMultiSites.Enabled = false;
            Cursor = Cursors.WaitCursor;
            pnlSiteDownloadProgress.Visible = true;
            UpdateDownloadStatus(Translator.Lang.GetString("@NtiMultiSite_DownloadingFeatures"));

            // This request blocks the UI thread; its result is captured by the loop's closure and
            // used later for the limits and the disabled warning.
            bool isNetworkingEnabled = GetIsNetworkingEnabled();

            try
            {
                // Each pass of the loop tries one download. Success builds the grid on the GUI
                // thread and ends the loop; failure asks the user whether to retry.
                Task.Factory.StartNew(() =>
                {
                    bool isContinue = true;

                    while (isContinue && !tokenSource.Token.IsCancellationRequested)
                    {
                        UpdateDownloadStatus(Translator.Lang.GetString("@NtiMultiSite_DownloadingMultisiteTable"));

                        NtiConfig ntiConfig = null;
                        FailoverConfig failoverConfig = null;

                        bool isSiteRetrievalSuccess = false;
                        try
                        {
                            // The out parameter assigns origSiteList directly from this background
                            // thread.
                            isSiteRetrievalSuccess = Connection.ConfigurationManager.LoadSiteConfigMultisiteAndFailoverConfig(tokenSource.Token, out ntiConfig, out origSiteList, out failoverConfig);
                        }
                        catch (NnmCommException)
                        {
                            // A communication failure counts as a failed retrieval, so the retry
                            // prompt appears instead of the task failing.
                            isSiteRetrievalSuccess = false;
                        }

                        if (isSiteRetrievalSuccess)
                        {
                            isContinue = false;

                            // Wait holds the background loop until the grid is built, so the loop
                            // does not test isContinue again before the GUI work is done.
                            Task.Factory.StartNew(() =>
                            {
                                // The limits must be set before UpdateCounts below, or the status
                                // strip would compare the counts against -1.
                                SetMaxSiteCounts(netCon.SiteInfoCache, isNetworkingEnabled);
                                UpdateDownloadStatus(Translator.Lang.GetString("@NtiMultiSite_ProcessingData"));

                                // GetBindingList also sets origLocalSite and origLocalSiteIp as a
                                // side effect.
                                bindingList = GetBindingList(origSiteList, ntiConfig, failoverConfig);
                                // Every row added, removed or edited refreshes the status-strip
                                // counts.
                                bindingList.ListChanged += bindingList_ListChanged;
                                NtiDgvBs ds = new NtiDgvBs { DataSource = bindingList, Dgv = dgMultiSites };
                                dgMultiSites.DataSource = ds;
                                dgMultiSites.Sort(dgMultiSites.Columns[1], ListSortDirection.Ascending);

                                if (!isNetworkingEnabled)
                                {
                                    pnlMultisiteDisabledWarning.Visible = true;
                                }

                                UpdateCounts();
                                pnlSiteDownloadProgress.Visible = false;

                                dgMultiSites.DisableLocalSiteRow();

                                SetSaveButtonEnableStatus();

                                dgMultiSites.Enabled = true;
                                Cursor = Cursors.Default;

                                // A reboot pending on the device makes the form read-only after
                                // loading, whatever the user's role.
                                if (Connection.CachedRebootState.IsDeviceRebootPendingNonLocal)
                                {
                                    SetReadOnlyForm();
                                    this.ShowRebootPendingWarning();
                                }

                                isFormShown = true;
                            }, tokenSource.Token, TaskCreationOptions.None, GuiTaskScheduler).Wait();
                        }

                        // Reached only after a failed retrieval; it is skipped when cancellation
                        // was requested, so a form that is closing shows no prompt.
                        if (isContinue)
                        {
                            if (!tokenSource.Token.IsCancellationRequested)
                            {
                                Task.Factory.StartNew(() =>
                                {
                                    lblDownloadStatusValue.Text = Translator.Lang.GetString("@NtiMultiSite_Error");

                                    const string desc = "@NtiMultiSite_ErrorDownloadingSiteData_Details";
                                    const string title = "@NtiMultiSite_ErrorDownloadingSiteData_Title";

                                    DialogResult dr = DialogResult.None;

                                    dr = MessageBox.Show(this, Translator.Lang.GetString(desc), Translator.Lang.GetString(title), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

                                    // Only Yes retries; No, Cancel or dismissing the box ends the
                                    // loop and closes the form.
                                    if (dr != DialogResult.Yes)
                                    {
                                        isContinue = false;
                                        Close();
                                    }
                                }, tokenSource.Token, TaskCreationOptions.None, GuiTaskScheduler).Wait();
                            }
                        }

                    }



                }, tokenSource.Token, TaskCreationOptions.None, TaskScheduler.Default);
            }
            catch (OperationCanceledException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// This method checks for changes to the local site configuration.
        /// If it identifies changes it will update the site list and the DataGridView
        /// </summary>
        public void CheckForLocalSiteChanges()
        {
            // All work is skipped once closing has begun or the token is cancelled.
            if (!isFormClosing && !tokenSource.IsCancellationRequested)
            {
                NtiSite changedSite = null;

                FailoverConfig failoverConfig = Connection.ConfigurationManager.LastKnownFailoverConfig;

                // The device is queried with the form's token; a null result leaves the baseline
                // and the grid unchanged.
                NtiSite localSite = Connection.ConfigurationManager.GetCurrentLocalSite(tokenSource.Token);

                if (localSite != null)
                {
                    // Only differences that IsEqualMultiSiteTableProperties checks count as a
                    // change; when there is no baseline, the current local site always counts as
                    // changed.
                    if (origLocalSite == null || !origLocalSite.IsEqualMultiSiteTableProperties(localSite))
                    {
                        changedSite = localSite;

                        if (failoverConfig != null)
                        {
                            // The failover active IP replaces the reported IP, in the same way
                            // that GetBindingList pairs the local row with
                            // failoverConfig.activeIp.
                            changedSite.IP = IPAddress.Parse(failoverConfig.activeIp).GetAddressBytes();
                        }

                        // Replaces the baseline entry; when origLocalSite is null or not in the
                        // list, the list grows by one.
                        origSiteList.Remove(origLocalSite);
                        origSiteList.Add(changedSite);

                        origLocalSite = changedSite;
                        origLocalSiteIp = new IPAddress(changedSite.IP);
                    }
                }

                if (changedSite != null && dgMultiSites != null)
                {
                    // The rows are read back from the grid's binding source; if that is not a
                    // BindingList of rows, the grid is left alone.
                    BindingList<NtiMultiSiteData> bl = dgMultiSites.GetBindingDs() as BindingList<NtiMultiSiteData>;

                    if (bl != null)
                    {
                        NtiMultiSiteData ms = bl.FirstOrDefault(x => x.IsLocalSite == true);

                        if (ms != null)
                        {
                            // Only the local row is updated, but afterwards every row is
                            // revalidated, not just that one.
                            ms.UpdateLocalSiteProperties(changedSite, new IPAddress(changedSite.IP));
                            dgMultiSites.ValidateAllRows();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used for the Monitor role and for a pending device reboot.
        /// </summary>
        void SetReadOnlyForm()
        {
            btnSave.Enabled = false;
            dgMultiSites.ReadOnly = true;
            dgMultiSites.AllowUserToAddRows = false;
            dgMultiSites.AllowUserToDeleteRows = false;
        }

        void bindingList_ListChanged(object sender, ListChangedEventArgs e)
        {
            UpdateCounts();
        }

        /// <summary>
        /// The counts come from the grid rather than the binding list. Each kind's label and value
        /// turn bold red when the count is above its limit. Example: 6 XRT rows against a limit of
        /// 5 turns the XRT pair red, while 5 rows stays normal.
        /// </summary>
        void UpdateCounts()
        {
            Color cBlack = SystemColors.WindowText;
            Color cRed = Color.Red;

            Font fontNormal = new Font(tsDrarizaCountLbl.Font, FontStyle.Regular);
            Font fontBold = new Font(tsDrarizaCountLbl.Font, FontStyle.Bold);

            int drarizaCount, xrtCount;
            dgMultiSites.GetSiteCount(out drarizaCount, out xrtCount);

            // The count is formatted with the invariant culture and the limit with the current
            // culture; the limit shows as -1 until SetMaxSiteCounts has run.
            tsDrarizaCountValue.Text = string.Format(Translator.Lang.GetString("@NtiMultiSite_TotalCountTemplate"), drarizaCount.ToString(CultureInfo.InvariantCulture), maxDrarizaSites);
            tsXrtCountVal.Text = string.Format(Translator.Lang.GetString("@NtiMultiSite_TotalCountTemplate"), xrtCount.ToString(CultureInfo.InvariantCulture), maxXrtSites);

            if (drarizaCount > maxDrarizaSites)
            {
                tsDrarizaCountLbl.ForeColor = cRed;
                tsDrarizaCountLbl.Font = fontBold;
                tsDrarizaCountValue.ForeColor = cRed;
                tsDrarizaCountValue.Font = fontBold;
            }
            else
            {
                tsDrarizaCountLbl.ForeColor = cBlack;
                tsDrarizaCountLbl.Font = fontNormal;
                tsDrarizaCountValue.ForeColor = cBlack;
                tsDrarizaCountValue.Font = fontNormal;
            }

            if (xrtCount > maxXrtSites)
            {
                tsXrtCountLbl.ForeColor = cRed;
                tsXrtCountLbl.Font = fontBold;
                tsXrtCountVal.ForeColor = cRed;
                tsXrtCountVal.Font = fontBold;
            }
            else
            {
                tsXrtCountLbl.ForeColor = cBlack;
                tsXrtCountLbl.Font = fontNormal;
                tsXrtCountVal.ForeColor = cBlack;
                tsXrtCountVal.Font = fontNormal;
            }
        }

        /// <summary>
        /// Does nothing when site info is not cached, which leaves both limits at -1 and the grid's
        /// id bounds at the 0 set in InitializeComponent.
        /// </summary>
        void SetMaxSiteCounts(NtiSiteInfoCache siteInfoCache, bool isNetworkingEnabled)
        {
            if (siteInfoCache.IsCached)
            {
                // With networking off, each kind is limited to one site. DRARIZA ids run 1 to 250; XRT
                // ids run 251 to 255, so the limit of 5 covers that whole range.
                maxDrarizaSites = isNetworkingEnabled ? CommonConfig.GetMaxMultiSitesPerDrarizaFirmwareVersion(siteInfoCache.NtiVersion) : 1;
                dgMultiSites.MinDrarizaId = 1;
                dgMultiSites.MaxDrarizaId = 250;

                maxXrtSites = isNetworkingEnabled ? 5 : 1;
                dgMultiSites.MinXrtId = 251;
                dgMultiSites.MaxXrtId = 255;
            }
        }

        /// <summary>
        /// Sends a blocking request on the calling thread; a null response or any response type
        /// other than the two handled leaves networking off.
        /// </summary>
        bool GetIsNetworkingEnabled()
        {
            bool retVal = false;

            // Only the DRARIZA app asks the device. Other app types always treat networking as
            // enabled.
            if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.DRARIZA)
            {
                NnmTrans tr = new NnmTrans(netCon.Con);
                NtiNetMsg resp = tr.DoTask(tokenSource.Token, new NnmFeaturesReq());

                if (resp != null)
                {
                    if (resp is NnmFeaturesResp)
                    {
                        // For the older response type, only the legacy flag is read.
                        NnmFeaturesResp frResp = resp as NnmFeaturesResp;
                        retVal = frResp.LegacyFeatures.IsNetworkEnabled;
                    }
                    else if (resp is NnmFeaturesRespEx)
                    {
                        NnmFeaturesRespEx frResp = resp as NnmFeaturesRespEx;
                        // For the extended response, the current properties are read first, and
                        // the legacy properties only when the current ones do not enable the
                        // feature.
                        retVal = GetIsNetworkingEnabledFromProps(frResp.CurrentProperties);
                        if (!retVal)
                        {
                            retVal = GetIsNetworkingEnabledFromProps(frResp.LegacyProperties);
                        }
                    }
                }
            }
            else
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// True only when the DrarizaMultisite key is present and holds a boolean feature that is
        /// enabled; a missing key or any other feature type gives false.
        /// </summary>
        private bool GetIsNetworkingEnabledFromProps(NtiFeatureProperties props)
        {
            bool retVal = false;

            if (props.PropertiesDict.ContainsKey(NtiFeatureKey.DrarizaMultisite))
            {
                NtiFeature f = null;
                props.PropertiesDict.TryGetValue(NtiFeatureKey.DrarizaMultisite, out f);
                NtiFeatureBoolVal fbVal = f as NtiFeatureBoolVal;

                if (fbVal != null)
                {
                    retVal = fbVal.IsEnabled;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Builds the rows using the comparer the grid sorts with, and records the local site and
        /// its IP, which CheckForLocalSiteChanges later compares against.
        /// </summary>
        SortableBindingList<NtiMultiSiteData> GetBindingList(NtiSiteList siteList, NtiConfig ntiConfig, FailoverConfig failoverConfig)
        {
            SortableBindingList<NtiMultiSiteData> retBindingList = new SortableBindingList<NtiMultiSiteData>(new NtiMultiSiteDataComparer());

            // Parsed before siteList is checked for null, so a failover config with a parsable
            // activeIp is needed even when the list is empty.
            origLocalSiteIp = IPAddress.Parse(failoverConfig.activeIp);
            origLocalSite = Connection.ConfigurationManager.GetLocalSite(ntiConfig, siteList);

            if (siteList != null)
            {
                foreach (var site in siteList)
                {
                    // This is a reference comparison: only the exact object returned by
                    // GetLocalSite gets the failover IP, and every other row is built without one.
                    if (site == origLocalSite && origLocalSiteIp != null)
                    {
                        retBindingList.Add(new NtiMultiSiteData(site, origLocalSiteIp));
                    }
                    else
                    {
                        retBindingList.Add(new NtiMultiSiteData(site));
                    }
                }
            }

            return retBindingList;
        }

        /// <summary>
        /// On access denied it shows a message, closes the form and returns false; any other reason
        /// returns true. It shows UI, so DoStartSaveTask runs it on the GUI scheduler.
        /// </summary>
        bool CheckAccess(NnmNak.NAK_REASONS nakReason)
        {
            var retVal = true;
            if (nakReason == NnmNak.NAK_REASONS.NR_ACCESS_DENIED)
            {
                MessageBox.Show(this, Translator.Lang.GetString("@NtiMultiSiteConfigForm_KEY_1"));
                retVal = false;
                Close();
            }

            return retVal;
        }

        NtiSiteList GetSiteListFromBindingList()
        {
            NtiSiteList retVal = new NtiSiteList();

            if (bindingList != null)
            {
                retVal.AddRange(bindingList.Select(msd => msd.ToSite()));
            }

            // A row is dropped when either id is 0. Example: rows (NetworkId 3, SiteId 0) and
            // (NetworkId 0, SiteId 7) are both removed, not only rows left fully blank.
            retVal.RemoveAll(item => item.NetworkId == 0);//trim off any sites that are not filled in
            retVal.RemoveAll(item => item.SiteId == 0);//trim off any sites that are not filled in

            return retVal;
        }

        void btnSave_Click(object sender, EventArgs e)
        {
            // The local site is refreshed first, so the checks below and the saved list use the
            // device's current local entry.
            CheckForLocalSiteChanges();

            // Entry errors are checked first, then the DRARIZA limit, then the XRT limit. Any failure
            // stops the save.
            if (!dgMultiSites.IsEntryError())
            {
                int drarizaCount;
                int xrtCount;
                dgMultiSites.GetSiteCount(out drarizaCount, out xrtCount);

                if (drarizaCount > maxDrarizaSites)
                {
                    MessageBox.Show(this, string.Format(Translator.Lang.GetString("@NtiMultiSite_MaxSitesExceeded_Description"), drarizaCount, maxDrarizaSites), Translator.Lang.GetString("@NtiMultiSite_MaxSitesExceeded_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (xrtCount > maxXrtSites)
                {
                    MessageBox.Show(this, string.Format(Translator.Lang.GetString("@NtiMultiSite_MaxGatewaysExceeded_Description"), xrtCount, maxXrtSites), Translator.Lang.GetString("@NtiMultiSite_MaxGatewaysExceeded_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                SaveSiteList();
            }
            else
            {
                MessageBox.Show(this, Translator.Lang.GetString("@NtiMultiSite_Entry_Errors_Description"), Translator.Lang.GetString("@NtiMultiSite_Entry_Errors_Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The dialog's RebootFlag is stored even when the dialog is cancelled, but the save starts
        /// only on OK.
        /// </summary>
        void SaveSiteList()
        {
            ConfigRebootDialog rebootDialog = new ConfigRebootDialog(Connection.ProtocolVersion);
            rebootDialog.ShowDialog(this);

            rebootFlag = rebootDialog.RebootFlag;

            if (rebootDialog.DialogResult == DialogResult.OK)
            {
                // The form is disabled before the background save; DoStartSaveTask enables it
                // again when its loop ends, unless closing has begun.
                EnableForm(false);
                DoStartSaveTask(rebootFlag);
            }
        }

        /// <summary>
        /// Skipped once closing has begun, and callable from any thread through a blocking Invoke.
        /// Enabling recomputes the save button from the dirty state instead of simply turning it
        /// on.
        /// </summary>
        void EnableForm(bool isEnabled)
        {
            if (!isFormClosing)
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() => EnableForm(isEnabled)));
                }
                else
                {
                    dgMultiSites.Enabled = isEnabled;
                    btnClose.Enabled = isEnabled;

                    if (isEnabled)
                    {
                        SetSaveButtonEnableStatus();
                    }
                    else
                    {
                        btnSave.Enabled = false;
                    }

                    if (isEnabled)
                    {
                        Cursor = Cursors.Default;
                    }
                    else
                    {
                        Cursor = Cursors.WaitCursor;
                    }
                }
            }
        }

        void DoStartSaveTask(RebootFlags rebootFlag)
        {
            // The site list is taken on the UI thread before the task starts, and every retry
            // sends that same list.
            NtiSiteList siteList = GetSiteListFromBindingList();

            // Started with CancellationToken.None so the task always runs; the loop checks
            // tokenSource itself.
            Task.Factory.StartNew(() =>
            {
                // This loop is to allow the user to retry the save operation
                bool isContinue = true;
                bool callbackRetVal = false;

                while (isContinue && !tokenSource.IsCancellationRequested)
                {
                    string retryPromptTitle = Translator.Lang.GetString("@NtiMultiSite_Unhandled_Title");
                    string retryPromptDesc = Translator.Lang.GetString("@NtiMultiSite_Unhandled_Desc");

                    try
                    {
                        // A false result with no exception leaves the prompt texts at their
                        // defaults, so the user is offered a retry with the generic unhandled
                        // message.
                        callbackRetVal = Connection.ConfigurationManager.SaveMultisiteTable(tokenSource.Token, siteList, rebootFlag);

                        if (!tokenSource.IsCancellationRequested)
                        {
                            if (callbackRetVal == true)
                            {
                                // With RebootNow, the form closes itself without the
                                // unsaved-changes prompt, and setting isFormClosing here stops the
                                // retry prompt and EnableForm. Any other flag makes the saved rows
                                // the new baseline.
                                if (rebootFlag == RebootFlags.RebootNow)
                                {
                                    IsDisconnectNeeded = true;

                                    isFormClosing = true;
                                    Task.Factory.StartNew(() =>
                                    {
                                        if (tokenSource.IsCancellationRequested)
                                            return;

                                        isForceClosing = true;
                                        Close();

                                    }, CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler);
                                }
                                else
                                {
                                    ClearFormDirtyFlag();
                                }

                                isContinue = false;
                                break;
                            }
                        }
                    }
                    catch (NnmCommNakException nakException)
                    {

                        // A reboot already in progress ends the loop without offering a retry.
                        if (nakException.NakReason == NnmNak.NAK_REASONS.NR_REBOOT_OPERATION_INPROGRESS)
                        {
                            this.ShowRebootPendingWarning();
                            isContinue = false;
                        }
                        else
                        {
                            bool hasAccess = true;
                            // CheckAccess shows UI, so it runs on the GUI scheduler while the loop
                            // waits for its answer; access denied closes the form and stops any
                            // retry.
                            Task.Factory.StartNew(() =>
                            {
                                if (!tokenSource.IsCancellationRequested)
                                    hasAccess = CheckAccess(nakException.NakReason);
                            }, CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler).Wait();
                            if (!hasAccess)
                            {
                                isContinue = false;
                            }

                            // Any other NAK reason sets a retry prompt that names the reason.
                            retryPromptTitle = Translator.Lang.GetString("@NtiMultiSiteConfigForm_KEY_62");
                            retryPromptDesc = String.Format(Translator.Lang.GetString("@NtiMultiSiteConfigForm_KEY_61"), nakException.NakReason.Description());
                        }
                    }
                    catch (NnmCommTimeoutException)
                    {
                        // A timeout gets its own retry texts and the loop goes on to the prompt.
                        retryPromptTitle = Translator.Lang.GetString("@NtiMultiSiteConfigForm_KEY_60");
                        retryPromptDesc = Translator.Lang.GetString("@NtiMultiSiteConfigForm_KEY_59");

                    }
                    catch (Exception)
                    {
                        retryPromptTitle = Translator.Lang.GetString("@NtiMultiSite_Unhandled_Title");
                        retryPromptDesc = Translator.Lang.GetString("@NtiMultiSite_Unhandled_Desc");
                    }
                    finally
                    {
                        // Runs after every attempt, but asks only while the loop is still going:
                        // Yes retries the same list, and any other answer stops.
                        if (isContinue && !tokenSource.IsCancellationRequested && !isFormClosing)
                        {
                            Task.Factory.StartNew(() =>
                            {
                                if (tokenSource.IsCancellationRequested)
                                    return;

                                DialogResult dr = MessageBox.Show(this, retryPromptDesc, retryPromptTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

                                if (dr != DialogResult.Yes)
                                {
                                    isContinue = false;
                                }

                            }, CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler).Wait();
                        }
                    }
                }


                // The form is enabled again after the loop, unless a RebootNow close or an
                // access-denied close has begun.
                if (!isFormClosing)
                {
                    EnableForm(true);
                }
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);

        }

        void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Every column of a new row starts blank; with cached site info, NetworkId defaults to the
        /// connected device's network id.
        /// </summary>
        void dgMultiSites_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            foreach (NtiMultiSiteColumn col in NtiMultiSiteColumnExt.GetCols())
            {
                e.Row.Cells[(int)col].Value = String.Empty;
            }

            if (Connection.SiteInfoCache.IsCached)
            {
                //provide a default networkID
                e.Row.Cells[(int)NtiMultiSiteColumn.NetworkId].Value = Connection.SiteInfoCache.NetworkId.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Closes without the unsaved-changes prompt, for callers working through IForceClose.
        /// </summary>
        public void ForceClose()
        {
            isForceClosing = true;
            Close();
        }

        /// <summary>
        /// The flag blocks re-entry. A dirty close that is not forced asks the user, and any answer
        /// other than Yes cancels the close and clears the flag so a later close asks again. A
        /// close that goes ahead cancels tokenSource, which stops the load and save loops.
        /// </summary>
        void NtiMultiSiteConfigSpreadsheet_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!isFormClosing)
            {
                isFormClosing = true;

                if (!isForceClosing && IsFormDirty())
                {
                    DialogResult dr = MessageBox.Show(this, Translator.Lang.GetString("@NtiMultiSite_UnsavedChangesDetails"), Translator.Lang.GetString("@NtiMultiSite_UnsavedChangesTitle"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation);

                    if (dr != DialogResult.Yes)
                    {
                        e.Cancel = true;
                        isFormClosing = false;
                    }
                }

                if (!e.Cancel && !tokenSource.IsCancellationRequested)
                {
                    tokenSource.Cancel();
                }
            }
        }

        /// <summary>
        /// Runs only once the close is final, so a cancelled close disposes nothing.
        /// </summary>
        void NtiMultiSiteConfigSpreadsheet_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (IDisposable d in objectsToDisposeUponClose)
            {
                d.Dispose();
            }
        }
    }
}
