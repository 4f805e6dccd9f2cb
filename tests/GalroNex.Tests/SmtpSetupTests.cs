/*
 * Drives the SMTP setup form over a live connection to the shared site fixture and checks what
 * reaches the site's SMTP settings. Each test logs in as admin and opens the form through Open,
 * which waits until the site's settings are loaded. It then edits controls and calls the save
 * handler through FormDriver's Field and Call helpers. All tests share one SiteFixture and the
 * "AlertsAlarms" collection, so xUnit runs them one after another. Each test undoes its own
 * changes in finally: it stops its connection manager there and clears any reboot flags it set.
 */
using System.Windows.Forms;
using GalroNex.AlertsAlarms;
using SytaDor.Connections;
using SytaDor.FileXfer;
using SytaDor.Util;
using SytaDor.Util.ComEnum;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    /// <summary>
    /// The site's SMTP settings (FrmSmtpSetup) against the stand-in.
    /// </summary>
    [Collection("AlertsAlarms")]
    public class SmtpSetupTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public SmtpSetupTests(SiteFixture site)
        {
            this.site = site;
            // xUnit creates a new instance of this class for every test, so this global app type
            // is set again before each test.
            AppIdentifier.Instance.AppType = DeviceTypeEnum.DRARIZA;
        }

        /// <summary>
        /// Opens the form and waits until it shows the site's settings (its host is set).
        /// </summary>
        private static FrmSmtpSetup Open(NtiNetConnection netCon)
        {
            FrmSmtpSetup form = new FrmSmtpSetup(netCon);
            RunUiWorkHere(form);
            form.Show();
            // Both conditions must hold before the form is returned. If a test wrote fields before
            // the host box was filled, the site's values could arrive afterwards and overwrite
            // them.
            PumpUntil(() => Field<GroupBox>(form, "groupSmtpSettings").Enabled && Field<TextBox>(form, "txtHostName").Text != "");
            return form;
        }

        [Fact]
        public void SavedSettingsAreWhatTheSiteHoldsAndTheFormShowsAgain()
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            try
            {
                using (FrmSmtpSetup form = Open(netCon))
                {
                    // The fixture's site starts with the loopback host, which proves the form
                    // loaded the site's values and not blank defaults.
                    Assert.Equal("127.0.0.1", Field<TextBox>(form, "txtHostName").Text);
                    Field<TextBox>(form, "nTxtPort").Text = "2";
                    Field<CheckBox>(form, "chkIsAuthRequired").Checked = true;
                    Field<TextBox>(form, "txtUsername").Text = "alerts";
                    Field<TextBox>(form, "txtPassword").Text = "s3cret";
                    Field<CheckBox>(form, "chkIsTslConnection").Checked = true;
                    Call(form, "btnSave_Click", form, System.EventArgs.Empty);
                    // The save is finished when Close is enabled again and Save is disabled,
                    // meaning the form has no unsaved change left.
                    PumpUntil(() => Field<Button>(form, "btnClose").Enabled && !Field<Button>(form, "btnSave").Enabled);

                    // A password that differs only in case is a change to save.
                    Field<TextBox>(form, "txtPassword").Text = "S3cret";
                    Assert.True(Field<Button>(form, "btnSave").Enabled);
                    // Puts the saved password back, so the form again matches what the site holds
                    // before it is disposed.
                    Field<TextBox>(form, "txtPassword").Text = "s3cret";
                }
                // These checks read the site directly, not the form, to prove the save reached it.
                Assert.Equal(2, site.Host.Site.Smtp.SmtpPort);
                Assert.Equal("alerts", site.Host.Site.Smtp.SmtpAuthUsername);

                using (FrmSmtpSetup form = Open(netCon))
                {
                    Assert.Equal("2", Field<TextBox>(form, "nTxtPort").Text);
                    Assert.True(Field<CheckBox>(form, "chkIsAuthRequired").Checked);
                    Assert.Equal("alerts", Field<TextBox>(form, "txtUsername").Text);
                    Assert.Equal("s3cret", Field<TextBox>(form, "txtPassword").Text);
                    Assert.True(Field<CheckBox>(form, "chkIsTslConnection").Checked);
                    Assert.False(Field<CheckBox>(form, "chkIsSslConnection").Checked);
                }
            }
            finally
            {
                mgr.Stop();
            }
        }

        /// <summary>
        /// While another session's save waits for a reboot, the site refuses the save: the form
        /// says so and is the operator's again.
        /// </summary>
        [Fact]
        public void ASaveRefusedForAPendingRebootGivesTheFormBack()
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            try
            {
                using (FrmSmtpSetup form = Open(netCon))
                {
                    // Both reboot fields are set under the site's lock, so site code never sees
                    // one without the other.
                    lock (site.Host.Site.SyncRoot)
                    {
                        site.Host.Site.RebootState = RebootFlags.RebootPending;
                        // The holder is a fresh object and not this session, so the pending reboot
                        // belongs to someone else and the save must be refused.
                        site.Host.Site.RebootHolder = new object();
                    }
                    Field<TextBox>(form, "nTxtPort").Text = "3";
                    Call(form, "btnSave_Click", form, System.EventArgs.Empty);
                    // Waits only for Close to come back. A refused save does not clear the pending
                    // change, so Save's state is not part of the wait.
                    PumpUntil(() => Field<Button>(form, "btnClose").Enabled);

                    Assert.True(Field<GroupBox>(form, "groupSmtpSettings").Enabled);
                    Assert.NotEqual(3, site.Host.Site.Smtp.SmtpPort);
                }
            }
            finally
            {
                // This runs in finally so that a failing assert cannot leave the shared site
                // refusing saves in the tests that follow.
                lock (site.Host.Site.SyncRoot)
                {
                    site.Host.Site.RebootState = RebootFlags.NoReboot;
                    site.Host.Site.RebootHolder = null;
                }
                mgr.Stop();
            }
        }

        /// <summary>
        /// Letters in the port, an empty host, authentication without a user name: the form says
        /// what is wrong and sends nothing.
        /// </summary>
        [Theory]
        [InlineData("nTxtPort", "2x", "@FrmSmtpSetup_KEY_9")]
        [InlineData("txtHostName", "", "@FrmSmtpSetup_KEY_8")]
        [InlineData("txtUsername", "", "@FrmSmtpSetup_KEY_10")]
        public void AMistakeIsShownAndNothingIsSaved(string field, string text, string message)
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            try
            {
                using (FrmSmtpSetup form = Open(netCon))
                {
                    string before = site.Host.Site.Smtp.SmtpHostName + site.Host.Site.Smtp.SmtpPort + site.Host.Site.Smtp.SmtpAuthUsername;
                    // Valid authentication values are filled in first, so the only wrong input is
                    // the one this theory case sets.
                    Field<CheckBox>(form, "chkIsAuthRequired").Checked = true;
                    Field<TextBox>(form, "txtUsername").Text = "alerts";
                    Field<TextBox>(form, "txtPassword").Text = "s3cret";
                    TextBox box = Field<TextBox>(form, field);
                    box.Text = text;
                    Call(form, "btnSave_Click", form, System.EventArgs.Empty);
                    // One message pass lets the handler's UI updates show. Nothing from the site
                    // is awaited here.
                    Application.DoEvents();

                    // The expected text comes from the same Translator key, so the check holds in
                    // any language.
                    Assert.Equal(Translator.Lang.GetString(message), Field<ErrorProvider>(form, "errorProvider").GetError(box));
                    Assert.True(Field<Button>(form, "btnClose").Enabled);
                    Assert.Equal(before, site.Host.Site.Smtp.SmtpHostName + site.Host.Site.Smtp.SmtpPort + site.Host.Site.Smtp.SmtpAuthUsername);
                }
            }
            finally
            {
                mgr.Stop();
            }
        }
    }
}
