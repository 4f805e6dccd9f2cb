using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GalroNex.UserReg;
using SiteController;
using SytaDor;
using SytaDor.Connections;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    /// <summary>
    /// The subscriber registry (UserRegForm) against the site stand-in, driven through the form's
    /// own handlers as the main form's GUI thread would run them. Mono's forms on several test
    /// threads at once can block each other, so these run on their own, after the others.
    /// </summary>
    [Collection("UserReg")]
    public class UserRegTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public UserRegTests(SiteFixture site)
        {
            this.site = site;
        }

        private SiteState State
        {
            get { return site.Host.Site; }
        }

        /// <summary>
        /// A unit is created and saved, listed again after the registry is reopened, found by id,
        /// changed and disabled, and deleted: each time the site holds what the form saved.
        /// </summary>
        [Fact]
        public void UnitIsCreatedReloadedFoundChangedDisabledAndDeleted()
        {
            WithRegistry((netCon, form) =>
            {
                // Private methods are called by name, as the form's GUI thread would run them.
                Call(form, "CreateUser");
                Field<TextBox>(form, "txtUserId").Text = "2500";
                Field<TextBox>(form, "txtUserAlias").Text = "Test unit";
                Field<TextBox>(form, "txtSerialNumber").Text = "123ABC1234";
                Field<CheckBox>(form, "cbGps").Checked = true;
                Call(form, "SaveUser");
                // SaveUser must have reached the site by the time it returns, so the state is
                // checked at once.
                lock (State.SyncRoot)
                {
                    Assert.Equal("Test unit", State.FindUnit(2500).Alias);
                    Assert.True(State.FindUnit(2500).IsGps());
                }
                // The form is closed and reopened so the list comes from the site again, not from
                // the form.
                form.ForceClose();

                // form is replaced here, and the form returned at the end is the one WithRegistry
                // closes.
                form = OpenRegistry(netCon);
                Assert.True(Field<Dictionary<string, NtiUnitRecord>>(form, "allUsers").ContainsKey(NtiSu.MakeKey(2500)));
                lock (State.SyncRoot)
                    Assert.Equal(State.UnitRecords.OfType<NtiSu>().Count().ToString(), Field<ToolStripStatusLabel>(form, "lblTotalUsers").Text);

                Assert.True(form.LiveSearch("2500", UserRegForm.RecordType.User));
                Assert.Equal("Test unit", Field<TextBox>(form, "txtUserAlias").Text);
                Field<TextBox>(form, "txtUserAlias").Text = "Renamed unit";
                Field<CheckBox>(form, "cbText").Checked = true;
                // Disabling goes through the button's handler; SaveUser then sends it with the
                // other changes.
                Call(form, "btnUserStatusDisable_Click", form, EventArgs.Empty);
                Call(form, "SaveUser");
                lock (State.SyncRoot)
                {
                    NtiSu su = State.FindUnit(2500);
                    Assert.Equal("Renamed unit", su.Alias);
                    Assert.True(su.IsText());
                    Assert.True(su.IsDisabled());
                }

                // The unit must leave the form's own list as well as the site.
                Call(form, "DeleteUser", true);
                lock (State.SyncRoot)
                    Assert.Null(State.FindUnit(2500));
                Assert.False(Field<Dictionary<string, NtiUnitRecord>>(form, "allUsers").ContainsKey(NtiSu.MakeKey(2500)));
                return form;
            });
        }

        /// <summary>
        /// A group and a multigroup are created and saved, listed after reopening, changed and
        /// deleted; a unit joins the multigroup; the site all-call group's priority monitor is
        /// saved in the site configuration.
        /// </summary>
        [Fact]
        public void GroupsMultigroupsAndTheSiteAllCallGroupAreSavedReloadedAndDeleted()
        {
            WithRegistry((netCon, form) =>
            {
                Call(form, "CreateGroup");
                Field<TextBox>(form, "txtGroupId").Text = "3000";
                Field<TextBox>(form, "txtGroupAlias").Text = "Test group";
                Field<CheckBox>(form, "chbAllowPhoneAccess").Checked = true;
                Call(form, "SaveGroup");
                Call(form, "CreateMultiGroup");
                Field<TextBox>(form, "txtMultiGroupId").Text = "3001";
                Field<TextBox>(form, "txtMultiAlias").Text = "Test multigroup";
                Call(form, "SaveMultiGroup");

                // 1003 is a unit from site.xml.
                Assert.True(form.LiveSearch("1003", UserRegForm.RecordType.User));
                Field<TextBox>(form, "txtSerialNumber").Text = "123ABC1234";
                Field<RadioButton>(form, "rbMultigroupIdUse").Checked = true;
                Field<TextBox>(form, "txtUserMultigroupId").Text = "3001";
                Call(form, "SaveUser");
                lock (State.SyncRoot)
                {
                    Assert.True(State.FindGroup(3000).InboundInterCon());
                    // The site holds a multigroup as an NtiPrimaryGroup.
                    Assert.IsType<NtiPrimaryGroup>(State.FindGroup(3001));
                    Assert.Equal(3001, State.FindUnit(1003).MultiGroupId);
                }
                form.ForceClose();

                form = OpenRegistry(netCon);
                DataTable rows = Field<DataTable>(form, "dtUsers");
                // Groups and multigroups share the table; KeyType tells them apart.
                Assert.Equal(NtiGroup.RECORD_TYPE, rows.Rows.Find(NtiGroup.MakeKey(3000))["KeyType"]);
                Assert.Equal(NtiPrimaryGroup.RECORD_TYPE, rows.Rows.Find(NtiGroup.MakeKey(3001))["KeyType"]);
                Assert.True(form.LiveSearch("3000", UserRegForm.RecordType.Group));
                Field<TextBox>(form, "txtGroupAlias").Text = "Renamed group";
                Call(form, "SaveGroup");
                Assert.True(form.LiveSearch("3001", UserRegForm.RecordType.MultiGroup));
                Assert.Equal("Test multigroup", Field<TextBox>(form, "txtMultiAlias").Text);
                Field<TextBox>(form, "txtMultiAlias").Text = "Renamed multigroup";
                Call(form, "SaveMultiGroup");
                // The site all-call group is found by its fixed id.
                Assert.True(form.LiveSearch(NtiSiteAllCallGroup.SITE_ALL_CALL_ID.ToString(), UserRegForm.RecordType.SacGroup));
                Field<CheckBox>(form, "cbEnablePriorityMonitorSiteAllCall").Checked = true;
                Call(form, "SaveSiteAllCallGroup");
                lock (State.SyncRoot)
                {
                    Assert.Equal("Renamed group", State.FindGroup(3000).Alias);
                    Assert.Equal("Renamed multigroup", State.FindGroup(3001).Alias);
                    // The priority monitor flag is kept in the site configuration, not on a group
                    // record.
                    Assert.True(State.Config.SITE_ALL_CALL_IS_PRIORITY_MONITOR);
                }

                Assert.True(form.LiveSearch("3000", UserRegForm.RecordType.Group));
                Call(form, "DeleteGroup", true);
                // The unit leaves the multigroup before it is deleted. A group that units use is
                // refused (see the refusals test).
                Assert.True(form.LiveSearch("1003", UserRegForm.RecordType.User));
                Field<RadioButton>(form, "rbMultigroupIdNone").Checked = true;
                Call(form, "SaveUser");
                Assert.True(form.LiveSearch("3001", UserRegForm.RecordType.MultiGroup));
                // Any box that DeleteMultiGroup shows is accepted.
                using (MessageBoxAnswerer answerer = new MessageBoxAnswerer())
                    Call(form, "DeleteMultiGroup", false);
                lock (State.SyncRoot)
                {
                    Assert.Null(State.FindGroup(3000));
                    Assert.Null(State.FindGroup(3001));
                }
                return form;
            });
        }

        /// <summary>
        /// Mistakes the form checks itself: an id out of range or in use, a multigroup that does
        /// not exist. The form marks the field with its message and sends nothing.
        /// </summary>
        [Fact]
        public void MistakesAreShownByTheFormAndNothingIsSent()
        {
            WithRegistry((netCon, form) =>
            {
                ErrorProvider errors = Field<ErrorProvider>(form, "userRegError");
                int records;
                // The count taken here proves at the end that nothing was sent.
                lock (State.SyncRoot)
                    records = State.UnitRecords.Count;

                Call(form, "CreateUser");
                TextBox txtUserId = Field<TextBox>(form, "txtUserId");
                txtUserId.Text = "0";
                Call(form, "SaveUser");
                // The range in the message is 1..16776351.
                Assert.Equal(string.Format(Translator.Lang.GetString("@UserRegForm_KEY_34"), "Unit ID:", 1, 16776351),
                    errors.GetError(txtUserId));

                // 1001 already exists at the site, so the id-in-use message shows.
                txtUserId.Text = "1001";
                Field<TextBox>(form, "txtSerialNumber").Text = "123ABC1234";
                Call(form, "SaveUser");
                Assert.Equal(Translator.Lang.GetString("@UserRegForm_KEY_45"), errors.GetError(txtUserId));

                // 2600 is free, but multigroup 999 does not exist.
                txtUserId.Text = "2600";
                Field<RadioButton>(form, "rbMultigroupIdUse").Checked = true;
                Field<TextBox>(form, "txtUserMultigroupId").Text = "999";
                Call(form, "SaveUser");
                Assert.Equal(Translator.Lang.GetString("@UserRegForm_KEY_43"), errors.GetError(Field<TextBox>(form, "txtUserMultigroupId")));

                Call(form, "CleanRecords");
                Call(form, "CreateGroup");
                Field<TextBox>(form, "txtGroupId").Text = "200";
                Call(form, "SaveGroup");
                Assert.Equal(Translator.Lang.GetString("@UserRegForm_KEY_41"), errors.GetError(Field<TextBox>(form, "txtGroupId")));

                lock (State.SyncRoot)
                {
                    Assert.Equal(records, State.UnitRecords.Count);
                    Assert.Null(State.FindUnit(2600));
                }
                Call(form, "CleanRecords");
                return form;
            });
        }

        /// <summary>
        /// Refusals of the site show the form's message for their reason: a group that units use
        /// can't be deleted; a unit deleted elsewhere can't be saved.
        /// </summary>
        [Fact]
        public void RefusalsShowTheFormsMessageForTheirReason()
        {
            WithRegistry((netCon, form) =>
            {
                // Units use group 100, so the site refuses the delete.
                Assert.True(form.LiveSearch("100", UserRegForm.RecordType.Group));
                using (MessageBoxAnswerer answerer = new MessageBoxAnswerer())
                {
                    Call(form, "DeleteGroup", true);
                    // Exactly one box shows, and it carries the refusal text.
                    Assert.Equal(new[] { Translator.Lang.GetString("@UserRegForm_KEY_118") }, answerer.Texts);
                }
                lock (State.SyncRoot)
                    Assert.NotNull(State.FindGroup(100));

                Assert.True(form.LiveSearch("1002", UserRegForm.RecordType.User));
                // The unit is removed straight from the site's state, as if it had been deleted
                // elsewhere, while the form still shows it.
                lock (State.SyncRoot)
                    State.RemoveRecord(State.FindUnit(1002));
                Field<TextBox>(form, "txtUserAlias").Text = "Changed";
                using (MessageBoxAnswerer answerer = new MessageBoxAnswerer())
                {
                    Call(form, "SaveUser");
                    // Contains rather than Equal, since more than one box may show.
                    Assert.Contains(Translator.Lang.GetString("@UserRegForm_KEY_60"), answerer.Texts);
                }
                lock (State.SyncRoot)
                    Assert.Null(State.FindUnit(1002));
                Call(form, "CleanRecords");
                return form;
            });
        }

        /// <summary>
        /// Logs in, runs body with the registry open, and closes what it returns. The test's thread
        /// is the GUI thread; its own context is given back at the end.
        /// </summary>
        private void WithRegistry(Func<NtiNetConnection, UserRegForm, UserRegForm> body)
        {
            // Kept because OpenRegistry replaces the thread's context.
            SynchronizationContext previous = SynchronizationContext.Current;
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            try
            {
                // body returns the form it ended with, possibly a reopened one, and that form is
                // closed here.
                body(netCon, OpenRegistry(netCon)).ForceClose();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                mgr.Stop();
            }
        }

        /// <summary>
        /// Shows the registry and runs its messages until the site's records are listed.
        /// </summary>
        private static UserRegForm OpenRegistry(NtiNetConnection netCon)
        {
            UserRegForm form = new UserRegForm(netCon);
            // Made after the form, which installs Mono's own context.
            SynchronizationContext.SetSynchronizationContext(new ThreadContext());
            form.Show();
            DataTable records = Field<DataTable>(form, "dtUsers");
            Stopwatch watch = Stopwatch.StartNew();
            // The site's records get up to 30 s to arrive; the assert below fails if none came.
            while (records.Rows.Count == 0 && watch.Elapsed.TotalSeconds < 30)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.NotEqual(0, records.Rows.Count);
            return form;
        }

        /// <summary>
        /// Accepts (Yes or OK) each message box the GUI thread shows while it lives, noting its
        /// text.
        /// </summary>
        private sealed class MessageBoxAnswerer : IDisposable
        {
            /// <summary>
            /// A Forms timer ticks on the GUI thread, so it also fires inside the loop of a modal
            /// message box on that thread.
            /// </summary>
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };

            public readonly List<string> Texts = new List<string>();

            public MessageBoxAnswerer()
            {
                HashSet<Form> answered = new HashSet<Form>();
                timer.Tick += (sender, e) =>
                {
                    // answered.Add lets each box through only once. ToList takes the list before
                    // any box is closed.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && answered.Add(f)).ToList())
                    {
                        Texts.Add(Field<string>(box, "msgbox_text"));
                        MessageBoxButtons buttons = Field<MessageBoxButtons>(box, "msgbox_buttons");
                        // OK-type boxes get OK and all others Yes; setting DialogResult closes the
                        // modal box.
                        box.DialogResult = (buttons == MessageBoxButtons.OK || buttons == MessageBoxButtons.OKCancel) ? DialogResult.OK : DialogResult.Yes;
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Dispose();
            }
        }
    }

    /// <summary>
    /// With parallelization off, this collection runs on its own after the others.
    /// </summary>
    [CollectionDefinition("UserReg", DisableParallelization = true)]
    public class UserRegCollection
    {
    }
}
