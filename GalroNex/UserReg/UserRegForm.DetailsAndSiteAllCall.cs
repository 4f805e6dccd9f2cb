/*
 * Part of the user registration form that refreshes user, group and primary-group records from the
 * server and saves the site-all-call priority-monitor flag into the site configuration. It also
 * tracks unsaved edits, checks priority-monitor choices against related group ids, keeps the GPS
 * checkboxes consistent and filters and validates the PSN text. Server calls go through a new
 * NnmTrans on netCon.Con and block in SendWait. Shared state includes config, siteAllCallGroup,
 * ss, siteAllCallDirty, isNakReasonLock and allUsers. SaveSiteAllCallGroup depends on
 * SiteAllCallRecordHasChanged running first, because that call sets isNakReasonLock.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using SytaDor;
using SytaDor.Connections;
using System.Net.Sockets;
using SytaDor.Util;

namespace GalroNex.UserReg
{
    public partial class UserRegForm : Form, IForceClose, IUploadDownload
    {
        #region RecordHasChanged methods

        /// <summary>
        /// records of user are changed.
        /// timestamp, index and id. displayname, and modelname are updated
        /// </summary>
        /// <param name="user">SytaDor.NtiSu</param>
        private void UserRecordHasChangedFromNti(NtiSu user)
        {
            // Asks the server for the user with this Id and blocks until it replies. Only an
            // NnmUserReturn or an object-in-use NAK is acted on; any other reply leaves the record
            // and the form unchanged.
            NnmTrans trans = new NnmTrans(netCon.Con);
            NnmGetUser getUser = new NnmGetUser();
            getUser.RecordType = (int)RecordType.User;
            getUser.Id = user.Id;
            NtiNetMsg ret = trans.SendWait(getUser);

            if (ret is NnmUserReturn)
            {
                List<NtiUnitRecord> users = ((NnmUserReturn)ret).RecordList;
                if (users.Count > 0)
                {
                    // Only the first returned record is used, and it must be an NtiSu or the cast
                    // throws. An empty list skips the refresh.
                    NtiSu tmp = (NtiSu)users[0];
                    if (tmp != null)
                    {
                        // The caller's record takes the server's timestamp so that it matches the
                        // version now shown in the form, and then the details are redrawn from the
                        // server copy.
                        user.TimeStamp = tmp.TimeStamp;
                        UpdateUserDetails(tmp);
                    }
                }
            }
            else if (ret is NnmNak &&
                ((NnmNak)ret).NakReasonCode == (int)Nak_Types.NAK_OBJECT_IN_USE)
            {//@UserRegForm_KEY_118   Failed to Send SaveConfig Message\nObject is in use, please try again later
                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);

            }
        }

        /// <summary>
        /// records of group are changed.
        /// timestamp, index and id. displayname, modelname and PM are updated
        /// </summary>
        /// <param name="group">SytaDor.NtiGroup</param>
        private void GroupRecordHasChangedFromNti(NtiGroup group)
        {

            // Same request and reply handling as the user refresh, but for RecordType.Group. The
            // first returned record must be an NtiGroup.
            NnmTrans trans = new NnmTrans(netCon.Con);
            NnmGetUser getUser = new NnmGetUser();
            getUser.RecordType = (int)RecordType.Group;
            getUser.Id = group.Id;
            NtiNetMsg ret = trans.SendWait(getUser);

            if (ret is NnmUserReturn)
            {
                List<NtiUnitRecord> users = ((NnmUserReturn)ret).RecordList;
                if (users.Count > 0)
                {
                    NtiGroup tmp = (NtiGroup)users[0];
                    if (tmp != null)
                    {
                        // Copies only the timestamp onto the caller's object; the displayed
                        // details come from the server copy passed to UpdateGroupDetails.
                        group.TimeStamp = tmp.TimeStamp;
                        UpdateGroupDetails(tmp);
                    }
                }
            }
            else if (ret is NnmNak &&
                ((NnmNak)ret).NakReasonCode == (int)Nak_Types.NAK_OBJECT_IN_USE)
            {//@UserRegForm_KEY_118   Failed to Send SaveConfig Message\nObject is in use, please try again later
                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// records of primary group are changed.
        /// timestamp, index and id. displayname, modelname and PM are updated
        /// </summary>
        /// <param name="multiGroup">SytaDor.NtiPrimaryGroup</param>
        private void MultiGroupRecordHasChangedFromNti(NtiPrimaryGroup multiGroup)
        {

            // Mirrors the group refresh: the request uses the group record type, while the reply's
            // first record is cast to NtiPrimaryGroup.
            NnmTrans trans = new NnmTrans(netCon.Con);
            NnmGetUser getUser = new NnmGetUser();
            getUser.RecordType = (int)RecordType.Group;//GetMultiGroup请求行不通                   
            getUser.Id = multiGroup.Id;
            NtiNetMsg ret = trans.SendWait(getUser);

            if (ret is NnmUserReturn)
            {
                List<NtiUnitRecord> users = ((NnmUserReturn)ret).RecordList;
                if (users.Count > 0)
                {
                    NtiPrimaryGroup tmp = (NtiPrimaryGroup)users[0];
                    if (tmp != null)
                    {
                        // Keeps the caller's timestamp in step with the server before redrawing
                        // the multi-group details.
                        multiGroup.TimeStamp = tmp.TimeStamp;
                        UpdateMultiGroupDetails(tmp);
                    }
                }
            }
            else if (ret is NnmNak &&
                ((NnmNak)ret).NakReasonCode == (int)Nak_Types.NAK_OBJECT_IN_USE)
            {//@UserRegForm_KEY_118   Failed to Send SaveConfig Message\nObject is in use, please try again later
                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Loads the site configuration using the form's cancellation token. Any exception,
        /// cancellation included, is swallowed and gives null, so callers must treat null as a
        /// failed load.
        /// </summary>
        private NtiConfig GetSiteConfig()
        {
            NtiConfig sitecfg = null;
            try
            {
                sitecfg = netCon.ConfigurationManager.LoadSiteConfig(tokenSource.Token);
            }
            catch (Exception)
            { }
            return sitecfg;
        }

        #endregion


        #region "Set Checkbox Handlers"

        /// <summary>
        /// Attaches the user-tab checkbox handlers when true and detaches them when false, so
        /// checkbox values can be set in code without running the dirty checks and dependency
        /// logic. Calls should be paired, because each extra attach makes a handler run one more
        /// time per change.
        /// </summary>
        private void SetUserCheckboxHandlers(bool isHookEvent)
        {
            if (isHookEvent)
            {
                cbGps.CheckedChanged += cbGps_CheckedChanged;
                cbIndoorLocRptCapable.CheckedChanged += cbIndoorLocation_CheckedChanged;
                cbEnableUnconfirmedLrrp.CheckedChanged += cbEnableUnconfirmedLrrp_CheckedChanged;
                cbEnableFgps.CheckedChanged += cbEnableFgps_CheckedChanged;

                cbText.CheckedChanged += cbText_CheckedChanged;
                cbSwa.CheckedChanged += cbSwa_CheckedChanged;
                cbSwt.CheckedChanged += cbSwt_CheckedChanged;

                cbPci.CheckedChanged += cbPci_CheckedChanged;
                cbPcr.CheckedChanged += cbPcr_CheckedChanged;

                cbDataCallEnabled.CheckedChanged += cbDataCallEnabled_CheckedChanged;

                cbMci.CheckedChanged += cbMci_CheckedChanged;
                cbCai.CheckedChanged += cbCai_CheckedChanged;

                cbRci.CheckedChanged += cbRci_CheckedChanged;
                cbRmi.CheckedChanged += cbRmi_CheckedChanged;
                cbRmr.CheckedChanged += cbRmr_CheckedChanged;

                cbDi.CheckedChanged += cbDi_CheckedChanged;
                cbDr.CheckedChanged += cbDr_CheckedChanged;

                cbEi.CheckedChanged += cbEi_CheckedChanged;
                // cbEr, chbCallReceive and chbPrivateCallInit share the generic cb_CheckedChanged
                // handler rather than having handlers of their own.
                cbEr.CheckedChanged += cb_CheckedChanged;

                cbEmi.CheckedChanged += cbEmi_CheckedChanged;

                cbNoCirc.CheckedChanged += cbNoCirc_CheckedChanged;

                chbCallReceive.CheckedChanged += cb_CheckedChanged;
                chbPrivateCallInit.CheckedChanged += cb_CheckedChanged;

                cbEnableEnhRegSecurity.CheckedChanged += chkEnableEnhRegSecurity_CheckedChanged;
            }
            else
            {
                cbGps.CheckedChanged -= cbGps_CheckedChanged;
                cbIndoorLocRptCapable.CheckedChanged -= cbIndoorLocation_CheckedChanged;
                cbEnableUnconfirmedLrrp.CheckedChanged -= cbEnableUnconfirmedLrrp_CheckedChanged;
                cbEnableFgps.CheckedChanged -= cbEnableFgps_CheckedChanged;

                cbText.CheckedChanged -= cbText_CheckedChanged;
                cbSwa.CheckedChanged -= cbSwa_CheckedChanged;
                cbSwt.CheckedChanged -= cbSwt_CheckedChanged;

                cbPci.CheckedChanged -= cbPci_CheckedChanged;
                cbPcr.CheckedChanged -= cbPcr_CheckedChanged;

                cbDataCallEnabled.CheckedChanged -= cbDataCallEnabled_CheckedChanged;

                cbMci.CheckedChanged -= cbMci_CheckedChanged;
                cbCai.CheckedChanged -= cbCai_CheckedChanged;

                cbRci.CheckedChanged -= cbRci_CheckedChanged;
                cbRmi.CheckedChanged -= cbRmi_CheckedChanged;
                cbRmr.CheckedChanged -= cbRmr_CheckedChanged;

                cbDi.CheckedChanged -= cbDi_CheckedChanged;
                cbDr.CheckedChanged -= cbDr_CheckedChanged;

                cbEi.CheckedChanged -= cbEi_CheckedChanged;
                cbEr.CheckedChanged -= cb_CheckedChanged;

                cbNoCirc.CheckedChanged -= cbNoCirc_CheckedChanged;

                chbCallReceive.CheckedChanged -= cb_CheckedChanged;
                chbPrivateCallInit.CheckedChanged -= cb_CheckedChanged;

                cbEnableEnhRegSecurity.CheckedChanged -= chkEnableEnhRegSecurity_CheckedChanged;
            }
        }

        /// <summary>
        /// Attaches or detaches the group-tab priority-monitor and phone-access handlers, following
        /// the same pairing rule as the user checkboxes.
        /// </summary>
        private void SetGroupCheckboxHandlers(bool isSubscribe)
        {
            if (isSubscribe)
            {
                chbAllowPhoneAccess.CheckedChanged += chbAllowPhoneAccess_CheckedChanged;
                cbEnablePriorityMonitor.CheckedChanged += cbEnablePriorityMonitor_CheckedChanged;
            }
            else
            {
                chbAllowPhoneAccess.CheckedChanged -= chbAllowPhoneAccess_CheckedChanged;
                cbEnablePriorityMonitor.CheckedChanged -= cbEnablePriorityMonitor_CheckedChanged;
            }
        }

        /// <summary>
        /// Same pattern as the group handlers, applied to the multi-group tab controls.
        /// </summary>
        private void SetMultiGroupCheckboxHandlers(bool isSubscribe)
        {
            if (isSubscribe)
            {
                chbAllowPhoneAccessMultiGrp.CheckedChanged += chbAllowPhoneAccessMultiGrp_CheckedChanged;
                cbEnablePriorityMonitorMultiGrp.CheckedChanged += cbEnablePriorityMonitorMultiGrp_CheckedChanged;
            }
            else
            {
                chbAllowPhoneAccessMultiGrp.CheckedChanged -= chbAllowPhoneAccessMultiGrp_CheckedChanged;
                cbEnablePriorityMonitorMultiGrp.CheckedChanged -= cbEnablePriorityMonitorMultiGrp_CheckedChanged;
            }
        }

        /// <summary>
        /// Only the site-all-call priority-monitor checkbox has a handler on that tab.
        /// </summary>
        private void SetSacGroupCheckboxHandlers(bool isSubscribe)
        {
            if (isSubscribe)
            {
                cbEnablePriorityMonitorSiteAllCall.CheckedChanged += cbEnablePriorityMonitorSiteAllCall_CheckedChanged;
            }
            else
            {
                cbEnablePriorityMonitorSiteAllCall.CheckedChanged -= cbEnablePriorityMonitorSiteAllCall_CheckedChanged;
            }
        }

        #endregion

        /// <summary>
        /// DataGridView can't be Dispose. So, ogly-way is adopted.
        /// </summary>
        private void DisposeDgvUser()
        {
            // When called off the UI thread, the call is queued to the UI thread and returns at
            // once, so the grid is pushed back later rather than before this method returns.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)DisposeDgvUser);
                return;
            }
            // The grid is moved behind the other controls and is not disposed.
            dgvUsers.SendToBack();
        }


        private void chbAllowPhoneAccess_CheckedChanged(object sender, EventArgs e)
        {
            CheckGroupDirty();
        }

        private void chbAllowPhoneAccessMultiGrp_CheckedChanged(object sender, EventArgs e)
        {
            CheckMultiDirty();
        }

        #region SiteAllCall
        /// <summary>
        /// Resets the only editable site-all-call control.
        /// </summary>
        private void ClearSiteAllCallDetails()
        {
            cbEnablePriorityMonitorSiteAllCall.Checked = false;
        }

        /// <summary>
        /// Copies the checkbox into config and checks whether the server record is newer. It then
        /// reloads the site configuration, carries the checkbox value into it and sends it with
        /// NnmSaveConfig. Both the failed-load path and the unexpected-reply path call this method
        /// again when the user picks Retry, so each retry is one more nested call.
        /// </summary>
        private void SaveSiteAllCallGroup()
        {
            UpdateSiteAllCallModel();

            // SiteAllCallRecordHasChanged must run before isNakReasonLock is read, because it sets
            // that flag from the server's reply.
            bool exist = SiteAllCallRecordHasChanged(siteAllCallGroup);
            if (isNakReasonLock)
            {
                return;
            }
            else
            {
                // A newer server record needs an explicit Yes before it is overwritten; No and
                // Cancel both abandon the save.
                if (exist && MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_55"), Translator.Lang.GetString("@UserRegForm_KEY_56"), MessageBoxButtons.YesNoCancel) //@UserRegForm_KEY_55	This record has changed.\nWould you like to replace it?          //@UserRegForm_KEY_56	First Cautious Alert
                                != DialogResult.Yes)
                {
                    return;
                }
            }

            // Uses a fresh copy of the site configuration so that only the priority-monitor flag
            // comes from the form. The other settings are taken from the server, and config is
            // then replaced by that fresh copy.
            NtiConfig sitecfg = GetSiteConfig();
            if (sitecfg != null)
            {
                sitecfg.SITE_ALL_CALL_IS_PRIORITY_MONITOR = config.SITE_ALL_CALL_IS_PRIORITY_MONITOR;
                config = sitecfg;
            }
            else
            {
                if (MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_125"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry) //@UserRegForm_KEY_125	Save Failure.\nUnable to complete transaction.//@UserRegForm_KEY_58	Save Failure
                {
                    SaveSiteAllCallGroup();
                }
                return;
            }

            NnmSaveConfig req = new NnmSaveConfig(config);
            NnmTrans trans = new NnmTrans(netCon.Con);
            NtiNetMsg ret = trans.SendWait(req);

            if (ret is NnmAck)
            {
                // On acknowledgement the current checkbox state becomes the new clean snapshot.
                // This is what CheckSiteAllCallDirty compares against, so without it the save
                // button would turn back on at the next change check.
                ss = RecordStatus.Clean;
                btnSiteAllCallSave.Enabled = false;
                siteAllCallDirty = GetSiteAllCallString();
            }
            else if (ret is NnmNak)
            {
                // Illegal-value and object-in-use NAKs each get their own message, and any other
                // NAK reason gets a generic one. None of these paths retries.
                if (((NnmNak)ret).NakReasonCode == (int)Nak_Types.NAK_ILLEGAL_VALUE)
                {// @UserRegForm_KEY_92	The value of the record is not allowed.\nPlease chech the information
                    MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_92"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                }
                else if (((NnmNak)ret).NakReasonCode == (int)Nak_Types.NAK_OBJECT_IN_USE)
                {
                    MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                }
                else
                {//@UserRegForm_KEY_126              Save Failure\nPlease verify that all changes to the records are valid
                    MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_126"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                }
            }
            else
            {
                if (MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_125"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                { //@UserRegForm_KEY_125	Save Failure.\nUnable to complete transaction.//@UserRegForm_KEY_58	Save Failure
                    SaveSiteAllCallGroup();
                }
            }
        }

        /// <summary>
        /// Returns true when the server holds a newer version of the site-all-call record, or when
        /// the object is in use. For example, a server timestamp of 120 against a local 100 gives
        /// true, and equal timestamps give false. The parameter hides the field of the same name.
        /// </summary>
        private bool SiteAllCallRecordHasChanged(NtiSiteAllCallGroup siteAllCallGroup)
        {
            bool exist = false;

            NnmTrans trans = new NnmTrans(netCon.Con);
            NnmGetUser getUser = new NnmGetUser();
            // find record with the same Id as group:
            getUser.RecordType = (int)RecordType.SacGroup;
            // The request always uses this fixed Id. The reply is then searched for a
            // site-all-call record whose Id matches the argument.
            getUser.Id = 16777215;
            NtiNetMsg ret = trans.SendWait(getUser);

            if (ret is NnmUserReturn)
            {
                List<NtiUnitRecord> users = ((NnmUserReturn)ret).RecordList;
                foreach (NtiUnitRecord dbItem in users)
                {
                    if (dbItem.GetRecordType() == (int)RecordType.SacGroup && dbItem.Id == siteAllCallGroup.Id)
                    {
                        NtiSiteAllCallGroup tmp = (NtiSiteAllCallGroup)dbItem;
                        if (tmp.TimeStamp > siteAllCallGroup.TimeStamp)
                        {
                            exist = true;
                        }
                        // Stops at the first matching record whether or not it is newer, so later
                        // entries are never compared.
                        break;
                    }
                }
                // Any user-return reply clears the lock flag. A reply that is neither a return nor
                // a NAK leaves the flag unchanged and gives false.
                isNakReasonLock = false;
            }
            else if (ret is NnmNak)
            {
                if (((NnmNak)ret).NakReasonCode == (int)Nak_Types.NAK_OBJECT_IN_USE)
                {
                    MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                    // An object-in-use NAK reports true and sets isNakReasonLock, and
                    // SaveSiteAllCallGroup then stops without asking to overwrite.
                    exist = true;
                    isNakReasonLock = true;
                }
                else
                {
                    isNakReasonLock = false;
                }
            }
            return exist;

        }

        /// <summary>
        /// Replaces siteAllCallGroup with a new, empty instance and writes the checkbox into
        /// config. SaveSiteAllCallGroup later copies this flag into the freshly loaded site
        /// configuration.
        /// </summary>
        private void UpdateSiteAllCallModel()
        {
            siteAllCallGroup = new NtiSiteAllCallGroup();
            config.SITE_ALL_CALL_IS_PRIORITY_MONITOR = cbEnablePriorityMonitorSiteAllCall.Checked;
        }

        /// <summary>
        /// Only a Yes answer discards the edits; No and Cancel leave the form as it is. With grid
        /// rows present, the selection logic reloads the details. Without rows, the tab is cleared
        /// and marked clean directly.
        /// </summary>
        private void btnSiteAllCallCancel_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_86"), Translator.Lang.GetString("@UserRegForm_KEY_87"), MessageBoxButtons.YesNoCancel) //@UserRegForm_KEY_86	This action will cancel the edits made to the active record.\nWould you like to continue and cancel pending changes?\n\nNOTE: To cancel without backing up, select No.          //@UserRegForm_KEY_87	Cancel Pending Changes?
               == DialogResult.Yes)
            {
                ss = RecordStatus.Clean;
                if (dgvUsers.Rows.Count > 0)
                {
                    if (dgvUsers.Rows[0].Selected)
                    {
                        // When the first row is selected, lstUsersCurIndex is set to 1 before
                        // CheckForNewSelection runs. Otherwise the row at the binding source
                        // position is selected before that call.
                        lstUsersCurIndex = 1;
                        CheckForNewSelection();
                    }
                    else
                    {
                        dgvUsers.Rows[bs.Position].Selected = true;
                        CheckForNewSelection();
                    }
                }
                else
                {
                    ClearSiteAllCallDetails();
                    ss = RecordStatus.Clean;
                    btnSiteAllCallSave.Enabled = false;
                    siteAllCallDirty = GetSiteAllCallString();
                }
                btnSiteAllCallCancel.Enabled = false;
            }
        }
        
        /// <summary>
        /// The snapshot is just the checkbox's bool text, "True" or "False". Comparing it with
        /// siteAllCallDirty decides whether there are unsaved edits.
        /// </summary>
        private string GetSiteAllCallString()
        {
            string allCallInfo = "";
            allCallInfo += cbEnablePriorityMonitorSiteAllCall.Checked.ToString();
            return allCallInfo;
        }

        private void btnSiteAllCallSave_Click(object sender, EventArgs e)
        {
            // A click that comes no more than FIVE_SECONDS_IN_MILLISECONDS after the last accepted
            // save only shows a message. The time of the accepted click, in milliseconds from
            // DateTime.Now ticks, becomes the new reference.
            double elapsedInterval = CheckSaveRecordInterval(lastClickedSaveBtnTime);
            if (elapsedInterval <= FIVE_SECONDS_IN_MILLISECONDS)
            {
                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_72"));
                return;
            }
            else
            {
                isClickSaveButton = true;
                lastClickedSaveBtnTime = new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds;
                SaveSiteAllCallGroup();
            }
        }


        #endregion SiteAllCall

        /// <summary>    
        /// Priority monitor checkbox Eventhandler (Nid form)   
        /// Individual voice alls, Group calls, Multi Group calls, and Site all calls   
        /// </summary>    
        private void cbEnablePriorityMonitor_CheckedChanged(object sender, EventArgs e)
        {
            // Updates the dirty state first, then may clear the checkbox if the user rejects the
            // duplicate-id warning. That clearing raises this handler again, and in that second
            // run the validation does nothing because the box is unchecked.
            CheckGroupDirty();
            ValidatePmCheckbox(cbEnablePriorityMonitor, txtGroupId.Text);
        }

        /// <summary>
        /// Multigroup checkbox changed
        /// </summary>
        private void cbEnablePriorityMonitorMultiGrp_CheckedChanged(object sender, EventArgs e)
        {
            // Same order as the group handler, using the multi-group id text.
            CheckMultiDirty();
            ValidatePmCheckbox(cbEnablePriorityMonitorMultiGrp, txtMultiGroupId.Text);
        }

        /// <summary>
        /// Site-all-call checkbox details
        /// </summary>
        private void CheckSiteAllCallDirty()
        {
            // Nothing is updated while a record is being loaded, so values set by code don't mark
            // the tab dirty. Otherwise the state, the save button and the cancel button follow
            // whether the checkbox still matches the snapshot taken at the last save or cancel.
            if (ss != RecordStatus.LoadingNewMessage)
            {
                if (siteAllCallDirty != GetSiteAllCallString())
                {
                    ss = RecordStatus.Dirty;
                    btnSiteAllCallSave.Enabled = true;
                    btnSiteAllCallCancel.Enabled = true;
                }
                else
                {
                    ss = RecordStatus.Clean;
                    btnSiteAllCallSave.Enabled = false;
                    btnSiteAllCallCancel.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Handle SAC checkbox events
        /// </summary>
        private void cbEnablePriorityMonitorSiteAllCall_CheckedChanged(object sender, EventArgs e)
        {
            CheckSiteAllCallDirty();
            // The site-all-call group has no id field on the form, so the same fixed Id used in
            // SiteAllCallRecordHasChanged is checked.
            ValidatePmCheckbox(cbEnablePriorityMonitorSiteAllCall, 16777215.ToString());
        }

        #region "SR2.6 - Unused methods"
        [Obsolete("SR2.6 - Unused method", true)]
        private void SiteAllCallRecordHasChangedFromNti(NtiSiteAllCallGroup siteAllCallGroup)
        {
            NnmTrans trans = new NnmTrans(netCon.Con);
            NnmGetUser getUser = new NnmGetUser();
            getUser.RecordType = (int)RecordType.SacGroup;
            getUser.Id = group.Id;
            NtiNetMsg ret = trans.SendWait(getUser);

            if (ret is NnmUserReturn)
            {
                List<NtiUnitRecord> siteAllCallGroups = ((NnmUserReturn)ret).RecordList;
                if (siteAllCallGroups.Count > 0)
                {
                    NtiSiteAllCallGroup tmp = (NtiSiteAllCallGroup)siteAllCallGroups[0];
                    if (tmp != null)
                    {
                        group.TimeStamp = tmp.TimeStamp;
                        UpdateSiteAllCallDetails(tmp);
                    }
                }
            }
            else if (ret is NnmNak &&
                ((NnmNak)ret).NakReasonCode == (int)Nak_Types.NAK_OBJECT_IN_USE)
            {//@UserRegForm_KEY_118   Failed to Send SaveConfig Message\nObject is in use, please try again later
                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
            }
        }
        #endregion

        #region "Priority Monitor Validation"
        /// <summary>
        /// Acts only while the box is checked and the id text parses as an int. Non-numeric or
        /// empty id text leaves the box checked without any check. Setting Checked to false raises
        /// CheckedChanged again.
        /// </summary>
        private void ValidatePmCheckbox(CheckBox pmCb, string groupIdTxt)
        {
            if (pmCb.Checked)
            {
                int grouptId = 0;
                if (Int32.TryParse(groupIdTxt, out grouptId))
                {
                    pmCb.Checked = IsAllowVirtualDuplicate(grouptId);
                }
            }
        }

        /// <summary>
        /// Returns true when no other priority-monitored group shares the masked id, or when the
        /// user answers Yes to the warning. No and Cancel both return false, so the caller unchecks
        /// the box.
        /// </summary>
        private bool IsAllowVirtualDuplicate(int groupId)
        {
            bool isCheckBoxStateOk = true;

            List<int> reservedIds = GetPmVirtDupeList(groupId);

            if (reservedIds.Count > 0)
            {
                // The single-id and multi-id texts both receive the group id and the
                // comma-separated list of the conflicting ids.
                string sReservedIds = SytaDor.Util.StrBuilderHelper.GetIntegerListAsCommaSeparatedString(reservedIds.ToArray());
                string errMsg = string.Empty;

                if (reservedIds.Count == 1)
                {
                    errMsg = string.Format(Translator.Lang.GetString("@UserRegForm.VirtualDuplicateError_SingleDupe"), groupId, sReservedIds);
                }
                else
                {
                    errMsg = string.Format(Translator.Lang.GetString("@UserRegForm.VirtualDuplicateError_MultiDupe"), groupId, sReservedIds);
                }

                DialogResult response = MessageBox.Show(this, errMsg,
                Translator.Lang.GetString("@UserRegForm.VirtualDuplicateError.Title"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                //prevent SnS
                //6961254 - Some users are manually unchecking priority monitor on the virtualized group that supports several virtualized groups instead of unchecking it on the primary group which will uncheck it on all join virtualized groups
                if (response != DialogResult.Yes)
                {
                    isCheckBoxStateOk = false;
                }
            }
            return isCheckBoxStateOk;
        }

        /// <summary>
        /// Collects the ids of other group, multi-group and site-all-call records in allUsers that
        /// have priority monitor on and whose Id masked with VIRTUAL_DUPLICATE_GROUP_BIT_MASK
        /// equals the masked groupId. If the mask kept only the low 16 bits, 0x10005 and 0x20005
        /// would both give 0x5 and conflict. The record with groupId itself is left out, and an
        /// empty list means no conflict.
        /// </summary>
        private List<int> GetPmVirtDupeList(int groupId)
        {
            int maskedNewId = groupId & VIRTUAL_DUPLICATE_GROUP_BIT_MASK;

            List<int> reservedIds = allUsers
                   .Where(g => (g.Value.GetRecordType() == (int)RecordType.Group
                       || g.Value.GetRecordType() == (int)RecordType.MultiGroup
                       || g.Value.GetRecordType() == (int)RecordType.SacGroup)
                       && ((NtiGroup)g.Value).IsPriorityMonitor
                       && g.Value.Id != groupId
                       && (g.Value.Id & VIRTUAL_DUPLICATE_GROUP_BIT_MASK) == maskedNewId)
                   .Select(kvp => kvp.Value.Id)
                   .ToList();
            return reservedIds;
        }
        #endregion

        /// <summary>
        /// Keeps both save menu items and the toolbar save button enabled exactly when the
        /// site-all-call save button is enabled.
        /// </summary>
        private void btnSiteAllCallSave_EnabledChanged(object sender, EventArgs e)
        {
            saveToolStripMenuItem1.Enabled = btnSiteAllCallSave.Enabled;
            tsbtnSave.Enabled = btnSiteAllCallSave.Enabled;
            saveToolStripMenuItem2.Enabled = btnSiteAllCallSave.Enabled;
        }
        /// <summary>
        /// Based on the GPS flag states in the config record this method sets the state of the other two GPS flags on the form (UI) 
        /// </summary>
        private void SetGpsFlagStateFromRecord()
        {
            // Applies only when the connected site's version number reaches this threshold; older
            // sites leave these checkboxes untouched. Unconfirmed location reports are available
            // with GPS or indoor location.
            if (connectedSiteVersionNumber >= 1125281432103ul)
            {
                cbEnableUnconfirmedLrrp.Enabled = cbGps.Checked || cbIndoorLocRptCapable.Checked;
                // && binds tighter than ||, so this reads (GPS and unconfirmed) or (indoor
                // supported and unconfirmed). For example, GPS off, indoor supported and
                // unconfirmed on gives true. With unconfirmed off it is always false.
                bool IsLocationCapable = (cbGps.Checked && cbEnableUnconfirmedLrrp.Checked) || IsIndoorLocationSupported() && cbEnableUnconfirmedLrrp.Checked;
                cbEnableFgps.Enabled = IsLocationCapable;
                // Force GPS can stay checked only while it is allowed, so a change that removes
                // its preconditions also unchecks it.
                cbEnableFgps.Checked = cbEnableFgps.Checked && IsLocationCapable;
            }

        }
        /// <summary>
        /// First we call SetGpsFlagStateFromRecord() to handle disabling for the sites that do not support "Force GPS"
        /// If GPS and indoor location are both false we set Unconfirmed Location Reports and Force GPS to false
        /// If GPS is true and Unconfirmed Location Reports is false we set Force GPS state to false 
        /// </summary>
        private void SetGpsFlagStateFromUser()
        {
            // Runs the version-gated enable rules first and then clears values. With both GPS and
            // indoor off, the unconfirmed-report and force-GPS boxes are unchecked whatever the
            // site version. With GPS off but indoor on, only the first pass applies.
            SetGpsFlagStateFromRecord();
            if (!cbGps.Checked)
            {
                if (!cbIndoorLocRptCapable.Checked)
                {
                    cbEnableUnconfirmedLrrp.Checked = false;
                    cbEnableFgps.Checked = false;

                    return;
                }
            }
            else if (!(cbEnableUnconfirmedLrrp.Checked))
            {
                cbEnableFgps.Checked = false;
            }
        }

        private void chkEnableEnhRegSecurity_CheckedChanged(object sender, EventArgs e)
        {
            // Records the change, ties the PSN field's Enabled state to the checkbox while the
            // checkbox itself is enabled, and then reruns the PSN check to refresh the error
            // marker.
            CheckUserDirty();
            if (cbEnableEnhRegSecurity.Enabled)
            {
                txtPSN.Enabled = cbEnableEnhRegSecurity.Checked;
            }

            ValPsn();
        }

        private void txtPSN_TextChanged(object sender, EventArgs e)
        {
            // Filters the text before the dirty check so the snapshot sees the filtered value.
            ImposeUppercaseHex();
            CheckUserDirty();
        }

        /// <summary>
        /// Keeps only characters '0' to '9' and 'A' to 'F', so lowercase letters are removed rather
        /// than converted. Each removal assigns Text, which raises TextChanged and runs this method
        /// again before the loop goes on. The caret is placed at the index of the last removal.
        /// </summary>
        private void ImposeUppercaseHex()
        {
            bool psnErrorFound = false;
            int invalidPsnCharIdx = 0;

            for (int i = 0; i < txtPSN.TextLength; i++)
            {
                char psnChar = txtPSN.Text[i];
                if (psnChar < 48 || psnChar > 70 || (psnChar > 57 && psnChar < 65))
                {
                    txtPSN.Text = txtPSN.Text.Remove(i, 1);
                    psnErrorFound = true;
                    invalidPsnCharIdx = i;
                }
            }

            if (psnErrorFound) txtPSN.Select(invalidPsnCharIdx, 0);
        }

        private void txtPSN_Validating(object sender, CancelEventArgs e)
        {
            // The dirty check runs again only when the PSN passes validation. Validation is not
            // cancelled on failure; the error provider only marks the field.
            if (ValPsn())
            {
                CheckUserDirty();
            }
        }

        private void txtPSN_Leave(object sender, EventArgs e)
        {
            // Leaving the field empty restores DEFAULT_PSN_STRING and turns enhanced registration
            // security off. This happens only while that checkbox is enabled.
            if (cbEnableEnhRegSecurity.Enabled)
            {
                if (String.IsNullOrEmpty(txtPSN.Text))
                {
                    txtPSN.Text = DEFAULT_PSN_STRING;
                    cbEnableEnhRegSecurity.Checked = false;
                }
            }
        }

        /// <summary>
        /// Returns true when the PSN is acceptable, and always true while the security checkbox is
        /// disabled. Each later SetError replaces the earlier message, so only the last error found
        /// is shown.
        /// </summary>
        private bool ValPsn()
        {
            bool blErrFnd = false;

            if (cbEnableEnhRegSecurity.Enabled)
            {
                userRegError.SetError(txtPSN, "");

                // The PSN must be exactly 64 characters.
                if (txtPSN.TextLength != 64)
                {
                    userRegError.SetError(txtPSN, Translator.Lang.GetString("@UserRegForm_Invalid_PSN_Length"));
                    blErrFnd = true;
                }

                // The default value is rejected only while security is checked. An unchecked box
                // may keep the default.
                if (txtPSN.Text.Equals(DEFAULT_PSN_STRING))
                {
                    if (cbEnableEnhRegSecurity.Checked)
                    {
                        userRegError.SetError(txtPSN, Translator.Lang.GetString("@UserRegForm_Invalid_PSN_Value"));
                        blErrFnd = true;
                    }
                }
                else
                {
                    string psnStr = txtPSN.Text;
                    // Checks the text in 8-character blocks, with a shorter final block when the
                    // length is not a multiple of 8. For example, 64 characters give 8 blocks, and
                    // any block of "00000000" is an error. With 20 characters the blocks are 8, 8
                    // and 4 long.
                    for (int i = 0; i < psnStr.Length; i += 8)
                    {
                        string psnSub = psnStr.Substring(i, Math.Min(8, psnStr.Length - i));
                        if (psnSub.Equals("00000000", StringComparison.InvariantCulture))
                        {
                            blErrFnd = true;
                            userRegError.SetError(txtPSN, Translator.Lang.GetString("@UserRegForm_PsnInvalid"));
                        }
                    }
                }
            }

            return !blErrFnd;
        }
        private void cbGenericDataCall_CheckedChanged(object sender, EventArgs e)
        {
            // Confirmed transmission can be changed only while generic data call is checked. Its
            // own checked value is not cleared here.
            cbConfirmedTransmission.Enabled = cbGenericDataCall.Checked;
            CheckUserDirty();
        }

        private void cbConfirmedTransmission_CheckedChanged(object sender, EventArgs e)
        {
            CheckUserDirty();
        }

        private void cbIndoorLocation_CheckedChanged(object sender, EventArgs e)
        {
            CheckUserDirty();

            // Unlike SetGpsFlagStateFromRecord, this applies whatever the site version: with
            // neither GPS nor indoor location, unconfirmed reports are unchecked and disabled.
            if (cbIndoorLocRptCapable.Checked || cbGps.Checked)
            {
                cbEnableUnconfirmedLrrp.Enabled = true;
            }
            else
            {
                cbEnableUnconfirmedLrrp.Checked = false;
                cbEnableUnconfirmedLrrp.Enabled = false;
            }
        }

        /// <summary>
        /// Returns the ids of every record in allUsers of the given type whose restricted sites
        /// contain siteID, or an empty list when none do. Records of that type must be NtiGroup or
        /// a subclass, or the cast throws.
        /// </summary>
        public List<int> GetRestricted(int siteID, RecordType recordType)
        {
            List<int> restrictedTGs = new List<int>();

            foreach (NtiUnitRecord unitRecord in allUsers.Values)
            {
                if (unitRecord.GetRecordType() == (int)recordType)
                {
                    NtiGroup ntiGrp = (NtiGroup)unitRecord;
                    if (ntiGrp.GetRestrictedSites().Contains(siteID))
                    {
                        restrictedTGs.Add(ntiGrp.Id);
                    }
                }
            }
            return restrictedTGs;
        }

        /// <summary>
        /// Disposes the designer component container when disposing is true and then lets the base
        /// form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
