using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GalroNex.UserRoles;
using SytaDor.auth;
using SytaDor.Connections;
using SytaDor.UserRole;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    public class UserRolesTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public UserRolesTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Through the Login Accounts screen and its dialogs: an account is added, another's
        /// password changed and a third deleted, each saved to the site; the added and the changed
        /// one then log in with their passwords, the deleted one is refused.
        /// </summary>
        [Fact]
        public void AccountsAddedChangedAndDeletedAreWhatTheSiteLogsInWith()
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            SynchronizationContext previous = SynchronizationContext.Current;
            // Handlers on the form post their continuations to this context, and PumpUntil runs
            // them on this thread; the previous context is put back in the finally.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                using (UserRoleManager form = new UserRoleManager(netCon))
                {
                    ListView list = Field<ListView>(form, "lstUsers");
                    form.Show();
                    // Waits for the three accounts the site starts with and for the list to be
                    // enabled again, so the menu handlers act on loaded data.
                    PumpUntil(() => list.Items.Count == 3 && list.Enabled);

                    // The answer is registered before the handler runs, because the handler opens
                    // the dialog itself.
                    Answer(f => f is AddNewUserRole, f => Fill(f, "operator", "op123", "op123", UserRolesEnum.Manager));
                    Call(form, "addNewUserToolStripMenuItem_Click", null, EventArgs.Empty);
                    PumpUntil(() => list.Enabled);

                    Select(list, "monitor");
                    // Null leaves the name as the dialog shows it, which is the selected account.
                    Answer(f => f is ChangeUserRole, f => Fill(f, null, "mon456", "mon456", UserRolesEnum.Monitor));
                    Call(form, "changePasswordToolStripMenuItem_Click", null, EventArgs.Empty);
                    PumpUntil(() => list.Enabled);

                    Select(list, "manager");
                    Answer(f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.Yes);
                    Call(form, "deleteUserToolStripMenuItem_Click", null, EventArgs.Empty);
                    PumpUntil(() => list.Enabled);
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                mgr.Stop();
            }

            // Site accounts are read under the site's lock.
            lock (site.Host.Site.SyncRoot)
            {
                Assert.Equal(UserRolesEnum.Manager, site.Host.Site.FindAccount("operator")?.UserType);
                Assert.Null(site.Host.Site.FindAccount("manager"));
            }
            // Each login opens its own connection after the admin one is stopped.
            Assert.Equal(NtiNetConnection.NncStatus.Connected, LoginStatus("operator", "op123"));
            Assert.Equal(NtiNetConnection.NncStatus.Connected, LoginStatus("monitor", "mon456"));
            Assert.Equal(NtiNetConnection.NncStatus.Unauthorized, LoginStatus("manager", "manager123"));
        }

        /// <summary>
        /// The add dialog refuses an empty name, a name in use (in any case) and passwords that
        /// don't match, each with its own message, and stays open with nothing handed back.
        /// </summary>
        [Theory]
        [InlineData(" ", "x", "x", "@AddNewUserRole_EmptyName")]
        [InlineData("Admin", "x", "x", "@AddNewUserRole_NameInUse")]
        [InlineData("new", "x", "y", "@AddNewUserRole_PasswordMismatch")]
        public void TheAddDialogRefusesMistakesWithTheirMessage(string name, string password, string confirm, string messageKey)
        {
            INtiUserRole admin = new NtiUserRoleI18N { Username = "admin" };
            using (AddNewUserRole dialog = new AddNewUserRole(new[] { admin }.ToList(), true))
            {
                string shown = null;
                Answer(f => f.GetType().Name == "MessageBoxForm", f =>
                {
                    shown = Field<string>(f, "msgbox_text");
                    f.DialogResult = DialogResult.OK;
                });
                Fill(dialog, name, password, confirm, UserRolesEnum.Monitor);

                // The name is trimmed as the dialog reports it, so " " gives an empty name and
                // "Admin" clashes with "admin".
                Assert.Equal(string.Format(Translator.Lang.GetString(messageKey), name.Trim()), shown);
                Assert.Equal(DialogResult.None, dialog.DialogResult);
                // A null Username means nothing was handed back.
                Assert.Null(dialog.Username);
            }
        }

        private NtiNetConnection.NncStatus LoginStatus(string user, string password)
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect(user, password, out netCon);
            // The status is read right after Connect, and the connection is stopped before
            // returning.
            NtiNetConnection.NncStatus status = netCon.Status;
            mgr.Stop();
            return status;
        }

        /// <summary>
        /// Types into an add or change dialog and presses its OK (name null: left as it is).
        /// </summary>
        private static void Fill(Form dialog, string name, string password, string confirm, UserRolesEnum role)
        {
            if (name != null)
                Field<TextBox>(dialog, "txtUsername").Text = name;
            // The add dialog's password box has a different name from the change dialog's.
            Field<TextBox>(dialog, dialog is AddNewUserRole ? "txtPassword" : "txtNewPassword").Text = password;
            Field<TextBox>(dialog, "txtConfirmPassword").Text = confirm;
            // The combo's item order must follow the enum values.
            Field<ComboBox>(dialog, "cbRole").SelectedIndex = (int)role;
            Call(dialog, "btnOk_Click", null, EventArgs.Empty);
        }

        private static void Select(ListView list, string name)
        {
            // First throws if no item has that name.
            list.Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
        }
    }
}
