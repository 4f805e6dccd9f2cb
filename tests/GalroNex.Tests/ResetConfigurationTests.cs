using System;
using System.Threading;
using System.Windows.Forms;
using GalroNex.Config;
using SytaDor;
using SytaDor.Connections;
using SytaDor.FileXfer;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    /// <summary>
    /// Reset Configuration (FrmResetConfigurationStatus on FrmRebootStatus) against the stand-in.
    /// </summary>
    public class ResetConfigurationTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public ResetConfigurationTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Sends the reset through the dialog the main form shows and waits for its answer.
        /// </summary>
        private static string Reset(NtiNetConnection netCon, Func<string, bool> answered)
        {
            SynchronizationContext previous = UseFormsContext();
            try
            {
                using (FrmResetConfigurationStatus dialog = new FrmResetConfigurationStatus(netCon))
                {
                    dialog.Show();
                    PumpUntil(() => answered(Field<Label>(dialog, "lblStatus").Text));
                    return Field<Label>(dialog, "lblStatus").Text;
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// A monitor's reset is refused and changes nothing. An administrator's is accepted: the
        /// dialog and the connection manager (the main form) show the site rebooting now, and once
        /// it is up again a load finds the plain configuration: no multisite table, no SMTP host.
        /// </summary>
        [Fact]
        public void TheSiteResetsItsConfigurationAndRebootsOnlyForAnAdministrator()
        {
            string success = Translator.Lang.GetString("@FrmRebootStatus_Success");
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("monitor", "monitor123", out netCon);
            try
            {
                string refused = string.Format(Translator.Lang.GetString("@FrmRebootStatus_Nak"), NnmNak.NAK_REASONS.NR_ACCESS_DENIED.Description());
                Assert.Equal(refused, Reset(netCon, text => text == refused || text.StartsWith(success)));
                Assert.Equal(2, site.Host.Site.Sites.Count);
            }
            finally
            {
                mgr.Stop();
            }

            mgr = site.Connect("admin", "admin123", out netCon);
            RebootFlags shown = RebootFlags.NoReboot;
            mgr.RebootStateChanged += (s, e) => shown = e.SelSiteRebootState.RebootState;
            try
            {
                string rebooting = string.Format(Translator.Lang.GetString("@FrmRebootStatus_RebootState"), RebootFlags.RebootNow);
                Reset(netCon, text => text == success + Environment.NewLine + rebooting && shown == RebootFlags.RebootNow);
            }
            finally
            {
                mgr.Stop();
            }

            PumpUntil(() => site.Host.Site.RebootState == RebootFlags.NoReboot, 15);
            mgr = site.Connect("admin", "admin123", out netCon);
            try
            {
                Assert.Empty(netCon.ConfigurationManager.LoadMultisiteTable(CancellationToken.None));
                Assert.Equal("", netCon.ConfigurationManager.LoadSmtpSettings(CancellationToken.None).SmtpHostName);
            }
            finally
            {
                mgr.Stop();
            }
        }
    }
}
