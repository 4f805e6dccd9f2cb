using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GalroNex.MultiSite;
using SytaDor;
using SytaDor.Connections;
using SytaDor.FileXfer;
using SytaDor.Util;
using SytaDor.Util.ComEnum;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    /// <summary>
    /// The multisite table (NtiMultiSiteConfigSpreadsheet) against the stand-in.
    /// </summary>
    public class MultiSiteTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public MultiSiteTests(SiteFixture site)
        {
            this.site = site;
            AppIdentifier.Instance.AppType = DeviceTypeEnum.DRARIZA;
        }

        /// <summary>
        /// Opens the form and waits until its grid shows the site's table.
        /// </summary>
        private static NtiMultiSiteConfigSpreadsheet Open(NtiNetConnection netCon)
        {
            NtiMultiSiteConfigSpreadsheet form = new NtiMultiSiteConfigSpreadsheet(netCon);
            form.Show();
            PumpUntil(() => Field<bool>(form, "isFormShown"));
            return form;
        }

        /// <summary>
        /// A session that saved for a reboot later makes the site reboot when it ends: the next
        /// session waits until the site is up again.
        /// </summary>
        private void WaitUntilTheSiteIsUp()
        {
            PumpUntil(() => site.Host.Site.RebootState == RebootFlags.NoReboot && !site.Host.Site.IsRestarting, 15);
        }

        private static SortableBindingList<NtiMultiSiteData> Rows(NtiMultiSiteConfigSpreadsheet form)
        {
            return Field<SortableBindingList<NtiMultiSiteData>>(form, "bindingList");
        }

        /// <summary>
        /// A site added, another changed, one removed, saved to be rebooted later: the site holds
        /// the new table, reports the pending reboot as this session's (the connection manager
        /// passes it on to the main form) and the grid shows the table when opened again.
        /// </summary>
        [Fact]
        public void ASavedTableIsWhatTheSiteHoldsAndWhatTheGridShowsNext()
        {
            WaitUntilTheSiteIsUp();
            lock (site.Host.Site.SyncRoot)
            {
                site.Host.Site.Sites.Add(new NtiSite { Alias = "Lake", NetworkId = 12, SiteId = 6, Note = "", SiteKey = "0",
                                                       IP = new byte[] { 127, 0, 0, 6 }, IPPort = 45000 });
            }
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            RebootFlags shown = RebootFlags.NoReboot;
            mgr.RebootStateChanged += (s, e) => shown = e.SelSiteRebootState.RebootState;
            SynchronizationContext previous = UseFormsContext();
            try
            {
                using (NtiMultiSiteConfigSpreadsheet form = Open(netCon))
                {
                    SortableBindingList<NtiMultiSiteData> rows = Rows(form);
                    Assert.Equal(new[] { "3" }, rows.Where(r => r.IsLocalSite && r.IsReadOnly).Select(r => r.SiteId));
                    rows.Add(new NtiMultiSiteData { NetworkId = "12", SiteId = "5", Alias = "Valley", Host = "127.0.0.5", Port = "45001", Notes = "new" });
                    rows.Single(r => r.SiteId == "4").Alias = "Hilltop";
                    rows.Remove(rows.Single(r => r.SiteId == "6"));
                    Call(form, "DoStartSaveTask", RebootFlags.RebootPending);
                    PumpUntil(() => !Field<Button>(form, "btnSave").Enabled && Field<NtiDgvConfigMultisite>(form, "dgMultiSites").Enabled
                                    && netCon.CachedRebootState.RebootState == RebootFlags.RebootPending);
                }

                Assert.Equal(new[] { "3 Harbour", "4 Hilltop", "5 Valley" },
                             site.Host.Site.Sites.Select(s => s.SiteId + " " + s.Alias).OrderBy(s => s));
                Assert.Equal(45001, site.Host.Site.Sites.Single(s => s.SiteId == 5).IPPort);
                // Pings go on saying so: the pending reboot stays this session's.
                Thread.Sleep(1500);
                Assert.Equal(RebootFlags.RebootPending, site.Host.Site.RebootState);
                Assert.Equal(RebootFlags.RebootPending, netCon.CachedRebootState.RebootState);
                Assert.True(netCon.CachedRebootState.IsLocalSet);
                Assert.Equal(RebootFlags.RebootPending, shown);

                using (NtiMultiSiteConfigSpreadsheet form = Open(netCon))
                {
                    Assert.Equal(new[] { "3 Harbour", "4 Hilltop", "5 Valley" },
                                 Rows(form).Select(r => r.SiteId + " " + r.Alias).OrderBy(s => s));
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                mgr.Stop();
            }
        }

        /// <summary>
        /// A save that the closing form cancels ends: the form is enabled again.
        /// </summary>
        [Fact]
        public void ASaveCancelledByClosingEnds()
        {
            WaitUntilTheSiteIsUp();
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            SynchronizationContext previous = UseFormsContext();
            try
            {
                using (NtiMultiSiteConfigSpreadsheet form = Open(netCon))
                {
                    Call(form, "EnableForm", false);
                    Field<CancellationTokenSource>(form, "tokenSource").Cancel();
                    Call(form, "DoStartSaveTask", RebootFlags.NoReboot);
                    PumpUntil(() => Field<Button>(form, "btnClose").Enabled);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                mgr.Stop();
            }
        }

        /// <summary>
        /// The site configuration loaded with the table keeps its fractional thresholds where the
        /// decimal separator is a comma.
        /// </summary>
        [Fact]
        public void TheSiteConfigurationLoadsUnderACommaDecimalCulture()
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            CultureInfo before = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal(1.75, netCon.ConfigurationManager.LoadSiteConfig(CancellationToken.None).ATT_TH_ZERO);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = before;
                mgr.Stop();
            }
        }

        /// <summary>
        /// A host that is no address, a port out of range, a site id twice: the cell says so and
        /// the grid holds an entry error, which keeps the form from saving.
        /// </summary>
        [Theory]
        [InlineData(3, "Host", "300.1.2.3", "@NtiMultiSite_InvalidGlobalIp")]
        [InlineData(4, "Port", "70000", "@NtiMultiSite_ValueOutOfRange")]
        [InlineData(1, "SiteId", "4", "@NtiMultiSite_DupSiteId")]
        public void AMistakeIsTheCellsError(int column, string property, string text, string message)
        {
            WaitUntilTheSiteIsUp();
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            SynchronizationContext previous = UseFormsContext();
            try
            {
                using (NtiMultiSiteConfigSpreadsheet form = Open(netCon))
                {
                    NtiDgvConfigMultisite grid = Field<NtiDgvConfigMultisite>(form, "dgMultiSites");
                    Assert.False(grid.IsEntryError());
                    NtiMultiSiteData row = new NtiMultiSiteData { NetworkId = "12", SiteId = "7", Alias = "Valley", Host = "127.0.0.7", Port = "45000" };
                    Rows(form).Add(row);
                    typeof(NtiMultiSiteData).GetProperty(property).SetValue(row, text);

                    Assert.True(grid.IsEntryError());
                    string error = grid.Rows[Rows(form).IndexOf(row)].Cells[column].ErrorText;
                    Assert.StartsWith(Translator.Lang.GetString(message).Split('{')[0], error);
                    Rows(form).Remove(row);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                mgr.Stop();
            }
        }
    }
}
