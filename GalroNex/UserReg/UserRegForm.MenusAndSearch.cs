/*
 * Handles the menus, toolbar and search box of the user registration form, and also deletes
 * groups, creates and saves multigroups, maps priority combo indexes to values and builds text
 * snapshots of the detail panels. Commands reach the Create, Save, Delete and Find methods in one
 * of three ways: directly, through the type code in the selected grid row's second cell, or
 * through the current `rt` field. Searches narrow the `dvUsers` DataView through `RowFilter`, then
 * select the first row and call `CheckForNewSelection` while the grid's `SelectionChanged` handler
 * is detached. Edits on the detail panels go to `CheckUserDirty`, `CheckGroupDirty` or
 * `CheckMultiDirty`. The group and multigroup snapshot strings are stored in `groupDirty` and
 * `multiDirty` after a create, save or delete. Network changes go through `NnmTrans.SendWait`:
 * `SetSuFingerprintChangeExpected` is raised before sending and lowered on any reply that is not
 * an `NnmAck`.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SytaDor;
using SytaDor.Connections;
using static GalroNex.Translator;
using Trident;

namespace GalroNex.UserReg
{
    public partial class UserRegForm : System.Windows.Forms.Form, IForceClose, IUploadDownload
    {
        /// <summary>
        /// Removes the group shown in the group panel from the server. When `overrideConfirm` is
        /// true the Yes/No prompt is skipped. Both retry paths pass true, so a user who has already
        /// confirmed is not asked again. Each retry is a recursive call, so the validation, the
        /// model rebuild and the send all repeat from the top.
        /// </summary>
        private void DeleteGroup(bool overrideConfirm)
        {
            // The window is restored first, so the prompts below appear over a visible form rather
            // than a minimized one.
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }

            // `ValGroupId` gates the whole delete. When it fails, only the KEY_85 message is shown
            // and nothing is sent to the server.
            if (ValGroupId())
            {
                if (overrideConfirm || MessageBox.Show(Lang.GetString("@UserRegForm_KEY_80"), Lang.GetString("@UserRegForm_KEY_81"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // A new `NtiGroup` replaces `this.group` and is filled by `UpdateGroupModel`
                    // before it is wrapped in the remove request. The request and the later
                    // `UpdateDataRecords` call therefore both work on this same object.
                    this.group = new NtiGroup();
                    UpdateGroupModel(group);

                    NnmRemoveGroup rg = new NnmRemoveGroup((NtiUnitRecord)group);
                    NnmTrans trans = new NnmTrans(this.netCon.Con);

                    // Raised before `SendWait` and lowered again on every path that does not end
                    // in an `NnmAck`, so it stays set only after a delete the server acknowledged.
                    this.SetSuFingerprintChangeExpected(true);

                    NtiNetMsg rsp = trans.SendWait(rg);
                    // The reply falls into one of three cases: `NnmAck`, `NnmNak`, or anything
                    // else. A null reply gets the same Retry/Cancel prompt as an unexpected
                    // message type.
                    if (rsp != null)
                    {
                        if (rsp is NnmAck)
                        {
                            // On acknowledgement `UpdateDataRecords` is passed true, whereas
                            // `SaveExistMultiGroup` passes false after a save. The panel is then
                            // cleared, the id box is locked and both buttons are disabled.
                            UpdateDataRecords(this.group, true);

                            ClearGroupDetails();

                            this.txtGroupId.Enabled = false;
                            this.gs = RecordStatus.Clean;
                            this.btnGroupSave.Enabled = false;
                            this.btnGroupDelete.Enabled = false;

                            // The snapshot is taken after `ClearGroupDetails`, so `groupDirty`
                            // holds the text of the emptied panel with status Clean.
                            this.groupDirty = GetGroupString();

                            // Resetting `lstUsersCurIndex` to -1 and then calling
                            // `CheckForNewSelection` is the same sequence `LiveSearch` uses after
                            // it refilters the grid.
                            lstUsersCurIndex = -1;
                            CheckForNewSelection();
                        }
                        else if (rsp is NnmNak)
                        {
                            // A Nak ends the attempt without a retry offer. Reason codes 1 and 24
                            // each get their own message; code 24 uses the same KEY_118 text as
                            // `SaveExistMultiGroup`, and every other code shows KEY_84.
                            this.SetSuFingerprintChangeExpected(false);

                            if (((NnmNak)rsp).NakReasonCode == 1)
                            {
                                MessageBox.Show(this, Lang.GetString("@UserRegForm_KEY_83"), Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK); { }
                            }
                            else if (((NnmNak)rsp).NakReasonCode == 24)
                            {
                                MessageBox.Show(this, Lang.GetString("@UserRegForm_KEY_118"), Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK); { }
                            }
                            else
                            {
                                MessageBox.Show(this, Lang.GetString("@UserRegForm_KEY_84"), Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK); { }
                            }
                        }
                        else
                        {
                            // A reply that is neither `NnmAck` nor `NnmNak` offers Retry. Choosing
                            // it calls `DeleteGroup(true)`, which rebuilds the model and sends
                            // again without a second confirmation.
                            this.SetSuFingerprintChangeExpected(false);

                            if (MessageBox.Show(Lang.GetString("@UserRegForm_KEY_82"), Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                            {
                                DeleteGroup(true);
                            }
                        }
                    }
                    else
                    {
                        // A null reply from `SendWait` follows the same path as an unexpected
                        // reply: the flag is lowered and Retry calls back in with the confirmation
                        // skipped.
                        this.SetSuFingerprintChangeExpected(false);

                        if (MessageBox.Show(Lang.GetString("@UserRegForm_KEY_82"), Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                        {
                            DeleteGroup(true);
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(Lang.GetString("@UserRegForm_KEY_85"));
            }
        }

        /// <summary>
        /// The first menu set acts on users only and passes straight through to the user methods.
        /// `DeleteUser(false)` keeps that method's own confirmation prompt.
        /// </summary>
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateUser();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveUser();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteUser(false);
        }

        private void findToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FindUser();
        }

        /// <summary>
        /// The second menu set mirrors the first one for single groups. Its delete also passes
        /// false, so `DeleteGroup` asks before sending.
        /// </summary>
        private void newToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            CreateGroup();
        }

        private void saveToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SaveGroup();
        }

        private void deleteToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            DeleteGroup(false);
        }

        private void findToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            FindGroup();
        }

        /// <summary>
        /// Dispatches on the type code in the first selected row's second cell: 1 creates a user, 2
        /// a group and 3 a multigroup; any other value does nothing. The cast unboxes the cell
        /// value, so the cell must hold a boxed int or an `InvalidCastException` is thrown. With no
        /// row selected, a user is created.
        /// </summary>
        private void newToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (this.dgvUsers.SelectedRows.Count > 0)
            {
                switch ((int)this.dgvUsers.SelectedRows[0].Cells[1].Value)
                {
                    case 1:
                        this.CreateUser();
                        break;
                    case 2:
                        this.CreateGroup();
                        break;
                    case 3:
                        this.CreateMultiGroup();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                this.CreateUser();
            }
        }

        /// <summary>
        /// Uses the same 1/2/3 dispatch as the New item. With no row selected nothing is saved,
        /// unlike New, which falls back to creating a user.
        /// </summary>
        private void saveToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (this.dgvUsers.SelectedRows.Count > 0)
            {
                switch ((int)this.dgvUsers.SelectedRows[0].Cells[1].Value)
                {
                    case 1:
                        this.SaveUser();
                        break;
                    case 2:
                        this.SaveGroup();
                        break;
                    case 3:
                        this.SaveMultiGroup();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same dispatch. Every delete is called with false, so each keeps its
        /// confirmation prompt; with no selection nothing happens.
        /// </summary>
        private void deleteToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (this.dgvUsers.SelectedRows.Count > 0)
            {
                switch ((int)this.dgvUsers.SelectedRows[0].Cells[1].Value)
                {
                    case 1:
                        this.DeleteUser(false);
                        break;
                    case 2:
                        this.DeleteGroup(false);
                        break;
                    case 3:
                        this.DeleteMultiGroup(false);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same dispatch to open the find dialog for the selected row's type; with no
        /// selection no dialog is shown.
        /// </summary>
        private void findToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            if (this.dgvUsers.SelectedRows.Count > 0)
            {
                switch ((int)this.dgvUsers.SelectedRows[0].Cells[1].Value)
                {
                    case 1:
                        this.FindUser();
                        break;
                    case 2:
                        this.FindGroup();
                        break;
                    case 3:
                        this.FindMultiGroup();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// On OK from the find dialog, the chosen id is written into `txtSearch` while
        /// `disableSearch` is set. Any `LiveSearch` call reached during that text change therefore
        /// returns false without filtering. The explicit call afterwards then filters to rows of
        /// type User only.
        /// </summary>
        private void FindUser()
        {
            GalroNex.Find.FindForm frmFind = new GalroNex.Find.FindForm();
            if (frmFind.ShowDialog(this) == DialogResult.OK)
            {
                this.disableSearch = true;
                this.txtSearch.Text = frmFind.id;
                this.disableSearch = false;

                this.LiveSearch(this.txtSearch.Text, RecordType.User);
            }
        }

        /// <summary>
        /// Same sequence as `FindUser`, but the explicit search is limited to rows of type Group.
        /// </summary>
        private void FindGroup()
        {
            GalroNex.Find.FindForm frmFind = new GalroNex.Find.FindForm();
            if (frmFind.ShowDialog(this) == DialogResult.OK)
            {
                this.disableSearch = true;
                this.txtSearch.Text = frmFind.id;
                this.disableSearch = false;

                this.LiveSearch(this.txtSearch.Text, RecordType.Group);
            }
        }

        /// <summary>
        /// Same sequence as `FindUser`, but the explicit search is limited to rows of type
        /// MultiGroup.
        /// </summary>
        private void FindMultiGroup()
        {
            GalroNex.Find.FindForm frmFind = new GalroNex.Find.FindForm();
            if (frmFind.ShowDialog(this) == DialogResult.OK)
            {
                this.disableSearch = true;
                this.txtSearch.Text = frmFind.id;
                this.disableSearch = false;

                this.LiveSearch(this.txtSearch.Text, RecordType.MultiGroup);
            }
        }

        /// <summary>
        /// Filters `dvUsers` to rows whose id, multigroup id, alias, notes, serial number or status
        /// contains `s`, and returns true when at least one row remains. If any of the group, user,
        /// multigroup or site all-call panels is not Clean, the user must answer Yes to discard. No
        /// or Cancel leaves the filter unchanged and returns false. An empty `s` removes the
        /// filter.
        /// </summary>
        public bool LiveSearch(string s)
        {
            // `SelectionChanged` is detached for the whole search, so changing `RowFilter` and
            // selecting row 0 do not run `dgvUsers_SelectionChanged`. It is reattached just before
            // the single return, including when `disableSearch` skips the work.
            dgvUsers.SelectionChanged -= dgvUsers_SelectionChanged;
            // The term is lowercased once here, and the escaping below runs on this lowercased
            // text.
            s = s.ToLower();

            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            bool isResults = false;
            // While `disableSearch` is set the method only swaps the event handler and returns
            // false. The find methods rely on this while they write into `txtSearch`.
            if (!this.disableSearch)
            {
                if (gs == RecordStatus.Clean && us == RecordStatus.Clean && ms == RecordStatus.Clean && ss == RecordStatus.Clean ||
                MessageBox.Show(Lang.GetString("@UserRegForm_KEY_86"), Lang.GetString("@UserRegForm_KEY_87"), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    CleanRecords();

                    if (s.Length > 0)
                    {
                        // `isSearch` is set only when a non-empty term is applied; clearing the
                        // search does not change it in this method.
                        this.isSearch = true;

                        // Escapes the term for a DataView LIKE pattern. The wildcards % and * and
                        // the brackets [ and ] are each wrapped in brackets so they match
                        // literally. A single quote is doubled because the pattern sits inside
                        // single quotes. Example: ab*'c becomes ab[*]''c.
                        StringBuilder strSearchString = new StringBuilder(s.Length);
                        for (int i = 0; i < s.Length; ++i)
                        {
                            char c = s[i];
                            switch (c)
                            {
                                case '%':
                                case '*':
                                case '[':
                                case ']':
                                    strSearchString.Append("[").Append(c).Append("]");
                                    break;
                                case '\'':
                                    strSearchString.Append("''");
                                    break;
                                default:
                                    strSearchString.Append(c);
                                    break;
                            }
                        }

                        // Each of the six columns is tested with LIKE '*term*', which is a
                        // contains match. {0} is the escaped term and {1} to {6} are the
                        // column-name constants, wrapped in square brackets. Example: term 12
                        // gives one "[name] LIKE '*12*'" test per column, joined by OR.
                        dvUsers.RowFilter = string.Format("[{1}] LIKE '*{0}*' OR [{2}] LIKE '*{0}*' OR [{3}] LIKE '*{0}*' OR [{4}] LIKE '*{0}*' OR [{5}] LIKE '*{0}*' OR [{6}] LIKE '*{0}*'",
                            strSearchString, COL_HIDDEN_ID, COL_HIDDEN_MULTIGROUP_ID, COL_ALIAS, COL_NOTES, COL_SERIAL_NUMBER, COL_STATUS);
                    }
                    else
                    {
                        dvUsers.RowFilter = "";
                    }

                    // When rows remain, the first one is selected and `CheckForNewSelection` is
                    // called directly with `lstUsersCurIndex` at -1, because the detached handler
                    // does not run for this selection.
                    if (this.dgvUsers.Rows.Count > 0)
                    {
                        this.dgvUsers.Rows[0].Selected = true;
                        this.lstUsersCurIndex = -1;
                        this.CheckForNewSelection();
                        isResults = true;
                    }
                    else
                    {
                        // When nothing matches, all four panels are emptied, their Save buttons
                        // disabled and their statuses set to Clean, so no panel keeps details of a
                        // record that is no longer listed.
                        ClearMultiGroupDetails();
                        ClearGroupDetails();
                        ClearUserDetails();
                        ClearSiteAllCallDetails();

                        this.btnUserSave.Enabled = false;
                        this.us = RecordStatus.Clean;

                        this.btnGroupSave.Enabled = false;
                        this.gs = RecordStatus.Clean;

                        this.btnMultiSave.Enabled = false;
                        this.ms = RecordStatus.Clean;

                        this.btnSiteAllCallSave.Enabled = false;
                        this.ss = RecordStatus.Clean;
                    }
                }
            }

            dgvUsers.SelectionChanged += dgvUsers_SelectionChanged;

            return isResults;
        }

        /// <summary>
        /// Works like `LiveSearch(string)` but also requires the key-type column to equal `(int)g`,
        /// and it does not restore a minimized window. With an empty `s` the filter is cleared
        /// entirely, so rows of every type are shown, not only type `g`.
        /// </summary>
        public bool LiveSearch(string s, RecordType g)
        {
            dgvUsers.SelectionChanged -= dgvUsers_SelectionChanged;
            s = s.ToLower();

            bool isResults = false;
            if (!this.disableSearch)
            {
                if (gs == RecordStatus.Clean && us == RecordStatus.Clean && ms == RecordStatus.Clean && ss == RecordStatus.Clean ||
                MessageBox.Show(Lang.GetString("@UserRegForm_KEY_86"), Lang.GetString("@UserRegForm_KEY_87"), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    CleanRecords();

                    if (s.Length > 0)
                    {
                        this.isSearch = true;

                        StringBuilder strSearchString = new StringBuilder(s.Length);
                        for (int i = 0; i < s.Length; ++i)
                        {
                            char c = s[i];
                            switch (c)
                            {
                                case '%':
                                case '*':
                                case '[':
                                case ']':
                                    strSearchString.Append("[").Append(c).Append("]");
                                    break;
                                case '\'':
                                    strSearchString.Append("''");
                                    break;
                                default:
                                    strSearchString.Append(c);
                                    break;
                            }
                        }

                        // The parentheses keep the six-way OR under the AND. Example: for
                        // `RecordType.Group` and term ab the filter reads "[key type] = (int)Group
                        // AND (... LIKE '*ab*' OR ...)", so only group rows that contain ab
                        // remain.
                        dvUsers.RowFilter = string.Format("[{7}] = {8} AND ([{1}] LIKE '*{0}*' OR [{2}] LIKE '*{0}*' OR [{3}] LIKE '*{0}*' OR [{4}] LIKE '*{0}*' OR [{5}] LIKE '*{0}*' OR [{6}] LIKE '*{0}*')",
                            strSearchString, COL_HIDDEN_ID, COL_HIDDEN_MULTIGROUP_ID, COL_ALIAS, COL_NOTES, COL_SERIAL_NUMBER, COL_STATUS, COL_KEY_TYPE, (int)g);
                    }
                    else
                    {
                        dvUsers.RowFilter = "";
                    }

                    if (this.dgvUsers.Rows.Count > 0)
                    {
                        this.dgvUsers.Rows[0].Selected = true;
                        this.lstUsersCurIndex = -1;
                        this.CheckForNewSelection();
                        isResults = true;
                    }
                    else
                    {
                        ClearMultiGroupDetails();
                        ClearGroupDetails();
                        ClearUserDetails();
                        ClearSiteAllCallDetails();

                        this.btnUserSave.Enabled = false;
                        this.us = RecordStatus.Clean;

                        this.btnGroupSave.Enabled = false;
                        this.gs = RecordStatus.Clean;

                        this.btnMultiSave.Enabled = false;
                        this.ms = RecordStatus.Clean;

                        this.btnSiteAllCallSave.Enabled = false;
                        this.ss = RecordStatus.Clean;
                    }
                }
            }

            dgvUsers.SelectionChanged += dgvUsers_SelectionChanged;

            return isResults;
        }

        /// <summary>
        /// The toolbar New button always creates a user, whatever row is selected or record type is
        /// shown.
        /// </summary>
        private void tsbtnNew_Click(object sender, EventArgs e)
        {
            CreateUser();
        }

        /// <summary>
        /// Dispatches on `this.rt`, the type of record currently shown, rather than on the grid
        /// selection. `None` and any other value do nothing.
        /// </summary>
        private void tsbtnSave_Click(object sender, EventArgs e)
        {
            switch (this.rt)
            {
                case RecordType.User:
                    this.SaveUser();
                    break;
                case RecordType.Group:
                    this.SaveGroup();
                    break;
                case RecordType.MultiGroup:
                    this.SaveMultiGroup();
                    break;
                case RecordType.None:
                default:
                    break;
            }
        }

        /// <summary>
        /// Dispatches on `this.rt` the same way as Save. Each delete is passed false, so the
        /// confirmation prompt is kept.
        /// </summary>
        private void tsbtnDelete_Click(object sender, EventArgs e)
        {
            switch (this.rt)
            {
                case RecordType.User:
                    this.DeleteUser(false);
                    break;
                case RecordType.Group:
                    this.DeleteGroup(false);
                    break;
                case RecordType.MultiGroup:
                    this.DeleteMultiGroup(false);
                    break;
                case RecordType.None:
                default:
                    break;
            }
        }

        /// <summary>
        /// The toolbar Find button searches every record type, using the one-argument `LiveSearch`,
        /// after the same `disableSearch` guard as the typed find methods.
        /// </summary>
        private void tsbtnFind_Click(object sender, EventArgs e)
        {
            GalroNex.Find.FindForm frmFind = new GalroNex.Find.FindForm();
            if (frmFind.ShowDialog(this) == DialogResult.OK)
            {
                this.disableSearch = true;
                this.txtSearch.Text = frmFind.id;
                this.disableSearch = false;

                this.LiveSearch(this.txtSearch.Text);
            }
        }

        /// <summary>
        /// Enter moves focus to the grid. `e.Handled` is left false, so the text box still receives
        /// the key press.
        /// </summary>
        private void txtSearch_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                this.dgvUsers.Focus();
            }
        }

        /// <summary>
        /// Clearing the text and then searching with an empty string removes the row filter. If a
        /// dirty panel's discard prompt is refused, the old filter stays while the text box is
        /// already empty.
        /// </summary>
        private void tsbtnClearSearch_Click(object sender, EventArgs e)
        {
            this.txtSearch.Text = "";

            this.LiveSearch(this.txtSearch.Text);
        }

        /// <summary>
        /// Fills the three priority combos with the same seven labels. Label i is formatted with i
        /// + 2, so the entries show 2 to 8; entry 0 gets the KEY_90 suffix and entry 6 the KEY_91
        /// suffix. The combos are cleared first, so calling this again does not duplicate entries.
        /// </summary>
        private void PopPriorityBox()
        {
            this.cmbPriority.Items.Clear();
            this.cmbGroupPriority.Items.Clear();
            this.cmbMultiPriority.Items.Clear();

            string priorityStr;
            for (int i = 0; i < 7; i++)
            {
                priorityStr = string.Format(Lang.GetString("@UserRegForm_KEY_89"), i + 2);

                if (i == 0)
                {
                    priorityStr += Lang.GetString("@UserRegForm_KEY_90");
                }
                else if (i == 6)
                {
                    priorityStr += Lang.GetString("@UserRegForm_KEY_91");
                }

                this.cmbPriority.Items.Add(priorityStr);
                this.cmbGroupPriority.Items.Add(priorityStr);
                this.cmbMultiPriority.Items.Add(priorityStr);
            }
        }

        /// <summary>
        /// Maps the combo index to the stored priority as 7 - index. Index 0, labelled 2, gives 7,
        /// and index 6, labelled 8, gives 1.
        /// </summary>
        private int GetCmbPriorityValue()
        {
            return (7 - this.cmbPriority.SelectedIndex);
        }

        /// <summary>
        /// Inverse of `GetCmbPriorityValue`: the index is |priority - 7|, so 7 gives 0 and 1 gives
        /// 6. A priority of 0 or above 7 is treated as 1 and lands on index 6, the last entry.
        /// Example: 9 becomes 1, which gives index 6.
        /// </summary>
        private int GetCmbPriorityIndex(int priority)
        {
            if (priority == 0 || priority > 7)
            {
                priority = 1;
            }

            return Math.Abs(priority - 7);
        }

        /// <summary>
        /// Same 7 - index mapping as the user combo, applied to the group priority combo.
        /// </summary>
        private int GetGroupCmbPriorityValue()
        {
            return (7 - this.cmbGroupPriority.SelectedIndex);
        }

        /// <summary>
        /// Same 7 - index mapping, applied to the multigroup priority combo; the last index, 6,
        /// gives 1.
        /// </summary>
        private int GetMultiGroupCmbPriorityValue()
        {
            return (7 - this.cmbMultiPriority.SelectedIndex);
        }

        private void btnGenID_Click(object sender, EventArgs e)
        {
            this.txtGroupId.Text = GenNewGroupId();
        }

        /// <summary>
        /// Concatenates the group panel's values into one string with no separators. Each bool adds
        /// True or False, and the priority adds its 7 - index value rather than the label. The
        /// result is stored in `groupDirty`, so a control added to the group panel has to be
        /// appended here for it to be part of that text.
        /// </summary>
        private string GetGroupString()
        {
            string retval = "";

            retval += this.txtGroupId.Text;
            retval += this.txtGroupAlias.Text;
            retval += GetGroupCmbPriorityValue().ToString();
            retval += this.lblGroupRecordStatus.RecordStatus.ToString();
            retval += this.txtGroupNotes.Text;
            retval += chbAllowPhoneAccess.Checked.ToString();
            retval += cbEnablePriorityMonitor.Checked.ToString();

            return retval;
        }

        /// <summary>
        /// Builds the same kind of snapshot for the multigroup panel, in the same field order as
        /// `GetGroupString`. The result is stored in `multiDirty` by `CreateMultiGroup` and
        /// `SaveExistMultiGroup`.
        /// </summary>
        private string GetMultiString()
        {
            string retval = "";

            retval += this.txtMultiGroupId.Text;
            retval += this.txtMultiAlias.Text;
            retval += GetMultiGroupCmbPriorityValue().ToString();
            retval += this.lblMultigroupRecordStatus.RecordStatus.ToString();
            retval += this.txtMultiNotes.Text;
            retval += chbAllowPhoneAccessMultiGrp.Checked.ToString();
            retval += cbEnablePriorityMonitorMultiGrp.Checked.ToString();

            return retval;
        }

        /// <summary>
        /// Builds the user panel snapshot in a fixed order: ids and alias, priority value, serial
        /// number, record status, the capability boxes, notes, the multigroup and emergency-revert
        /// radio buttons with their group text, the call boxes, PSN, and the site-restrict boxes at
        /// the end.
        /// </summary>
        private string GetUserString()
        {
            string retval = "";

            retval += this.txtUserId.Text;
            retval += this.txtUserAlias.Text;
            retval += GetCmbPriorityValue().ToString();
            retval += this.txtSerialNumber.Text;
            retval += this.txtUserMultigroupId.Text;
            retval += this.lblUserRecordStatus.RecordStatus.ToString();

            retval += this.cbGps.Checked.ToString();
            retval += this.cbIndoorLocRptCapable.Checked.ToString();
            retval += this.cbEnableUnconfirmedLrrp.ToString();
            retval += this.cbEnableFgps.ToString();
            retval += this.cbText.Checked.ToString();
            retval += this.cbSwa.Checked.ToString();
            retval += this.cbSwt.Checked.ToString();
            retval += this.cbPci.Checked.ToString();
            retval += this.cbPcr.Checked.ToString();
            retval += this.cbDataCallEnabled.Checked.ToString();
            retval += this.cbMci.Checked.ToString();
            retval += this.cbCai.Checked.ToString();
            retval += this.cbRci.Checked.ToString();
            retval += this.cbRmi.Checked.ToString();
            retval += this.cbRmr.Checked.ToString();
            retval += this.cbDi.Checked.ToString();
            retval += this.cbDr.Checked.ToString();
            retval += this.cbEi.Checked.ToString();
            retval += this.cbEr.Checked.ToString();
            retval += this.cbEmi.Checked.ToString();
            retval += this.txtUserNotes.Text;
            retval += this.rbMultigroupIdNone.Checked.ToString();
            retval += this.rbMultigroupIdUse.Checked.ToString();

			retval += this.rbEmergencyRevertNone.Checked.ToString();
			retval += this.rbEmergencyRevertUse.Checked.ToString();
			retval += this.rbEmergencyRevertUseMultigroup.Checked.ToString();
            retval += this.txtUserEmergencyRevertGroup.Text;

			retval += this.chbPrivateCallInit.Checked.ToString();

			retval += this.chbCallReceive.Checked.ToString();

            retval += this.cbEnableEnhRegSecurity.Checked.ToString();

            retval += this.txtPSN.Text;

            retval += this.cbGenericDataCall.Checked.ToString();
            retval += this.cbConfirmedTransmission.Checked.ToString();

            retval += this.cbNoCirc.Checked.ToString();

            // Only `CheckBox` children of `flpSiteRestrict` contribute, in the panel's `Controls`
            // order, so both the number of these boxes and their order change the string.
            foreach (Control control in this.flpSiteRestrict.Controls)
            {
                System.Windows.Forms.CheckBox checkBox = control as System.Windows.Forms.CheckBox;
                if (checkBox != null)
                {
                    retval += checkBox.Checked.ToString();
                }
            }

            return retval;
        }

        /// <summary>
        /// When `disableSelectAll` is set, changing `cbSelectAll` leaves every other box alone.
        /// Otherwise every listed capability box is set to match it.
        /// </summary>
        private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.disableSelectAll)
            {
                bool isChecked = this.cbSelectAll.Checked;

                this.cbGps.Checked = isChecked;
                this.cbIndoorLocRptCapable.Checked = isChecked;

                // Boxes behind a `connectedSiteVersionNumber` threshold are changed only when the
                // connected site's number is at or above that threshold; below it they keep their
                // current state.
                if (connectedSiteVersionNumber >= 1125281432103ul)
                {
                    this.cbEnableUnconfirmedLrrp.Checked = isChecked;
                    this.cbEnableFgps.Checked = isChecked;

                    this.cbGenericDataCall.Checked = isChecked;
                    this.cbConfirmedTransmission.Checked = isChecked;
                }

                this.cbText.Checked = isChecked;
                this.cbSwa.Checked = isChecked;
                this.cbSwt.Checked = isChecked;
                this.cbPci.Checked = isChecked;
                this.cbPcr.Checked = isChecked;
                this.cbMci.Checked = isChecked;
                this.cbCai.Checked = isChecked;
                this.cbRci.Checked = isChecked;
                this.cbRmi.Checked = isChecked;
                this.cbRmr.Checked = isChecked;
                this.cbDi.Checked = isChecked;
                this.cbDr.Checked = isChecked;
                this.cbEi.Checked = isChecked;
                this.cbEr.Checked = isChecked;
                this.cbEmi.Checked = isChecked;
                this.cbNoCirc.Checked = isChecked;

                if (connectedSiteVersionNumber >= 1112396529664ul)
                {
                    this.cbDataCallEnabled.Checked = isChecked;
                }

                if (connectedSiteVersionNumber >= 1120986464508ul)
                {
					this.chbPrivateCallInit.Checked = isChecked;
					this.chbCallReceive.Checked = isChecked;
                }

                // Each assignment that changes a box raises that box's `CheckedChanged` event.
                // `CheckUserDirty` is also called once here, after every box has been set.
                this.CheckUserDirty();
            }
        }

        /// <summary>
        /// These user-panel text, combo and checkbox handlers each call only `CheckUserDirty`.
        /// </summary>
        private void txtUserId_TextChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void txtUserAlias_TextChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cmbPriority_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        /// <summary>
        /// Neither Validating handler sets `e.Cancel`, so focus leaves the field even when
        /// `ValUserAlias` or `ValUserId` fails.
        /// </summary>
        private void txtUserAlias_Validating_1(object sender, CancelEventArgs e)
        {
            ValUserAlias();
        }

        private void txtUserId_Validating_1(object sender, CancelEventArgs e)
        {
            ValUserId();
        }

        private void txtEsn_TextChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void txtMultigroupId_TextChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbUserDisabled_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        /// <summary>
        /// The GPS box calls `SetGpsFlagStateFromUser` after `CheckUserDirty`, so that method runs
        /// after every change to this box.
        /// </summary>
        private void cbGps_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
            this.SetGpsFlagStateFromUser();
        }

        /// <summary>
        /// The unconfirmed LRRP box uses the same pair of calls as `cbGps`: the dirty check first,
        /// then `SetGpsFlagStateFromUser`.
        /// </summary>
        private void cbEnableUnconfirmedLrrp_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
            this.SetGpsFlagStateFromUser();
        }

        private void cbEnableFgps_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbText_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbSwa_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbSwt_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbPci_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbPcr_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbDataCallEnabled_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbRmi_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbRmr_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cb_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbMci_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbCai_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbEi_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbRci_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbDr_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbDi_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void cbNoCirc_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        private void txtUserNotes_TextChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        /// <summary>
        /// The group-panel handlers route to `CheckGroupDirty`, the group counterpart of
        /// `CheckUserDirty`.
        /// </summary>
        private void txtGroupId_TextChanged(object sender, EventArgs e)
        {
            this.CheckGroupDirty();
        }

        private void txtGroupAlias_TextChanged(object sender, EventArgs e)
        {
            this.CheckGroupDirty();
        }

        private void cmbGroupPriority_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.CheckGroupDirty();
        }

        private void txtGroupNotes_TextChanged(object sender, EventArgs e)
        {
            this.CheckGroupDirty();
        }

        private void cbGroupDisabled_CheckedChanged(object sender, EventArgs e)
        {
            this.CheckGroupDirty();
        }

        /// <summary>
        /// `ValidatePmCheckbox` runs only when `ValMultiGroupId` passes, and it is given the
        /// multigroup id text. `e.Cancel` is never set, so focus moves on either way.
        /// </summary>
        private void txtMultiGroupId_Validating_1(object sender, CancelEventArgs e)
        {
            if (ValMultiGroupId())
            {
                ValidatePmCheckbox(cbEnablePriorityMonitorMultiGrp, this.txtMultiGroupId.Text);
            }
        }

        private void txtMultiAlias_Validating(object sender, CancelEventArgs e)
        {
            ValMultiGroupAlias();
        }

        private void txtMultiNotes_Validating(object sender, CancelEventArgs e)
        {
            ValMultiGroupNotes();
        }

        /// <summary>
        /// A change to a record status label's text triggers the dirty check of the panel that
        /// label belongs to.
        /// </summary>
        private void lblMultigroupRecordStatus_TextChanged(object sender, System.EventArgs e)
        {
            this.CheckMultiDirty();
        }

        private void lblGroupRecordStatus_TextChanged(object sender, System.EventArgs e)
        {
            this.CheckGroupDirty();
        }

        private void lblUserRecordStatus_TextChanged(object sender, System.EventArgs e)
        {
            this.CheckUserDirty();
        }

        /// <summary>
        /// Empties the multigroup text boxes, sets the status label's `RecordStatus` to true,
        /// unlocks the id box and clears both checkboxes. The priority combo is not touched here;
        /// `CreateMultiGroup` sets it separately.
        /// </summary>
        private void ClearMultiGroupDetails()
        {
            this.txtMultiGroupId.Clear();
            this.txtMultiAlias.Clear();
            this.txtMultiNotes.Clear();

            this.lblMultigroupRecordStatus.RecordStatus = true;
            this.txtMultiGroupId.Enabled = true;

            this.chbAllowPhoneAccessMultiGrp.Checked = false;
            this.cbEnablePriorityMonitorMultiGrp.Checked = false;
        }

        /// <summary>
        /// Prepares the multigroup panel for a new record after the same discard prompt
        /// `LiveSearch` uses. Only Yes, or having every panel Clean, continues.
        /// </summary>
        private void CreateMultiGroup()
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }

            if (gs == RecordStatus.Clean && us == RecordStatus.Clean && ms == RecordStatus.Clean && ss == RecordStatus.Clean ||
                MessageBox.Show(Lang.GetString("@UserRegForm_KEY_86"), Lang.GetString("@UserRegForm_KEY_87"), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                CleanRecords();

                ClearMultiGroupDetails();
                this.ViewMultiGroupDetails();

                this.txtMultiGroupId.Select();
                this.txtMultiGroupId.Enabled = true;

                // `Tag` holds the creation time from `DateTimeToUnixTimestamp(DateTime.UtcNow)`.
                // `SaveExistMultiGroup` later unboxes `Tag` as `ulong` into the group's
                // `TimeStamp`, so the value stored in `Tag` must be a boxed `ulong`.
                this.txtMultiGroupId.Tag = DateTimeToUnixTimestamp(DateTime.UtcNow);

                // Selecting the last index gives priority 7 - 6 = 1 through
                // `GetMultiGroupCmbPriorityValue`.
                this.cmbMultiPriority.SelectedIndex = this.cmbMultiPriority.Items.Count - 1;

                // In the New state Save is enabled, while Delete is disabled and hidden and Cancel
                // is shown in its place.
                this.ms = RecordStatus.New;
                this.btnMultiSave.Enabled = true;
                this.btnMultiDelete.Enabled = false;

                this.btnMultiCancel.Visible = true;
                this.btnMultiDelete.Visible = false;

                this.chbAllowPhoneAccessMultiGrp.Checked = false;
                this.cbEnablePriorityMonitorMultiGrp.Checked = false;

                // `multiDirty` captures the panel after every default above has been applied.
                this.multiDirty = GetMultiString();
            }
        }

        /// <summary>
        /// `CheckForMultiGroupErrors` must pass first. A New record also needs a unique id from
        /// `ValUniqueMultiGroupId` before `SaveNewMultiGroup` runs. A Dirty record goes to
        /// `SaveExistMultiGroup`, and any other status only shows KEY_54.
        /// </summary>
        private void SaveMultiGroup()
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
            }

            if (CheckForMultiGroupErrors())
            {
                if (ms == RecordStatus.New)
                {
                    if (ValUniqueMultiGroupId(this.txtMultiGroupId))
                    {
                        SaveNewMultiGroup();
                    }
                }
                else if (ms == RecordStatus.Dirty)
                {
                    SaveExistMultiGroup();
                }
                else
                {
                    MessageBox.Show(Lang.GetString("@UserRegForm_KEY_54"));
                }
            }
        }

        /// <summary>
        /// Copies the panel into `this.multiGroup` and runs `MultiGroupRecordHasChanged` before any
        /// prompt. While `isNakReasonLock` is set, the method returns without sending anything or
        /// showing a message.
        /// </summary>
        private void SaveExistMultiGroup()
        {
            UpdateMultiGroupModel(this.multiGroup);

            bool recordHasChanged = MultiGroupRecordHasChanged(this.multiGroup);

            if (!isNakReasonLock)
            {
                // The Yes/No/Cancel prompt appears only when `recordHasChanged` is true, and then
                // only Yes sends. When nothing has changed, the save goes ahead without asking.
                if (!recordHasChanged || MessageBox.Show(Lang.GetString("@UserRegForm_KEY_55"), Lang.GetString("@UserRegForm_KEY_56"), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    ((NtiGroup)this.multiGroup).TimeStamp = (ulong)this.txtMultiGroupId.Tag;

                    NnmSaveGroup sg = new NnmSaveGroup((NtiGroup)this.multiGroup);

                    // The fingerprint flag is raised before sending and lowered in the else
                    // branch, following the same rule as in `DeleteGroup`.
                    this.SetSuFingerprintChangeExpected(true);

                    NnmTrans trans = new NnmTrans(this.netCon.Con);
                    NtiNetMsg rsp = trans.SendWait(sg);

                    // A null reply is not checked separately here: it fails both type tests and
                    // reaches the Retry/Cancel prompt below.
                    if (rsp is NnmAck)
                    {
                        // `UpdateDataRecords` is passed false here, whereas `DeleteGroup` passes
                        // true. The panel then becomes Clean, the id is locked, Save is disabled
                        // and `multiDirty` is refreshed from the saved panel.
                        UpdateDataRecords(this.multiGroup, false);

                        this.ms = RecordStatus.Clean;
                        this.txtMultiGroupId.Enabled = false;
                        this.btnMultiSave.Enabled = false;
                        //allow for deletion of record
                        this.btnMultiDelete.Enabled = true;
                        this.multiDirty = GetMultiString();

                        // Called after `multiDirty` is refreshed, with the same model object that
                        // was just sent.
                        MultiGroupRecordHasChangedFromNti(this.multiGroup);
                    }
                    else
                    {
                        this.SetSuFingerprintChangeExpected(false);

                        if (rsp is NnmNak)
                        {
                            // Nak reason codes 3 and 24 get their own messages and any other code
                            // shows KEY_93. No retry is offered for a Nak.
                            if (((NnmNak)rsp).NakReasonCode == 3)
                            {
                                MessageBox.Show(this, Lang.GetString("@UserRegForm_KEY_92"), Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK); { }
                            }
                            else if (((NnmNak)rsp).NakReasonCode == 24)
                            {
                                MessageBox.Show(this, Lang.GetString("@UserRegForm_KEY_118"), Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK); { }
                            }
                            else
                            {
                                MessageBox.Show(this, Lang.GetString("@UserRegForm_KEY_93"), Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK); { }
                            }
                        }
                        else if (MessageBox.Show(Lang.GetString("@UserRegForm_KEY_94"), Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                        {
                            // Retry re-enters from the top, so `UpdateMultiGroupModel`, the change
                            // check and its prompt all run again before the resend.
                            SaveExistMultiGroup();
                        }
                    }
                }
            }
        }      
    }
}
