/*
 * Edits the controller's alert e-mail notification groups: a list of up to five groups, and for
 * the selected group its title, sender, recipients, subject prefix, enabled flag and one trigger
 * checkbox per ControllerAlert value. On Shown it builds the trigger checkboxes, then loads the
 * groups on a background task. Each result is handed to the UI thread through GuiTaskScheduler,
 * and the background task waits for that update before going on. Save writes the form into the
 * selected list item, and Save and Remove send the whole list to the controller, with a retry
 * prompt on failure. isFormDirty is set by changes to the text fields and trigger checkboxes and
 * cleared after a group is shown or saved; it drives the unsaved-changes prompts and the
 * ErrorProvider validation. Closing cancels tokenSource so pending background work stops touching
 * the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SytaDor.AlertsAlarms;
using SytaDor.Connections;
using GalroNex.AlertsAlarms;
using SytaDor.Util.Communication;
using static SytaDor.NnmNak;
using GalroNex.General;
using SytaDor.Util;
using SytaDor.UserRole;
using ComEnum = SytaDor.Util.ComEnum;

namespace GalroNex.AlertsAlarms
{
    public partial class FrmAlertNotifications : Form
    {
        /// <summary>
        /// Add is disabled once the list box holds this many groups; see updateNotificationCount.
        /// </summary>
        private const int MAX_NOTIFICATION_GROUPS = 5;
        /// <summary>
        /// Upper bound on addresses per group, checked in IsValidRecipientAddresses only after
        /// every address has passed, so 21 well-formed addresses still fail with the count message.
        /// </summary>
        private const int MAX_EMAIL_RECIPIENTS_PER_GROUP = 20;
        /// <summary>
        /// Both characters split the recipient text during validation; before saving,
        /// getFaultNotificationGroupFromForm turns the second (comma) into the first (semicolon),
        /// so the order of these two entries matters.
        /// </summary>
        private char[] EMAIL_ADDR_SEPARATOR_CHARS = { ';', ',' };
        /// <summary>
        /// Stays Monitor when no connection is given.
        /// </summary>
        private UserRolesEnum notificationRole = UserRolesEnum.Monitor;

        /// <summary>
        /// Used for loading, saving and the test e-mail; when it is null the form shows a message
        /// and closes as soon as it is shown.
        /// </summary>
        private NtiNetConnection netCon;
        /// <summary>
        /// Same connection as netCon, set together by the connection constructor; SetupCheckboxes
        /// reads it to decide which trigger checkboxes the device supports.
        /// </summary>
        private NtiNetConnection netConn;

        /// <summary>
        /// Set by fieldChangedHandler and checkAllTriggerCheckboxes, and cleared after a group is
        /// shown and after a successful save. While false, isValidFormFields skips every check and
        /// PromptToContinueWithoutSave asks nothing.
        /// </summary>
        private bool isFormDirty;
        /// <summary>
        /// True while the mouse is over Remove or Close, so pnlNotificationDetail_Validating lets
        /// focus leave invalid fields for those buttons.
        /// </summary>
        private bool isDisableValidation = false;
        /// <summary>
        /// True while the mouse is over the group list; pnlNotificationDetail_Validating then also
        /// asks about unsaved changes before the selection may move.
        /// </summary>
        private bool isSelectionChanging = false;
        /// <summary>
        /// Set once the Close button has already asked about unsaved changes, so FormClosing does
        /// not ask a second time.
        /// </summary>
        private bool isCloseButtonPressed = false;

        /// <summary>
        /// CancellationTokenSource used to coordinate a cancellation request for all tasks launched by this form.
        /// </summary>
        /// 
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        /// <summary>
        /// TaskScheduler used to help schedule the GUI updates done by this form.
        /// </summary>
        private TaskScheduler GuiTaskScheduler = null;

        /// <summary>
        /// Create a new Fault Notifications Form
        /// </summary>
        public FrmAlertNotifications()
        {
            // Leaves both connections null, so LoadFaultNotificationGroupsFromController shows its
            // no-connection message and closes the form when it is shown.
            InitializeComponent();
            // Captures the UI thread's context, so the form must be constructed on the UI thread;
            // background tasks schedule their form updates on this scheduler.
            GuiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            flpCtrlNfcTriggers.VerticalScroll.Visible = false;
        }

        /// <summary>
        /// Create a new Fault Notifications form.  Setup Form.
        /// </summary>
        /// <param name="netConn">Controller payload connection</param>
        public FrmAlertNotifications(NtiNetConnection netConn)
        {
            InitializeComponent();
            GuiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            this.netConn = netConn;  
            netCon = netConn;
            // On DRARIZA devices, the Monitor role makes the loaded form read-only.
            notificationRole = netConn.LastKnowUserRole;
        }

        private void SetupControls()
        {
            // Places the error label just past the group box caption. For example, a caption
            // measuring 120.6 pixels gives Left = 25 + 120 = 145, so the ErrorProvider icon sits
            // beside the caption.
            lblEmailRecipientErrorDisplay.Left = 25 + (int)( GetStringPixelLength(groupEmailRecipients.Text,  groupEmailRecipients.Font));
            // Runs after Shown may have replaced this caption for XRT, so the measurement uses the
            // final text.
            lblTriggerErrorDisplay.Left = 25 + ( int)( GetStringPixelLength(groupTriggers.Text, groupTriggers.Font));

        }
        

        /// <summary>
        /// Measures on a throwaway 1x1 bitmap's Graphics because no visible surface is needed;
        /// returns the width in pixels as a float, which callers truncate to int.
        /// </summary>
        private float GetStringPixelLength(string text, Font font)
        {

            SizeF sizeText = new SizeF(0,0);
            using (Graphics   g = Graphics.FromImage(new Bitmap(1, 1)))
            {
               
              // Measures the string using the specified font.
              sizeText = g.MeasureString(text, font);
            }
            return sizeText.Width;
        }

        #region UI Setup

        /// <summary>
        /// Order matters here. The caption change must come before SetupControls measures it, and
        /// the trigger checkboxes must exist before loaded groups map their flags onto them.
        /// </summary>
        private void FrmAlertNotifications_Shown(object sender, EventArgs e)
        {
            if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT)
            {
                groupTriggers.Text = Translator.Lang.GetString("@FrmAlertNotifications_GatewayNotificationTriggers");
            }

            SetupControls();
            SetupCheckboxes();
            LoadFaultNotificationGroupsFromController();
        }

        private void SetReadOnlyForm()
        {
            // The buttons are turned off explicitly as well, because SetFormDisabled(false), which
            // runs just before this during a load, enables Remove and Save.
            this.SetReadOnly(true);
            btnSave.Enabled = false;
            btnAdd.Enabled = false;
            btnRemove.Enabled = false;
            btnSendTestEmail.Enabled = false;

            btnSave.Enabled = false;  

        }


        private void SetupCheckboxes()
        {
            // One checkbox per ControllerAlert value. Its Tag holds that value, which
            // populatePropertiesFromNotificationGroup and getFaultNotificationGroupFromForm use to
            // map checkboxes to trigger flags.
            IEnumerable<ControllerAlert> values = ControllerAlertExtension.GetValues();
            foreach (var val in values)
            {
                CheckBox checkbox = new CheckBox();
                checkbox.Text = val.Description();
                // Programmatic Checked changes also fire this handler, so code that fills the form
                // must reset isFormDirty afterwards.
                checkbox.CheckedChanged += fieldChangedHandler;
                // Keeps Select All in step after the user clicks a single trigger.
                checkbox.MouseUp += chkTrigger_MouseUp;
                checkbox.AutoSize = true;
                checkbox.Tag = val;
                flpCtrlNfcTriggers.Controls.Add(checkbox);
                // Without a connection every trigger checkbox stays enabled; with one, some
                // triggers are enabled only when the device reports the matching feature.
                if ( netConn != null)
                {

                    // Matches alerts by their Description text rather than by enum value.
                    if ((val.Description() == ControllerAlert.SD_CARD_MISSING.Description()) || 
                        (val.Description() == ControllerAlert.LTE_NO_LTE_MODULE.Description()))
                    {
                        checkbox.Enabled = netConn.IsSupports14B;
                    }

                    if ((val.Description() == ControllerAlert.COMMUNICATIONS_PORT_DIRECT_ALERT.Description()) ||
                        (val.Description() == ControllerAlert.COMMUNICATIONS_PORT_NETWORK_ALERT.Description()))
                    {

                        // App types other than XRT and DRARIZA leave these two checkboxes enabled.
                        if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT)
                        {
                            checkbox.Enabled = netConn.IsSupportsXrt15Features;
                        }
                        else if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.DRARIZA)
                        {
                            checkbox.Enabled = netConn.IsSupportRedundantController;
                        }

                    }

                    if (val.Description() == ControllerAlert.ALERT_CONFIGURATION_NACK.Description())
                    {
                        // Enabled only when the connection reports a protocol version above zero.
                        checkbox.Enabled = netConn.ProtocolVersion > 0 ? true : false;
                    }

                }

                
            }

        }

        private void LoadFaultNotificationGroupsFromController()
        {
            // Disables the form and shows the wait cursor until the loaded groups have been
            // applied on the UI thread.
            SetFormDisabled(true);


            // If we have a backing network connection launch a task to load them from the controller.
            if (netCon != null)
            {

                // Start a task to read the faultNotificationGroups
                Task tasky = Task.Factory.StartNew(() =>
                {
                    // Skips the controller call if the form closed before the task started.
                    if (tokenSource.IsCancellationRequested)
                        return;

                    List<NtiFaultNotificationGroup> groups = null;
                    // Default message, kept for a NACK; a timeout replaces it with a
                    // device-specific one. In both cases groups stays null and the form closes.
                    string errorBody = Translator.Lang.GetString("@FrmAlertNotifications_KEY_3");

                    try
                    {
                        groups = netCon.ConfigurationManager.LoadAlertNotificationGroups(tokenSource.Token);
                    }
                    catch (NnmCommNakException )
                    {
                        // NACK response
                    }
                    catch (NnmCommTimeoutException)
                    {
                        // Timeout response
                        errorBody = AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT ? 
                            Translator.Lang.GetString("@FrmAlertNotifications_KEY_21") :
                            Translator.Lang.GetString("@FrmAlertNotifications_KEY_4");
                    }

                    // Runs on GuiTaskScheduler because controls may only be touched on the UI
                    // thread; Wait blocks the pool thread until this update is done.
                    Task.Factory.StartNew (new Action (() =>
                    {

                        // Update the gui
                        if (!tokenSource.IsCancellationRequested)
                        {
                            if (groups != null)
                            {
                                populateNotificationGroupListbox(groups);
                                SetFormDisabled(false);

                                // Runs after SetFormDisabled(false) because that call re-enables
                                // the buttons this turns off. A controller with the monitor
                                // role is read-only.
                                if ((AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.DRARIZA) &&
                                        (notificationRole == UserRolesEnum.Monitor))
                                {
                                    SetReadOnlyForm();
                                }
                                else if (netCon.CachedRebootState.IsDeviceRebootPendingNonLocal == true)
                                {
                                    SetReadOnlyForm();
                                    this.ShowRebootPendingWarning();
                                }

                                
                            }
                            else
                            {

                                // Skips the message box if the form is no longer visible. Close
                                // runs either way, and with no edits made FormClosing asks
                                // nothing.
                                if (this.Visible == true)
                                {
                                    MessageBox.Show(this, errorBody);
                                }
                                // all we can do is normally close the window
                                this.Close();
                            }

                        }

                    }), CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler).Wait();
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);


            }
            else
            {
                // Reached from Shown when the form was built without a connection.
                if (this.Visible == true)
                {
                    MessageBox.Show(this, Translator.Lang.GetString("@FrmAlertNotifications_KEY_5"));
                }
                this.Close();
                
            }
        }

        #endregion

        #region UI Logic



        /// <summary>
        /// All changes to the form's enabled state go through here. It does nothing once closing
        /// has cancelled tokenSource, so late background calls leave the closing form unchanged.
        /// </summary>
        private void SetFormDisabled(bool isDisabled)
        {
            if (!tokenSource.IsCancellationRequested)
            {
                if (this.InvokeRequired == false)
                {
                    pnlEmailNotifications.Enabled = !isDisabled;
                    pnlNotificationDetail.Enabled = !isDisabled;

                    if (!isDisabled)
                    {
                        // Re-enables Add only while fewer than MAX_NOTIFICATION_GROUPS groups
                        // exist.
                        updateNotificationCount();
                    }
                    else
                    {
                        btnAdd.Enabled = false;
                    }

                    btnRemove.Enabled = !isDisabled;

                    btnSave.Enabled = !isDisabled;

                    // With no selected group there is nothing to edit, so the detail panel stays
                    // disabled even when the rest of the form is enabled.
                    if (lstbEmailNfc.SelectedIndex == -1)
                    {
                        pnlNotificationDetail.Enabled = false;
                    }

                    if (isDisabled == true)
                        this.Cursor = Cursors.WaitCursor;
                    else
                        this.Cursor = Cursors.Default;

                }
                else
                {
                    // Called from background tasks, e.g. at the end of a save; Invoke reruns this
                    // method synchronously on the UI thread.
                    this.Invoke(new MethodInvoker(() =>
                    {
                        SetFormDisabled(isDisabled);
                    }));
                }
            }
        }

        /// <summary>
        /// Returns true when there are no unsaved edits or the user answers Yes. No and Cancel both
        /// return false, and callers then keep the current state.
        /// </summary>
        private bool PromptToContinueWithoutSave()
        {
            bool isContinue = true;

            if (isFormDirty)
            {
                DialogResult updateResult = MessageBox.Show(this, Translator.Lang.GetString("@FrmAlertNotifications_KEY_6"),
                                                   Translator.Lang.GetString("@FrmAlertNotifications_KEY_7"), MessageBoxButtons.YesNoCancel);

                if (updateResult != DialogResult.Yes)
                {
                    isContinue = false;
                }

            }
            return isContinue;
        }

        private void lstbEmailNfc_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the selection is cleared, e.g. after the last item is
            // removed.
            if  (lstbEmailNfc.SelectedItem !=null)
            {
                object item = lstbEmailNfc.Items[lstbEmailNfc.SelectedIndex];
                NtiFaultNotificationGroup group = item as NtiFaultNotificationGroup;

                // Replaces every field with the group's stored values, discarding any unsaved
                // edits in the panel.
                populatePropertiesFromNotificationGroup(group);                

                pnlNotificationDetail.Enabled = true;

            }
        }
        /// <summary>
        /// Appends to whatever the list already holds. Selecting index 0 fires
        /// SelectedIndexChanged, which fills the detail panel with the first group.
        /// </summary>
        private void populateNotificationGroupListbox(List<NtiFaultNotificationGroup> notificationGroupList)
        {
            if (notificationGroupList != null)
            {
                foreach (NtiFaultNotificationGroup nfcgroup in notificationGroupList)
                {
                    lstbEmailNfc.Items.Add(nfcgroup);
                }
                
            }

            if (lstbEmailNfc.Items.Count > 0)
            {
                lstbEmailNfc.SelectedIndex = 0;
            }

            updateNotificationCount();
        }

        private void populatePropertiesFromNotificationGroup(NtiFaultNotificationGroup group)
        {
            if (group != null)
            {
                // Clearing first turns Select All off before any trigger is checked, so
                // SetCheckAllToProperState below can only turn it on. Turning it off would fire
                // its handler and uncheck every trigger restored here.
                clearForm();

                txtNotificationTitle.Text = group.Title;
                txtSourceEmailAddress.Text = group.FromAddress;
                txtEmailRcp.Text = group.EmailRecipients;
                txtEmailSubjectPrefix.Text = group.EmailSubjectPrefix;

                // Only trigger numbers 1 through 10 are restored. For each set flag n, the
                // checkbox whose Tag equals (ControllerAlert)n is checked, e.g. flags 2 and 7
                // check exactly those two boxes.
                for (int trigger_count = 1; trigger_count < 11; trigger_count++)
                {
                    if (group.Triggers.IsFlagSet(trigger_count))
                    {
                        foreach (Control control in flpCtrlNfcTriggers.Controls)
                        {
                           CheckBox checkbox = control as CheckBox;

                           if (checkbox != null)
                           {
                               ControllerAlert fnType = (ControllerAlert)checkbox.Tag;

                               if (fnType == (ControllerAlert)trigger_count)
                               {
                                   checkbox.Checked = true;
                               }
                           }
                        }
                    }

                }

                // Turning Select All on fires its CheckedChanged, which re-checks every trigger
                // (no change when all are already checked) and clears the trigger error.
                SetCheckAllToProperState();

                chbGroupEnabled.Checked = group.IsEnabled;
                // The assignments above fired fieldChangedHandler, so the freshly shown group is
                // marked clean here.
                isFormDirty = false;

            }
        }

        private void clearForm()
        {
            txtNotificationTitle.Text = "";
            txtSourceEmailAddress.Text = "";
            txtEmailRcp.Text = "";
            txtEmailSubjectPrefix.Text = "";
            clearAllCheckboxes();
            // Runs last because clearing Select All can call IsTriggerChecked and set a trigger
            // error along the way.
            errorProvider.Clear();

        }
        private NtiFaultNotificationGroup getFaultNotificationGroupFromForm()
        {
            // A new group object is built on every call instead of editing the selected list item;
            // callers decide whether to store it.
            NtiFaultNotificationGroup notificationGroup = new NtiFaultNotificationGroup();
            notificationGroup.Title = txtNotificationTitle.Text;
            notificationGroup.FromAddress = txtSourceEmailAddress.Text;
            notificationGroup.EmailRecipients = txtEmailRcp.Text.Replace(EMAIL_ADDR_SEPARATOR_CHARS[1], EMAIL_ADDR_SEPARATOR_CHARS[0]);
            notificationGroup.EmailSubjectPrefix = txtEmailSubjectPrefix.Text;

            notificationGroup.LocalizedAlertNames = new Dictionary<int, string>();

            foreach (Control control in flpCtrlNfcTriggers.Controls)
            {
                 CheckBox checkbox = control as CheckBox;

                 if ((checkbox != null) && (checkbox.Checked == true))
                 {
                     ControllerAlert fnType = (ControllerAlert)checkbox.Tag;

                     // Each checked box sets the flag numbered by its enum value and records that
                     // alert's description under the same number.
                     notificationGroup.Triggers.SetFlag((int)fnType, true);

                    notificationGroup.LocalizedAlertNames.Add((int)fnType, fnType.Description());
                 }

            }
            notificationGroup.IsEnabled = chbGroupEnabled.Checked;

            return notificationGroup;
        }

        private List<NtiFaultNotificationGroup> getNotifictionGroupsFromListBox()
        {
            // A copy in list order, so removing from it leaves the list box untouched.
            List<NtiFaultNotificationGroup> group = new List<NtiFaultNotificationGroup>();

            for (int i=0; i<lstbEmailNfc.Items.Count;i++)
            {
                NtiFaultNotificationGroup grp = (NtiFaultNotificationGroup) lstbEmailNfc.Items[i];
                group.Add(grp);
            }

            return group;
        }

        #endregion

        #region Button Click Logic

        /// <summary>
        /// Shared by the text boxes and trigger checkboxes. A newly checked trigger means at least
        /// one is set, so the trigger error is cleared at once.
        /// </summary>
        private void fieldChangedHandler(object sender, EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;

            if ((chkBox != null) && (chkBox.Checked))
                errorProvider.SetError(lblTriggerErrorDisplay, string.Empty);

            isFormDirty = true;
        }



        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            addNewNotificationGroup();
        }

        private void addNewNotificationGroup()
        {
            if (PromptToContinueWithoutSave() == true)
            {
                // The new group exists only in the list box until a save sends it to the
                // controller.
                NtiFaultNotificationGroup group = new NtiFaultNotificationGroup();
                group.Title = Translator.Lang.GetString("@FrmAlertNotifications_KEY_8");
                lstbEmailNfc.Items.Add(group);
                // Selecting the group fills the panel via SelectedIndexChanged. clearForm then
                // empties every field, the title box included, so the default title appears only
                // in the list.
                lstbEmailNfc.SelectedItem = group;
                clearForm();
                
                // clearForm unchecked this, so new groups start enabled.
                chbGroupEnabled.Checked = true;
                // Marks the form dirty so the empty fields are validated before focus or the
                // selection can move away.
                isFormDirty = true;
                txtNotificationTitle.Focus();
                pnlNotificationDetail.Enabled = true;


                updateNotificationCount();
            }

        }

        private void updateNotificationCount()
        {
            // For example, with 4 groups Add stays enabled; adding a fifth disables it, and
            // removing one enables it again.
            if (lstbEmailNfc.Items.Count >= MAX_NOTIFICATION_GROUPS)
            {
                btnAdd.Enabled = false;
            }
            else
            {
                btnAdd.Enabled = true;
            }
            
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            removeCurrentNotification();
        }

        private void removeCurrentNotification()
        {
            // Removal is committed to the controller first. The list without the selected group is
            // saved, and the list box changes only in the success callback.
            if (lstbEmailNfc.SelectedItem != null)
            {
                DialogResult remove = MessageBox.Show(this, Translator.Lang.GetString("@FrmAlertNotifications_KEY_9"),
                                                      Translator.Lang.GetString("@FrmAlertNotifications_KEY_10"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                
                if (remove == DialogResult.Yes)
                {
                    int currentIndex = lstbEmailNfc.SelectedIndex;

                    NtiFaultNotificationGroup nfcGroup = (NtiFaultNotificationGroup)lstbEmailNfc.SelectedItem;

                    List<NtiFaultNotificationGroup> groupList = getNotifictionGroupsFromListBox();

                    groupList.Remove(nfcGroup);


                    // The callback runs on the UI thread after a successful save. The form is
                    // disabled in the meantime, so SelectedItem is still the group being removed.
                    SaveFaultNotificationsToController(groupList, () =>
                        {
                            lstbEmailNfc.Items.Remove(lstbEmailNfc.SelectedItem);

                            // Keeps the selection near the removed item. Removing index 1 of 3
                            // selects the new index 1; removing the last of 3 (index 2) selects
                            // index 1.
                            if (lstbEmailNfc.Items.Count > 0)
                            {
                                if (currentIndex < lstbEmailNfc.Items.Count)
                                {
                                    lstbEmailNfc.SelectedIndex = currentIndex;
                                }
                                else if (currentIndex > 0)
                                {
                                    lstbEmailNfc.SelectedIndex = currentIndex - 1;
                                }
                                else
                                {
                                    lstbEmailNfc.SelectedIndex = 0;
                                }
                            }
                            else
                            {
                                // With the list empty, the panel is cleared and disabled and
                                // nothing is left unsaved.
                                clearForm();
                                isFormDirty = false;
                                pnlNotificationDetail.Enabled = false;
                            }


                            updateNotificationCount();

                        });
                    
                }
            }



        }
        /// <summary>
        ///PreConditions: lstbEmailNfc.SelectedItem != null.
        /// </summary>
        private void updateSelectedItemFromForm()
        {
            // Invalid fields leave the selected item unchanged, and the validators show their
            // error icons.
            if ((lstbEmailNfc.SelectedItem != null) && (isValidFormFields() == true))
            {
                NtiFaultNotificationGroup group = getFaultNotificationGroupFromForm();
                // Swaps in a new object, so references to the old item do not see the edits.
                lstbEmailNfc.Items[lstbEmailNfc.SelectedIndex] = group;

            }
        }
        private void btnSendTestEmail_Click(object sender, System.EventArgs e)
        {
            sendTestEmail();
        }

        private void sendTestEmail()
        {
            // The tester form is opened with Show, which does not block, so the form is re-enabled
            // straight away.
            SetFormDisabled(true);

            if ((netCon != null) && (lstbEmailNfc.SelectedItem != null) && (isValidFormFields() == true))
            {
                // Sends the panel's current values, saved or not. When the form is clean,
                // validation is skipped and the values go as they are.
                FrmAlertNotificationTester ant = new FrmAlertNotificationTester(netCon,getFaultNotificationGroupFromForm());

                ant.Show(this);
            }

            SetFormDisabled(false);
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            if (isValidFormFields() == true)
            {
                // Writes the panel into the selected item first, so the whole list sent to the
                // controller includes the edits.
                updateSelectedItemFromForm();
                SaveFaultNotificationsToController(getNotifictionGroupsFromListBox(), null);
            }

        }

        private void SaveFaultNotificationsToController(List<NtiFaultNotificationGroup> groupList, Action postSaveSuccessAction)
        {
            // The save runs on a pool thread and retries for as long as the user picks Retry. On
            // success it clears isFormDirty and runs postSaveSuccessAction on the UI thread.
            SetFormDisabled(true);
            if ((netCon != null) && (groupList != null))
            {
                // Start a task to save the faultNotificationGroups
                Task tasky = Task.Factory.StartNew(() =>
                {
                    bool isRetry = true;
                    bool ret = false;

                    // The loop ends on success, on Cancel in the failure dialog, on a
                    // reboot-in-progress NACK, or when the form closes.
                    while (isRetry == true &&
                           !tokenSource.IsCancellationRequested)
                    {
                        try
                        {
                            ret = netCon.ConfigurationManager.SaveAlertNotificationGroups(tokenSource.Token, 
                                groupList);
                        }
                        catch (NnmCommNakException nnce)
                        {
                            // NACK response
                            ret = false;

                            // A reboot already in progress ends the loop without offering a retry.
                            if (nnce.NakReason == NAK_REASONS.NR_REBOOT_OPERATION_INPROGRESS)
                            {
                                this.ShowRebootPendingWarning();
                                break;  
                            }

                        }
                        catch (NnmCommTimeoutException)
                        {
                            // Timeout response
                            ret = false;
                        }

                        // The dialog and callback run on the UI thread. Wait keeps the pool thread
                        // here until isRetry has been set for the next loop check.
                        Task.Factory.StartNew(new Action(() =>
                        {
                            if (!tokenSource.IsCancellationRequested)
                            {
                                if (!ret)
                                {
                                    DialogResult result = MessageBox.Show(this, Translator.Lang.GetString("@FrmAlertNotifications_KEY_11"),
                                                    Translator.Lang.GetString("@FrmAlertNotifications_KEY_12"),
                                                     MessageBoxButtons.RetryCancel);

                                    if (result != DialogResult.Retry)
                                    {
                                        isRetry = false;
                                    }
                                }
                                else
                                {

                                    isRetry = false;
                                    isFormDirty = false;
                                    if (postSaveSuccessAction != null)
                                    {
                                        postSaveSuccessAction();
                                    }
                                }
                            }

                        }), CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler).Wait();

                       
                    }

                    // Runs on the pool thread, so SetFormDisabled marshals itself through Invoke;
                    // once the form is closing it does nothing.
                    SetFormDisabled(false);


                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }


        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            if (PromptToContinueWithoutSave() == true)
            {
                isCloseButtonPressed = true;
                Close();
            }

        }

        #endregion

        #region Validation Logic

        /// <summary>
        /// Used to avoid validation when using the mouse.  It is when the focus is explicitly changed.
        /// </summary>
        private void btnDisableValidation_MouseEnter(object sender, System.EventArgs e)
        {
            isDisableValidation = true;
        }

        /// <summary>
        /// Used to allow validation again once the mouse leaves the button.
        /// </summary>
        private void btnDisableValidation_MouseLeave(object sender, System.EventArgs e)
        {
            isDisableValidation = false;
        }

        private bool isValidFormFields()
        {
            bool isValid = false;

            if (isFormDirty == true)
            {
                // Uses non-short-circuit & so every check runs and every faulty field gets its
                // error icon at once; an empty title and a bad sender address are both flagged.
                isValid = isValidNotificationTitle() &
                          IsValidSourceEmailAddress() &
                          IsValidRecipientAddresses() &
                          IsTriggerChecked();
            }
            else
            {
                // If the form isn't dirty, it doesn't matter what the contents are.
                isValid = true;
            }

            return isValid;
        }

        private void txtNotificationTitle_Validating(object sender, CancelEventArgs e)
        {
            isValidNotificationTitle();
        }

        private bool isValidNotificationTitle()
        {
            bool isTitleValidAndUnique = false;

            // A title must be non-empty and differ, by exact case-sensitive comparison, from every
            // other group's title. The selected item is skipped by reference.
            if (txtNotificationTitle.Text.Length > 0)
            {
                isTitleValidAndUnique = true;
                for (int i = 0; i < lstbEmailNfc.Items.Count; i++)
                {
                    if (lstbEmailNfc.SelectedItem != lstbEmailNfc.Items[i])
                    {
                        NtiFaultNotificationGroup group = lstbEmailNfc.Items[i] as NtiFaultNotificationGroup;

                        if ((group != null) &&
                             (group.Title == txtNotificationTitle.Text))
                        {
                            isTitleValidAndUnique = false;
                            break;
                        }
                    }
                }

                if (!isTitleValidAndUnique)
                {
                    errorProvider.SetError(txtNotificationTitle, Translator.Lang.GetString("@FrmAlertNotifications_KEY_13"));
                    errorProvider.SetIconAlignment(txtNotificationTitle, ErrorIconAlignment.MiddleLeft);
                    errorProvider.SetIconPadding(txtNotificationTitle, 3);
                }
            }
            else
            {
                 errorProvider.SetError(txtNotificationTitle, Translator.Lang.GetString("@FrmAlertNotifications_KEY_14"));
                 errorProvider.SetIconAlignment(txtNotificationTitle, ErrorIconAlignment.MiddleLeft);
                 errorProvider.SetIconPadding(txtNotificationTitle, 3);            
            }

            if (isTitleValidAndUnique)
            {
                errorProvider.SetError(txtNotificationTitle, string.Empty);
            }

            return isTitleValidAndUnique;
        }

        private void txtSourceEmailAddress_Validating(object sender, CancelEventArgs e)
        {
            IsValidSourceEmailAddress();
        }

        private bool IsValidSourceEmailAddress()
        {
            bool isValidSourceAddress = false;
            isValidSourceAddress = IsValidEmailAddress(txtSourceEmailAddress.Text);
            if (!isValidSourceAddress)
            {
                errorProvider.SetError(txtSourceEmailAddress, Translator.Lang.GetString("@FrmAlertNotifications_KEY_15"));
                errorProvider.SetIconAlignment(txtSourceEmailAddress, ErrorIconAlignment.MiddleLeft);
                errorProvider.SetIconPadding(txtSourceEmailAddress, 3);
            }
            else
            {
                errorProvider.SetError(txtSourceEmailAddress, "");
            }
            return isValidSourceAddress;
        }

        private void txtEmailRcp_Validating(object sender, CancelEventArgs e)
        {
            IsValidRecipientAddresses();
        }


       private bool IsValidRecipientAddresses()
        {
            bool isValidRecipientAdddress = false;

            if (txtEmailRcp.Text.Length>0)
            {
                string trimmedRecipients = txtEmailRcp.Text.Trim();

                // Split string on ';' and ',' characters.
                string[] recipients = trimmedRecipients.Split(EMAIL_ADDR_SEPARATOR_CHARS, StringSplitOptions.RemoveEmptyEntries);

                // Text made only of separators, e.g. ";;", yields no entries, so the flag stays
                // false and the invalid-address error is shown.
                foreach (string emailTmp in recipients)
                {
                    // Any entry longer than 256 characters fails outright.
                    if (emailTmp.Length > 256)
                    {
                        isValidRecipientAdddress = false;
                        break;
                    }
                    else
                    {
                        isValidRecipientAdddress = IsValidEmailAddress(emailTmp);

                        if (!isValidRecipientAdddress)
                            break;
                    }
                }

                if (!isValidRecipientAdddress )
                {
                    errorProvider.SetError(lblEmailRecipientErrorDisplay, Translator.Lang.GetString("@FrmAlertNotifications_KEY_16"));
                    errorProvider.SetIconAlignment(lblEmailRecipientErrorDisplay, ErrorIconAlignment.MiddleLeft);
                    errorProvider.SetIconPadding(lblEmailRecipientErrorDisplay, 3);
                    isValidRecipientAdddress = false;
                }
                else if (recipients.Length > MAX_EMAIL_RECIPIENTS_PER_GROUP)
                {
                    errorProvider.SetError(lblEmailRecipientErrorDisplay, String.Format(Translator.Lang.GetString("@FrmAlertNotifications_KEY_17"), MAX_EMAIL_RECIPIENTS_PER_GROUP));
                    errorProvider.SetIconAlignment(lblEmailRecipientErrorDisplay, ErrorIconAlignment.MiddleLeft);
                    errorProvider.SetIconPadding(lblEmailRecipientErrorDisplay, 3);
                    isValidRecipientAdddress = false;
                }
                else
                {
                    errorProvider.SetError(lblEmailRecipientErrorDisplay, "");
                }
            

            }
            else
            {
                errorProvider.SetError(lblEmailRecipientErrorDisplay, Translator.Lang.GetString("@FrmAlertNotifications_KEY_18"));
                errorProvider.SetIconAlignment(lblEmailRecipientErrorDisplay, ErrorIconAlignment.MiddleLeft);
                errorProvider.SetIconPadding(lblEmailRecipientErrorDisplay, 3);
                isValidRecipientAdddress = false;
            }


            return isValidRecipientAdddress;
        }

        private bool IsValidEmailAddress(string emailAddress)
        {
            bool isValidEmailAddress = false;

            if (emailAddress.Length>0 &&
                emailAddress.IndexOf("@") > -1 &&
                emailAddress.IndexOf(".", emailAddress.IndexOf("@")) > emailAddress.IndexOf("@"))
            {
                return true;
            }


            return isValidEmailAddress;
        }

        private void chkBox_Validating(object sender, CancelEventArgs e)
        {
            IsTriggerChecked();
        }

        private bool IsTriggerChecked()
        {
            // Becomes true at the first checked trigger, counting disabled checkboxes too; XRT
            // devices get a different error text.
            bool isTriggerChecked = false;

            foreach (Control control in flpCtrlNfcTriggers.Controls)
            {
                CheckBox checkbox = control as CheckBox;

                // Have to do this so we don't trigger an errorProvider.SetError to empty string which marks the form dirty
                checkbox.CheckedChanged -= fieldChangedHandler;

                if ((checkbox != null) && (checkbox.Checked == true))
                {
                    isTriggerChecked = true;
                    checkbox.CheckedChanged += fieldChangedHandler;
                    break;
                }
                checkbox.CheckedChanged += fieldChangedHandler;
            }

            if (!isTriggerChecked)
            {
                if ( AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT)
                {
                    errorProvider.SetError(lblTriggerErrorDisplay, Translator.Lang.GetString("@FrmAlertNotifications_KEY_21"));
                }
                else
                {
                    errorProvider.SetError(lblTriggerErrorDisplay, Translator.Lang.GetString("@FrmAlertNotifications_KEY_19"));
                }
                

                errorProvider.SetIconAlignment(lblTriggerErrorDisplay, ErrorIconAlignment.MiddleLeft);
                errorProvider.SetIconPadding(lblTriggerErrorDisplay, 3);
            }
            else
            {
                errorProvider.SetError(lblTriggerErrorDisplay, string.Empty);
            }

            return isTriggerChecked;
        }

        private void FaultNotifications_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only an unsaved-changes prompt answered with No or Cancel stops the close, and that
            // prompt is skipped when the Close button has already asked.
            e.Cancel = false;

            // Prompt to save if the user clicks the close button.
            if ((isCloseButtonPressed == false)  &&  (!PromptToContinueWithoutSave()))
            {
                e.Cancel = true;
            }

            // Once the close goes ahead, cancelling tokenSource makes pending background tasks
            // skip their form updates and turns SetFormDisabled into a no-op.
            if (  (!e.Cancel) && (!tokenSource.IsCancellationRequested))
            {
                tokenSource.Cancel();
            }
        }

        /// <summary>
        ///Validates the notification details before the focus leaves them and, when the selection between
        ///notifications is changing, asks whether to continue without saving.
        /// </summary>
        private void pnlNotificationDetail_Validating(object sender, CancelEventArgs e)
        {
            // Skipped while the mouse is over Remove or Close. With AutoValidate set to
            // EnablePreventFocusChange, setting Cancel keeps focus in the detail panel, which also
            // stops the list selection from changing.
            if (!isDisableValidation)
            {
                if (!isValidFormFields())
                {
                    e.Cancel = true;
                }
                else if (isSelectionChanging)
                {
                    // Only while the mouse is over the list; answering No or Cancel keeps the
                    // current group and its edits.
                    if (!PromptToContinueWithoutSave())
                    {
                        e.Cancel = true;
                    }
                }
            }
        }
        #endregion



        /// <summary>
        /// Marks that the mouse may change the selection between notifications.
        /// </summary>
        private void lstbEmailNfc_MouseEnter(object sender, System.EventArgs e)
        {
            isSelectionChanging = true;
        }

        /// <summary>
        /// Clears the selection change flag when the mouse leaves the notification list.
        /// </summary>
        private void lstbEmailNfc_MouseLeave(object sender, System.EventArgs e)
        {
            isSelectionChanging = false;
        }

        private void SetCheckAllToProperState()
        {
            // An empty trigger panel counts as all checked.
            bool isAllChecked = true;
            foreach (Control control in flpCtrlNfcTriggers.Controls)
            {
                CheckBox checkbox = control as CheckBox;
                if ((checkbox != null) && (checkbox.Checked == false))
                {
                    isAllChecked = false;
                    break;
                }
            }
            
            // Assigns only when the value differs, because assigning fires
            // chbSelectAll_CheckedChanged, which rewrites every trigger.
            if (chbSelectAll.Checked != isAllChecked)
            {
                chbSelectAll.Checked = isAllChecked;
            }
                
        }

        private void chkTrigger_MouseUp(object sender, MouseEventArgs e)
        {
            // Detaches the Select All handler while syncing it. Otherwise unchecking one of ten
            // checked triggers would clear Select All, and its handler would uncheck the other
            // nine.
            chbSelectAll.CheckedChanged -= chbSelectAll_CheckedChanged;
            SetCheckAllToProperState();
            chbSelectAll.CheckedChanged += chbSelectAll_CheckedChanged;

        }

        private void chbSelectAll_MouseUp(object sender, MouseEventArgs e)
        {
            checkAllTriggerCheckboxes(chbSelectAll.Checked);
        }

        private void clearAllCheckboxes()
        {

            foreach (Control control in flpCtrlNfcTriggers.Controls)
            {
                CheckBox checkbox = control as CheckBox;
                if (checkbox != null)
                {
                    checkbox.Checked = false;
                }
            }

            // When Select All was on, this fires its handler, which also unchecks the triggers and
            // runs IsTriggerChecked.
            chbSelectAll.Checked = false;
            chbGroupEnabled.Checked = false; 
        }

        /// <summary>
        /// Also sets checkboxes that SetupCheckboxes disabled, and marks the form dirty even when
        /// nothing changed.
        /// </summary>
        private void checkAllTriggerCheckboxes(bool isChecked)
        {
            foreach (Control control in flpCtrlNfcTriggers.Controls)
            {
                CheckBox checkbox = control as CheckBox;

                if (checkbox != null)
                {
                    checkbox.Checked = isChecked;
                }
            }
            isFormDirty = true;

        }

        private void chbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            checkAllTriggerCheckboxes(chbSelectAll.Checked);
            // Refreshes the trigger error after the bulk change; clearing Select All leaves no
            // trigger checked and shows the error.
            IsTriggerChecked();
        }

        public string nakStr { get; set; }
    }
}
