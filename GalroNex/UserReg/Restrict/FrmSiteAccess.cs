using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GalroNex.UserReg.Restrict.Contexts;
using SytaDor;
using SytaDor.Connections;
using SytaDor.UserReg;
using SytaDor.Util;
using SytaDor.Util.Communication;

namespace GalroNex.UserReg.Restrict
{
    /// <summary>
    /// Site access restrictions and permanent registration of the selected site's registry. The
    /// user picks a list (unit restriction, group restriction or group permanent registration) and
    /// either a unit or group (the sites it lists) or a site (the units or groups it lists); the
    /// list is shown in an AddRemoveList, which saves each change to the site. A change to the
    /// registry made meanwhile by someone else is shown by URChangeTracker.
    /// </summary>
    public class FrmSiteAccess : Form
    {
        /// <summary>
        /// These values are the item indexes of cbKind, since the kind is taken from SelectedIndex.
        /// </summary>
        public const int UNIT_RESTRICTION = 0;
        public const int GROUP_RESTRICTION = 1;
        public const int GROUP_PERM_REG = 2;

        private readonly NtiNetConnection netCon;
        private readonly NtiSitePrivilegesMgr sitePrivMgr;
        private readonly CancellationTokenSource tokenSource = new CancellationTokenSource();
        private readonly TaskScheduler guiTaskScheduler;
        private readonly URChangeTracker changeTracker;
        private NtiSiteList siteList = new NtiSiteList();

        private ComboBox cbKind;
        private RadioButton rbRecord;
        private RadioButton rbSite;
        private NumericTextBox txtRecordId;
        private ComboBox cbSite;
        private Button btnShow;
        private Panel pnlList;
        private AddRemoveList addRemoveList;

        public FrmSiteAccess(NtiNetConnection netCon)
        {
            this.netCon = netCon;
            sitePrivMgr = new NtiSitePrivilegesMgr(netCon);
            InitializeComponent();
            guiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            changeTracker = new URChangeTracker(this, netCon.Con, tokenSource.Token,
                Translator.Lang.GetString("@UserRegForm_RegistryChangedWarning"), guiTaskScheduler);
        }

        private void InitializeComponent()
        {
            cbKind = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
            cbKind.Items.AddRange(new object[] {
                Translator.Lang.GetString("@FrmSiteAccess_KEY_3"), Translator.Lang.GetString("@FrmSiteAccess_KEY_4"),
                Translator.Lang.GetString("@FrmSiteAccess_KEY_5") });
            cbKind.SelectedIndex = UNIT_RESTRICTION;
            rbRecord = new RadioButton { Text = Translator.Lang.GetString("@FrmSiteAccess_KEY_6"), AutoSize = true, Checked = true };
            rbSite = new RadioButton { Text = Translator.Lang.GetString("@FrmSiteAccess_KEY_7"), AutoSize = true };
            txtRecordId = new NumericTextBox { Name = "txtRecordId", Width = 260 };
            cbSite = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
            rbRecord.CheckedChanged += (s, e) => UpdateFields();
            btnShow = new Button { Text = Translator.Lang.GetString("@FrmSiteAccess_KEY_8"), Width = 90 };
            btnShow.Click += btnShow_Click;

            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, Padding = new Padding(6), AutoSize = true };
            table.Controls.Add(new Label { Text = Translator.Lang.GetString("@FrmSiteAccess_KEY_2"), AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(cbKind);
            table.Controls.Add(rbRecord);
            table.Controls.Add(txtRecordId);
            table.Controls.Add(rbSite);
            table.Controls.Add(cbSite);
            table.Controls.Add(new Label());
            table.Controls.Add(btnShow);

            pnlList = new Panel { Dock = DockStyle.Fill };

            // The list fills what the choices leave.
            Controls.Add(pnlList);
            Controls.Add(table);
            AcceptButton = btnShow;
            ClientSize = new System.Drawing.Size(600, 440);
            Text = Translator.Lang.GetString("@FrmSiteAccess_KEY_1");
            UpdateFields();
        }

        private void UpdateFields()
        {
            txtRecordId.Enabled = rbRecord.Checked;
            // Exactly one of the record id box and the site box is enabled at a time.
            cbSite.Enabled = !rbRecord.Checked;
        }

        /// <summary>
        /// The site list both picks the site and names the sites a record lists.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CancellationToken ct = tokenSource.Token;
            UseWaitCursor = true;
            // Show stays disabled until the site list is loaded, and likewise in btnShow_Click
            // until a list is loaded. This way only one load runs at a time.
            btnShow.Enabled = false;
            Task.Factory.StartNew(() => LoadSiteList(), ct)
                .ContinueWith(t =>
                {
                    // The continuation runs even after the form closes, because it is given
                    // CancellationToken.None. This check keeps it from touching a closed form. It
                    // also covers a task cancelled before it started.
                    if (ct.IsCancellationRequested)
                        return;
                    UseWaitCursor = false;
                    btnShow.Enabled = true;
                    // IsFaulted is tested first because reading Result on a faulted task throws.
                    if (t.IsFaulted || !t.Result)
                    {
                        MessageBox.Show(this, Translator.Lang.GetString("@FrmSiteAccess_KEY_11"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    cbSite.Items.Clear();
                    // Sites are listed by id, whatever order the table returned.
                    foreach (NtiSite site in siteList.OrderBy(x => x.SiteId))
                        cbSite.Items.Add(new SiteItem(site));
                    if (cbSite.Items.Count > 0)
                        cbSite.SelectedIndex = 0;
                }, CancellationToken.None, TaskContinuationOptions.None, guiTaskScheduler);
        }

        /// <summary>
        /// Reads the site's multisite table. Runs off the GUI thread; false when it can't be read.
        /// </summary>
        public bool LoadSiteList()
        {
            NtiSiteList list = netCon.ConfigurationManager.LoadMultisiteTable(tokenSource.Token);
            if (list == null)
                return false;
            // The site list is replaced only on success. On failure the earlier list, empty at
            // first, stays.
            siteList = list;
            return true;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Background work is cancelled before the tracker it may use is disposed.
            tokenSource.Cancel();
            changeTracker.Dispose();
            base.OnFormClosed(e);
        }

        private void btnShow_Click(object sender, EventArgs e)
        {
            int kind = cbKind.SelectedIndex;
            bool isSite = rbSite.Checked;
            int id;
            if (isSite)
            {
                if (cbSite.SelectedItem == null)
                {
                    MessageBox.Show(this, Translator.Lang.GetString("@FrmSiteAccess_KEY_10"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                id = ((SiteItem)cbSite.SelectedItem).Site.SiteId;
            }
            else if (!int.TryParse(txtRecordId.Text, out id) || id < 1 || id > CommonConfig.MAX_UR_ID)
            {
                MessageBox.Show(this, string.Format(Translator.Lang.GetString("@FrmSiteAccess_KEY_9"), 1, CommonConfig.MAX_UR_ID),
                                Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            CancellationToken ct = tokenSource.Token;
            UseWaitCursor = true;
            btnShow.Enabled = false;
            string error = null;
            // Error is written by the background task and read only in the continuation, after the
            // task has finished.
            Task.Factory.StartNew(() => LoadContext(kind, isSite, id, out error), ct)
                .ContinueWith(t =>
                {
                    // As in OnLoad, this stops a closed form from being touched.
                    if (ct.IsCancellationRequested)
                        return;
                    UseWaitCursor = false;
                    btnShow.Enabled = true;
                    // Error stays null when the task faulted or the site gave no answer, so the
                    // generic message is shown instead.
                    if (t.IsFaulted || t.Result == null)
                    {
                        MessageBox.Show(this, error ?? Translator.Lang.GetString("@FrmSiteAccess_KEY_11"), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    ShowList(t.Result, !isSite);
                }, CancellationToken.None, TaskContinuationOptions.None, guiTaskScheduler);
        }

        /// <summary>
        /// Replaces the list shown. Sites are picked from the site list only where the ids are sites.
        /// What was read is the registry as it is now, so it is what later changes are measured by.
        /// </summary>
        private void ShowList(IContext context, bool showSitePicker)
        {
            changeTracker.SetLocalFingerprintChanged();
            // The old list is taken off the panel before it is disposed.
            if (addRemoveList != null)
            {
                pnlList.Controls.Remove(addRemoveList);
                addRemoveList.Dispose();
            }
            addRemoveList = new AddRemoveList(tokenSource.Token, context, siteList, showSitePicker) { Dock = DockStyle.Fill };
            pnlList.Controls.Add(addRemoveList);
        }

        /// <summary>
        /// Reads from the site what the list needs and makes its context: the unit or group record
        /// for a record's list, the site's privilege lists for a site's. Runs off the GUI thread.
        /// Returns null with the reason in error when the site refuses or does not answer.
        /// </summary>
        public IContext LoadContext(int kind, bool isSite, int id, out string error)
        {
            CancellationToken ct = tokenSource.Token;
            NtiConnection conn = netCon.Con;
            error = null;
            try
            {
                if (isSite)
                {
                    NtiSitePrivileges groupRestrictions, permanentGroups;
                    switch (kind)
                    {
                        case UNIT_RESTRICTION:
                            NtiSitePrivileges suRestrictions = sitePrivMgr.GetSuSiteRestrictions(id, ct);
                            return suRestrictions == null ? null : new ContextSiteSuRestrict(ct, conn, suRestrictions, changeTracker);
                        case GROUP_RESTRICTION:
                            groupRestrictions = sitePrivMgr.GetGroupRestrictions(id, ct);
                            // Both lists are read for either group kind. If either is missing, no
                            // context is made.
                            permanentGroups = sitePrivMgr.GetPermanentGroups(id, ct);
                            return groupRestrictions == null || permanentGroups == null ? null
                                : new ContextSiteGroupRestrict(ct, conn, groupRestrictions, permanentGroups, changeTracker);
                        default:
                            // The order of the two lists here is the reverse of the group
                            // restriction case, both in reading and in the constructor call.
                            permanentGroups = sitePrivMgr.GetPermanentGroups(id, ct);
                            groupRestrictions = sitePrivMgr.GetGroupRestrictions(id, ct);
                            return groupRestrictions == null || permanentGroups == null ? null
                                : new ContextSiteGroupPermReg(ct, conn, permanentGroups, groupRestrictions, changeTracker);
                    }
                }

                // A unit restriction reads a unit record; both group kinds read a group record.
                int recordType = kind == UNIT_RESTRICTION ? NtiSu.RECORD_TYPE : NtiGroup.RECORD_TYPE;
                // If the reply is not an NnmUserReturn, ret is null, which counts as no answer.
                NnmUserReturn ret = NnmCommHelper.DoNnmTransaction(ct, conn, new NnmGetUser { RecordType = recordType, Id = id }, 1500, 3) as NnmUserReturn;
                NtiUnitRecord record = ret == null ? null : ret.RecordList.FirstOrDefault();
                // The record must match the list kind: a unit for a unit restriction and a group
                // otherwise. Any other record returns null.
                if (kind == UNIT_RESTRICTION && record is NtiSu)
                    return new ContextRecordSuRestrict(ct, conn, siteList, (NtiSu)record, changeTracker);
                if (kind == GROUP_RESTRICTION && record is NtiGroup)
                    return new ContextRecordGroupRestrict(ct, conn, siteList, (NtiGroup)record, changeTracker);
                if (kind == GROUP_PERM_REG && record is NtiGroup)
                    return new ContextRecordGroupPermReg(ct, conn, siteList, sitePrivMgr, (NtiGroup)record, changeTracker);
                // The not-in-registry message is set only when the site answered. With no answer,
                // error stays null.
                if (ret != null)
                    error = string.Format(Translator.Lang.GetString("@SAPR_RecordNotInUr"), NtiUnitRecord.GetRecordTypeDescription(recordType), id);
            }
            catch (NnmCommTimeoutException)
            {
                error = Translator.Lang.GetString("@Timeout_Body");
            }
            catch (NnmCommNakException ex)
            {
                // For a record, a user-not-found NAK means the id is not in the registry. For a
                // site, or any other reason, the NAK reason is shown.
                error = ex.NakReason == NnmNak.NAK_REASONS.NR_USER_NOT_FOUND && !isSite
                    ? string.Format(Translator.Lang.GetString("@SAPR_RecordNotInUr"),
                                    NtiUnitRecord.GetRecordTypeDescription(kind == UNIT_RESTRICTION ? NtiSu.RECORD_TYPE : NtiGroup.RECORD_TYPE), id)
                    : string.Format(Translator.Lang.GetString("@SAPR_Nak"), ex.NakReason.Description());
            }
            return null;
        }

        /// <summary>
        /// A site of the site list as the site box shows it.
        /// </summary>
        private class SiteItem
        {
            public readonly NtiSite Site;

            public SiteItem(NtiSite site)
            {
                Site = site;
            }

            public override string ToString()
            {
                // For example, site 12 with alias North shows as "12 - North".
                return string.Format("{0} - {1}", Site.SiteId, Site.Alias);
            }
        }
    }
}
