using GalroNex.General;
using SytaDor;
using SytaDor.Connections;
using SytaDor.Util;
using SytaDor.Util.Communication;
using SytaDor.smtp;
using ComEnum = SytaDor.Util.ComEnum;
using System;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static GalroNex.Translator;

namespace GalroNex.AlertsAlarms
{
    public partial class FrmSmtpSetup : Form
    {
        /// <summary>
        /// This is the baseline for dirty checks. It stays empty until the first successful load.
        /// </summary>
        private string deviceSettingsStr = string.Empty;
        private TaskScheduler GuiTaskScheduler;
        private NtiNetConnection netCon;
        /// <summary>
        /// There is one source for the form's lifetime. Once cancelled it stays cancelled, so no
        /// later load or save step touches the form.
        /// </summary>
        private CancellationTokenSource tokenSource = new CancellationTokenSource();

        public FrmSmtpSetup(NtiNetConnection netCon)
        {
            this.InitializeComponent();
            // This is captured in the constructor, which runs on the GUI thread, so later tasks
            // can be marshalled back to it.
            this.GuiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            this.netCon = netCon;
        }

        /// <summary>
        /// If the form is newly opened, load all the configured SMTP settings for the device to act as a baseline.
        /// </summary>
        private void FrmSmtpSetup_Shown(object sender, EventArgs e)
        {
            LoadSmtpSettingsFromNti();
        }

        /// <summary>
        /// This checks the current form values versus the last set of values loaded from the device.
        /// True is returned if the form is dirty.
        /// </summary>
        ///<returns>True or False</returns>
        private bool IsFormDirty()
        {
            // The comparison is case-sensitive, so changing only the letter case of a value, such
            // as the password, makes the form dirty.
            return !deviceSettingsStr.Equals(GetFieldValuesStr(), StringComparison.Ordinal);
        }

        /// <summary>
        /// Changes to form settings/values make it 'dirty'.  This refreshes the Save button status.
        /// </summary>
        private void UpdateFormDirtyStatus()
        {
            if (!this.InvokeRequired)
            {
                btnSave.Enabled = IsFormDirty();
            }
            else
            {
                // Invoke blocks the calling thread until the GUI thread has updated the button.
                this.Invoke(new MethodInvoker(UpdateFormDirtyStatus));
            }
        }

        /// <summary>
        /// This combines all form field values to produce one long string for a fairly quick comparison look to see if the settings don't match
        /// the ones last loaded from the device.
        /// </summary>
        /// <returns>A string of all form field values</returns>
        private string GetFieldValuesStr()
        {
            string  curSettings= string.Empty;

            if (!this.InvokeRequired)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(txtHostName.Text);
                sb.Append(nTxtPort.Text);
                sb.Append(chkIsAuthRequired.Checked);
                sb.Append(txtUsername.Text);
                sb.Append(txtPassword.Text);
                sb.Append(chkIsTslConnection.Checked);
                sb.Append(chkIsSslConnection.Checked);

                curSettings = sb.ToString();
            }
            else
            {
                // Invoke blocks the calling thread until the GUI thread returns the string.
                return (string)this.Invoke(new Func<string>(GetFieldValuesStr));
            }

            return curSettings;
        }

        /// <summary>
        /// Set the entire form to read-only.
        /// </summary>
        private void SetReadOnlyForm()
        {
            ControlExtentions.SetReadOnly(this, true);
            btnSave.Enabled = false;
        }

        /// <summary>
        /// This performs a query to the device and reads all the SMTP settings.
        /// </summary>
        private void LoadSmtpSettingsFromNti()
        {
            // The form is disabled until the load either fills the fields or closes the form.
            SetFormEnabled(false);

            if (this.netCon != null)
            {
                // The device query runs on the thread pool so the GUI thread stays responsive
                // while the form is disabled.
                Task.Factory.StartNew(() =>
                {
                    if(tokenSource.IsCancellationRequested)
                    {
                        return; // dont proceed with anything
                    }

                    // data loading...
                    string errorBody = Lang.GetString("@FrmSmtpSetup_KEY_1");
                    // This stays null after a NAK or a timeout, which sends the flow to the error
                    // message and Close below.
                    NtiSmtpSettings results = null;
                    try
                    {
                        results = this.netCon.ConfigurationManager.LoadSmtpSettings(tokenSource.Token);
                    }
                    catch (NnmCommNakException ex)
                    {
                        /* ignore */
                    }
                    catch (NnmCommTimeoutException ex)
                    {
                        errorBody = AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT ? Lang.GetString("@FrmSmtpSetup_KEY_14") : Lang.GetString("@FrmSmtpSetup_KEY_2");
                    }

                    // UI work is posted to the GUI scheduler and the worker waits on it. This
                    // keeps each step in order and keeps control access on the GUI thread.
                    Task.Factory.StartNew(() =>
                    {
                        // FormClosing cancels the token, so this stops any UI work once the form
                        // is closing.
                        if (tokenSource.IsCancellationRequested)
                        {
                            return; // dont proceed with anything
                        }

                        if (results != null)
                        {
                            UpdateFormFromSettings(results);
                            // SetFormEnabled recomputes Save from the new baseline. This overrides
                            // any Save state set by TextChanged events fired while the fields were
                            // being filled.
                            SetFormEnabled(true);

                            // Check if reboot is pending on check/load
                            if (this.netCon.CachedRebootState.IsDeviceRebootPendingNonLocal)
                            {
                                // This must come after SetFormEnabled(true) so that read-only wins
                                // over the re-enabling done just above.
                                SetReadOnlyForm();
                                this.ShowRebootPendingWarning();
                            }               
                        }
                        else
                        {
                            // The message is shown only while the form is visible, but the form is
                            // always closed when loading fails.
                            if (this.Visible)
                            {
                                MessageBox.Show(this, errorBody);
                            }
                            this.Close();
                        }
                    }, CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler).Wait();
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
            else
            {
                if (this.Visible)
                {
                    MessageBox.Show(this, Lang.GetString("@FrmSmtpSetup_KEY_3"));
                }
                this.Close();
            }
        }

        /// <summary>
        /// Once all the settings are loaded, this is called to update all the UI fields with current settings.
        /// </summary>
        /// <param name="settings"></param>
        private void UpdateFormFromSettings(SytaDor.smtp.NtiSmtpSettings settings)
        {
            groupSmtpSettings.Validating -= new CancelEventHandler(groupSmtpSettings_Validating);
            txtHostName.Validating -= new CancelEventHandler(txtHostName_Validating);
            if (settings != null)
            {               
                txtHostName.Text = settings.SmtpHostName;
                nTxtPort.Text = settings.SmtpPort.ToString();
                chkIsAuthRequired.Checked = settings.SmtpAuthRequired;
                txtUsername.Text = settings.SmtpAuthUsername;
                txtPassword.Text = settings.SmtpAuthPassword;
                chkIsSslConnection.Checked = settings.IsSslConnection;
                chkIsTslConnection.Checked = settings.IsTlsConnection;
            }
            // Errors set while the fields were still empty (validation runs when the load disables
            // the group that holds the focus) no longer apply to the loaded values.
            errorProvider.Clear();
            // The baseline is taken after the fields are filled, so the loaded values count as
            // clean and Save stays off until the operator changes something.
            this.deviceSettingsStr = GetFieldValuesStr();
            groupSmtpSettings.Validating += new CancelEventHandler(groupSmtpSettings_Validating);
            txtHostName.Validating += new CancelEventHandler(txtHostName_Validating);
        }

        private NtiSmtpSettings GetSmtpSettingsFromForm()
        {
            NtiSmtpSettings settings = new NtiSmtpSettings();

            settings.SmtpHostName = txtHostName.Text;
            // An empty port field is sent as 25. Non-empty text that fails TryParse leaves port at
            // 0.
            int port = 25;
            if (!String.IsNullOrEmpty(nTxtPort.Text))
            {
                Int32.TryParse(nTxtPort.Text, out port);
            }
            settings.SmtpPort = port;
            settings.SmtpAuthRequired = chkIsAuthRequired.Checked;
            settings.SmtpAuthUsername = txtUsername.Text;
            settings.SmtpAuthPassword = txtPassword.Text;
            settings.IsSslConnection = chkIsSslConnection.Checked;
            settings.IsTlsConnection = chkIsTslConnection.Checked;

            return settings;
        }

        /// <summary>
        /// Sends the updated settings to the device.
        /// </summary>
        /// <param name="settings"></param>
        private void SaveSettingsToNti(SytaDor.smtp.NtiSmtpSettings settings)
        {
            this.SetFormEnabled(false);

            if (settings != null)
            {                
                Task.Factory.StartNew(() =>
                {
                    // Only the GUI task below sets this flag. The worker reads it after Wait()
                    // returns, so each attempt sees the operator's Retry or Cancel choice.
                    bool isRetry = true;
                    while (isRetry && !tokenSource.IsCancellationRequested)
                    {
                        // These are reset on every attempt, so NAK wording from an earlier attempt
                        // does not carry over to a later timeout.
                        string retryTitle = Lang.GetString("@FrmSmtpSetup_KEY_7");
                        string retryBody = Lang.GetString("@FrmSmtpSetup_KEY_6");

                        bool isSuccessful = false;
                        try
                        {
                            isSuccessful = this.netCon.ConfigurationManager.SaveSmtpSettings(tokenSource.Token, settings);
                        }
                        catch (NnmCommNakException ex)
                        {
                            retryTitle = Lang.GetString("@FrmSmtpSetup_KEY_5");
                            retryBody = Lang.GetString("@FrmSmtpSetup_KEY_4");

                            // A pending reboot ends the loop at once without offering Retry, and
                            // gives the form back to the operator.
                            if (ex.NakReason == NnmNak.NAK_REASONS.NR_REBOOT_OPERATION_INPROGRESS)
                            {
                                this.ShowRebootPendingWarning();
                                Task.Factory.StartNew(() => { if (!tokenSource.IsCancellationRequested) this.SetFormEnabled(true); }, CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler).Wait();
                                break;
                            }
                        }
                        catch (NnmCommTimeoutException ex)
                        {
                            /* ignore */
                        }

                        Task.Factory.StartNew(() =>
                        {
                            // If cancelled here, isRetry stays true, but the while condition
                            // checks the token, so the loop still ends.
                            if (tokenSource.IsCancellationRequested)
                            {
                                return; // dont proceed with anything
                            }

                            if (isSuccessful)
                            {
                                isRetry = false;
                                // After a successful save, the baseline becomes the saved values,
                                // so Save stays off until the next change.
                                deviceSettingsStr = GetFieldValuesStr();
                                btnSave.Enabled = false;
                            }
                            else
                            {
                                DialogResult result = MessageBox.Show(this, retryBody, retryTitle,
                                                                    MessageBoxButtons.RetryCancel);
                                if (result != DialogResult.Retry)
                                {
                                    isRetry = false;
                                }
                            }

                            // The form stays disabled between retries and is re-enabled only when
                            // no further attempt will run.
                            if (!isRetry)
                            {
                                this.SetFormEnabled(true);
                            }
                        }, CancellationToken.None, TaskCreationOptions.None, GuiTaskScheduler).Wait();
                    }
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
        }

        /// <summary>
        /// Based on whether this is enabled or not, set the cursor and kill the close button so the form can't be closed.
        /// </summary>
        /// <param name="isEnabled"></param>
        private void SetFormEnabled(bool isEnabled)
        {
            // Disabling the group disables every field inside it. Save is enabled again only if
            // the form is dirty.
            this.groupSmtpSettings.Enabled = isEnabled;
            if (isEnabled)
            {
                this.btnSave.Enabled = IsFormDirty();
            }
            else
            {
                this.btnSave.Enabled = false;
            }
            // Close is disabled while a request runs, so the button cannot close the form
            // mid-request.
            this.btnClose.Enabled = isEnabled;
            this.Cursor = isEnabled ? Cursors.Default : Cursors.WaitCursor;
        }

        #region EventHandlers

        /// <summary>
        /// If the Authentication checkbox is changed, this makes sure the username and password fields reflect the state of the checkbox.
        /// </summary>
        private void chkIsAuthRequired_CheckedChanged(object sender, EventArgs e)
        {
            lblUsername.Enabled = chkIsAuthRequired.Checked;
            lblPassword.Enabled = chkIsAuthRequired.Checked;
            txtUsername.Enabled = chkIsAuthRequired.Checked;
            txtPassword.Enabled = chkIsAuthRequired.Checked;

            // If unticking, remove visible error text and images
            if(chkIsAuthRequired.Checked == false)
            {
                // With authentication off, these fields always validate, so any old error icons
                // would be stale.
                errorProvider.SetError(txtUsername, "");
                errorProvider.SetError(txtPassword, "");
            }

            UpdateFormDirtyStatus();
        }

        /// <summary>
        /// Allows the person to click on the 'text' to invoke the checkbox.
        /// </summary>
        private void lblIsAuthRequired_Click(object sender, EventArgs e)
        {
            // Setting Checked raises CheckedChanged. For this box, that handler also updates the
            // auth fields.
            chkIsAuthRequired.Checked = !chkIsAuthRequired.Checked;
            UpdateFormDirtyStatus();
        }

        private void lblIsSslConnection_Click(object sender, EventArgs e)
        {
            chkIsSslConnection.Checked = !chkIsSslConnection.Checked;
            UpdateFormDirtyStatus();
        }

        private void lblIsTslConnection_Click(object sender, EventArgs e)
        {
            chkIsTslConnection.Checked = !chkIsTslConnection.Checked;
            UpdateFormDirtyStatus();
        }

        /// <summary>
        /// The Save as been clicked so validate the inputs and save to the device.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (IsFormDirty())
            {
                // An entirely empty form is saved without validation. Because of short-circuiting,
                // no error icons are set in that case.
                if (this.IsFormFieldsCleared() || this.IsValidFormFields())
                {
                    SaveSettingsToNti(GetSmtpSettingsFromForm());
                }
            }

            // Clear error messages for fields when all are cleared to prevent a normal RO state from triggering incorrect errors
            if (this.IsFormFieldsCleared())
            {
                errorProvider.SetError(txtHostName, string.Empty);
                errorProvider.SetError(nTxtPort, string.Empty);
            }
        }

        /// <summary>
        /// Close the form as instructed by the user.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// This will (among other things) check if the form is 'dirty' and update the status of the save button.
        /// </summary>
        private void FieldChangedHandler(object sender, EventArgs e)
        {
            this.UpdateFormDirtyStatus();
        }

        #endregion EventHandlers

        #region Validation

        /// <summary>
        /// Check whether all the fields are cleared.
        /// </summary>
        private bool IsFormFieldsCleared()
        {
            return (string.IsNullOrEmpty(txtHostName.Text)
                     && string.IsNullOrEmpty(nTxtPort.Text)
                     && chkIsAuthRequired.Checked == false
                     && string.IsNullOrEmpty(txtUsername.Text)
                     && string.IsNullOrEmpty(txtPassword.Text)
                     && chkIsSslConnection.Checked == false
                     && chkIsTslConnection.Checked == false);
        }

        private bool IsValidFormFields()
        {
            // The checks short-circuit, so after the first failure the later fields' error icons
            // are not refreshed.
            bool fieldsAreValid = IsValidHostName() && IsValidPort()
                            && IsValidUsername() && IsValidPassword();
 
            return fieldsAreValid;
        }

        private void txtHostName_Validating(object sender, CancelEventArgs e)
        {
            IsValidHostName();
            UpdateFormDirtyStatus();
        }

        /// <returns>True or False as to whether the server name is valid</returns>
        private bool IsValidHostName()
        {
            bool serverNameValid = true;
            
            // CheckHostName accepts DNS names, IPv4 and IPv6. It returns Unknown for empty text,
            // so an empty host fails unless the whole form is cleared.
            UriHostNameType formatError = Uri.CheckHostName(txtHostName.Text);

            if (formatError == UriHostNameType.Unknown)
            {
                serverNameValid = false;
            }

            if (!serverNameValid)
            {
                errorProvider.SetError(txtHostName, Lang.GetString("@FrmSmtpSetup_KEY_8"));
            }
            else
            {
                errorProvider.SetError(txtHostName, "");
            }

            return serverNameValid;
        }

        private void nTxtPort_Validating(object sender, CancelEventArgs e)
        {
            IsValidPort();
            UpdateFormDirtyStatus();
        }

        /// <returns>True or False as to whether the port is in valid range</returns>
        private bool IsValidPort()
        {
            // The bounds come from the designer: MinValue 0 and MaxValue 65535.
            bool portValid = nTxtPort.IsTextBoxInRange();

            if (!portValid)
            {
                errorProvider.SetError(nTxtPort, Lang.GetString("@FrmSmtpSetup_KEY_9"));
            }
            else
            {
                errorProvider.SetError(nTxtPort, "");
            }
            return portValid;
        }

        private void txtUsername_Validating(object sender, CancelEventArgs e)
        {
            IsValidUsername();
            UpdateFormDirtyStatus();
        }

        /// <returns>True or False as to whether the username has some input</returns>
        private bool IsValidUsername()
        {
            bool userNameValid = false;
            if (chkIsAuthRequired.Checked)
            {
                // Any non-empty text passes, including text that is only whitespace.
                if (txtUsername.Text.Length > 0)
                {
                    userNameValid = true;
                }
            }
            else
            {
                // Username/password not needed since authentication is not required
                userNameValid = true;
            }

            if (!userNameValid)
            {
                errorProvider.SetError(txtUsername, Lang.GetString("@FrmSmtpSetup_KEY_10"));
            }
            else
            {
                errorProvider.SetError(txtUsername, "");
            }

            return userNameValid;
        }

        private void txtPassword_Validating(object sender, CancelEventArgs e)
        {
            IsValidPassword();
            UpdateFormDirtyStatus();
        }

        /// <returns>True or False as to whether the password has some input</returns>
        private bool IsValidPassword()
        {
            bool passwordValid = false;
            if (chkIsAuthRequired.Checked)
            {
                // Any non-empty text passes, including text that is only whitespace.
                if (txtPassword.Text.Length > 0)
                {
                    passwordValid = true;
                }
            }
            else
            {
                // Password not needed since authentication is not required
                passwordValid = true;
            }

            if (!passwordValid)
            {
                errorProvider.SetError(txtPassword, Lang.GetString("@FrmSmtpSetup_KEY_12"));
            }
            else
            {
                errorProvider.SetError(txtPassword, "");
            }

            return passwordValid;
        }

        private void groupSmtpSettings_Validating(object sender, CancelEventArgs e)
        {
            IsValidFormFields();
            UpdateFormDirtyStatus();
        }
        #endregion Validation

        /// <summary>
        /// If the form is closed, cancel any running device request so closing doesn't wait till it finishes.
        /// </summary>
        private void FrmSmtpSetup_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling lets a running load or save stop, and the token checks skip any pending
            // UI work.
            if (!tokenSource.IsCancellationRequested)
            {
                tokenSource.Cancel();
            }
        }

    }
}
