/*
 * Loads, validates and tracks edits for the subscriber, group and multigroup records shown on this
 * registration form. UpdateUserDetails copies an NtiSu record into the user panel, rebuilds the
 * site-restriction list from ntiSiteList and the record's restricted sites, then saves the whole
 * panel as a string in userDirty. CheckUserDirty, CheckGroupDirty and CheckMultiDirty compare the
 * current panel string with that saved one to switch between Clean and Dirty and to toggle Save
 * and Delete. Each Val method sets or clears an error on userRegError and returns true when the
 * field is acceptable, and the CheckFor*Errors methods run a whole set of them. The
 * disableAllAllowed and disableSelectAll fields are raised only around code that sets sa or
 * cbSelectAll, then lowered again.
 */
namespace GalroNex.UserReg {
    using SytaDor;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Trident;
    using System.Drawing.Drawing2D;

    public partial class UserRegForm : Form, IForceClose, IUploadDownload {

        /// <summary>
        /// Updates the user details on the interface with the record's data
        /// </summary>
        /// <param name="su">The record</param>
        private void UpdateUserDetails(NtiSu su) {
            // Every step below runs inside this try, so an exception while filling any control
            // shows a message and closes the form instead of leaving a half-filled panel.
            try {
                // A null record changes nothing: no control, status or snapshot is touched.
                if (su != null) {
                    txtUserId.Text = su.Id.ToString();

                    //this is a hack to save the timestamp of the record
                    txtUserId.Tag = su.TimeStamp;                    
                    txtUserAlias.Text = su.Alias;
                    txtUserNotes.Text = su.Notes;
                    // RecordStatus takes the negation of IsDisabled, so true here stands for an
                    // enabled record.
                    lblUserRecordStatus.RecordStatus = !su.IsDisabled();
                    txtSerialNumber.Text = su.SerialNo;                    

                    // A MultiGroupId of 0 means no multigroup: the None radio is chosen and the ID
                    // box is emptied, otherwise the ID is shown as text.
                    if (su.MultiGroupId == 0) {
                        rbMultigroupIdNone.Checked = true;
                        txtUserMultigroupId.Clear();
                    }
                    else {
                        rbMultigroupIdUse.Checked = true;
                        txtUserMultigroupId.Text = su.MultiGroupId.ToString();
                    }

                    // Emergency revert has three cases. 0 selects None, a value equal to
                    // MultiGroupId selects the use-multigroup radio, and anything else is shown as
                    // its own ID. Example: MultiGroupId 500 with revert 500 picks the
                    // use-multigroup radio, while revert 600 picks rbEmergencyRevertUse with text
                    // "600". In the middle case the revert text box is left with whatever it held
                    // before.
                    if (su.EmergencyRevertGroupId == 0) {
                        rbEmergencyRevertNone.Checked = true;
                        txtUserEmergencyRevertGroup.Clear();
                    }
                    else if (su.MultiGroupId == su.EmergencyRevertGroupId) {
                        rbEmergencyRevertUseMultigroup.Checked = true;
                    }
                    else {
                        rbEmergencyRevertUse.Checked = true;
                        txtUserEmergencyRevertGroup.Text = su.EmergencyRevertGroupId.ToString();
                    }


                    // GetCmbPriorityIndex turns the record's priority into a combo index; a
                    // SelectedIndex outside the list throws, and the catch below handles that.
                    cmbPriority.SelectedIndex = GetCmbPriorityIndex(su.Priority);

                    //Disable callback
                    SetUserCheckboxHandlers(false);

                    // Gps    
                    cbGps.Checked = su.IsGps();


                    // The indoor-location box is only loaded when the protocol version is 3 or
                    // higher; otherwise it keeps its previous state, which still feeds the LRRP
                    // test below.
                    if (IsIndoorLocationSupported()) {
                        // IndoorLocationReportCapable
                        cbIndoorLocRptCapable.Checked = su.IsIndoorLocRptCapable();
                    }

                    // Above this site version the location options form a chain. Unconfirmed LRRP
                    // can be on only if GPS or indoor reporting is on, and F-GPS only if LRRP is
                    // on. Example: GPS and indoor both off forces LRRP and F-GPS off whatever the
                    // record says.
                    if (connectedSiteVersionNumber >= 1125281432103UL) {
                        //Unconfirmed LRRP
                        if (cbGps.Checked || cbIndoorLocRptCapable.Checked) {
                            cbEnableUnconfirmedLrrp.Checked = su.IsEnableUnconfirmedGps;
                        }
                        else {
                            cbEnableUnconfirmedLrrp.Checked = false;
                        }

                        // F-GPS
                        if (cbEnableUnconfirmedLrrp.Checked) {
                            // This reads the LRRP box just set above, so the two blocks must stay
                            // in this order.
                            cbEnableFgps.Checked = su.IsEnableFgps;
                        }
                        else {
                            cbEnableFgps.Checked = false;
                        }
                    }


                    //Text / SDM
                    cbText.Checked = su.IsText();
                    // Special PRIV
                    //Radio stun / wake
                    cbSwa.Checked = su.IsSwa();
                    //Radio kill
                    cbSwt.Checked = su.IsSwt();
                    //Private call init
                    cbPci.Checked = su.IsPci();
                    //Private call receive
                    cbPcr.Checked = su.IsPcr();
                    cbDataCallEnabled.Checked = su.Enable3pDataCall;

                    cbEnableEnhRegSecurity.Checked = su.IsEnhancedRegistration;

                    //MCI
                    cbMci.Checked = su.IsFci();
                    //CAI
                    cbCai.Checked = su.IsCai();
                    //RCI
                    cbRci.Checked = su.IsRci();
                    //RMI
                    cbRmi.Checked = su.IsRmi();
                    //RMR
                    cbRmr.Checked = su.IsRmr();
                    //DI
                    cbDi.Checked = su.IsDi();
                    //DR
                    cbDr.Checked = su.IsDr();
                    //EI
                    cbEi.Checked = su.IsEi();
                    //ER
                    cbEr.Checked = su.IsEr();
                    //Emerg
                    cbEmi.Checked = su.IsEmi();
                    //NoCirc
                    cbNoCirc.Checked = su.IsNoCirc();

                    // At or above the same version threshold, generic data call and confirmed
                    // transmission are loaded, and confirmed transmission is editable only while
                    // generic data call is checked.
                    if (connectedSiteVersionNumber >= 1125281432103UL) {
                        //Gdc 
                        cbGenericDataCall.Checked = su.IsGenericDataCallEnabled;
                        // Confirmed Transmission
                        cbConfirmedTransmission.Checked = su.IsConfirmedTransmissionEnabled;
                        // Enable if checked
                        cbConfirmedTransmission.Enabled = cbGenericDataCall.Checked;
                    }

                    // The interconnect pair is loaded from one method and one property of the
                    // record.
                    chbCallReceive.Checked = su.InboundInterCon();
                    chbPrivateCallInit.Checked = su.OutboudInterCon;

                    //restrictions
                    flpSiteRestrict.SuspendLayout();
                    // The site list is rebuilt from scratch on every load, with layout suspended
                    // above so each added control does not trigger a relayout.
                    flpSiteRestrict.Controls.Clear();

                    // Each byte of the physical serial number becomes two uppercase hex digits.
                    // Example: bytes 0x0A, 0xFF give "0AFF".
                    string psnHex = "";
                    foreach (byte b in su.PhysicalSerialNumber) {
                        psnHex += b.ToString("X2");
                    }
                    txtPSN.Text = psnHex;
                    // The PSN box is editable only when the site version reaches the threshold and
                    // enhanced registration is checked.
                    txtPSN.Enabled = (connectedSiteVersionNumber >= 1125281432103UL) && cbEnableEnhRegSecurity.Checked;

                    //Header
                    Panel panel = new Panel();
                    // This panel is the header row of the site list and holds l and sa; AutoSize
                    // lets it grow to fit them.
                    panel.AutoSize = true;
                    panel.Anchor = AnchorStyles.Top | AnchorStyles.Left;

                    // This header text is replaced by the allowed/total count once the sites have
                    // been counted below.
                    l.Text = Translator.Lang.GetString("@UserRegForm_KEY_30");
                    l.Location = new Point(5, 7);
                    panel.Controls.Add(l);

                    sa.Text = Translator.Lang.GetString("@UserRegForm_KEY_31");
                    sa.AutoSize = true;
                    // sa is set to checked with disableAllAllowed raised and lowered straight
                    // after, the same bracketing used wherever this code sets sa.
                    disableAllAllowed = true;
                    sa.Checked = true;
                    disableAllAllowed = false;
                    sa.Location = new Point(200, 7);
                    sa.Name = "cbAllSiteRestricts";
                    // cbAllSiteRestricts_CheckedChanged is added to sa on each call of this
                    // method.
                    sa.CheckedChanged += cbAllSiteRestricts_CheckedChanged;
                    panel.Controls.Add(sa);

                    flpSiteRestrict.Controls.Add(panel);

                    //Sites
                    CheckBox c;

                    // options gathers both the known-site boxes and the boxes for unknown
                    // restricted sites, so they can be sorted together.
                    List<CheckBox> options = new List<CheckBox>();
                    // allowCnt counts sites left allowed and totalCnt counts every box in the
                    // list; both restart at zero for each record.
                    allowCnt = 0;
                    totalCnt = 0;

                    foreach (NtiSite site in ntiSiteList) {
                        c = new CheckBox();
                        // Only sites with SiteId below 251 get a box; other sites are neither
                        // shown nor counted. Each new box starts checked, meaning allowed.
                        if (site.SiteId < 251) {
                            c.Text = string.Format(Translator.Lang.GetString("@UserRegForm_KEY_32"), site.SiteId);
                            c.Tag = site.SiteId;
                            c.Checked = true;
                            c.CheckedChanged += cbAllowSite_CheckedChanged;
                            options.Add(c);
                            allowCnt++;
                            totalCnt++;
                        }

                    }

                    // Each restricted site either unchecks the matching known box or, if no box
                    // has that ID, adds an extra box for it.
                    foreach (int restrict in su.RestrictedSites) {
                        bool found = false;
                        foreach (CheckBox cb in options) {
                            if (restrict == (int)cb.Tag) {
                                // The handler is detached while the box is unchecked so that
                                // loading a restriction does not run cbAllowSite_CheckedChanged;
                                // it is reattached right after.
                                cb.CheckedChanged -= cbAllowSite_CheckedChanged;
                                cb.Checked = false;
                                cb.CheckedChanged += cbAllowSite_CheckedChanged;
                                // Any restriction on a known site means not all sites are allowed,
                                // so sa is cleared.
                                disableAllAllowed = true;
                                sa.Checked = false;
                                disableAllAllowed = false;
                                found = true;
                                // Example: four known sites with restrictions {2, 9}, where 9 is
                                // not a known site, gives allowCnt 4 - 1 = 3 and totalCnt 4 + 1 =
                                // 5.
                                allowCnt--;
                                break;
                            }
                        }

                        // A restricted ID with no matching box gets its own red, unchecked box so
                        // the restriction stays visible.
                        if (!found) {

                            c = new CheckBox();
                            c.ForeColor = Color.Red;

                            c.Text = string.Format(Translator.Lang.GetString("@UserRegForm_KEY_32"), restrict);
                            c.Tag = restrict;
                            c.Checked = false;
                            // These boxes use a MouseDown handler plus c_CheckedChanged, which
                            // turns any check back off.
                            c.MouseDown += siteDisAllowed_MouseClick;
                            c.CheckedChanged += c_CheckedChanged;
                            // The tooltip text is formatted with the restricted site ID.
                            this.ttSiteInfo.SetToolTip(c, string.Format(Translator.Lang.GetString("@UserRegForm_KEY_113"), restrict));
                            totalCnt++;
                            options.Add(c);
                        }
                    }

                    // The header shows the allowed count and the total, e.g. "3" and "5" from the
                    // example above.
                    l.Text = string.Format(Translator.Lang.GetString("@UserRegForm_KEY_37"), allowCnt, totalCnt);
                    l.AutoSize = true;

                    //ordering
                    var sortedOptions = from cb in options
                                        orderby ((int)cb.Tag) ascending
                                        select cb;

                    //add to template listing
                    foreach (var cb in sortedOptions) {
                        // Boxes are added in ascending site ID order, so red unknown-site boxes
                        // sit among the known ones rather than at the end.
                        flpSiteRestrict.Controls.Add(cb);
                    }

                    // Layout resumes only after all boxes are added, and the following calls force
                    // an immediate repaint of the rebuilt list.
                    flpSiteRestrict.ResumeLayout();
                    flpSiteRestrict.Invalidate();
                    flpSiteRestrict.Refresh();
                    flpSiteRestrict.Update();

                    // need to redo all privileges, but then reset
                    CheckAllOptions();

                    // State
                    us = RecordStatus.Clean;
                    // A loaded record's ID is locked; Save stays off until an edit makes the
                    // record dirty, and Delete is available.
                    txtUserId.Enabled = false;
                    btnUserSave.Enabled = false;
                    btnUserDelete.Enabled = true;

                    // The snapshot is taken only after every control has its loaded value, so a
                    // later CheckUserDirty sees an untouched record as equal to it.
                    userDirty = GetUserString();

                    // Checkbox handlers come back on only after the snapshot, so filling the panel
                    // does not itself register as edits.
                    SetUserCheckboxHandlers(true);

                    SetGpsFlagStateFromRecord();
                }
            }
            catch(Exception) {
                // On any failure the user is told and the whole form closes.
                MessageBox.Show(this, Translator.Lang.GetString("@UserRegForm_KEY_33"));
                this.Close();
            }
        }

        /// <summary>
        /// Indoor location reporting depends on the connection's protocol version being 3 or more.
        /// </summary>
        private bool IsIndoorLocationSupported() {
            return netCon.ProtocolVersion >= 3;
        }

        /// <summary>
        /// Returns the difference between DateTimeToUnixTimestamp(DateTime.UtcNow) and savedTime as
        /// an int; Convert.ToInt32 throws OverflowException if the difference falls outside the int
        /// range.
        /// </summary>
        private int IntervalSaveButtonEnable(ulong savedTime)
        {
            int interval = 0;
            interval = Convert.ToInt32((DateTimeToUnixTimestamp(DateTime.UtcNow) - savedTime));
            return interval;            
        }

        /// <summary>
        /// Any attempt to check the box is undone at once. The handler detaches itself while
        /// clearing the box so the undo does not call it again.
        /// </summary>
        void c_CheckedChanged(object sender, EventArgs e) {
            if (((CheckBox)sender).Checked) {
                ((CheckBox)sender).CheckedChanged -= c_CheckedChanged;
                ((CheckBox)sender).Checked = false;
                ((CheckBox)sender).CheckedChanged += c_CheckedChanged;
            }
        }

        /// <summary>
        /// Brings the two "all" boxes into line with the individual boxes: cbSelectAll follows the
        /// privilege boxes and sa follows the site boxes. Each change is bracketed by its disable
        /// flag.
        /// </summary>
        private void CheckAllOptions() {
            // check General callbox
            if (IsAllSubscriberCallPrivsChecked()) {
                // disableSelectAll is raised only while cbSelectAll is set here.
                disableSelectAll = true;
                cbSelectAll.Checked = true;
                disableSelectAll = false;
            }
            else{
                disableSelectAll = true;
                cbSelectAll.Checked = false; ;
                disableSelectAll = false;
            }

            // check Site restricts
            if (AllSiteAllowedChecked()) {
                disableAllAllowed = true;
                // sa may still be null here, so it is only set when it exists.
                if (sa != null) {
                    sa.Checked = true;
                }
                disableAllAllowed = false;
            }
            else {
                disableAllAllowed = true;
                if (sa != null) {
                    sa.Checked = false;
                }
                disableAllAllowed = false;
            }
        }

        /// <summary>
        /// The set of boxes that must all be checked grows with connectedSiteVersionNumber. Below
        /// the lowest threshold 16 boxes count, the next tier adds cbDataCallEnabled (17), the next
        /// adds the two interconnect boxes (19), and the top tier adds generic data call, confirmed
        /// transmission, F-GPS, unconfirmed LRRP, indoor reporting and NoCirc (25).
        /// cbEnableEnhRegSecurity is not part of any tier.
        /// </summary>
        private bool IsAllSubscriberCallPrivsChecked() {
            bool result = false;
            if (connectedSiteVersionNumber < 1125281432103UL) {
                if (connectedSiteVersionNumber < 1120986464508UL) {
                    if (connectedSiteVersionNumber < 1112396529664UL) {
                        result = (cbGps.Checked &&
                            cbText.Checked &&
                            cbSwa.Checked &&
                            cbSwt.Checked &&
                            cbPci.Checked &&
                            cbPcr.Checked &&
                            cbMci.Checked &&
                            cbCai.Checked &&
                            cbRci.Checked &&
                            cbRmi.Checked &&
                            cbRmr.Checked &&
                            cbDi.Checked &&
                            cbDr.Checked &&
                            cbEi.Checked &&
                            cbEr.Checked &&
                            cbEmi.Checked);
                    }
                    else {
                        result = (cbGps.Checked &&
                            cbText.Checked &&
                            cbSwa.Checked &&
                            cbSwt.Checked &&
                            cbPci.Checked &&
                            cbPcr.Checked &&
                            cbDataCallEnabled.Checked &&
                            cbMci.Checked &&
                            cbCai.Checked &&
                            cbRci.Checked &&
                            cbRmi.Checked &&
                            cbRmr.Checked &&
                            cbDi.Checked &&
                            cbDr.Checked &&
                            cbEi.Checked &&
                            cbEr.Checked &&
                            cbEmi.Checked);
                    }
                }
                else {
                    result = (cbGps.Checked &&
                        cbText.Checked &&
                        cbSwa.Checked &&
                        cbSwt.Checked &&
                        cbPci.Checked &&
                        cbPcr.Checked &&
                        cbDataCallEnabled.Checked &&
                        cbMci.Checked &&
                        cbCai.Checked &&
                        cbRci.Checked &&
                        cbRmi.Checked &&
                        cbRmr.Checked &&
                        cbDi.Checked &&
                        cbDr.Checked &&
                        cbEi.Checked &&
                        cbEr.Checked &&
                        cbEmi.Checked &&
                        chbPrivateCallInit.Checked &&
                        chbCallReceive.Checked);
                }
            }
            else {
                // At or above the top threshold, every location, data and interconnect box must be
                // checked for the select-all state to be true.
                result = (cbGps.Checked &&
                    cbText.Checked &&
                    cbSwa.Checked &&
                    cbSwt.Checked &&
                    cbPci.Checked &&
                    cbPcr.Checked &&
                    cbDataCallEnabled.Checked &&
                    cbMci.Checked &&
                    cbCai.Checked &&
                    cbRci.Checked &&
                    cbRmi.Checked &&
                    cbRmr.Checked &&
                    cbDi.Checked &&
                    cbDr.Checked &&
                    cbEi.Checked &&
                    cbEr.Checked &&
                    cbEmi.Checked &&
                    chbPrivateCallInit.Checked &&
                    chbCallReceive.Checked &&
                    cbGenericDataCall.Checked &&
                    cbConfirmedTransmission.Checked &&
                    cbEnableFgps.Checked &&
                    cbEnableUnconfirmedLrrp.Checked &&
                    cbIndoorLocRptCapable.Checked &&
                    cbNoCirc.Checked);
            }
            
            
            
            return result;
        }

        #region View Details Mode Handlers
        /// <summary>
        /// Sets the page to the group details view
        /// </summary>
        private void ViewGroupDetails() {
            // Only the group panel is enabled and docked to fill the page; rt records which record
            // type is on screen.
            this.rt = RecordType.Group;
            pnlGroupDetails.Enabled = true;
            pnlGroupDetails.BringToFront();
            pnlGroupDetails.Dock = DockStyle.Fill;

            pnlUserDetails.Enabled = false;
            pnlMultiGroup.Enabled = false;
            pnlSiteAllCall.Enabled = false;
            
            newToolStripMenuItem2.Enabled = true;
            findToolStripMenuItem2.Enabled = true;

        }

        /// <summary>
        /// Sets the page to the user details view
        /// </summary>
        private void ViewUserDetails() {
            // Same switch as the group view, for the user panel.
            this.rt = RecordType.User;
            pnlUserDetails.Enabled = true;
            pnlUserDetails.BringToFront();
            pnlUserDetails.Dock = DockStyle.Fill;

            pnlGroupDetails.Enabled = false;
            pnlMultiGroup.Enabled = false;
            pnlSiteAllCall.Enabled = false;

            newToolStripMenuItem2.Enabled = true;
            findToolStripMenuItem2.Enabled = true;

        }
        /// <summary>
        /// Sets the page to the multigroup details view
        /// </summary>
        private void ViewMultiGroupDetails() {
            // Same switch, for the multigroup panel.
            this.rt = RecordType.MultiGroup;
            pnlMultiGroup.Enabled = true;
            pnlMultiGroup.BringToFront();
            pnlMultiGroup.Dock = DockStyle.Fill;

            pnlUserDetails.Enabled = false;
            pnlGroupDetails.Enabled = false;
            pnlSiteAllCall.Enabled = false;

            newToolStripMenuItem2.Enabled = true;
            findToolStripMenuItem2.Enabled = true;

        }

        /// <summary>
        /// Sets the page to the Site-based All Call details page
        /// </summary>
        private void ViewSiteAllCallDetails() {
            // Unlike the other three views, the site all-call view turns off the New and Find menu
            // items.
            this.rt = RecordType.SacGroup;
            pnlSiteAllCall.Enabled = true;
            pnlSiteAllCall.BringToFront();
            pnlSiteAllCall.Dock = DockStyle.Fill;

            pnlUserDetails.Enabled = false;
            pnlGroupDetails.Enabled = false;
            pnlMultiGroup.Enabled = false;

            newToolStripMenuItem2.Enabled = false;
            findToolStripMenuItem2.Enabled = false;
        }
        #endregion

        #region Validate Record Fields
        /// <summary>
        /// A general purpose generalized interval checker that can be used
        /// to perform bounds checking
        /// </summary>
        /// <param name="field">name of the field that is checked</param>
        /// <param name="obj">the textbox object to apply the error to</param>
        /// <param name="min">lower bound</param>
        /// <param name="max">upper bound</param>
        /// <returns>true if its in bounds, false if not</returns>
        private bool CheckIntRanges(string field, TextBox obj, int min, uint max) {
            // result flags an error and is returned negated. Text that is not an int gets one
            // message and an int outside [min, max] gets another, both formatted with the field
            // name and bounds. Example with 1 and 16776351: "0" gets the range message, "abc" the
            // parse message, and "16776351" passes and clears the error.
            int tmp;
            bool result = false;
            if (Int32.TryParse(obj.Text, out tmp)) {
                // Comparing the int with the uint max promotes both to long, so negative values
                // are tested correctly against max.
                if (tmp <= max && tmp >= min) {
                    userRegError.SetError(obj, "");
                }
                else {
                    userRegError.SetError(obj, string.Format(Translator.Lang.GetString("@UserRegForm_KEY_34"), field, min, max));
                    result = true;
                }
            }
            else {
                userRegError.SetError(obj, string.Format(Translator.Lang.GetString("@UserRegForm_KEY_35"), field, min, max));
                result = true;
            }
            return !result;
        }
        /// <summary>
        /// This function runs all the validation tests for a user record
        /// </summary>
        /// <returns>true if it passed, false if it failed</returns>
        private bool CheckForUserErrors() {
            // The |= operator does not short-circuit, so every validator runs and each invalid
            // field gets its own error icon, not just the first.
            bool err = false;

            err |= !ValUserMultiGroupId();
            err |= !ValUserAlias();
            err |= !ValUserId();
            err |= !ValUserNotes();
            err |= !ValPriority();
            err |= !ValUserEmergencyRevertGroup();

            err |= !ValPsn();
            
            // Returns true only when all seven checks passed.
            return !err;
        }
        /// <summary>
        /// This function runs all the validation tests for a group record
        /// </summary>
        /// <returns>true if it passed, false if it failed</returns>
        private bool CheckForGroupErrors() {
            // Same pattern as the user checks: all four group validators run before the combined
            // result is returned.
            bool err = false;

            err |= !ValGroupAlias();
            err |= !ValGroupId();
            err |= !ValGroupNotes();
            err |= !ValGroupPriority();


            return !err;
        }
        /// <summary>
        /// This function runs all the validation tests for a multigroup record
        /// </summary>
        /// <returns>true if it passed, false if it failed</returns>
        private bool CheckForMultiGroupErrors() {
            // Same pattern for the multigroup fields.
            bool err = false;

            err |= !ValMultiGroupAlias();
            err |= !ValMultiGroupId();
            err |= !ValMultiGroupNotes();
            err |= !ValMultiPriority();


            return !err;
        }

        /// <summary>
        /// When validate routine fails, show error icon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtEsn_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            // The result is ignored and e.Cancel is never set, so focus can still leave the box;
            // only the error icon reflects the outcome.
            ValEsn();
        }

        /// <summary>
        /// One stage per character of the 10-character serial number, in order; ValEsn steps
        /// through them with stage++.
        /// </summary>
        private enum SerialNumberCharacter {
            APC1, APC2, APC3, PLANTCODE, YEAR, MONTH, SN1, SN2, SN3, SN4
        }

        private bool ValEsn() {
            bool valid = false;
            userRegError.SetError(txtSerialNumber, "");
            SerialNumberCharacter stage = SerialNumberCharacter.APC1;
            // The trimmed text is written back to the box, so surrounding spaces are removed from
            // what the user sees.
            txtSerialNumber.Text = txtSerialNumber.Text.Trim();
            // The length must be exactly 10 after trimming; an empty or shorter value is an error.
            if (txtSerialNumber.TextLength == 10) {
                foreach (char c in txtSerialNumber.Text) {
                    int tmp = (int)c;
                    switch (stage) {
                        case SerialNumberCharacter.APC1:
                        case SerialNumberCharacter.APC2:
                        case SerialNumberCharacter.APC3:
                            if (tmp < (int)'0' || tmp > (int)'9') {
                                valid = true;
                            }
                            break;
                        case SerialNumberCharacter.PLANTCODE:
                            if (tmp < (int)'A' || tmp > (int)'Z') {
                                valid = true;
                            }
                            break;
                        case SerialNumberCharacter.YEAR:
                        case SerialNumberCharacter.MONTH:
                            if ((tmp < (int)'A' || tmp > (int)'H')
                                && (tmp < (int)'J' || tmp > (int)'N')
                                && (tmp < (int)'P' || tmp > (int)'Z')) {
                                valid = true;
                            }
                            break;
                        case SerialNumberCharacter.SN1:
                        case SerialNumberCharacter.SN2:
                        case SerialNumberCharacter.SN3:
                        case SerialNumberCharacter.SN4:
                            if ((tmp < (int)'0' || tmp > (int)'9')
                                && (tmp < (int)'A' || tmp > (int)'H')
                                && (tmp < (int)'J' || tmp > (int)'N')
                                && (tmp < (int)'P' || tmp > (int)'Z')) {
                                valid = true;
                            }
                            break;
                    }
                    // Checking stops at the first bad character; otherwise it moves on to the next
                    // stage.
                    if (valid) {
                        break;
                    }

                    stage++;
                }
            }
            else {
                valid = true;
            }

            if (valid) {
                userRegError.SetError(txtSerialNumber, Translator.Lang.GetString("@UserRegForm_KEY_36"));
            }

            return !valid;
        }

        /// <summary>
        /// When validate routine fails, show error icon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtGroupAlias_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            ValGroupAlias();
        }
        private void CheckGroupDirty() {
            // A status of None skips the comparison, so nothing is toggled while no group record
            // is in use.
            if (gs != RecordStatus.None) {

                // Any difference from the saved groupDirty string makes the record Dirty, enables
                // Save and disables Delete. A match returns it to Clean and locks the ID.
                if (groupDirty != GetGroupString()) {
                    gs = RecordStatus.Dirty;
                    btnGroupSave.Enabled = true;
                    btnGroupDelete.Enabled = false;
                }
                else {
                    gs = RecordStatus.Clean;
                    txtGroupId.Enabled = false;
                    btnGroupSave.Enabled = false;
                    btnGroupDelete.Enabled = true;
                }
            }
        }

        private void CheckUserDirty() {
            // Same dirty test for the user panel, but CheckAllOptions below runs even when the
            // status is None.
            if (us != RecordStatus.None) {
                if (userDirty != GetUserString()) {
                    us = RecordStatus.Dirty;
                    btnUserDelete.Enabled = false;
                    btnUserSave.Enabled = true;

                }
                else {
                    us = RecordStatus.Clean;
                    txtUserId.Enabled = false;
                    btnUserSave.Enabled = false;
                    btnUserDelete.Enabled = true;
                }
            }
            // The select-all and all-sites boxes are resynced after every dirty check.
            CheckAllOptions();
        }

        /// <summary>
        /// Method to calculate time interval between 2 timestamp in millisecond
        /// </summary>
        /// <param name="rt">Last save record timestamp</param>
        /// <returns></returns>
        private double CheckSaveRecordInterval(double rt) {
            double interval = 0;
            // DateTime.Now.Ticks converted to milliseconds counts from DateTime's tick origin in
            // local time, so rt must be on the same scale. Example: an rt taken 1500 ms earlier
            // gives 1500.
            TimeSpan t = new TimeSpan(DateTime.Now.Ticks);
            double dtMilliSeconds = t.TotalMilliseconds;
            interval = (dtMilliSeconds - rt);
            return interval;
        }


        private void CheckMultiDirty() {
            // Same dirty test for the multigroup panel, against multiDirty.
            if (ms != RecordStatus.None) {
                if (multiDirty != GetMultiString()) {
                    ms = RecordStatus.Dirty;
                    btnMultiSave.Enabled = true;
                    btnMultiDelete.Enabled = false;
                }
                else {
                    ms = RecordStatus.Clean;
                    txtMultiGroupId.Enabled = false;
                    btnMultiSave.Enabled = false;
                    btnMultiDelete.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Check the length for the record alias field
        /// </summary>
        /// <returns></returns>
        private bool ValGroupAlias() {
            bool result = false;

            // Up to 255 characters is accepted; longer aliases show an error that includes the
            // current length.
            if (txtGroupAlias.TextLength > 255) {
                userRegError.SetError(txtGroupAlias, string.Format(Translator.Lang.GetString("@UserRegForm_KEY_39"), txtGroupAlias.TextLength.ToString()));
                result = true;
            }
            else {
                userRegError.SetError(txtGroupAlias, "");
            }

            return !result;
        }
        private bool ValMultiGroupAlias() {
            bool result = false;

            // Same 255-character limit for the multigroup alias.
            if (txtMultiAlias.TextLength > 255) {
                userRegError.SetError(txtMultiAlias, string.Format(Translator.Lang.GetString("@UserRegForm_KEY_40"), txtMultiAlias.TextLength.ToString()));
                result = true;
            }
            else {
                userRegError.SetError(txtMultiAlias, "");
            }

            return !result;
        }

        private void txtGroupId_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            // ValidatePmCheckbox only runs once the ID is a number within range.
            if (ValGroupId()) {
                ValidatePmCheckbox(cbEnablePriorityMonitor, txtGroupId.Text);
            }
        }

        private bool ValGroupId() {
            // IDs must be between 1 and 16776351; the label's text names the field in the message.
            return CheckIntRanges(label11.Text, txtGroupId, 1, 16776351);
        }

        private bool ValMultiGroupId() {
            return CheckIntRanges(label18.Text, txtMultiGroupId, 1, 16776351);
        }

        /// <summary>
        /// The local unique becomes true when a clash is found. Record types 2 and 3 are both
        /// searched, so a group ID may not reuse a multigroup ID either. The error is placed on
        /// txtGroupId, and text that is not a number counts as no clash.
        /// </summary>
        private bool ValUniqueGroupId(TextBox t) {
            int tmp;
            bool unique = false;

            if (Int32.TryParse(t.Text, out tmp)) {
                foreach (NtiUnitRecord save in allUsers.Values) {
                    if ((save.GetRecordType() == 2 || save.GetRecordType() == 3 /*MultiGroup*/)) {
                        if (save.Id == tmp) {
                            unique = true;
                            break;
                        }
                    }
                }
            }

            if (unique) {
                userRegError.SetError(txtGroupId, Translator.Lang.GetString("@UserRegForm_KEY_41"));
            }

            return !unique;
        }

        /// <summary>
        /// Same search over types 2 and 3, with the error on txtMultiGroupId.
        /// </summary>
        private bool ValUniqueMultiGroupId(TextBox t) {
            int tmp;
            bool unique = false;

            if (Int32.TryParse(t.Text, out tmp)) {
                foreach (NtiUnitRecord save in allUsers.Values) {
                    if ((save.GetRecordType() == 2 || save.GetRecordType() == 3 /*MultiGroup*/)) {
                        if (save.Id == tmp) {
                            unique = true;
                            break;
                        }
                    }
                }
            }

            if (unique) {
                userRegError.SetError(txtMultiGroupId, Translator.Lang.GetString("@UserRegForm_KEY_41"));
            }

            return !unique;
        }

        /// <summary>
        /// When validate routine fails, show error icon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtGroupNotes_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            ValGroupNotes();
        }


        private bool ValGroupNotes() {
            bool result = false;

            // Notes may be up to 1025 characters; the message shows the current length.
            if (txtGroupNotes.TextLength > 1025) {
                userRegError.SetError(txtGroupNotes, string.Format(Translator.Lang.GetString("@UserRegForm_KEY_42"), txtGroupNotes.TextLength.ToString()));
                result = true;
            }
            else {
                userRegError.SetError(txtGroupNotes, "");
            }

            return !result;
        }

        private bool ValMultiGroupNotes() {
            bool result = false;

            // Same 1025-character limit for multigroup notes.
            if (txtMultiNotes.TextLength > 1025) {
                userRegError.SetError(txtMultiNotes, string.Format(Translator.Lang.GetString("@UserRegForm_KEY_42"), txtMultiNotes.TextLength.ToString()));
                result = true;
            }
            else {
                userRegError.SetError(txtMultiNotes, "");
            }

            return !result;
        }
        /// <summary>
        /// When validate routine fails, show error icon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtMultigroupId_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            ValUserMultiGroupId();
        }

        private bool ValUserMultiGroupId() {
            // With the None radio chosen, the ID box is not checked at all; otherwise it must name
            // an existing multigroup.
            return (rbMultigroupIdNone.Checked) || VerifyExistingMultigroup();
        }

        /// <summary>
        /// Only records of type 3 count as multigroups. Text that is not a number gets one message,
        /// and a number with no matching record gets another.
        /// </summary>
        private bool VerifyExistingMultigroup() {
            TextBox t = this.txtUserMultigroupId;
            bool found = false;
            int groupId = 0;

            if (Int32.TryParse(t.Text, out groupId)) {

                foreach (NtiUnitRecord save in this.allUsers.Values) {
                    if ((save.GetRecordType() == 3) && (save.Id == groupId)) {
                        found = true;
                        break;
                    }
                }
                if (found) {
                    userRegError.SetError(t, "");
                }
                else {
                    userRegError.SetError(t, Translator.Lang.GetString("@UserRegForm_KEY_43"));
                }
            }
            else {
                userRegError.SetError(t, Translator.Lang.GetString("@UserRegForm_KEY_44"));
            }
            return found;
        }
        /// <summary>
        /// When validate routine fails, show error icon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtUserAlias_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            ValUserAlias();
        }

        /// <summary>
        /// Same 255-character alias limit as groups, using the same message key.
        /// </summary>
        private bool ValUserAlias() {
            bool result = false;

            if (txtUserAlias.TextLength > 255) {
                userRegError.SetError(txtUserAlias, string.Format(Translator.Lang.GetString("@UserRegForm_KEY_39"), txtUserAlias.TextLength.ToString()));
                result = true;
            }
            else {
                userRegError.SetError(txtUserAlias, "");
            }

            return !result;
        }
        /// <summary>
        /// When validate routine fails, show error icon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtUserId_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            ValUserId();
        }

        private bool ValUserId() {
            // User IDs share the 1..16776351 range used for group IDs.
            return CheckIntRanges(label2.Text, txtUserId, 1, 16776351);
        }

        /// <summary>
        /// Only type 1 records are searched, so a user ID may match a group ID. unique is true on a
        /// clash, and the method returns its negation.
        /// </summary>
        private bool ValUniqueUserId() {
            int tmp;
            bool unique = false;

            if (Int32.TryParse(txtUserId.Text, out tmp)) {
                foreach (NtiUnitRecord save in allUsers.Values) {
                    if (save.GetRecordType() == 1) {
                        if (save.Id == tmp) {
                            unique = true;
                            break;
                        }
                    }
                }
            }

            if (unique) {
                userRegError.SetError(txtUserId, Translator.Lang.GetString("@UserRegForm_KEY_45"));
            }

            return !unique;
        }
        /// <summary>
        /// When validate routine fails, show error icon
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtUserNotes_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            ValUserNotes();
        }


        /// <summary>
        /// User notes share the 1025-character limit.
        /// </summary>
        private bool ValUserNotes() {
            bool result = false;

            if (txtUserNotes.TextLength > 1025) {
                userRegError.SetError(txtUserNotes, string.Format(Translator.Lang.GetString("@UserRegForm_KEY_42"), txtUserNotes.TextLength.ToString()));
                result = true;
            }
            else {
                userRegError.SetError(txtUserNotes, "");
            }

            return !result;
        }

        /// <summary>
        /// User priority cannot be none
        /// </summary>
        /// <returns>true if valid</returns>
        private bool ValPriority() {
            bool result = false;

            // A null SelectedItem, meaning no priority chosen, is the only failing case.
            if (cmbPriority.SelectedItem == null) {
                userRegError.SetError(cmbPriority, Translator.Lang.GetString("@UserRegForm_KEY_46"));
                result = true;
            }
            else {
                userRegError.SetError(cmbPriority, "");
            }

            return !result;
        }
        /// <summary>
        /// Group priority cannot be none
        /// </summary>
        /// <returns>true if valid</returns>
        private bool ValGroupPriority() {
            bool result = false;

            // Same rule for the group priority combo.
            if (cmbGroupPriority.SelectedItem == null) {
                userRegError.SetError(cmbGroupPriority, Translator.Lang.GetString("@UserRegForm_KEY_47"));
                result = true;
            }
            else {
                userRegError.SetError(cmbGroupPriority, "");
            }

            return !result;
        }

        /// <summary>
        /// Multigroup cannot be none
        /// </summary>
        /// <returns>true if valid</returns>
        private bool ValMultiPriority() {
            bool result = false;

            // Same rule for the multigroup priority combo.
            if (cmbMultiPriority.SelectedItem == null) {
                userRegError.SetError(cmbMultiPriority, Translator.Lang.GetString("@UserRegForm_KEY_48"));
                result = true;
            }
            else {
                userRegError.SetError(cmbMultiPriority, "");
            }

            return !result;
        }
        #endregion

        #region New/Create Record
        /// <summary>
        /// New Record Handler
        /// In SU creation, it will populate the ID field with the next safe available ID
        /// </summary>
        private void CreateUser() {
            // A minimized form is restored first so the new record can be seen.
            if (this.WindowState == FormWindowState.Minimized) {
                this.WindowState = FormWindowState.Normal;
            }

            // The confirmation appears only if some status is not Clean; a New or None status also
            // counts. Only Yes continues, while No or Cancel leave everything as it was.
            // Short-circuit evaluation means the dialog is never shown when all four statuses are
            // Clean.
            if (((gs == RecordStatus.Clean) && (us == RecordStatus.Clean) && (ms == RecordStatus.Clean) && (ss == RecordStatus.Clean))
                || (MessageBox.Show(Translator.Lang.GetString("@UserRegForm_KEY_49"), Translator.Lang.GetString("@UserRegForm_KEY_50"), MessageBoxButtons.YesNoCancel) == DialogResult.Yes)) {

                pnlUserDetails.Enabled = true;
                // Other records are cleaned and the user panel emptied before the user view is
                // shown.
                CleanRecords();
                ClearUserDetails();
                ViewUserDetails();

                // The suggested ID is editable. The Tag gets the current Unix timestamp, the same
                // slot UpdateUserDetails fills with a loaded record's TimeStamp.
                txtUserId.Text = GenNewUserId();
                txtUserId.Tag = DateTimeToUnixTimestamp(DateTime.UtcNow);
                txtUserId.Enabled = true;

                // New users default to the last priority in the list, with the emergency privilege
                // on.
                cmbPriority.SelectedIndex = cmbPriority.Items.Count - 1;
                cbEmi.Checked = true;

                us = RecordStatus.New;

                btnUserSave.Enabled = true;
                btnUserCancel.Visible = true;
                btnUserDelete.Visible = false;

                // The PSN box starts disabled because enhanced registration is unchecked after
                // clearing.
                txtPSN.Enabled = false;

                UpdateSitePrivileges();

                // The snapshot is taken after the defaults and site privileges are applied, so
                // later dirty checks compare against these suggested values.
                userDirty = GetUserString();

                txtUserId.Focus();

                SetGpsFlagStateFromUser();
            }
        }
        /// <summary>
        /// Create new subscriber button handler.  Calls CreateUser
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUserCreate_Click(object sender, EventArgs e) {
            CreateUser();
        }


        #endregion

        /// <summary>
        /// In the user create form, this function suggests a new safe user id
        /// </summary>
        /// <returns>the new user id</returns>
        private string GenNewUserId() {
            // Probes keys "SU_1", "SU_2" and so on, and returns the first number with no entry.
            // Example: keys SU_1, SU_2 and SU_4 give "3". Only allUsers keys are checked.
            int offset = 1;
            bool found;
            do {
                found = false;
                if (allUsers.ContainsKey("SU_" + offset)) {
                    found = true;
                    offset++;
                }
            } while (found);

            return offset.ToString();
        }
        #region Clear Records
        /// <summary>
        /// This function clears the user detail panel
        /// </summary>
        private void ClearUserDetails() {
            // Resets the user panel to blank new-record defaults, including unlocking the ID box.
            txtUserId.Clear();
            txtUserAlias.Clear();
            txtUserNotes.Clear();
            lblUserRecordStatus.RecordStatus = true;
            txtSerialNumber.Clear();
            txtUserMultigroupId.Clear();
            rbMultigroupIdNone.Checked = true;

            cmbPriority.SelectedItem = 0;
            cbGps.Checked = false;
            cbIndoorLocRptCapable.Checked = false;
            cbEnableUnconfirmedLrrp.Checked = false;
            cbEnableFgps.Checked = false;
            cbText.Checked = false;
            cbSwa.Checked = false;
            cbSwt.Checked = false;
            cbPci.Checked = false;
            cbPcr.Checked = false;
            cbDataCallEnabled.Checked = false;
            cbMci.Checked = false;
            cbCai.Checked = false;
            cbRci.Checked = false;
            cbRmi.Checked = false;
            cbRmr.Checked = false;
            cbDi.Checked = false;
            cbDr.Checked = false;
            cbEi.Checked = false;
            cbEr.Checked = false;
            // Emergency is the one privilege box left checked by default, matching CreateUser.
            cbEmi.Checked = true;
            rbEmergencyRevertNone.Checked = true;
            cbSelectAll.Checked = false;
            txtUserId.Enabled = true;

            chbCallReceive.Checked = false;
            chbPrivateCallInit.Checked = false;
            cbEnableEnhRegSecurity.Checked = false;
            // The PSN text goes back to DEFAULT_PSN_STRING, and confirmed transmission defaults to
            // on even though generic data call is off.
            txtPSN.Text = DEFAULT_PSN_STRING;
            cbGenericDataCall.Checked = false;
            cbConfirmedTransmission.Checked = true;
            cbNoCirc.Checked = false;
        }
        #endregion




    }
}
