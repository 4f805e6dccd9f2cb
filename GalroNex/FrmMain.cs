using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using SytaDor.Connections;
using SytaDor.Features.Disconnected;
using GalroNex.AirLog;
using GalroNex.AlertsAlarms;
using GalroNex.Config;
using GalroNex.EventLogViewer;
using GalroNex.Language;
using GalroNex.MultiSite;
using GalroNex.RealTimeDisplay;
using GalroNex.UserReg;
using GalroNex.UserRoles;
using GalroNex.Utilities;
using Trident;

namespace GalroNex
{
    /// <summary>
    /// The main form: connects to the sites, lists them, keeps the selected one and opens the
    /// screens for it as MDI children.
    /// </summary>
    public partial class FrmMain : Form, IMainFrm
    {
        /// <summary>
        /// Where the program writes its files (device info cache, downloads, logs).
        /// </summary>
        public static readonly string OutputFolder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "GalroNex");

        private MelderiaNetConnMgr connMgr;
        private string password = "";
        /// <summary>
        /// The child that is uploading or downloading, and what it does; null while none is.
        /// </summary>
        private object uploadDownloadChild;
        private UploadDownloadType uploadDownloadType;

        public FrmMain()
        {
            InitializeComponent();
            UpdateSelectedSite();
        }

        public IPAddress LocalIpAddress { get; set; }

        /// <summary>
        /// The site selected for the screens, or null.
        /// </summary>
        public NtiNetConnection CurrentlySelectedConnection
        {
            get { return connMgr == null ? null : connMgr.CurrentlySelectedConnection; }
        }

        public void ToggleMainMenuStatePreserveX(bool isEnabled)
        {
            menuMain.Enabled = isEnabled;
            lvSites.Enabled = isEnabled;
        }

        public void HandleUploadDownloadInProgress(object sender, UploadDownloadStateChangedEventArgs e)
        {
            if (e.IsUploadingDownloading)
            {
                uploadDownloadChild = sender;
                uploadDownloadType = e.UdType;
            }
            else if (uploadDownloadChild == sender)
            {
                uploadDownloadChild = null;
            }
        }

        /// <summary>
        /// Shows a screen as a child of this form.
        /// </summary>
        public void OpenChild(Form child)
        {
            child.MdiParent = this;
            if (child is IUploadDownload)
            {
                ((IUploadDownload)child).UploadDownloadStateChange += HandleUploadDownloadInProgress;
                child.FormClosed += (s, e) => HandleUploadDownloadInProgress(child, new UploadDownloadStateChangedEventArgs());
            }
            child.Show();
        }

        /// <summary>
        /// Opens the screen that create makes for the selected site, if a site is selected.
        /// </summary>
        private void OpenSiteChild(Func<NtiNetConnection, Form> create)
        {
            NtiNetConnection netCon = CurrentlySelectedConnection;
            if (netCon == null || !netCon.IsAuthenticated)
            {
                MessageBox.Show(this, Translator.Lang.GetString("@FrmMain_KEY_12"), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            OpenChild(create(netCon));
        }

        private void ForceCloseChildren()
        {
            foreach (Form child in MdiChildren)
            {
                if (child is IForceClose)
                    ((IForceClose)child).ForceClose();
                else
                    child.Close();
            }
        }

        /// <summary>
        /// Says so and returns true while a child is uploading or downloading.
        /// </summary>
        private bool IsUploadDownloadInProgress()
        {
            if (uploadDownloadChild == null)
                return false;

            MessageBox.Show(this, string.Format(Translator.Lang.GetString("@FrmMain_KEY_13"), uploadDownloadType), Text,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return true;
        }

        #region Connection

        private void mnuConnect_Click(object sender, EventArgs e)
        {
            if (IsUploadDownloadInProgress())
                return;

            using (FrmConnect dlg = new FrmConnect())
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;

                DisconnectAll();

                password = dlg.Password;
                NtiGroupConnectionArgs groupArgs = new NtiGroupConnectionArgs();
                groupArgs.ArgumentsList.AddLast(dlg.ConnectionArgs);

                connMgr = new MelderiaNetConnMgr(groupArgs, new CpDeviceInfoCache(OutputFolder));
                connMgr.AllConnectionsCreated += connMgr_AllConnectionsCreated;
                connMgr.AllConnectionsAndDownloadsAttempted += connMgr_AllConnectionsAndDownloadsAttempted;
                connMgr.BeforeSelConnChanged += connMgr_BeforeSelConnChanged;
                connMgr.SelConnChanged += connMgr_SelConnChanged;
                connMgr.RebootStateChanged += connMgr_RebootStateChanged;
                lblStatus.Text = Translator.Lang.GetString("@FrmMain_KEY_14");
                connMgr.Start();
            }
        }

        /// <summary>
        /// Runs before any connection is made: gives each one the password to log in with.
        /// </summary>
        private void connMgr_AllConnectionsCreated(object sender, EventArgs e)
        {
            foreach (NtiNetConnection netCon in connMgr.Connections)
            {
                netCon.UserLoginArgs.EncryptedPassword = ByteShift.EncryptPasswordUtf8(password);
                netCon.UserLoginArgs.EncryptedPasswordLegacy = ByteShift.EncryptPasswordAscii(password);
                netCon.ConnStatusChanged += (s, args) => BeginInvoke((Action)RefreshSites);
            }
        }

        private void connMgr_AllConnectionsAndDownloadsAttempted(object sender, EventArgs e)
        {
            BeginInvoke((Action)(() =>
            {
                if (sender != connMgr)
                    return;
                RefreshSites();
                NtiNetConnection first = connMgr.Connections.FirstOrDefault(c => c.IsAuthenticated);
                if (first != null)
                {
                    SelectSite(first);
                }
                else
                {
                    lblStatus.Text = Translator.Lang.GetString("@FrmMain_KEY_15");
                    MessageBox.Show(this, Translator.Lang.GetString("@FrmMain_KEY_15") + Environment.NewLine +
                                    string.Join(Environment.NewLine, connMgr.Connections.Select(c => c.Args.ConnectionName + ": " + c.Status)),
                                    Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }));
        }

        private void connMgr_BeforeSelConnChanged(object sender, BeforeSelConnChangedEventArgs args)
        {
            args.ChangeRejected = IsUploadDownloadInProgress();
        }

        private void connMgr_SelConnChanged(object sender, SelConnChangedEventArgs args)
        {
            BeginInvoke((Action)UpdateSelectedSite);
        }

        private void connMgr_RebootStateChanged(object sender, RebootStateChangedEventArgs e)
        {
            BeginInvoke((Action)UpdateSelectedSite);
        }

        private void SelectSite(NtiNetConnection netCon)
        {
            if (connMgr == null || netCon == connMgr.CurrentlySelectedConnection || !connMgr.CheckCanChangeSelectedSite(netCon))
                return;

            ForceCloseChildren();
            connMgr.ChangeSelectedSite(netCon);
        }

        private void DisconnectAll()
        {
            ForceCloseChildren();
            if (connMgr != null)
            {
                connMgr.Stop();
                connMgr = null;
            }
            RefreshSites();
            UpdateSelectedSite();
        }

        private void mnuDisconnect_Click(object sender, EventArgs e)
        {
            if (connMgr == null || IsUploadDownloadInProgress())
                return;

            ForceCloseChildren();
            foreach (NtiNetConnection netCon in connMgr.Connections)
                connMgr.Disconnect(netCon);
            lblStatus.Text = Translator.Lang.GetString("@FrmMain_KEY_16");
        }

        /// <summary>
        /// Connects again the sites that are not logged in, and selects the first that is once it
        /// has its information.
        /// </summary>
        private void mnuReconnect_Click(object sender, EventArgs e)
        {
            if (connMgr == null || IsUploadDownloadInProgress())
                return;

            ForceCloseChildren();
            MelderiaNetConnMgr mgr = connMgr;
            List<NtiNetConnection> reconnecting = mgr.Connections.Where(c => !c.IsAuthenticated).ToList();
            reconnecting.ForEach(mgr.Reconnect);
            lblStatus.Text = Translator.Lang.GetString("@FrmMain_KEY_14");
            System.Threading.Tasks.Task.Run(() =>
            {
                DateTime giveUp = DateTime.Now.AddSeconds(30);
                while (DateTime.Now < giveUp && reconnecting.Any(c => c.Status != NtiNetConnection.NncStatus.Unauthorized &&
                                                                     c.Status != NtiNetConnection.NncStatus.Disconnected &&
                                                                     !c.IsAuthenticatedAndConfigured))
                    System.Threading.Thread.Sleep(200);
                BeginInvoke((Action)(() =>
                {
                    RefreshSites();
                    NtiNetConnection first = reconnecting.FirstOrDefault(c => c.IsAuthenticatedAndConfigured);
                    if (mgr == connMgr && first != null && mgr.CurrentlySelectedConnection == null)
                        SelectSite(first);
                }));
            });
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (IsUploadDownloadInProgress())
            {
                e.Cancel = true;
                return;
            }
            DisconnectAll();
            base.OnFormClosing(e);
        }

        #endregion

        #region Screens

        private void mnuUserReg_Click(object sender, EventArgs e)
        {
            OpenSiteChild(netCon => new UserRegForm(netCon));
        }

        private void mnuAlertsAlarms_Click(object sender, EventArgs e)
        {
            OpenSiteChild(netCon => new FrmAlertAlarmManagement(netCon));
        }

        private void mnuAlertNotifications_Click(object sender, EventArgs e)
        {
            OpenSiteChild(netCon => new FrmAlertNotifications(netCon));
        }

        private void mnuSmtpSetup_Click(object sender, EventArgs e)
        {
            OpenSiteChild(netCon => new FrmSmtpSetup(netCon));
        }

        /// <summary>
        /// After a save that reboots the site the connection is dropped; one that needs a reboot
        /// is connected again.
        /// </summary>
        private void mnuMultiSite_Click(object sender, EventArgs e)
        {
            OpenSiteChild(netCon =>
            {
                NtiMultiSiteConfigSpreadsheet sheet = new NtiMultiSiteConfigSpreadsheet(netCon);
                sheet.FormClosed += (s, args) =>
                {
                    if (connMgr == null)
                        return;
                    if (sheet.IsDisconnectNeeded)
                        connMgr.Disconnect(netCon);
                    else if (sheet.IsRebootNeeded)
                        connMgr.Reconnect(netCon);
                };
                return sheet;
            });
        }

        private void mnuUserRoles_Click(object sender, EventArgs e)
        {
            OpenSiteChild(netCon => new UserRoleManager(netCon));
        }

        private void mnuResetConfig_Click(object sender, EventArgs e)
        {
            NtiNetConnection netCon = CurrentlySelectedConnection;
            if (netCon == null || !netCon.IsAuthenticated ||
                MessageBox.Show(this, Translator.Lang.GetString("@FrmMain_KEY_20"), Text, MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            using (FrmResetConfigurationStatus dlg = new FrmResetConfigurationStatus(netCon))
                dlg.ShowDialog(this);
        }

        private void mnuAirLog_Click(object sender, EventArgs e)
        {
            OpenSiteChild(netCon => new MelderiaAirLoggerDownloader(netCon, OutputFolder, new NtiDataSetToAtrCsvExporter()));
        }

        /// <summary>
        /// One display a site: the site has one feed, which closing a display stops. Children are
        /// closed on a site change, so an open display is the selected site's.
        /// </summary>
        private void mnuRealTimeDisplay_Click(object sender, EventArgs e)
        {
            NtiRealTimeDisplay open = MdiChildren.OfType<NtiRealTimeDisplay>().FirstOrDefault();
            if (open != null)
                open.Activate();
            else
                OpenSiteChild(netCon => new NtiRealTimeDisplay(netCon));
        }

        private void mnuSiteAccess_Click(object sender, EventArgs e)
        {
            OpenSiteChild(netCon => new UserReg.Restrict.FrmSiteAccess(netCon));
        }

        private void mnuEventLog_Click(object sender, EventArgs e)
        {
            OpenChild(new FrmEventLog());
        }

        private void mnuLanguage_Click(object sender, EventArgs e)
        {
            OpenChild(new LanguageSelectorForm(Program.UserSettings.LangSelMgr));
        }

        #endregion

        #region Site list

        private void RefreshSites()
        {
            lvSites.BeginUpdate();
            lvSites.Items.Clear();
            if (connMgr != null)
            {
                foreach (NtiNetConnection netCon in connMgr.Connections)
                {
                    bool hasInfo = netCon.IsAuthenticated && netCon.SiteInfoCache != null && netCon.SiteInfoCache.IsCached;
                    ListViewItem item = new ListViewItem(new string[] {
                        netCon.Args.ConnectionName,
                        netCon.Status.ToString(),
                        hasInfo ? netCon.SiteInfoCache.SiteId.ToString() : "",
                        hasInfo ? netCon.SiteInfoCache.NetworkId.ToString() : "" });
                    item.Tag = netCon;
                    item.Selected = netCon == connMgr.CurrentlySelectedConnection;
                    lvSites.Items.Add(item);
                }
            }
            lvSites.EndUpdate();
            UpdateSelectedSite();
        }

        private void lvSites_ItemActivate(object sender, EventArgs e)
        {
            if (lvSites.SelectedItems.Count == 1)
                SelectSite((NtiNetConnection)lvSites.SelectedItems[0].Tag);
        }

        /// <summary>
        /// Shows the selected site's information and reboot state.
        /// </summary>
        private void UpdateSelectedSite()
        {
            NtiNetConnection netCon = CurrentlySelectedConnection;
            mnuSite.Enabled = netCon != null;
            mnuDisconnect.Enabled = connMgr != null;
            mnuReconnect.Enabled = connMgr != null;
            if (netCon == null || netCon.SiteInfoCache == null || !netCon.SiteInfoCache.IsCached)
            {
                lblSite.Text = Translator.Lang.GetString("@FrmMain_KEY_17");
                lblReboot.Text = "";
                return;
            }

            NtiSiteInfoCache info = netCon.SiteInfoCache;
            lblSite.Text = string.Format(Translator.Lang.GetString("@FrmMain_KEY_18"), info.SiteId, info.NetworkId,
                                         SytaDor.NnmNtiInfoResp.GetNtiVersionString(info.NtiVersion), info.Role, netCon.Status);
            lblReboot.Text = string.Format(Translator.Lang.GetString("@FrmMain_KEY_19"), netCon.CachedRebootState.RebootState);
            lblStatus.Text = "";
        }

        #endregion
    }
}
