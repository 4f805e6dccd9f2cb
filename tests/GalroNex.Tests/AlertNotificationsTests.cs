using System;
using System.Linq;
using System.Windows.Forms;
using GalroNex.AlertsAlarms;
using SytaDor.AlertsAlarms;
using SytaDor.Connections;
using SytaDor.Util;
using SytaDor.Util.ComEnum;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    /// <summary>
    /// The alert e-mail notification groups (FrmAlertNotifications) and their test
    /// (FrmAlertNotificationTester) against the stand-in.
    /// </summary>
    [Collection("AlertsAlarms")]
    public class AlertNotificationsTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public AlertNotificationsTests(SiteFixture site)
        {
            this.site = site;
            // AppIdentifier.Instance is one shared object, so this setting also holds for other
            // tests in the process.
            AppIdentifier.Instance.AppType = DeviceTypeEnum.DRARIZA;
        }

        /// <summary>
        /// Opens the form and waits until it lists the site's groups (it has one at least).
        /// </summary>
        private static FrmAlertNotifications Open(NtiNetConnection netCon)
        {
            FrmAlertNotifications form = new FrmAlertNotifications(netCon);
            RunUiWorkHere(form);
            form.Show();
            // Waits on both conditions: the groups listed and the editing panel enabled.
            PumpUntil(() => Field<ListBox>(form, "lstbEmailNfc").Items.Count > 0 && Field<Panel>(form, "pnlEmailNotifications").Enabled);
            return form;
        }

        /// <summary>
        /// The user adds a group and fills it in.
        /// </summary>
        private static void AddGroup(FrmAlertNotifications form, string title, string recipients)
        {
            Call(form, "btnAdd_Click", form, EventArgs.Empty);
            Field<TextBox>(form, "txtNotificationTitle").Text = title;
            Field<TextBox>(form, "txtSourceEmailAddress").Text = "site3@radio.example.org";
            Field<TextBox>(form, "txtEmailRcp").Text = recipients;
            // The trigger is found by the ControllerAlert in its Tag. A checkbox before it with a
            // null or other Tag makes the cast throw, and First throws if none matches.
            Field<FlowLayoutPanel>(form, "flpCtrlNfcTriggers").Controls.OfType<CheckBox>()
                .First(c => (ControllerAlert)c.Tag == ControllerAlert.ControlChannelLost).Checked = true;
        }

        [Fact]
        public void ASavedGroupIsLoadedAgainAndItsTestIsAnswered()
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            try
            {
                using (FrmAlertNotifications form = Open(netCon))
                {
                    ListBox groups = Field<ListBox>(form, "lstbEmailNfc");
                    // The seeded site has exactly one group.
                    Assert.Equal(new[] { "Technicians" }, groups.Items.Cast<object>().Select(g => g.ToString()));
                    AddGroup(form, "Dispatchers", "disp1@radio.example.org, disp2@radio.example.org");
                    Call(form, "btnSave_Click", form, EventArgs.Empty);
                    // A count of 2 shows the save reached the site.
                    PumpUntil(() => site.Host.Site.NotificationGroups.Count == 2 && Field<Panel>(form, "pnlEmailNotifications").Enabled);

                    // The test of the group: the site's mailer finds no mail server at the address
                    // of its SMTP settings, and the tester says so with the mailer's log.
                    Call(form, "btnSendTestEmail_Click", form, EventArgs.Empty);
                    // Single fails unless the tester is the form's only owned form.
                    FrmAlertNotificationTester tester = (FrmAlertNotificationTester)form.OwnedForms.Single();
                    Label status = Field<Label>(tester, "lblStatus");
                    PumpUntil(() => status.Text == Translator.Lang.GetString("@FrmAlertNotificationTester_KEY_4"));
                    Assert.Contains("127.0.0.1:1", Field<RichTextBox>(tester, "rtbEmailLog").Text);
                    tester.Close();
                }

                // A second form loads the groups from the site again, so this checks what was
                // stored, not what the first form held.
                using (FrmAlertNotifications form = Open(netCon))
                {
                    ListBox groups = Field<ListBox>(form, "lstbEmailNfc");
                    Assert.Equal(new[] { "Technicians", "Dispatchers" }, groups.Items.Cast<object>().Select(g => g.ToString()));
                    groups.SelectedIndex = 1;
                    // Recipients typed with ", " come back separated by "; ".
                    Assert.Equal("disp1@radio.example.org; disp2@radio.example.org", Field<TextBox>(form, "txtEmailRcp").Text);
                    Assert.True(Field<CheckBox>(form, "chbGroupEnabled").Checked);
                }
            }
            finally
            {
                mgr.Stop();
            }
        }

        /// <summary>
        /// An invalid recipient address, an enabled group without recipients: the form says what
        /// is wrong and saves nothing.
        /// </summary>
        [Theory]
        [InlineData("disp1@radio", "@FrmAlertNotifications_KEY_16")]
        [InlineData("", "@FrmAlertNotifications_KEY_18")]
        public void AMistakeIsShownAndNothingIsSaved(string recipients, string message)
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            try
            {
                using (FrmAlertNotifications form = Open(netCon))
                {
                    // Counted before the attempt, so the check holds whatever groups other tests
                    // left.
                    int before = site.Host.Site.NotificationGroups.Count;
                    AddGroup(form, "Mistake", recipients);
                    Call(form, "btnSave_Click", form, EventArgs.Empty);
                    // Lets the form process the save before the error is read.
                    Application.DoEvents();

                    Assert.Equal(Translator.Lang.GetString(message),
                                 Field<ErrorProvider>(form, "errorProvider").GetError(Field<Label>(form, "lblEmailRecipientErrorDisplay")));
                    // The panel stays enabled, so the user can still correct the entry.
                    Assert.True(Field<Panel>(form, "pnlEmailNotifications").Enabled);
                    Assert.Equal(before, site.Host.Site.NotificationGroups.Count);
                    // The user gives up the edit.
                    form.GetType().GetField("isFormDirty", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, false);
                }
            }
            finally
            {
                mgr.Stop();
            }
        }
    }
}
