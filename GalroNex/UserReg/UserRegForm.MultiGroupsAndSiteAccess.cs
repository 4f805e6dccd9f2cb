/*
 * Handles the multi-group detail panel, the shared toolbar and menu state, the record-list
 * selection and sort, the user emergency-revert fields and the site-restriction checkbox list of
 * the user registration form. Multi-group save and delete build a fresh NtiPrimaryGroup from the
 * detail controls, send it through an NnmTrans, and branch on the ACK, NAK reason code or missing
 * reply, offering a retry that calls the same method again. The four status fields gs, us, ms and
 * ss gate every change of selection and every refresh: any one that is not Clean leads to a
 * Yes/No/Cancel prompt. The site list is built from ntiSiteList, while allowCnt and totalCnt are
 * kept in step by the checkbox handlers and shown in the label l.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SytaDor;
using SytaDor.Connections;
using Trident;

namespace GalroNex.UserReg
{
    public partial class UserRegForm : Form, IForceClose, IUploadDownload
    {       
        #region Code For Multigroup

        #region Multi-Users Methods
        /// <summary>
        /// Asks the server for records and returns true when the stored record of type 3 with this
        /// multi-group's Id has a newer TimeStamp than the local copy. For example, a server
        /// TimeStamp of 1005 against a local 1000 gives true, while 1000 against 1000 gives false.
        /// A NAK with reason 0x18 shows a message, returns true and sets isNakReasonLock. Any other
        /// NAK returns false and clears the lock. A reply that is neither leaves the lock as it was
        /// and returns false.
        /// </summary>
        private bool MultiGroupRecordHasChanged(NtiPrimaryGroup multiGroup)
        {
            bool retVal = false;

            NnmTrans trans = new NnmTrans(netCon.Con);
            NnmGetUser getRecords = new NnmGetUser();

            // The request fields are sent exactly as set here; the loop below then filters the
            // reply by record type and Id on the client side.
            getRecords.RecordType = 2;
            getRecords.Id = 0xFFFFFF;

            NtiNetMsg retMsg = trans.SendWait(getRecords);
            if (retMsg is NnmUserReturn)
            {
                NnmUserReturn respMsg = retMsg as NnmUserReturn;
                List<NtiUnitRecord> response = respMsg.RecordList;
                foreach (NtiUnitRecord u in response)
                {
                    // Only the first matching record is compared; the loop stops there whichever
                    // way the comparison goes.
                    if (u.GetRecordType() == 3)
                    {
                        if (u.Id == multiGroup.Id)
                        {
                            NtiPrimaryGroup tmp = u as NtiPrimaryGroup;
                            // An equal or older server stamp counts as unchanged.
                            if (tmp.TimeStamp <= multiGroup.TimeStamp)
                            {
                                break;
                            }
                            else
                            {
                                retVal = true;
                                break;
                            }
                        }
                    }
                }
                // A successful reply always releases the lock, whether or not a match was found.
                this.isNakReasonLock = false;
            }
            else if (retMsg is NnmNak)
            {
                if ((retMsg as NnmNak).NakReasonCode == 0x18)
                {
                    System.Windows.Forms.MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.OK);
                    retVal = true;
                    this.isNakReasonLock = true;
                }
                else
                {
                    this.isNakReasonLock = false;
                }
            }
            return retVal;
        }


        /// <summary>
        /// Copies the detail controls into the form's multiGroup field, which is the object the
        /// callers have just created. The Id is changed only when the Id text parses as an Int32,
        /// so text that does not parse leaves the Id the object already had.
        /// </summary>
        private void UpdateMultiGroupModel(NtiPrimaryGroup multGroup)
        {
            //update Model
            int result;

            if (Int32.TryParse(txtMultiGroupId.Text, out result))
                multiGroup.Id = Int32.Parse(txtMultiGroupId.Text);

            // txtMultiGroupId.Tag must hold a boxed ulong; any other content makes this unboxing
            // cast throw.
            multiGroup.TimeStamp = (ulong)txtMultiGroupId.Tag;
            multiGroup.Alias = txtMultiAlias.Text;
            multiGroup.Notes = txtMultiNotes.Text;
            // The status label stores "enabled", so the model's disabled flag is its inverse.
            multiGroup.SetDisabled(!lblMultigroupRecordStatus.RecordStatus); 
            multiGroup.Priority = this.GetMultiGroupCmbPriorityValue();
            multiGroup.SetInboundInterCon(chbAllowPhoneAccessMultiGrp.Checked);
            multiGroup.IsPriorityMonitor = cbEnablePriorityMonitorMultiGrp.Checked;
        }

        /// <summary>
        /// Creates a new multi-group on the server from the current controls. On ACK the record is
        /// added to the local data, the panel becomes clean and the new row is selected. A NAK
        /// shows one of four messages chosen by reason code. A missing or unexpected reply offers
        /// Retry, which runs this whole method again and rebuilds the model from the controls as
        /// they are at that moment.
        /// </summary>
        private void SaveNewMultiGroup()
        {
            multiGroup = new NtiPrimaryGroup();

            UpdateMultiGroupModel(multiGroup);

            NnmNewGroup saveNew = new NnmNewGroup(multiGroup);
            NnmTrans trans = new NnmTrans(netCon.Con);
            // The fingerprint-change flag is raised before sending and lowered again on every path
            // except ACK.
            SetSuFingerprintChangeExpected(true);
            NtiNetMsg retMsg = trans.SendWait(saveNew);
            if (retMsg is NnmAck)
            {
                ms = RecordStatus.Clean;
                UpdateDataRecords(multiGroup, false);
                txtMultiGroupId.Enabled = false;
                btnMultiSave.Enabled = false;
                btnMultiDelete.Enabled = true;
                // The snapshot taken here becomes the baseline for later dirty checks, so the
                // freshly saved values count as unchanged.
                multiDirty = GetMultiString();

                // bs.Find looks up the new record by its key so that the grid selection follows
                // the saved row.
                bs.Position = bs.Find("Key", multiGroup.GetKey());
                dgvUsers.Rows[bs.Position].Selected = true;
                MultiGroupRecordHasChangedFromNti(multiGroup);                
                return;
            }
            SetSuFingerprintChangeExpected(false);
            NnmNak nak = retMsg as NnmNak;
            if (nak != null)
            {
                // Reason 0x02 has its own message, 0x09 and 0x0F share one, 0x18 has the same
                // message that MultiGroupRecordHasChanged shows, and every other code falls
                // through to a general failure message.
                if (nak.NakReasonCode == 0x02)
                {
                    System.Windows.Forms.MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_96"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }
                if (nak.NakReasonCode == 0x09 || nak.NakReasonCode == 0x0F)
                {
                    System.Windows.Forms.MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_97"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }

                if (nak.NakReasonCode == 0x18)
                {
                    System.Windows.Forms.MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }

                System.Windows.Forms.MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_98"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }
            {
                //Keep trying. Connection may have issue
                System.Windows.Forms.DialogResult status = System.Windows.Forms.MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_95"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.RetryCancel);
                // Retry recurses with no limit, so each Retry answer makes one more send attempt.
                if (status == System.Windows.Forms.DialogResult.Retry)
                {
                    SaveNewMultiGroup();
                }
                return;
            }
        }

        /// <summary>
        /// Deletes the current multi-group after a Yes/No prompt; overrideConfirm skips the prompt,
        /// as the retry after a failed delete does.
        /// </summary>
        private void DeleteMultiGroup(bool overrideConfirm)
        {
            // The minimized form is restored before the confirmation and result dialogs are shown.
            if (this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }

            // ValMultiGroupId decides whether a delete is attempted at all; when it fails, only
            // the message in the else branch is shown.
            if (ValMultiGroupId())
            {
                //verify 
                if (overrideConfirm || System.Windows.Forms.MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_99"), Translator.Lang.GetString("@UserRegForm_KEY_100"), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    // The delete message is built from a fresh object filled from the controls, so
                    // it carries the Id and fields currently on screen, not the ones that were
                    // loaded.
                    multiGroup = new NtiPrimaryGroup();
                    UpdateMultiGroupModel(multiGroup);
                    NnmRemoveGroup delMsg = new NnmRemoveGroup(multiGroup);
                    NnmTrans trans = new NnmTrans(netCon.Con);
                    this.SetSuFingerprintChangeExpected(true);
                    NtiNetMsg retMsg = trans.SendWait(delMsg);

                    if (retMsg != null)
                    {
                        if (retMsg is NnmAck)
                        {
                            // The same UpdateDataRecords call used after a save, here with true,
                            // is used after a delete.
                            UpdateDataRecords(multiGroup, true);
                            ClearMultiGroupDetails();
                            txtMultiGroupId.Enabled = false;
                            ms = RecordStatus.Clean;
                            btnMultiSave.Enabled = false;
                            btnMultiDelete.Enabled = false;
                            multiDirty = GetMultiString();
                            // -1 matches no row index, so CheckForNewSelection treats whatever row
                            // is now current as a new selection.
                            this.lstUsersCurIndex = -1;
                            this.CheckForNewSelection();
                        }
                        else if (retMsg is NnmNak)
                        {
                            this.SetSuFingerprintChangeExpected(false);
                            // Reason 0x01 and 0x18 have their own messages; any other NAK code
                            // gets a general delete failure message.
                            if ((retMsg as NnmNak).NakReasonCode == 0x01)
                            {
                                System.Windows.Forms.MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_102"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.OK);
                            }
                            else if ((retMsg as NnmNak).NakReasonCode == 0x18)
                            {
                                System.Windows.Forms.MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_118"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.OK);
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_103"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.OK);
                            }
                            return;
                        }
                        else
                        {
                            //Keep trying. Connection may have issue
                            this.SetSuFingerprintChangeExpected(false);
                            System.Windows.Forms.DialogResult status = System.Windows.Forms.MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_104"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.RetryCancel);
                            if (status == System.Windows.Forms.DialogResult.Retry)
                            {
                                // The retry passes true so that the user is not asked to confirm
                                // the delete a second time.
                                this.DeleteMultiGroup(true);
                            }
                            return;
                        }
                    }
                    else
                    {
                        // A null reply is handled like an unexpected reply: the flag is lowered
                        // and Retry is offered.
                        this.SetSuFingerprintChangeExpected(false);
                        //Keep trying. Connection may have issue
                        System.Windows.Forms.DialogResult status = System.Windows.Forms.MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_104"), Translator.Lang.GetString("@UserRegForm_KEY_58"), System.Windows.Forms.MessageBoxButtons.RetryCancel);
                        if (status == System.Windows.Forms.DialogResult.Retry)
                        {
                            this.DeleteMultiGroup(true);
                        }
                        return;
                    }
                }
            }
            else
            {
                //Display that user must have a Group ID to Delete
                System.Windows.Forms.MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_105"));
            }
        }

        /// <summary>
        /// Each edit handler in this group only re-runs CheckMultiDirty, which keeps the panel's
        /// dirty state in step with the controls.
        /// </summary>
        private void cbMultiDisabled_CheckedChanged(object sender, EventArgs e)
        {
            CheckMultiDirty();
        }

        private void txtMultiGroupId_TextChanged_1(object sender, EventArgs e)
        {
            CheckMultiDirty();
        }

        private void txtMultiAlias_TextChanged(object sender, EventArgs e)
        {
            CheckMultiDirty();
        }

        private void txtMultiNotes_TextChanged(object sender, EventArgs e)
        {
            CheckMultiDirty();
        }


        private void cmbMultiPriority_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckMultiDirty();
        }

        /// <summary>
        /// Menu items and toolbar buttons route into the same Create, Save, Delete and Find methods
        /// as the panel buttons; menu delete passes false so that the confirmation prompt is shown.
        /// </summary>
        private void newMultiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CreateMultiGroup();
        }

        private void saveMultiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SaveMultiGroup();
        }

        private void deleteMultiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DeleteMultiGroup(false);
        }

        private void findMultiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.FindMultiGroup();   
        }

        private void btnMultiSave_Click(object sender, EventArgs e)
        {
            // Save clicks are throttled: while CheckSaveRecordInterval reports 5000 or less for
            // the last accepted click time, a message is shown and nothing is sent. A blocked
            // click does not update the stored time, so the five-second window is always measured
            // from the last click that went through.
            if (this.CheckSaveRecordInterval(lastClickedSaveBtnTime) <= 5000)
            {
                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_72"));
                return;
            }            
            this.isClickSaveButton = true;
            // The stored time is the local clock in milliseconds counted from DateTime ticks,
            // which is the value CheckSaveRecordInterval receives on the next click.
            this.lastClickedSaveBtnTime = new TimeSpan(DateTime.Now.Ticks).TotalMilliseconds;
            this.SaveMultiGroup();
        }

        private void btnMultiDelete_Click(object sender, EventArgs e)
        {
            DeleteMultiGroup(false);
        }

        /// <summary>
        /// Only the Id text box is filled; the TextChanged handler then re-runs the dirty check.
        /// </summary>
        private void btnMultiGenId_Click(object sender, EventArgs e)
        {
            txtMultiGroupId.Text = GenNewGroupId();
        }

        /// <summary>
        /// The Validating event never sets e.Cancel, so focus can leave the box even when
        /// ValUserMultiGroupId fails.
        /// </summary>
        private void txtUserMultigroupId_Validating(object sender, CancelEventArgs e)
        {
            ValUserMultiGroupId();
        }

        private void txtUserMultigroupId_TextChanged(object sender, EventArgs e)
        {
            this.CheckUserDirty();
        }

        #endregion
        #endregion

        #region ToolStrip for UserRegForm
        private void tsbtnNewGroup_Click(object sender, EventArgs e)
        {
            CreateGroup();
        }
        
        private void tsbtnNewMultiGroup_Click(object sender, EventArgs e)
        {
            CreateMultiGroup();
        }
        #endregion

        #region Control Helper Methods

        /// <summary>
        /// The enable and disable buttons only change the status label. ignoreSendDisableCommand
        /// records whether the user Save button was enabled at that moment, that is true when other
        /// unsaved user edits exist and false otherwise.
        /// </summary>
        private void btnUserStatusEnable_Click(object sender, EventArgs e)
        {
            lblUserRecordStatus.RecordStatus = true;
            if (btnUserSave.Enabled)
            {
                ignoreSendDisableCommand = true; 
            }else
            {
                ignoreSendDisableCommand = false;
            }
        }

        private void btnUserStatusDisable_Click(object sender, EventArgs e)
        {
            lblUserRecordStatus.RecordStatus = false;
            if (btnUserSave.Enabled)
            {
                ignoreSendDisableCommand = true;
            }
            else
            {
                ignoreSendDisableCommand = false;
            }
        }
        /// <summary>
        /// Sends an NnmUserStatus with the given disabled flag for the Id in txtUserId. Nothing is
        /// sent when that text does not parse as an Int32. The reply from SendWait is not examined.
        /// </summary>
        private void SendDisableCommand(bool p)
        {
            int result;
            if (Int32.TryParse(this.txtUserId.Text, out result))
            {
                NnmTrans trans = new NnmTrans(netCon.Con);
                NnmUserStatus userStatus = new NnmUserStatus();
                userStatus.UserID = Int32.Parse(this.txtUserId.Text);
                userStatus.RecordDisabled = p;                
                trans.SendWait(userStatus);
            }
        }

        /// <summary>
        /// The group and multi-group status buttons only set the label; the value reaches the model
        /// when the record is next built from the controls.
        /// </summary>
        private void btnMultiGroupStatusEnable_Click(object sender, EventArgs e)
        {
            lblMultigroupRecordStatus.RecordStatus = true;
        }

        private void btnMultiGroupStatusDisable_Click(object sender, EventArgs e)
        {
            lblMultigroupRecordStatus.RecordStatus = false;
        }

        private void btnGroupStatusEnable_Click(object sender, EventArgs e)
        {
            lblGroupRecordStatus.RecordStatus = true;
        }

        private void btnGroupStatusDisable_Click(object sender, EventArgs e)
        {
            lblGroupRecordStatus.RecordStatus = false;
        }
    

        #endregion

        #region Control Condition Events  
        /// <summary>
        /// Each EnabledChanged handler mirrors a detail button onto its own menu item and onto the
        /// shared tsbtnSave or tsbtnDelete and saveToolStripMenuItem2 or deleteToolStripMenuItem2.
        /// Because the shared items are written by several handlers, they end up holding the state
        /// of whichever button changed last.
        /// </summary>
        private void btnGroupSave_EnabledChanged(object sender, EventArgs e)
        {
            saveToolStripMenuItem1.Enabled = btnGroupSave.Enabled;
            tsbtnSave.Enabled = btnGroupSave.Enabled;
            saveToolStripMenuItem2.Enabled = btnGroupSave.Enabled;
        }

        private void btnGroupDelete_EnabledChanged(object sender, EventArgs e)
        {
            deleteToolStripMenuItem1.Enabled = btnGroupDelete.Enabled;
            tsbtnDelete.Enabled = btnGroupDelete.Enabled;
            deleteToolStripMenuItem2.Enabled = btnGroupDelete.Enabled;
        }

        private void btnUserDelete_EnabledChanged(object sender, EventArgs e)
        {
            deleteToolStripMenuItem.Enabled = btnUserDelete.Enabled;
            tsbtnDelete.Enabled = btnUserDelete.Enabled;
            deleteToolStripMenuItem2.Enabled = btnUserDelete.Enabled;
        }

        private void btnUserSave_EnabledChanged(object sender, EventArgs e)
        {
            saveToolStripMenuItem.Enabled = btnUserSave.Enabled;
            tsbtnSave.Enabled = btnUserSave.Enabled;
            saveToolStripMenuItem2.Enabled = btnUserSave.Enabled;
        }

        private void btnMultiSave_EnabledChanged(object sender, EventArgs e)
        {
            saveMultiToolStripMenuItem.Enabled = btnMultiSave.Enabled;
            tsbtnSave.Enabled = btnMultiSave.Enabled;
            saveToolStripMenuItem2.Enabled = btnMultiSave.Enabled;
        }

        private void btnMultiDelete_EnabledChanged(object sender, EventArgs e)
        {
            deleteMultiToolStripMenuItem.Enabled = btnMultiDelete.Enabled;
            tsbtnDelete.Enabled = btnMultiDelete.Enabled;
            deleteToolStripMenuItem2.Enabled = btnMultiDelete.Enabled;
        }

        #endregion
 
        #region For IForceClose
        /// <summary>
        /// Marks all four record statuses Clean so that nothing counts as unsaved, then closes the
        /// form. isClosing makes any later call do nothing.
        /// </summary>
        public void ForceClose()
        {
            if (!isClosing)
            { 
                gs = RecordStatus.Clean;
                us = RecordStatus.Clean;
                ms = RecordStatus.Clean;
                ss = RecordStatus.Clean;
                isClosing = true; 
                this.Close();
            }
        }
        #endregion

        #region Reg Page About Records and Search
 
        /// <summary>
        /// This method is only used when pressing cancel button in the detail area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelUser_Click(object sender, EventArgs e)
        {
            // Yes discards the user edits; No and Cancel both leave the panel and its unsaved
            // state untouched.
            DialogResult status = MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_86"), Translator.Lang.GetString("@UserRegForm_KEY_87"), MessageBoxButtons.YesNoCancel);
            if (status == DialogResult.Yes)
            {
                us = RecordStatus.Clean;
                if (this.dgvUsers.Rows.Count > 0)
                {
                    // When row 0 is selected, the stored index is set to 1 so that
                    // CheckForNewSelection sees row 0 as a different row. Otherwise the row at the
                    // binding source position is selected again, which can also raise
                    // SelectionChanged before the explicit call below.
                    if (this.dgvUsers.Rows[0].Selected)
                    {
                        this.lstUsersCurIndex = 1;
                        CheckForNewSelection();
                    }
                    else
                    {
                        this.dgvUsers.Rows[this.bs.Position].Selected = true;
                        CheckForNewSelection();
                    }
                }
                else
                {
                    // With an empty grid there is nothing to reload, so the panel is cleared,
                    // locked and given a fresh dirty baseline.
                    ClearUserDetails();
                    us = RecordStatus.Clean;
                    txtUserId.Enabled = false;
                    btnUserSave.Enabled = false;
                    btnUserDelete.Enabled = false;
                    userDirty = GetUserString();
                }
                // Leaving cancel mode hides Cancel and shows Delete again in its place.
                this.btnUserCancel.Visible = false;
                this.btnUserDelete.Visible = true;
            }
        }

        /// <summary>
        /// This method is only used when pressing cancel button in the detail area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelMultigroup_Click(object sender, EventArgs e)
        {
            // Follows the same steps as the user cancel handler, applied to the multi-group panel
            // and its ms status.
            DialogResult status = MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_86"), Translator.Lang.GetString("@UserRegForm_KEY_87"), MessageBoxButtons.YesNoCancel);
            if (status == DialogResult.Yes)
            {
                ms = RecordStatus.Clean;
                if (this.dgvUsers.Rows.Count > 0)
                {
                    if (this.dgvUsers.Rows[0].Selected)
                    {
                        this.lstUsersCurIndex = 1;
                        CheckForNewSelection();
                    }
                    else
                    {
                        this.dgvUsers.Rows[this.bs.Position].Selected = true;
                        CheckForNewSelection();
                    }
                }
                else
                {
                    ClearMultiGroupDetails();
                    txtMultiGroupId.Enabled = false;
                    ms = RecordStatus.Clean;
                    btnMultiSave.Enabled = false;
                    btnMultiDelete.Enabled = false;
                    multiDirty = GetMultiString();
                }
                this.btnMultiCancel.Visible = false;
                this.btnMultiDelete.Visible = true;
            }
        }

        /// <summary>
        /// This method is only used when pressing cancel button in the detail area
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancelGroup_Click(object sender, EventArgs e)
        {
            // Follows the same steps as the user cancel handler, applied to the group panel and
            // its gs status.
            DialogResult status = MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_86"), Translator.Lang.GetString("@UserRegForm_KEY_87"), MessageBoxButtons.YesNoCancel);
            if (status == DialogResult.Yes)
            {
                gs = RecordStatus.Clean;
                if (this.dgvUsers.Rows.Count > 0)
                {
                    if (this.dgvUsers.Rows[0].Selected)
                    {
                        this.lstUsersCurIndex = 1;
                        CheckForNewSelection();
                    }
                    else
                    {
                        this.dgvUsers.Rows[this.bs.Position].Selected = true;
                        CheckForNewSelection();
                    }
                }
                else
                {
                    ClearGroupDetails();
                    txtGroupId.Enabled = false;
                    gs = RecordStatus.Clean;
                    btnGroupSave.Enabled = false;
                    btnGroupDelete.Enabled = false;
                    groupDirty = GetGroupString();
                }
                this.btnGroupCancel.Visible = false;
                this.btnGroupDelete.Visible = true;
            }
        }

        private void dgvUsers_SelectionChanged(object sender, EventArgs e)
        {
            CheckForNewSelection();
        }

        /// <summary>
        /// Reloads the details for the current grid row. The only case that asks first is a move to
        /// a different row while any of gs, us, ms or ss is not Clean. Yes discards the edits and
        /// reloads; No and Cancel both put the selection back on lstUsersCurIndex.
        /// </summary>
        private void CheckForNewSelection()
        {
            if (this.dgvUsers.SelectedRows.Count > 0)
            {
                // The comparison uses the row of the current cell, not the selected row
                // collection.
                if (this.dgvUsers.CurrentCellAddress.Y != lstUsersCurIndex)
                {
                    if ((gs == RecordStatus.Clean) && (us == RecordStatus.Clean) && (ms == RecordStatus.Clean) && (ss == RecordStatus.Clean))
                    {
                        CleanRecords();
                        UpdateSelectedUser();
                    }
                    else
                    {
                        DialogResult status = MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_86"), Translator.Lang.GetString("@UserRegForm_KEY_87"), MessageBoxButtons.YesNoCancel);
                        if (status == DialogResult.Yes)
                        {
                            CleanRecords();
                            UpdateSelectedUser();
                        }
                        else
                        {
                            // The handler is detached while the old row is selected again, so that
                            // this selection does not re-enter the method and prompt a second
                            // time.
                            this.dgvUsers.SelectionChanged -= new EventHandler(dgvUsers_SelectionChanged);
                            this.dgvUsers.Rows[lstUsersCurIndex].Selected = true;
                            this.dgvUsers.SelectionChanged += new EventHandler(dgvUsers_SelectionChanged);
                        }
                    }
                }
                else
                {
                    // A repeat selection of the same row reloads without any prompt, even when
                    // edits are pending.
                    CleanRecords();
                    UpdateSelectedUser();
                }
            }
            else
            {
                CleanRecords();
                UpdateSelectedUser();
            }
        }


        private void dgvUsers_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // One direction is shared by all columns, so a click on a new column flips the
            // previous direction instead of starting at ASC. For example, with csd at ASC, a click
            // on a column named Id sets the sort to "Id DESC".
            switch (csd)
            {
                case CustomSortDirection.ASC:
                    {
                        csd = CustomSortDirection.DESC;
                    } break;

                case CustomSortDirection.DESC:
                default:
                    {
                        csd = CustomSortDirection.ASC;
                    } break;
            }
            // The grid column Name is used as the DataView sort column, so the two names must
            // match.
            dvUsers.Sort = string.Format("{0} {1}", dgvUsers.Columns[e.ColumnIndex].Name, csd.ToString());
        }

        private void btnRefreshList_ButtonClick(object sender, EventArgs e)
        {
            // The search text is cleared before the unsaved-changes check, so it is cleared even
            // when the user then cancels.
            this.txtSearch.Text = "";
            if ((gs == RecordStatus.Clean) && (us == RecordStatus.Clean) && (ms == RecordStatus.Clean) && (ss == RecordStatus.Clean))
            {
                // No reload happens while splitContainer1 is disabled, whatever the user answered.
                if (this.splitContainer1.Enabled)
                {
                    isRefresh = true;
                    FormLoadUsers();
                }
            }
            else
            {
                DialogResult status = MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_86"), Translator.Lang.GetString("@UserRegForm_KEY_87"), MessageBoxButtons.YesNoCancel);
                if (status == DialogResult.Yes)
                {
                    if (this.splitContainer1.Enabled)
                    {
                        isRefresh = true;
                        FormLoadUsers();
                    }
                }
            }
        }
        #endregion

        #region User Emergency EMI Group
        private void cbEmi_CheckedChanged(object sender, EventArgs e)
        {
            CheckUserDirty();
        }

        /// <summary>
        /// Although attached to the None button, the handler reads rbMultigroupIdUse, so it gives
        /// the same result whichever of the two buttons changed.
        /// </summary>
        private void rbMultigroupIdNone_CheckedChanged(object sender, EventArgs e)
        {
            this.txtUserMultigroupId.Enabled = this.rbMultigroupIdUse.Checked;
            rbEmergencyRevertUseMultigroup.Enabled = this.rbMultigroupIdUse.Checked;

            // When the revert-to-multigroup option is disabled while it is selected, the selection
            // moves to None, so that a disabled choice never stays selected.
            if (this.rbEmergencyRevertUseMultigroup.Enabled == false && rbEmergencyRevertUseMultigroup.Checked)
            {
                this.rbEmergencyRevertNone.Checked = true;
            }

            if (!this.rbMultigroupIdUse.Checked)
            {
                this.userRegError.SetError(this.txtUserMultigroupId, "");
            }

            this.CheckUserDirty();
        }

        private void rbEmergencyRevertUse_CheckedChanged(object sender, EventArgs e)
        {
            // The revert group box can only be edited while its option is selected; leaving the
            // option also clears that box's error.
            this.txtUserEmergencyRevertGroup.Enabled = this.rbEmergencyRevertUse.Checked;
            if (!this.rbEmergencyRevertUse.Checked)
            {
                this.userRegError.SetError(this.txtUserEmergencyRevertGroup, "");
            }
            CheckUserDirty();
        }

        private void txtUserEmergencyRevertGroup_TextChanged(object sender, EventArgs e)
        {
            CheckUserDirty();
        }

        private void txtUserEmergencyRevertGroup_Validating(object sender, CancelEventArgs e)
        {
            ValUserEmergencyRevertGroup();
        }

        /// <summary>
        /// Only when neither None nor revert-to-multigroup is selected does the Id lookup run and
        /// set the error indicator. The Validating handler ignores the result, so focus is never
        /// held.
        /// </summary>
        private bool ValUserEmergencyRevertGroup()
        {
            return (this.rbEmergencyRevertNone.Checked || this.rbEmergencyRevertUseMultigroup.Checked || VerifyExistingGroupOrMultigroup());
        }

        /// <summary>
        /// Verifies group or multigroup id within allUsers list.
        /// </summary>
        /// <returns></returns>
        private bool VerifyExistingGroupOrMultigroup()
        {
            TextBox txtBoxToVal = this.txtUserEmergencyRevertGroup;
            bool idExist = false;
            int result = 0;

            if (Int32.TryParse(txtBoxToVal.Text, out result))
            {
                foreach (NtiUnitRecord u in this.allUsers.Values)
                {
                    if (u.GetRecordType() == 3 || u.GetRecordType() == 2)
                    {
                        if (u.Id == result)
                        {
                            idExist = true;
                            break;
                        }
                    }
                }
                if (idExist)
                {
                    this.userRegError.SetError(txtBoxToVal, "");
                }
                else
                {
                    this.userRegError.SetError(txtBoxToVal, Translator.Lang.GetString("@UserRegForm_KEY_107"));
                }
            }
            else
            {
                //Could not convert reject
                this.userRegError.SetError(txtBoxToVal, Translator.Lang.GetString("@UserRegForm_KEY_108"));                
            }

            return idExist;
        }
        private void rbEmergencyRevertUseMultigroup_CheckedChanged(object sender, EventArgs e)
        {
            CheckUserDirty();
        }

        private void rbEmergencyRevertNone_CheckedChanged(object sender, EventArgs e)
        {
            CheckUserDirty();
        }
        #endregion
        #region Site Restriction

        /// <summary>
        /// Removes every site checkbox whose text equals siteDeletDisallow, which the right-click
        /// handler sets. Only totalCnt is decremented before the count label is rewritten.
        /// </summary>
        private void removeSite_OnClick(object sender, EventArgs e)
        {
            string strToBeDisplayed = string.Format(Translator.Lang.GetString("@UserRegForm_KEY_110"),siteDeletDisallow,this.txtUserId.Text);
            DialogResult res = MessageBox.Show(strToBeDisplayed, Translator.Lang.GetString("@UserRegForm_KEY_111"), MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
                foreach (Control c in flpSiteRestrict.Controls)
                {
                    CheckBox allCb = c as CheckBox;
                    // Boxes are matched by their displayed text, so all boxes with identical text
                    // are removed together.
                    if (allCb!=null && allCb.Text== siteDeletDisallow)
                    {
                        flpSiteRestrict.Controls.Remove(allCb);
                        totalCnt--;
                        //To dynamically update upon removing site
                        l.Text = string.Format(Translator.Lang.GetString("@UserRegForm_KEY_112"), allowCnt, totalCnt);
                        CheckUserDirty();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the site table into ntiSiteList and returns true. Any exception, including a
        /// cancellation through tokenSource, returns false and leaves ntiSiteList as it was.
        /// </summary>
        private bool LoadMultisiteList()
        {
            bool retVal = false;

            try
            {
                ntiSiteList = netCon.ConfigurationManager.LoadMultisiteTable(tokenSource.Token);
                retVal = true;
            }
            catch (Exception)
            {
                retVal = false;
            }
            return retVal;
        }
 
        /// <summary>
        /// Applies the select-all state to each site checkbox except those drawn in red. The
        /// select-all box itself sits inside the header panel, not directly in flpSiteRestrict, so
        /// the loop does not reach it. Each box that actually changes fires
        /// cbAllowSite_CheckedChanged, which updates allowCnt.
        /// </summary>
        private void cbAllSiteRestricts_CheckedChanged(object sender, EventArgs e)
        {
            // disableAllAllowed is raised by UpdateSitePrivileges while it sets the select-all
            // box, so that a rebuild does not mass-check the sites.
            if (!disableAllAllowed)
            {
                bool sel = sa.Checked;

                foreach (Control c in flpSiteRestrict.Controls)
                {
                    CheckBox allCb = c as CheckBox;
                    if (allCb != null)
                    {
                        if (allCb.ForeColor != Color.Red)
                        {
                            allCb.Checked = sel;
                        }
                    }
                }
                this.CheckUserDirty();
            }
        }

        /// <summary>
        /// Returns true when every non-red site checkbox is checked. It is also true when there are
        /// no such boxes.
        /// </summary>
        private bool AllSiteAllowedChecked()
        {
            bool allChecked = true;

            foreach (Control c in flpSiteRestrict.Controls)
            {
                CheckBox allCb = c as CheckBox;
                if (allCb != null)
                {
                    if (allCb.ForeColor != Color.Red)
                    {
                        allChecked = allChecked && allCb.Checked;
                    }
                }
            }
            return allChecked;
        }

        /// <summary>
        /// Keeps allowCnt equal to the number of checked sites: with 5 sites all allowed the label
        /// shows 5 of 5, and unchecking one makes it 4 of 5.
        /// </summary>
        private void cbAllowSite_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)sender).Checked)
            {
                allowCnt++;
            }
            else
            {                
                allowCnt--;
            }
            l.Text = string.Format(Translator.Lang.GetString("@UserRegForm_KEY_112"), allowCnt, totalCnt);
            CheckUserDirty();
        }

        /// <summary>
        /// On a right-click, a new one-item context menu is assigned to the box and its text is
        /// stored for removeSite_OnClick. The menu is rebuilt on every right-click.
        /// </summary>
        private void siteDisAllowed_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                var cb = (CheckBox)sender;
                cb.ContextMenu = new System.Windows.Forms.ContextMenu();
                cb.ContextMenu.MenuItems.Add(Translator.Lang.GetString("@UserRegForm_KEY_109"), new EventHandler(this.removeSite_OnClick));
                siteDeletDisallow = cb.Text;
            }
        }

        /// <summary>
        /// Disables the child search, toolbar and menu actions that change or look up records, and
        /// asks the MDI parent to disable its main menu.
        /// </summary>
        private void SetDisable()
        {
            this.ChildSearchBox.Enabled = false;
            this.tsbtnClearSearch.Enabled = false;
            this.tsbtnDelete.Enabled = false;
            this.tsbtnFind.Enabled = false;
            this.tsbtnNewGroup.Enabled = false;
            this.tsbtnNewMultiGroup.Enabled = false;
            this.tsbtnNewUser.Enabled = false;
            this.tsbtnSave.Enabled = false;
            this.findMultiToolStripMenuItem.Enabled = false;
            this.findToolStripMenuItem.Enabled = false;
            this.findToolStripMenuItem1.Enabled = false;
            this.findToolStripMenuItem2.Enabled = false;
            this.newMultiToolStripMenuItem.Enabled = false;
            this.newToolStripMenuItem.Enabled = false;
            this.newToolStripMenuItem1.Enabled = false;
            this.newToolStripMenuItem2.Enabled = false;
            // The cast lets an MDI parent that is not an IMainFrm throw
            // InvalidCastException. A null parent passes the cast and is skipped.
            IMainFrm frm = (IMainFrm)this.MdiParent;
            if (frm != null)
            {
                frm.ToggleMainMenuStatePreserveX(false);
            }
        }

        /// <summary>
        /// Enables the same set of controls that SetDisable turns off. tsbtnSave and tsbtnDelete
        /// come back on regardless of the state of the detail Save and Delete buttons.
        /// </summary>
        private void SetEnable()
        {
            this.ChildSearchBox.Enabled = true;
            this.tsbtnClearSearch.Enabled = true;
            this.tsbtnDelete.Enabled = true;
            this.tsbtnFind.Enabled = true;
            this.tsbtnNewGroup.Enabled = true;
            this.tsbtnNewMultiGroup.Enabled = true;
            this.tsbtnNewUser.Enabled = true;
            this.tsbtnSave.Enabled = true;
            this.findMultiToolStripMenuItem.Enabled = true;
            this.findToolStripMenuItem.Enabled = true;
            this.findToolStripMenuItem1.Enabled = true;
            this.findToolStripMenuItem2.Enabled = true;
            this.newMultiToolStripMenuItem.Enabled = true;
            this.newToolStripMenuItem.Enabled = true;
            this.newToolStripMenuItem1.Enabled = true;
            this.newToolStripMenuItem2.Enabled = true;
            // The same cast as in SetDisable: a parent that is not an IMainFrm throws, and a null
            // parent is skipped.
            IMainFrm frm = (IMainFrm)this.MdiParent;
            if (frm != null)
            {
                frm.ToggleMainMenuStatePreserveX(true);
            }
        }

        /// <summary>
        /// Rebuilds the site panel from ntiSiteList: a header panel holding the count label and the
        /// select-all box, then one checked box for each site. Both counters start again from zero.
        /// </summary>
        private void UpdateSitePrivileges()
        {
            //clear the flpsiterestrict before loading
            //reset all counters allCount,allowCount
            flpSiteRestrict.SuspendLayout();
            flpSiteRestrict.Controls.Clear();
            Panel countPanel = new Panel();
            countPanel.Size = new System.Drawing.Size(280, 27);
            countPanel.Anchor = AnchorStyles.Left | AnchorStyles.Top;
            l.Text = Translator.Lang.GetString("@UserRegForm_KEY_30");            
            l.Location = new Point(5, 7);
            countPanel.Controls.Add(l);
            sa.Text = Translator.Lang.GetString("@UserRegForm_KEY_31");            
            // The guard stays up only around this assignment, so the select-all handler returns at
            // once for this one change.
            disableAllAllowed = true;
            sa.Checked = true;
            disableAllAllowed = false;
            sa.Location = new Point(200, 7);
            sa.Name = "cbAllSiteRestricts";
            // The sa field is reused on each rebuild, and this line adds one more subscription
            // every time the method runs.
            sa.CheckedChanged += new EventHandler(cbAllSiteRestricts_CheckedChanged);
            countPanel.Controls.Add(sa);
            flpSiteRestrict.Controls.Add(countPanel);
            allowCnt = 0;
            totalCnt = 0;
            if (ntiSiteList != null)
            {
                CheckBox cb;
                foreach (NtiSite s in ntiSiteList)
                {
                    cb = new CheckBox();
                    // Only sites with SiteId below 251 get a checkbox and are counted. For
                    // example, sites 1, 5 and 300 give two boxes and a label showing 2 and 2.
                    if (s.SiteId < 251)
                    {
                        cb.Text = string.Format(Translator.Lang.GetString("@UserRegForm_KEY_32"), s.SiteId);
                        cb.Tag = s.SiteId;
                        // The box is checked before its handler is attached, so the starting state
                        // is counted once here and not again by cbAllowSite_CheckedChanged.
                        cb.Checked = true;
                        cb.CheckedChanged += new EventHandler(cbAllowSite_CheckedChanged);
                        flpSiteRestrict.Controls.Add(cb);
                        allowCnt++;
                        totalCnt++;
                    }
                }
            }
            //To dynamically update on count
            l.Text = string.Format(Translator.Lang.GetString("@UserRegForm_KEY_112"), allowCnt, totalCnt);
            l.AutoSize = true;
            flpSiteRestrict.ResumeLayout();
            flpSiteRestrict.Invalidate();
            flpSiteRestrict.Refresh();
            flpSiteRestrict.Update();
            // CheckAllOptions runs only after the list is complete and laid out.
            CheckAllOptions();

        }
        #endregion
        /// <summary>
        /// Returns whole milliseconds since 1970-01-01 UTC, rounded down. The subtraction ignores
        /// DateTimeKind, so a local time is treated as if it were UTC. For example, 1970-01-01
        /// 00:00:01.5 gives 1500.
        /// </summary>
        private ulong DateTimeToUnixTimestamp(DateTime dt)
        {
            return (ulong)Math.Floor((dt - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds);
        }
    }

}
