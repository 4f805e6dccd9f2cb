/*
 * Loads the device's user role list, shows it in a list view, and lets the user add, delete or
 * edit users, rewriting the whole list to the device after each change. Each ListViewItem.Tag
 * holds its role object, so the list view is the working copy that saves are built from. Loading
 * and saving run on a thread-pool task, then finish on the UI thread through the scheduler
 * captured in the constructor. The device type and the connection's I18N flag choose which file
 * format is loaded, built and saved. currentUser, found while the list is filled, decides which
 * actions are allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using SytaDor;
using SytaDor.Connections;
using SytaDor.auth;
using SytaDor.UserRole;
using SytaDor.Util.Communication;

using Trident;

using System.Threading;
using System.Threading.Tasks;

using GalroNex.General;

namespace GalroNex.UserRoles
{
    public class UserRoleManager : Form
    {
        /// <summary>
        /// Copied from the connection's message builder; it picks the role classes created on add
        /// and the file built on save, and it picks the loaded file unless the device is TORRIRIX.
        /// </summary>
        private bool isI18N;
        private int version = 1;
        private NtiNetConnection netConn;
        /// <summary>
        /// Role whose name matches the login name ignoring case; set only by UpdateGui and never
        /// reset there, so an earlier match survives a later reload.
        /// </summary>
        private INtiUserRole currentUser;
        private long modifiedDate;
        private NnmTrans saveTrans;

        /// <summary>
        /// Its token goes to every device load and save, and it is checked at the start of each
        /// background and UI step.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Runs queued tasks on the UI thread, so work scheduled on it may touch controls.
        /// </summary>
        private TaskScheduler GuiTaskScheduler;

        private IContainer components;
        private ListView lstUsers;
        private Label label1;
        private ContextMenuStrip contextUsers;
        private ToolStripMenuItem addNewUserToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem deleteUserToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem changePasswordToolStripMenuItem;

        private System.Windows.Forms.ColumnHeader username;
        private System.Windows.Forms.ColumnHeader usertype;

        public UserRoleManager(NtiNetConnection netConn)
        {
            this.InitializeComponent();
            // Must follow InitializeComponent: creating the first control installs the WinForms
            // synchronization context, and FromCurrentSynchronizationContext throws when there is
            // none.
            this.GuiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            this.netConn = netConn;
            this.isI18N = netConn.Con.MsgBuilder.IsI18N;
        }

        /// <summary>
        /// Disables the form, loads the file on the thread pool, then fills the list on the UI
        /// thread; the form stays disabled until that UI step runs.
        /// </summary>
        private void UserRoles_Shown(object sender, EventArgs e)
        {
            SetFormEnabled(false);
            Task.Factory.StartNew(() =>
            {
                if (this.tokenSource.IsCancellationRequested) { return; }

                // At most one of these is set, and which one decides the UpdateGui branch below; a
                // NAK or timeout leaves all three null.
                NtiUserRoleFileI18N i18nUrFile = null;
                NtiUserRoleFileI18N userRoleFile = null;
                NtiUserRoleFileLegacy legacyUserRoleFile = null;
                try
                {
                    // The device type is checked before isI18N, so a TORRIRIX device always gets
                    // the I18N file type, even when isI18N is false.
                    if (netConn.DeviceType == SytaDor.Util.ComEnum.DeviceTypeEnum.TORRIRIX)
                        i18nUrFile = netConn.ConfigurationManager.LoadDrarizaI18NUserRoleFileLegacy(tokenSource.Token);
                    else if (this.isI18N)
                        userRoleFile = netConn.ConfigurationManager.LoadDrarizaI18NUserRoleFile(tokenSource.Token);
                    else
                        legacyUserRoleFile = netConn.ConfigurationManager.LoadDrarizaLegacyUserRoleFile(tokenSource.Token);
                }
                catch (NnmCommNakException) { }
                catch (NnmCommTimeoutException) { }

                // Wait holds the background thread until the UI step ends, so the outer task
                // completes only after the form has been updated.
                Task.Factory.StartNew(() =>
                {
                    if (this.tokenSource.IsCancellationRequested) { return; }
                    if (i18nUrFile != null)
                        UpdateGui(i18nUrFile.UserRoles);
                    else if (userRoleFile != null)
                        UpdateGui(userRoleFile.UserRoles);
                    else if (legacyUserRoleFile != null)
                        UpdateGui(legacyUserRoleFile.UserRoles);
                    else
                    {
                        // All three null means the load ended in a NAK or a timeout.
                        MessageBox.Show(Translator.Lang.GetString("@UserRolesManager_KEY_1"));
                        this.Close();
                    }

                    // Enabling comes before CheckReadOnly so that a pending reboot can switch the
                    // menu off again; in the reverse order the menu would stay usable.
                    SetFormEnabled(true);
                    CheckReadOnly();
                },
                CancellationToken.None,
                TaskCreationOptions.None,
                GuiTaskScheduler).Wait();
            },
            CancellationToken.None,
            TaskCreationOptions.None,
            TaskScheduler.Default);
        }

        /// <summary>
        /// Only the context menu is locked, so the list can still be browsed while a reboot started
        /// elsewhere is pending.
        /// </summary>
        private void CheckReadOnly()
        {
            if (netConn.CachedRebootState.IsDeviceRebootPendingNonLocal)
            {
                SetReadOnlyForm();
                this.ShowRebootPendingWarning();
            }
        }

        /// <summary>
        /// The list and its menu are switched together, with the wait cursor shown while they are
        /// off.
        /// </summary>
        private void SetFormEnabled(bool isEnabled)
        {
            this.lstUsers.Enabled = isEnabled;
            this.contextUsers.Enabled = isEnabled;

            if (isEnabled)
                this.Cursor = Cursors.Default;
            else
                this.Cursor = Cursors.WaitCursor;
        }

        private void SetReadOnlyForm()
        {
            this.contextUsers.Enabled = false;
        }

        /// <summary>
        /// Returns false and closes the form only for an access-denied NAK; any other message,
        /// including other NAK codes, returns true.
        /// </summary>
        private bool CheckAccess(NtiNetMsg msg)
        {
            bool proceed = true;

            if ((msg is NnmNak) && (((NnmNak)msg).NakReasonCode == (int)SytaDor.NnmNak.NAK_REASONS.NR_ACCESS_DENIED))
            {
                MessageBox.Show(Translator.Lang.GetString("@UserRolesManager_KEY_2"));

                proceed = false;
                this.Close();
            }

            return proceed;
        }

        /// <summary>
        /// Items come back in display order, which is ascending by row text because the list sorts
        /// itself.
        /// </summary>
        private List<INtiUserRole> GetUrListFromGui()
        {
            List<INtiUserRole> list = new List<INtiUserRole>();

            foreach (ListViewItem item in this.lstUsers.Items)
                list.Add((INtiUserRole)item.Tag);

            return list;
        }

        /// <summary>
        /// Rebuilds every row from urList and looks for the logged-in user along the way; the Tag
        /// keeps the role object for later saves and edits.
        /// </summary>
        private void UpdateGui(IEnumerable<INtiUserRole> urList)
        {
            this.lstUsers.Enabled = true;
            this.lstUsers.Items.Clear();

            foreach (INtiUserRole userRole in urList)
            {
                // ToLower uses the current culture; for example "Admin" and "admin" both become
                // "admin" and match.
                if (userRole.Username.ToLower() == netConn.UserLoginArgs.Username.ToLower())
                    this.currentUser = userRole;

                // Row text is the role's ToString, which the delete handler later compares with
                // the login name.
                ListViewItem item = new ListViewItem(userRole.ToString());
                item.SubItems.Add(userRole.UserType.Description());
                item.Tag = userRole;
                this.lstUsers.Items.Add(item);
            }

            // The menu handlers read currentUser.UserType without a null check, so the form closes
            // when the logged-in user is not in the list.
            if (this.currentUser == null)
            {
                MessageBox.Show(Translator.Lang.GetString("@UserRolesManager_KEY_3"));
                this.Close();
            }

        }

        /// <summary>
        /// Builds the file from the list on the UI thread, saves it on the thread pool, then
        /// reports on the UI thread; it returns before the save ends.
        /// </summary>
        private void SaveUsers()
        {
            String resultFailedTitle = Translator.Lang.GetString("@OperationFailed_Title");
            String resultFailedBody = Translator.Lang.GetString("@OperationFailed_Body");

            bool result = false;
            bool isByPassResultMsg = false;
            SetFormEnabled(false);

            NtiUserRoleFileI18N m_i18nFile = null;
            NtiUserRoleFileLegacy m_urFile = null;

            // Every Tag is cast to the concrete class for the current mode, so an item of the
            // other class throws InvalidCastException here.
            if (!this.isI18N)
            {
                m_urFile = new NtiUserRoleFileLegacy();
                foreach (ListViewItem item in this.lstUsers.Items)
                    m_urFile.UserRoles.AddLast((NtiUserRoleLegacy)item.Tag);
            }
            else
            {
                m_i18nFile = new NtiUserRoleFileI18N();
                foreach (ListViewItem item in this.lstUsers.Items)
                    m_i18nFile.UserRoles.AddLast((NtiUserRoleI18N)item.Tag);
            }

            Task.Factory.StartNew(() =>
            {
                if (this.tokenSource.IsCancellationRequested) { return; }

                try
                {
                    // A null legacy file means the I18N branch was built; a TORRIRIX device uses
                    // its own save only in that branch and otherwise takes the legacy save.
                    if (m_urFile == null)  ///I18N
                    {
                        if (netConn.DeviceType == SytaDor.Util.ComEnum.DeviceTypeEnum.TORRIRIX)
                            result = netConn.ConfigurationManager.SaveTorririxUserRoleFile(tokenSource.Token, m_i18nFile);
                        else
                            result = netConn.ConfigurationManager.SaveDrarizaI18NUserRoleFile(tokenSource.Token, m_i18nFile);
                    }
                    else
                        result = netConn.ConfigurationManager.SaveDrarizaLegacyUserRoleFile(tokenSource.Token, m_urFile);
                }
                catch (NnmCommNakException eCommNak)
                {
                    // A reboot already in progress shows the reboot warning and suppresses the
                    // failure box; for any other NAK the failure box uses the reboot-pending
                    // strings.
                    if (eCommNak.NakReason == SytaDor.NnmNak.NAK_REASONS.NR_REBOOT_OPERATION_INPROGRESS)
                    {
                        this.ShowRebootPendingWarning();
                        isByPassResultMsg = true;
                    }
                    else
                    {
                        resultFailedTitle = Translator.Lang.GetString("@NAK_RebootPending_Title");
                        resultFailedBody = Translator.Lang.GetString("@NAK_RebootPending_Body");
                    }
                }
                catch (NnmCommTimeoutException)
                {
                    resultFailedTitle = Translator.Lang.GetString("@Timeout_Title");
                    resultFailedBody = Translator.Lang.GetString("@Timeout_Body");
                }

                // result stays false after any caught exception, so the box appears after a
                // timeout or NAK unless the reboot case set the bypass flag.
                Task.Factory.StartNew(() =>
                {
                    if (!this.tokenSource.IsCancellationRequested && !result && !isByPassResultMsg)
                        MessageBox.Show(this, resultFailedBody, resultFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    SetFormEnabled(true);
                },
                CancellationToken.None,
                TaskCreationOptions.None,
                GuiTaskScheduler).Wait();
            },
            CancellationToken.None,
            TaskCreationOptions.None,
            TaskScheduler.Default);
        }

        /// <summary>
        /// Only admins may add; the dialog is given the current roles, and the new role joins the
        /// list before the whole list is saved.
        /// </summary>
        private void addNewUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.currentUser.UserType == UserRolesEnum.Admin)
            {
                var userRolesList = GetUrListFromGui();
                var fromAddNewUserRole = new AddNewUserRole(userRolesList, isI18N);

                if (fromAddNewUserRole.ShowDialog() == DialogResult.OK)
                {
                    INtiUserRole userRole = null;

                    // The role class must match isI18N because SaveUsers casts each Tag to the
                    // class for that mode; legacy passwords are encrypted as ASCII, I18N ones as
                    // UTF-8.
                    if (!isI18N)
                    {
                        userRole = new NtiUserRoleLegacy
                        {
                            EncryptedPassword = ByteShift.EncryptPasswordAscii(fromAddNewUserRole.DecryptedPassword)
                        };
                    }
                    else
                    {
                        userRole = new NtiUserRoleI18N
                        {
                            EncryptedPassword = ByteShift.EncryptPasswordUtf8(fromAddNewUserRole.DecryptedPassword),
                            EncodeType = RoleEncodingType.Utf8
                        };
                    }

                    userRole.Username = fromAddNewUserRole.Username;
                    userRole.UserType = fromAddNewUserRole.RoleType;

                    var item = new ListViewItem(userRole.ToString());
                    item.SubItems.Add(userRole.UserType.Description());
                    item.Tag = userRole;
                    this.lstUsers.Items.Add(item);

                    this.SaveUsers();
                }
            }
            else
                MessageBox.Show(Translator.Lang.GetString("@UserRolesManager_KEY_7"));
        }

        /// <summary>
        /// Only a Yes answer continues; No and Cancel both leave the list unchanged.
        /// </summary>
        private void deleteUserToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.lstUsers.SelectedItems.Count > 0)
            {
                DialogResult result = MessageBox.Show(string.Format(Translator.Lang.GetString("@UserRolesManager_KEY_8"),
                    this.lstUsers.SelectedItems[0].Text),
                    Translator.Lang.GetString("@UserRolesManager_KEY_9"),
                    MessageBoxButtons.YesNoCancel);

                if (result == DialogResult.Yes && netConn != null)
                {
                    // The row text is compared with the login name ignoring case, so the logged-in
                    // user can never delete their own entry.
                    if (!this.netConn.UserLoginArgs.Username.Equals(this.lstUsers.SelectedItems[0].Text,
                                                                    StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Only an admin may delete; the row is removed before the save, so the
                        // list changes even if the save then fails.
                        if (this.currentUser.UserType == UserRolesEnum.Admin)
                        {
                            this.lstUsers.SelectedItems[0].Remove();
                            SaveUsers();
                        }
                        else
                            MessageBox.Show(Translator.Lang.GetString("@UserRolesManager_KEY_10"));
                    }
                    else
                        MessageBox.Show(Translator.Lang.GetString("@UserRolesManager_KEY_11"));
                }
            }
        }

        /// <summary>
        /// A user may edit their own entry, and an admin may edit anyone's.
        /// </summary>
        private void changePasswordToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.lstUsers.SelectedItems.Count > 0)
            {
                var userSelected = (INtiUserRole)this.lstUsers.SelectedItems[0].Tag;

                if (this.currentUser.Username == userSelected.Username || this.currentUser.UserType == UserRolesEnum.Admin)
                {
                    bool isAdminMode = false;

                    // Admin mode is set only when an admin edits another user; an admin editing
                    // their own row gets false, the same as a non-admin.
                    if (this.currentUser.UserType == UserRolesEnum.Admin
                        && this.currentUser.Username != userSelected.Username)
                    {
                        isAdminMode = true;
                    }

                    var fromChangePwd = new ChangeUserRole(userSelected, isAdminMode, isI18N);
                    if (fromChangePwd.ShowDialog() == DialogResult.OK)
                    {
                        // A null or empty new password keeps the stored one, but the role type is
                        // still taken from the dialog.
                        if (fromChangePwd.NewEncryptedPassword != null
                            && fromChangePwd.NewEncryptedPassword.Length > 0)
                        {
                            userSelected.EncryptedPassword = fromChangePwd.NewEncryptedPassword;

                            // When the password is replaced, I18N roles are marked as UTF-8
                            // encoded; legacy roles have no encoding field.
                            if (userSelected is NtiUserRoleI18N)
                            {
                                var userRole = userSelected as NtiUserRoleI18N;
                                userRole.EncodeType = RoleEncodingType.Utf8;
                            }

                        }

                        userSelected.UserType = fromChangePwd.RoleType;
                        SaveUsers();
                        // The rows are rebuilt from the same role objects so the new type shows;
                        // this runs right after the save starts, not after it finishes.
                        UpdateGui(GetUrListFromGui());
                    }
                }
                else
                    MessageBox.Show(Translator.Lang.GetString("@UserRolesManager_KEY_12"));

            }
        }

        /// <summary>
        /// Delete and change-password need a selected row, so they follow the selection; add stays
        /// enabled.
        /// </summary>
        private void lstUsers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.lstUsers.SelectedItems.Count > 0)
            {
                this.deleteUserToolStripMenuItem.Enabled = true;
                this.changePasswordToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.deleteUserToolStripMenuItem.Enabled = false;
                this.changePasswordToolStripMenuItem.Enabled = false;
            }
        }

        private void UserRoleManager_Load(object sender, EventArgs e)
        {

        }

        #region WINFORMS CONTROLLERS

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The list allows one selected row, selects whole rows, sorts ascending by row text and
        /// carries the user context menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserRoleManager));
            this.lstUsers = new System.Windows.Forms.ListView();
            this.username = (new System.Windows.Forms.ColumnHeader());
            this.usertype = (new System.Windows.Forms.ColumnHeader());
            this.contextUsers = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteUserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.changePasswordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.contextUsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstUsers
            // 
            resources.ApplyResources(this.lstUsers, "lstUsers");
            this.lstUsers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.username,
            this.usertype});
            this.lstUsers.ContextMenuStrip = this.contextUsers;
            this.lstUsers.FullRowSelect = true;
            this.lstUsers.HideSelection = false;
            this.lstUsers.MultiSelect = false;
            this.lstUsers.Name = "lstUsers";
            this.lstUsers.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lstUsers.UseCompatibleStateImageBehavior = false;
            this.lstUsers.View = System.Windows.Forms.View.Details;
            this.lstUsers.SelectedIndexChanged += new System.EventHandler(lstUsers_SelectedIndexChanged);
            // 
            // username
            // 
            resources.ApplyResources(this.username, "username");
            // 
            // usertype
            // 
            resources.ApplyResources(this.usertype, "usertype");
            // 
            // contextUsers
            // 
            resources.ApplyResources(this.contextUsers, "contextUsers");
            this.contextUsers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewUserToolStripMenuItem,
            this.toolStripSeparator2,
            this.deleteUserToolStripMenuItem,
            this.toolStripSeparator1,
            this.changePasswordToolStripMenuItem});
            this.contextUsers.Name = "contextUsers";
            // 
            // addNewUserToolStripMenuItem
            // 
            resources.ApplyResources(this.addNewUserToolStripMenuItem, "addNewUserToolStripMenuItem");
            this.addNewUserToolStripMenuItem.Name = "addNewUserToolStripMenuItem";
            this.addNewUserToolStripMenuItem.Click += new System.EventHandler(this.addNewUserToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // deleteUserToolStripMenuItem
            // 
            resources.ApplyResources(this.deleteUserToolStripMenuItem, "deleteUserToolStripMenuItem");
            this.deleteUserToolStripMenuItem.Name = "deleteUserToolStripMenuItem";
            this.deleteUserToolStripMenuItem.Click += new System.EventHandler(this.deleteUserToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // changePasswordToolStripMenuItem
            // 
            resources.ApplyResources(this.changePasswordToolStripMenuItem, "changePasswordToolStripMenuItem");
            this.changePasswordToolStripMenuItem.Name = "changePasswordToolStripMenuItem";
            this.changePasswordToolStripMenuItem.Click += new System.EventHandler(this.changePasswordToolStripMenuItem_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // UserRoleManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lstUsers);
            this.Controls.Add(this.label1);
            this.Name = "UserRoleManager";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.UserRoleManager_Load);
            this.Shown += new System.EventHandler(this.UserRoles_Shown);
            this.contextUsers.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        

    }

}
