/*
 * Saves, creates and deletes user and group records from a Windows Forms editor by copying the
 * form's fields into a record model, sending a request over netCon.Con with NnmTrans.SendWait, and
 * branching on the reply type: ack, nak reason code, conflict, or null. The status fields us and
 * gs pick the save path: New inserts after an id uniqueness check, and Dirty overwrites. Before an
 * overwrite, a server query compares timestamps and may set isNakReasonLock, which then blocks the
 * save. Each successful reply goes through UpdateDataRecords, which keeps allUsers, the per-type
 * totals and the dtUsers table in step. SetSuFingerprintChangeExpected(true) is raised before
 * every request and lowered again on the failure paths.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SytaDor;
using SytaDor.Connections;
using System.Globalization;
using System.ComponentModel;
using System.Collections.Generic;
using UnitRecordType = SytaDor.RecordTypeValues;

namespace GalroNex.UserReg
{
    public partial class UserRegForm : Form, IForceClose, IUploadDownload
    {
        /// <summary>
        /// Both save buttons share lastClickedSaveBtnTime, so a user save also holds back a group
        /// save. A click whose CheckSaveRecordInterval result is 5000 or less only shows a message.
        /// </summary>
        private void btnUserSave_Click(object sender, EventArgs e)
        {
            if (CheckSaveRecordInterval(lastClickedSaveBtnTime) <= 5000d)
            {
                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_51"));
            }
            else
            {
                // Stores the click time as total milliseconds since DateTime's zero tick, using
                // local time. It is recorded before SaveUser runs, so a failed save still starts
                // the wait.
                lastClickedSaveBtnTime = new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds;
                SaveUser();
                // This runs only after SaveUser returns. During that save,
                // ignoreSendDisableCommand still holds whatever value it had before, and that
                // value decides whether SaveExistUser sends the disable command.
                ignoreSendDisableCommand = false;
                isClickSaveButton = true;
            }
        }

        private void SaveUser()
        {
            // Restores a minimized form before any validation or message box runs.
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            if (CheckForUserErrors())
            {
                // If ValEsn fails, the user can still go on by answering Yes. No and Cancel both
                // stop the save.
                if (ValEsn() || MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_52"), Translator.Lang.GetString("@UserRegForm_KEY_53"), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    // New records must pass the unique id check first. Dirty records take the
                    // overwrite path. A Clean record has nothing to save and only gets a message.
                    if (us == RecordStatus.New)
                    {
                        if (ValUniqueUserId())
                        {
                            SaveNewUser();
                        }
                    }
                    else if (us == RecordStatus.Dirty)
                    {
                        SaveExistUser();
                    }
                    else
                    {
                        MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_54"));
                    }
                }
            }
        }

        private void SaveExistUser()
        {
            // Copies the form into the existing user object, including the TimeStamp taken from
            // txtUserId.Tag, so the check below compares the server copy with the timestamp the
            // form loaded.
            UpdateUserModel(user);

            // Besides returning whether the server copy is newer, this call sets isNakReasonLock,
            // which the next condition reads. The order of these two lines must stay as it is.
            bool overRideExisting = UserRecordHasChanged(user);

            // When the record is locked, the lock message was already shown inside
            // UserRecordHasChanged, so the save is silently skipped here.
            if (!isNakReasonLock)
            {
                // The overwrite prompt appears only when the server holds a newer copy. Only Yes
                // goes on.
                if (!overRideExisting || MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_55"), Translator.Lang.GetString("@UserRegForm_KEY_56"), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    user.TimeStamp = (ulong)(txtUserId.Tag);

                    NnmSaveUser nmm = new NnmSaveUser(user);
                    NnmTrans trans = new NnmTrans(netCon.Con);
                    // The flag is raised before the request is sent. Every outcome other than
                    // success or a retry lowers it again through doFingerChangeResetFalse.
                    SetSuFingerprintChangeExpected(true);
                    
                    NtiNetMsg sr = trans.SendWait(nmm);
                    // Set to false only on the success path and the retry path. Every other
                    // outcome leaves it true, so the flag is lowered at the end.
                    bool doFingerChangeResetFalse = true;
                    
                    // A null reply offers a retry. The retry lowers the flag itself and then calls
                    // SaveUser again, which repeats validation and raises the flag anew.
                    if (sr == null)
                    {
                        if (MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_57"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                        {
                            SetSuFingerprintChangeExpected(false);
                            doFingerChangeResetFalse = false;
                            SaveUser();
                        }
                    }
                    else if (sr is NnmSuPsnConflict)
                    {
                       // The message is formatted with the id of the conflicting record taken from
                       // the conflict reply.
                       string msg = string.Format(Translator.Lang.GetString("@UserRegForm_PsnConflict"), ((NnmSuPsnConflict)sr).ConflictSuId); 
                       MessageBox.Show(this, msg, Translator.Lang.GetString("@UserRegForm_PsnConflict_Title"), MessageBoxButtons.OK);
                    }
                    else if (!(sr is NnmNak))
                    {
                        // Any non-null reply that is neither a conflict nor a nak counts as
                        // success here. The group save path, by contrast, needs an NnmAck.
                        us = RecordStatus.Clean;
                        UpdateDataRecords(user, false);
                        txtUserId.Enabled = false;
                        btnUserSave.Enabled = false;
                        btnUserDelete.Enabled = true;
                        // Snapshots the form's user text right after the save, so the form reads
                        // as unchanged from this point.
                        userDirty = GetUserString();

                        if (ignoreSendDisableCommand)
                        {
                            SendDisableCommand(user.IsDisabled());
                        }                        

                        // The fingerprint flag is left raised on success. doFingerChangeResetFalse
                        // is cleared so the final reset below is skipped.
                        UserRecordHasChangedFromNti(user);

                        doFingerChangeResetFalse = false;
                    }
                    else if (sr is NnmNak)
                    {
                        // Access Denied
                        if (((NnmNak)sr).NakReasonCode == 3)
                        {
                            MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_59"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                        }
                        // Record not found
                        else if (((NnmNak)sr).NakReasonCode == 1)
                        {
                            MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_60"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                        }
                        // Record already exists / Already Locked
                        else if (((NnmNak)sr).NakReasonCode == 24)
                        {
                            MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                        }
                        // Validation Error
                        else if (((NnmNak)sr).NakReasonCode == 31)
                        {
                            // Builds one message that starts with the heading, then adds a blank
                            // line and the description of each rule code the nak carries. An empty
                            // Errors list gives the heading alone.
                            StringBuilder sb = new StringBuilder(Translator.Lang.GetString("@UserRegForm_ValidationError"));
                            sb.AppendLine();

                            // Each raw error value is cast to NnmNak.RuleCodes, and its
                            // Description() text becomes one line of the message.
                            foreach (NnmNak.RuleCodes ruleError in ((NnmNak)sr).Errors.Select(error => (NnmNak.RuleCodes)error))
                            {
                                sb.AppendLine();
                                sb.AppendLine(ruleError.Description());
                            }

                            MessageBox.Show(this, sb.ToString(), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                        }
                        else // all other nack reason codes
                        {
                            MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_61"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                        }
                    }

                    // Lowers the flag on every path that did not succeed and did not retry.
                    if (doFingerChangeResetFalse)
                    {
                        SetSuFingerprintChangeExpected(false);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps three views of one record in step: the allUsers collection, the per-type counters
        /// and the dtUsers grid table. With deleteRecord true, the record is removed from all
        /// three.
        /// </summary>
        private void UpdateDataRecords(NtiUnitRecord ur, bool deleteRecord)
        {
            // Removing first means AddDataRecord never meets a key that is already present, and
            // the counters are not counted twice for a record that is being updated.
            RemoveDataRecord(ur);
            if (!deleteRecord)
            {
                AddDataRecord(ur);
            }

            DataRow dtr;
            // Rows.Find looks the row up by the record key, which needs a primary key on dtUsers.
            if ((dtr = dtUsers.Rows.Find(ur.GetKey())) != null)
            {
                if (deleteRecord)
                {
                    dtr.Delete();
                }
                else
                {
                    UpdateDataRowWithUnitRecord(ur, dtr);
                    // Accepting changes marks the updated row as unchanged in the table.
                    dtr.AcceptChanges();
                }
            }
            else if (!deleteRecord)
            {
                // A record with no row yet gets a new row. It is added without AcceptChanges, so
                // the row keeps its Added state.
                dtr = dtUsers.NewRow();
                UpdateDataRowWithUnitRecord(ur, dtr);
                dtUsers.Rows.Add(dtr);
            }

            // Refreshes the shown totals after the counters have changed.
            UpdateDisplayedTotals();
        }

        private void AddDataRecord(NtiUnitRecord ur)
        {
            // Record types other than User, Group and MultiGroup are stored but counted in no
            // total.
            allUsers.Add(ur.GetKey(), ur);
            switch (ur.GetRecordType())
            {
                case (int)UnitRecordType.User:
                    totalUsers++;
                    break;
                case (int)UnitRecordType.Group:
                    totalGroups++;
                    break;
                case (int)UnitRecordType.MultiGroup:
                    totalMultiGroups++;
                    break;
            }
        }

        private void RemoveDataRecord(NtiUnitRecord ur)
        {
            // Unknown keys are ignored, so removing a record that was never added leaves the
            // counters alone.
            if (allUsers.ContainsKey(ur.GetKey()))
            {
                allUsers.Remove(ur.GetKey());
                switch (ur.GetRecordType())
                {
                    case (int)UnitRecordType.User:
                        totalUsers--;
                        break;
                    case (int)UnitRecordType.Group:
                        totalGroups--;
                        break;
                    case (int)UnitRecordType.MultiGroup:
                        totalMultiGroups--;
                        break;
                }
            }
        }

        // take current user from GUI
        // query for user in server, compare "dirty" timestamp
        // return boolean value based on test

        private Boolean UserRecordHasChanged(NtiSu user)
        {
            // Returns true when the server copy is newer, or when the record is locked.
            // isNakReasonLock is set on both the reply and the nak paths.
            bool changed = false;

            NnmTrans trans = new NnmTrans(netCon.Con);
            NnmGetUser nms = new NnmGetUser();
            // The user query uses record type 1. The group query uses 2, and its result is cast to
            // NtiGroup.
            nms.RecordType = 1;
            nms.Id = user.Id;
            NtiNetMsg sr = trans.SendWait(nms);

            if (sr is NnmUserReturn)
            {
                var list = ((NnmUserReturn)sr).RecordList;
                if (list.Count > 0)
                {
                    var resUser = (NtiSu)list[0];
                    // Only a strictly newer timestamp counts. For example, a server stamp of 1700
                    // against a local 1650 sets changed, while 1650 against 1650 does not. An
                    // empty list leaves changed false.
                    if (resUser.TimeStamp > user.TimeStamp)
                    {
                        changed = true;
                    }
                }

                // A normal reply clears any lock left over from an earlier check.
                isNakReasonLock = false;
            }
            else if (sr is NnmNak)
            {
                // Record already exists / Already Locked
                if (((NnmNak)sr).NakReasonCode == 24)
                {
                    MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                    
                    // A locked record reports changed and sets the lock flag, which makes the
                    // caller skip the save without asking.
                    changed = true;
                    
                   isNakReasonLock = true;
                }
                else
                {
                    isNakReasonLock = false;
                }
            }

            // On a null reply or any other reply type, the method returns false and
            // isNakReasonLock keeps its previous value.
            return changed;
        }

        private void SaveNewUser()
        {
            // A new NtiSu is built each time, so a retry starts from the form's current fields
            // rather than from a half-filled object.
            user = new NtiSu();
            UpdateUserModel(user);

            NnmNewUser nmm = new NnmNewUser(user);
            NnmTrans trans = new NnmTrans(netCon.Con);
            SetSuFingerprintChangeExpected(true);
            
            NtiNetMsg sr = trans.SendWait(nmm);

            // Only an NnmAck counts as success for a new user.
            if (sr is NnmAck)
            {
                us = RecordStatus.Clean;
                UpdateDataRecords(user, false);
                txtUserId.Enabled = false;
                btnUserSave.Enabled = false;
                txtUserId.Enabled = false;
                btnUserDelete.Enabled = true;
                userDirty = GetUserString();

                // Looks up the new record's row in the binding source. The property name searched
                // comes from a translated string.
                bs.Position = bs.Find(Translator.Lang.GetString("@UserRegForm_KEY_4"), user.GetKey());

                // Find returns -1 when nothing matches, so the position falls back to the first
                // row before the grid row is selected.
                if (bs.Position < 0)
                {
                    bs.Position = 0;
                }

                dgvUsers.Rows[bs.Position].Selected = true;

                UserRecordHasChangedFromNti(user);
            }
            else
            {
                // The flag is lowered on every failure path before any message is shown.
                SetSuFingerprintChangeExpected(false);
                if (sr is NnmNak)
                {
                    // Record Already Exists
                    if (((NnmNak)sr).NakReasonCode == 2)
                    {
                        MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_63"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                    }
                    // PSN already exists
                    else if (((NnmNak)sr).NakReasonCode == 9 || ((NnmNak)sr).NakReasonCode == 14)
                    {
                        MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_64"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                    }
                    else if(((NnmNak)sr).NakReasonCode == 24)
                    {
                        MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                    }
                    else     // all other nack reason codes
                    {
                        MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_65"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                    }
                }
                else
                {
                    // Any reply that is not a nak, null included, offers a retry. The retry calls
                    // SaveNewUser directly, skipping the error and uniqueness checks in SaveUser.
                    if (MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_62"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                    {
                        SaveNewUser();
                    }
                }
            }
        }

        /// <summary>
        /// Copies every editable field of the form into the given NtiSu. It is used by the new,
        /// existing and delete paths.
        /// </summary>
        private void UpdateUserModel(NtiSu user)
        {
            int outInt;
            // If the id text does not parse, user.Id keeps its current value.
            if (Int32.TryParse(txtUserId.Text, out outInt))
            {
                user.Id = outInt;
            }

            // This is an unboxing cast, so txtUserId.Tag must hold a boxed UInt64. Any other type
            // throws InvalidCastException.
            user.TimeStamp = (UInt64)(txtUserId.Tag);
            user.Alias = txtUserAlias.Text;
            user.Notes = txtUserNotes.Text;
            // The status label's true value maps to enabled, so the disabled flag is its inverse.
            user.SetDisabled(!lblUserRecordStatus.RecordStatus);
            user.SerialNo = txtSerialNumber.Text;

            // The multigroup id is kept only when its radio button is checked and the text parses.
            // Otherwise it is 0.
            if (rbMultigroupIdUse.Checked && Int32.TryParse(txtUserMultigroupId.Text, out outInt))
            {
                user.MultiGroupId = outInt;
            }
            else
            {
                user.MultiGroupId = 0;
            }
            
            // The revert-to-multigroup option copies the MultiGroupId set just above, so this
            // block must stay after it. For example, multigroup id 12 with that option gives 12.
            // With no multigroup chosen, both are 0.
            if(rbEmergencyRevertUse.Checked && Int32.TryParse(txtUserEmergencyRevertGroup.Text, out outInt))
            {
                user.EmergencyRevertGroupId = outInt;
            }
            else if(rbEmergencyRevertUseMultigroup.Checked)
            {
                user.EmergencyRevertGroupId = user.MultiGroupId;
            }
            else
            {
                user.EmergencyRevertGroupId = 0;
            }
            user.Priority = GetCmbPriorityValue();

            user.SetGps(cbGps.Checked);
            user.SetIndoorLocRptCapable(cbIndoorLocRptCapable.Checked);
            user.IsEnableUnconfirmedGps = cbEnableUnconfirmedLrrp.Checked;
            user.IsEnableFgps = cbEnableFgps.Checked;

            user.SetText(cbText.Checked);
            user.SetSwa(cbSwa.Checked);
            user.SetSwt(cbSwt.Checked);
            user.SetPci(cbPci.Checked);
            user.SetPcr(cbPcr.Checked);
            user.SetFci(cbMci.Checked);
            user.SetCai(cbCai.Checked);
            user.SetRci(cbRci.Checked);
            user.SetRmi(cbRmi.Checked);
            user.SetRmr(cbRmr.Checked);
            user.SetDi(cbDi.Checked);
            user.SetDr(cbDr.Checked);
            user.SetEi(cbEi.Checked);
            user.SetEr(cbEr.Checked);
            user.SetEmi(cbEmi.Checked);
            user.SetNoCirc(cbNoCirc.Checked);
            user.Enable3pDataCall = cbDataCallEnabled.Checked;
            user.IsGenericDataCallEnabled = cbGenericDataCall.Checked;
            user.IsConfirmedTransmissionEnabled = cbConfirmedTransmission.Checked;

            // Concat every 2 chars in the PSN string to convert from Hex string to byte
            string psn = "";
            // Reads the first 64 characters of txtPSN.Text as 32 hex pairs. For example, "1F" at i
            // = 6 stores 31 in byte 3. Text shorter than 64 characters throws
            // IndexOutOfRangeException.
            for (var i = 0; i < 64; i += 2)
            {
                psn = "";
                psn += txtPSN.Text[i];
                psn += txtPSN.Text[i + 1];
                var result = Int32.TryParse(psn, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out outInt);
                // A pair that fails to parse leaves that byte of PhysicalSerialNumber unchanged.
                // HexNumber also allows surrounding whitespace, so " A" parses as 10.
                if (result)
                {
                    user.PhysicalSerialNumber[i / 2] = (byte)outInt;
                }
            }

            user.IsEnhancedRegistration = cbEnableEnhRegSecurity.Checked;
            user.OutboudInterCon = chbPrivateCallInit.Checked;
            user.SetInboundInterCon(chbCallReceive.Checked);

            // The list is rebuilt from scratch. Each unchecked site box adds its Tag, which must
            // be a boxed Int32. Checked boxes add nothing, and controls other than check boxes are
            // skipped.
            user.RestrictedSites.Clear();
            foreach (Control ctrl in flpSiteRestrict.Controls)
            {
                var chk = ctrl as CheckBox;
                if (chk != null && !chk.Checked)
                {
                    user.RestrictedSites.Add((Int32)chk.Tag);
                }
            }
        }

        private void btnUserDelete_Click(object sender, EventArgs e)
        {
            DeleteUser(false);
        }

        /// <summary>
        /// overrideConfirm skips the confirmation prompt. The retry paths below pass true, so the
        /// user is asked only once.
        /// </summary>
        private void DeleteUser(Boolean overrideConfirm)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            if (ValUserId())
            {
                if (overrideConfirm || MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_66"), Translator.Lang.GetString("@UserRegForm_KEY_67"), MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The delete request is built from a fresh model filled from the form, so the
                    // record removed is the one whose id the form currently shows.
                    user = new NtiSu();
                    UpdateUserModel(user);

                    NnmRemoveUser nmm = new NnmRemoveUser(user);
                    NnmTrans trans = new NnmTrans(netCon.Con);
                    SetSuFingerprintChangeExpected(true);
                    
                    NtiNetMsg sr = trans.SendWait(nmm);

                    if (sr != null)
                    {
                        if (sr is NnmAck)
                        {
                            // On success, the record leaves allUsers, the counters and the grid.
                            // The form is then cleared and reset to Clean with nothing selected
                            // before CheckForNewSelection runs.
                            UpdateDataRecords(user, true);
                            ClearUserDetails();
                            us = RecordStatus.Clean;
                            txtUserId.Enabled = false;
                            btnUserSave.Enabled = false;
                            btnUserDelete.Enabled = false;
                            userDirty = GetUserString();
                            // -1 marks that no list entry is current after the deletion.
                            lstUsersCurIndex = -1;

                            CheckForNewSelection();
                        }
                        else if (sr is NnmNak)
                        {
							// Every failure path lowers the fingerprint flag before its message.
							// On success it stays raised.
							SetSuFingerprintChangeExpected(false);
                            // Record Not Found
                            if (((NnmNak)sr).NakReasonCode == 1)
                            {
                                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_60"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                            }
                            else     // all other nack reason codes
                            {
                                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_69"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                            }
                        }
                        else
                        {
							SetSuFingerprintChangeExpected(false);
                            // A reply that is neither an ack nor a nak is handled the same way as
                            // no reply: a retry prompt that calls DeleteUser(true).
                            if (MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_68"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                            {
                                DeleteUser(true);
                            }
                        }
                    }
                    else
                    {
						SetSuFingerprintChangeExpected(false);
                        if (MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_68"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                        {
                            DeleteUser(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a blank group record. It goes on only if all four record kinds are Clean, or if
        /// the user answers Yes to discarding the pending edits.
        /// </summary>
        private void CreateGroup()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            if ((gs == RecordStatus.Clean && us == RecordStatus.Clean
                && ms == RecordStatus.Clean && ss == RecordStatus.Clean)
                || MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_70"),
                Translator.Lang.GetString("@UserRegForm_KEY_71"), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                // Resets every record status and button first. The lines below then switch on only
                // the group controls needed for a new record.
                CleanRecords();
                ClearGroupDetails();
                ViewGroupDetails();
                txtGroupId.Select();
                txtGroupId.Enabled = true;
                // The current UTC time goes into the id box's Tag. UpdateGroupModel later unboxes
                // it as the new group's TimeStamp.
                txtGroupId.Tag = DateTimeToUnixTimestamp(DateTime.UtcNow);
                // The new group defaults to the last entry in the priority list.
                cmbGroupPriority.SelectedIndex = cmbGroupPriority.Items.Count - 1;

                gs = RecordStatus.New;
                btnGroupSave.Enabled = true;
                btnGroupDelete.Enabled = false;
                btnGroupCancel.Visible = true;
                btnGroupDelete.Visible = false;

                // The snapshot is taken after the defaults are filled in, so the defaults alone do
                // not count as an edit.
                groupDirty = GetGroupString();
            }
        }

        /// <summary>
        /// Returns user, group, multigroup and site all-call editing to the idle state. All
        /// statuses become Clean, save and delete buttons are disabled, and cancel buttons are
        /// hidden.
        /// </summary>
        private void CleanRecords()
        {
            gs = RecordStatus.Clean;
            us = RecordStatus.Clean;
            ms = RecordStatus.Clean;
            ss = RecordStatus.Clean;
            txtUserId.Enabled = false;
            txtGroupId.Enabled = false;
            txtMultiGroupId.Enabled = false;
            btnGroupSave.Enabled = false;
            btnGroupDelete.Enabled = false;
            btnUserSave.Enabled = false;
            btnUserDelete.Enabled = false;
            btnMultiSave.Enabled = false;
            btnMultiDelete.Enabled = false;
            btnUserCancel.Visible = false;
            btnUserDelete.Visible = true;
            btnGroupCancel.Visible = false;
            btnGroupDelete.Visible = true;
            btnMultiCancel.Visible = false;
            btnMultiDelete.Visible = true;
            btnSiteAllCallSave.Enabled = false;
            btnSiteAllCallCancel.Enabled = false;

            userRegError.Clear();
        }

        private void btnGroupCreate_Click(object sender, EventArgs e)
        {
            CreateGroup();
        }

        private void ClearGroupDetails()
        {
            txtGroupId.Clear();
            txtGroupAlias.Clear();
            txtGroupNotes.Clear();
            // A RecordStatus of true means the group is not disabled, following the inverse
            // mapping in UpdateGroupModel.
            lblGroupRecordStatus.RecordStatus = true;
            txtGroupId.Enabled = true;

            chbAllowPhoneAccess.Checked = false;
            cbEnablePriorityMonitor.Checked = false;
        }

        // Finds a new, unused id for the group to create, by brute force.
        private string GenNewGroupId()
        {
            // Starts at 1 and rescans all records from the start each time a group or multigroup
            // already holds the candidate. For example, with group ids 1 and 2 and multigroup 4,
            // the scans hit 1, then 2, then nothing, and return "3". User ids are not checked. An
            // empty collection gives "1".
            int newIdNum = 1;

            Boolean repeat;
            do
            {
                repeat = false;
                foreach (NtiUnitRecord ur in allUsers.Values)
                {
                    var recordType = ur.GetRecordType();
                    if (recordType == (int)UnitRecordType.Group ||
                        recordType == (int)UnitRecordType.MultiGroup)
                    {
                        if (ur.Id == newIdNum)
                        {
                            repeat = true;
                            newIdNum++;
                            break;
                        }
                    }
                }
            } while (repeat);

            return newIdNum.ToString();
        }

        private void btnGroupSave_Click(object sender, EventArgs e)
        {
            if (CheckSaveRecordInterval(lastClickedSaveBtnTime) <= 5000d)
            {
                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_72"));
            }
            else
            {
                // Shares the throttle time with the user save button. Here isClickSaveButton is
                // set before the save rather than after.
                isClickSaveButton = true;
                lastClickedSaveBtnTime = new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds;
                SaveGroup();
            }
        }

        private void SaveGroup()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }

            // Groups have no ESN step. Status New needs a unique id, Dirty overwrites, and Clean
            // only shows a message.
            if (CheckForGroupErrors())
            {
                if (gs == RecordStatus.New)
                {
                    if (ValUniqueGroupId(txtGroupId))
                    {
                        SaveNewGroup();
                    }
                }
                else if (gs == RecordStatus.Dirty)
                {
                    SaveExistGroup();
                }
                else
                {
                    MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_54"));
                }
            }
        }

        private void SaveExistGroup()
        {
            // Same order as SaveExistUser. The model is filled first, then the server is checked,
            // which may set isNakReasonLock, and a lock skips the save silently.
            UpdateGroupModel(group);

            bool overRideExisting = GroupRecordHasChanged(group);

            if (!isNakReasonLock)
            {
                if (!overRideExisting || MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_55"), Translator.Lang.GetString("@UserRegForm_KEY_56"), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
                {
                    group.TimeStamp = (ulong)(txtGroupId.Tag);

                    NnmSaveGroup nmm = new NnmSaveGroup(group);
                    SetSuFingerprintChangeExpected(true);
                    
                    NnmTrans trans = new NnmTrans(netCon.Con);
                    // Unlike the user path, only an NnmAck counts as success here.
                    NtiNetMsg sr = trans.SendWait(nmm);

                    if (sr is NnmAck)
                    {
                        UpdateDataRecords(group, false);
                        gs = RecordStatus.Clean;
                        txtGroupId.Enabled = false;
                        btnGroupSave.Enabled = false;
                        btnGroupDelete.Enabled = true;
                        groupDirty = GetGroupString();

                        GroupRecordHasChangedFromNti(group);
                    }
                    else
                    {
						// Every failure path lowers the flag before reporting.
						SetSuFingerprintChangeExpected(false);
                        if (sr is NnmNak)
                        {
                            // Access Denied
                            if (((NnmNak)sr).NakReasonCode == 3)
                            {
                                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_73"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                            }
                            // Record already exists / Already Locked
                            else if (((NnmNak)sr).NakReasonCode == 24)
                            {
                                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                            }
                            else     // all other nack reason codes
                            {
                                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_74"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                            }
                        }
                        else
                        {
                            // A retry here calls SaveExistGroup directly. The model and the
                            // timestamp check are repeated, but CheckForGroupErrors is not.
                            if (MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_75"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                            {
                                SaveExistGroup();
                            }
                        }
                    }
                }
            }
        }

        private Boolean GroupRecordHasChanged(NtiGroup group)
        {
            bool changed = false;

            NnmTrans trans = new NnmTrans(netCon.Con);
            NnmGetUser nms = new NnmGetUser();
            // Record type 2 is requested, and the first returned record is cast to NtiGroup.
            nms.RecordType = 2;
            nms.Id = group.Id;
            NtiNetMsg sr = trans.SendWait(nms);

            if (sr is NnmUserReturn)
            {
                {
                    var list = ((NnmUserReturn)sr).RecordList;
                    if (list.Count > 0)
                    {
                        var resGroup = (NtiGroup)list[0];

                        // Only a strictly newer server timestamp marks the group as changed. An
                        // empty list leaves it false.
                        if (resGroup.TimeStamp > group.TimeStamp)
                        {
                            changed = true;
                        }
                    }

                    isNakReasonLock = false;
                }
            }
            else if (sr is NnmNak)
            {
                // Record already exists / Already Locked
                if (((NnmNak)sr).NakReasonCode == 24)
                {
                    // A locked group reports changed and sets isNakReasonLock, which makes
                    // SaveExistGroup skip the save.
                    MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);

                    changed = true;

                    isNakReasonLock = true;
                }
                else
                {
                    isNakReasonLock = false;
                }
            }

            // On a null reply or an unexpected reply type, the method returns false and
            // isNakReasonLock keeps its previous value.
            return changed;
        }

        private void SaveNewGroup()
        {
            // A fresh NtiGroup is built from the form on each attempt, retries included.
            group = new NtiGroup();
            UpdateGroupModel(group);

            NnmNewGroup nmm = new NnmNewGroup(group);
            NnmTrans trans = new NnmTrans(netCon.Con);
            SetSuFingerprintChangeExpected(true);
            
            NtiNetMsg sr = trans.SendWait(nmm);

            if (sr is NnmAck)
            {
                gs = RecordStatus.Clean;
                UpdateDataRecords(group, false);
                txtGroupId.Enabled = false;
                btnGroupSave.Enabled = false;
                btnGroupDelete.Enabled = true;
                groupDirty = GetGroupString();

                // Any exception from locating or selecting the new row is only written to the
                // console. The save still counts as done, and the update call below still runs.
                try
                {
                    this.bs.Position = this.bs.Find(Translator.Lang.GetString("@UserRegForm_KEY_4"), group.GetKey());
                    dgvUsers.Rows[bs.Position].Selected = true;
                }
                catch (Exception)
                {
                    Console.WriteLine("Invalid BindingSource Position : " + bs.Position);
                }

                GroupRecordHasChangedFromNti(group);
            }
            else
            {
				SetSuFingerprintChangeExpected(false);
                if (sr is NnmNak)
                {
                    // Record Already Exists
                    if (((NnmNak)sr).NakReasonCode == 2)
                    {
                        MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_77"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                    }
                    // PSN already exists
                    else if (((NnmNak)sr).NakReasonCode == 9 || ((NnmNak)sr).NakReasonCode == 15)
                    {
                        MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_78"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                    }
                    else if(((NnmNak)sr).NakReasonCode == 24)
                    {
                        MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                    }
                    else     // all other nack reason codes
                    {
                        MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_79"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.OK);
                    }
                }
                else
                {
                    // Any reply that is not a nak, null included, offers a retry of SaveNewGroup
                    // alone, without CheckForGroupErrors or the uniqueness check.
                    if (MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_76"), Translator.Lang.GetString("@UserRegForm_KEY_58"), MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                    {
                        SaveNewGroup();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the group fields of the form into the given NtiGroup. If the id text does not
        /// parse, Id keeps its value.
        /// </summary>
        private void UpdateGroupModel(NtiGroup group)
        {
            int outInt;
            if (Int32.TryParse(txtGroupId.Text, out outInt))
            {
                group.Id = outInt;
            }

            // txtGroupId.Tag must hold a boxed UInt64, or this unboxing cast throws
            // InvalidCastException.
            group.TimeStamp = (UInt64)(txtGroupId.Tag);
            group.Alias = txtGroupAlias.Text;
            group.Notes = txtGroupNotes.Text;
            // The status label's true value means enabled, so it is inverted for the disabled
            // flag.
            group.SetDisabled(!lblGroupRecordStatus.RecordStatus);
            group.Priority = GetGroupCmbPriorityValue();
            group.SetInboundInterCon(chbAllowPhoneAccess.Checked);
            group.IsPriorityMonitor = cbEnablePriorityMonitor.Checked;
        }

        private void btnGroupDelete_Click(object sender, EventArgs e)
        {
            // Passes false so that, like the user delete button, a click goes through the normal
            // confirmation path.
            DeleteGroup(false);
        }
    }
}
