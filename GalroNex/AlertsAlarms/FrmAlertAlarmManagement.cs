/*
 * Shows the alerts a connected controller reports, and for DRARIZA also the alarms of its
 * repeaters, in two read-only grids, and lets the user clear a single controller alert. The
 * constructor builds the grid columns and picks the user role by app type, and the Shown handler
 * does the first load from the connection before subscribing to its update event. Each update or
 * first load rebuilds binding lists from the connection's last known flag containers, and the
 * Clear button sends a clear request with a retry prompt. FormClosing detaches the update handler,
 * so the connection stops calling into the closed form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SytaDor.Connections;
using SytaDor;
using SytaDor.AlertsAlarms;
using SytaDor.Util;
using SytaDor.UserRole;
using ComEnum = SytaDor.Util.ComEnum;

namespace GalroNex.AlertsAlarms
{
	public partial class FrmAlertAlarmManagement : Form
    {
        // Constructor.
        public FrmAlertAlarmManagement(NtiNetConnection netConn)
        {
            // The connection is stored before InitializeComponent because every later load, event
            // subscription and clear request goes through it.
            this.netConn = netConn;

            // InitializeComponent must run first, since it creates the grids that the column setup
            // below adds columns to.
            InitializeComponent();
            SetupControllerAlertColumns();
            // The user role is read only for DRARIZA. XRT and any other app type keep the
            // default role, so the watch-only lockout applies only when that default is
            // Monitor. Repeater columns exist only for DRARIZA.
            if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.DRARIZA)
            {
                // The role is read once here, so a role change on the connection after the form
                // opens does not affect the Monitor lockout applied during loads.
                aaManagement_userrole = netConn.LastKnowUserRole;
                SetupRepeaterAlarmColumns();
            }
            else if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT)
            {
                // XRT uses its own translated caption for the controller group.
                groupControllerAlerts.Text = Translator.Lang.GetString("@FrmAlertManagement.groupControllerAlerts.TextXrt");
                aaManagement_userrole = default(UserRolesEnum);
            }

        }

        private void FrmFaultManagement_Load(object sender, EventArgs e)
        {
        }

        private void FrmAlertAlarmManagement_Shown(object sender, EventArgs e)
        {
            // The first load binds the grids; if it fails, it closes the form before the update
            // event is ever subscribed.
            LoadAlertsAlarmsFromController(false);

            //register for new faults and alarms, unless the first load closed the form
            if (!IsDisposed && DialogResult == DialogResult.None)
                netConn.AlertsAlarmsUpdated += new EventHandler(netConn_AlertsAlarmsUpdated);
        }

        /// <summary>
        /// Raised by the connection when new alert or alarm data arrives, and possibly on a thread
        /// other than the UI thread.
        /// </summary>
        void netConn_AlertsAlarmsUpdated(object sender, EventArgs e)
        {
            UpdateAlertsAlarmsDisplay();
        }

        private void UpdateAlertsAlarmsDisplay()
        {
            // When called off the UI thread, BeginInvoke queues this same method on the UI thread,
            // where InvokeRequired is false and the grids are rebound from the connection's latest
            // data.
            if (!InvokeRequired)
            {
                SetupControllerFaultsDataBinding(netConn.LastKnownControllerAlerts);
                SetupRepeaterFaultsDataBinding(netConn.LastKnownRepeaterAlarms);
                // Pumps pending window messages so the rebound grids repaint at once.
                Application.DoEvents();
            }
            else
                BeginInvoke(new MethodInvoker(UpdateAlertsAlarmsDisplay));
        }

        /// <summary>
        /// Greys out the grids and shows a wait cursor while a request is in progress; passing
        /// false restores them. For app types other than XRT and DRARIZA, the repeater group's
        /// visibility and enabled state are left unchanged.
        /// </summary>
        private void SetFormDisabled(bool isDisabled)
        {
            groupControllerAlerts.Enabled = !isDisabled;

            // Remove all the repeater pieces, since the controllers don't have any repeater alarms.
            if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT)
            {
                groupRepeaterAlarms.Visible = false;
                dgvRepeaterAlarms.Visible = false;

            }
            else if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.DRARIZA)
            {
                groupRepeaterAlarms.Visible = true;
                dgvRepeaterAlarms.Visible = true;
                groupRepeaterAlarms.Enabled = !isDisabled;
            }

            if (isDisabled)
                Cursor = Cursors.WaitCursor;
            else
                Cursor = Cursors.Default;
        }

        /// <summary>
        /// With isRefresh false (first load), success binds the grids and failure closes the form;
        /// with isRefresh true (Refresh button), success only repaints the existing bindings and
        /// failure leaves the form open. A null connection skips everything except re-enabling the
        /// form.
        /// </summary>
        private void LoadAlertsAlarmsFromController(bool isRefresh)
        {
            SetFormDisabled(true);

            if (netConn != null)
            {
                // Asks the connection to fetch fresh alerts and alarms; false means the fetch
                // failed.
                if (netConn.UpdateAlertsAlarms())
                {
                    if (!isRefresh)
                    {
                        SetupControllerFaultsDataBinding(netConn.LastKnownControllerAlerts);
                        SetupRepeaterFaultsDataBinding(netConn.LastKnownRepeaterAlarms);
                    }
                    else
                    {
                        dgvControllerAlerts.Refresh();
                        dgvRepeaterAlarms.Refresh();
                    }

                    // Each grid is sized first to fit all cell contents and then to fit the column
                    // headers.
                    dgvControllerAlerts.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                    dgvControllerAlerts.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);
                    dgvRepeaterAlarms.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                    dgvRepeaterAlarms.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.ColumnHeader);

                    //disable if we only have watch rights
                    if (aaManagement_userrole == UserRolesEnum.Monitor)
                    {
                        // Monitor users can still see the lists, but they cannot click Clear or
                        // request a refresh.
                        dgvControllerAlerts.Enabled = false;
                        dgvRepeaterAlarms.Enabled = false;
                        btnRefresh.Enabled = false;
                    }
                }
                else
                {
                    // The error box is shown only while the form is visible, which it already is
                    // when this runs from the Shown handler.
                    if (Visible)
                    {
                        if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT)
                        {
                            MessageBox.Show(this, Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_16"),
                            Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_2"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show(this, Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_1"),
                            Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_2"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }

                    if (!isRefresh)
                        Close();
                }
            }

            // Runs on every path, including right after Close on a failed first load.
            SetFormDisabled(false);
        }

        /// <summary>
        /// Create and add the columns: the alert code, its name and the "Clear" button.
        /// </summary>
        private void SetupControllerAlertColumns()
        {
            DataGridViewColumn col;

            col = BuildTextColumn(Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_6"), "AlertCodeStr", true);
            col.MinimumWidth = 30;
            col.FillWeight = 75;
            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            // Columns.Add returns the new column's position, which is kept for the click handler.
            // The code column sizes itself to its header rather than taking a share of the fill
            // space.
            AlertCodeColIndex = dgvControllerAlerts.Columns.Add(col);

            col = BuildTextColumn(Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_7"), "AlertName", true);
            col.MinimumWidth = 50;
            col.FillWeight = 400;
            // Fill space is shared by FillWeight among the filling columns: with the name at 400
            // and the button at 75, a spare 475 pixels splits into 400 and 75, subject to the
            // minimum widths.
            AlertNameColIndex = dgvControllerAlerts.Columns.Add(col);

            // A button column with no bound property, so every row shows the same translated
            // button text.
            col = BuildButtonColumn(Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_8"), Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_9"));
            col.MinimumWidth = 70;
            col.FillWeight = 75;
            AlertActionColIndex = dgvControllerAlerts.Columns.Add(col);
        }

        /// <summary>
        /// Create and add the columns: the alarm code, its name and the repeater id.
        /// </summary>
        private void SetupRepeaterAlarmColumns()
        {
            DataGridViewColumn col;

            col = BuildTextColumn(Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_10"), "AlarmCodeStr", true);
            col.MinimumWidth = 30;
            col.FillWeight = 75;
            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            AlarmCodeColIndex = dgvRepeaterAlarms.Columns.Add(col);

            col = BuildTextColumn(Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_11"), "AlarmName", true);
            col.MinimumWidth = 50;
            col.FillWeight = 400;
            AlarmNameColIndex = dgvRepeaterAlarms.Columns.Add(col);

            // This builder overload leaves the column itself editable, but the grid is read-only,
            // so its cells still cannot be edited.
            col = BuildTextColumn(Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_12"), "RepeaterId");
            col.MinimumWidth = 70;
            col.FillWeight = 75;
            AlarmRepeaterIdColIndex = dgvRepeaterAlarms.Columns.Add(col);
        }

        private void dgvControllerAlerts_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // RowIndex is -1 for a header click, which is ignored.
                if (e.RowIndex > -1)
                {
                    // If we clicked on the "Clear" button...
                    if (e.ColumnIndex == dgvControllerAlerts.Columns[AlertActionColIndex].Index)
                    {
                        // The bound item is the NamedControllerAlert built for that row by
                        // GetControllerFaultData.
                        NamedControllerAlert controllerAlert = dgvControllerAlerts.Rows[e.RowIndex].DataBoundItem as NamedControllerAlert;
                        if ((controllerAlert != null) && // Just to make sure. There should always be a valid structure here.
                            ClearControllerAlert(controllerAlert.AlertCode)) 
                        {
                            // The row is removed only after the controller acknowledges the clear;
                            // a cancelled clear leaves the row in place.
                            dgvControllerAlerts.Rows.RemoveAt(e.RowIndex);

                            // Just for good measure, send another fault and alarm request.
                            netConn.UpdateAlertsAlarms();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is written to the console and otherwise swallowed, so the grid
                // remains as it was.
                Console.WriteLine("ex - dgvControllerAlerts_CellClick : " + ex.ToString());
            }
        }

        /// <summary>
        /// On the UI thread, this sends a clear request for one alert code and loops while the user
        /// keeps choosing Retry, returning true only once an acknowledgement arrives. Off the UI
        /// thread, the call is queued on the UI thread and this call returns false.
        /// </summary>
        private bool ClearControllerAlert(int controllerAlertIndex)
        {
            bool isClearSuccessful = false;
            MethodInvoker ClearControllerAlertDelegate = null;

            if (!InvokeRequired)
            {
                SetFormDisabled(true);

                if (netConn.Con != null)
                {
                    bool retry = true;
                    while (retry == true)
                    {
                        // Send it over.
                        NnmTrans trans = new NnmTrans(netConn.Con);
                        NnmAlertClearRequest req = new NnmAlertClearRequest(controllerAlertIndex);
                        // A reply that is not an NnmAck becomes null through the as-cast and is
                        // treated the same as no reply.
                        NnmAck ack = trans.SendWait(req) as NnmAck;

                        if (ack == null)
                        {
                            DialogResult res = MessageBox.Show(this, Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_13"),
                                Translator.Lang.GetString("@FrmAlertAlarmManagement_KEY_14"), MessageBoxButtons.RetryCancel);
                            // Cancel, or closing the prompt, ends the loop with the clear marked
                            // as failed.
                            if (res != DialogResult.Retry)
                                retry = false;
                        }
                        else // It all worked.
                        {
                            retry = false;
                            isClearSuccessful = true;
                        }
                    }
                }

                SetFormDisabled(false);
            }
            else
            {
                if (ClearControllerAlertDelegate == null)
                    ClearControllerAlertDelegate = () => { ClearControllerAlert(controllerAlertIndex); };

                BeginInvoke(ClearControllerAlertDelegate);
            }

            return isClearSuccessful;
        }

        /// <summary>
        /// This overload and BuildTextColumn's other two-argument form leave the column editable by
        /// passing false for isReadOnly.
        /// </summary>
        private DataGridViewTextBoxColumn BuildTextColumn(string headerText, string dataPropertyName)
        {
            return BuildTextColumn(headerText, dataPropertyName, false);
        }

        private DataGridViewTextBoxColumn BuildTextColumn(string headerText, string dataPropertyName, bool isReadOnly)
        {
            var tbCol = new DataGridViewTextBoxColumn();
            BuildColumn(tbCol, headerText, dataPropertyName, isReadOnly);
            return tbCol;
        }

        private DataGridViewCheckBoxColumn BuildCheckColumn(string headerText, string dataPropertyName)
        {
            return BuildCheckColumn(headerText, dataPropertyName, false);
        }

        private DataGridViewCheckBoxColumn BuildCheckColumn(string headerText, string dataPropertyName, bool isReadOnly)
        {
            var chkCol = new DataGridViewCheckBoxColumn();
            BuildColumn(chkCol, headerText, dataPropertyName, isReadOnly);
            return chkCol;
        }

        private DataGridViewComboBoxColumn BuildComboColumn(string headerText, string dataPropertyName, Type enumType)
        {
            return BuildComboColumn(headerText, dataPropertyName, enumType, false);
        }

        private DataGridViewComboBoxColumn BuildComboColumn(string headerText, string dataPropertyName, Type enumType, bool isReadyOnly)
        {
            var cboCol = new DataGridViewComboBoxColumn();
            // The combo's choices are all the values of the given enum type.
            cboCol.DataSource = Enum.GetValues(enumType);
            BuildColumn(cboCol, headerText, dataPropertyName, isReadyOnly);
            return cboCol;
        }

        private DataGridViewButtonColumn BuildButtonColumn(string colName, string buttonTitle)
        {
            var btnCol = new DataGridViewButtonColumn();

            btnCol.HeaderText = "";
            btnCol.Name = colName;
            btnCol.HeaderText = colName;
            btnCol.Text = buttonTitle;

            // Makes every cell show the column's Text instead of a bound value.
            btnCol.UseColumnTextForButtonValue = true;
            return btnCol;
        }

        /// <summary>
        /// DataPropertyName is how each column finds its property on the bound item, since columns
        /// are not generated automatically.
        /// </summary>
        private void BuildColumn(DataGridViewColumn col, string headerText, string dataPropertyName, bool isReadOnly)
        {
            col.HeaderText = headerText;
            col.DataPropertyName = dataPropertyName;
            col.ReadOnly = isReadOnly;
        }

        private void SetupControllerFaultsDataBinding(NtiAlarmsAlertsContainer alertsContainer)
        {
            // A null container leaves the current binding and rows untouched.
            if (alertsContainer != null)
            {
                // Turning off AutoGenerateColumns keeps only the columns added in
                // SetupControllerAlertColumns, filled by matching DataPropertyName.
                dgvControllerAlerts.AutoGenerateColumns = false;
                // Each bind creates a new BindingSource and replaces the previous one held in the
                // field.
                controllerFaultsBindingSource = new BindingSource();
                controllerFaultsBindingSource.DataSource = GetControllerFaultData(alertsContainer);
                dgvControllerAlerts.DataSource = controllerFaultsBindingSource;
            }
        }

        /// <summary>
        /// Adds one row per set flag from 1 to 10. For example, if flags 2 and 5 are set, the list
        /// holds alerts 2 and 5, in that order.
        /// </summary>
        private BindingList<NamedControllerAlert> GetControllerFaultData(NtiAlarmsAlertsContainer alertsContainer)
        {
            BindingList<NamedControllerAlert> controllerFaults = new BindingList<NamedControllerAlert>();

            // The 0th bit doesn't count.
            for (int i = 1; i < 11; i++)
            {
                if (alertsContainer.IsFlagSet(i))
                    controllerFaults.Add(new NamedControllerAlert(i));
            }

            return controllerFaults;
        }

        /// <summary>
        /// Same rules as the controller binding: a null list is ignored, and each call creates a
        /// new BindingSource.
        /// </summary>
        private void SetupRepeaterFaultsDataBinding(List<NtiRepeaterAlarm> repeaterAlarms)
        {
            if (repeaterAlarms != null)
            {
                dgvRepeaterAlarms.AutoGenerateColumns = false;
                repeaterFaultsBindingSource = new BindingSource();
                repeaterFaultsBindingSource.DataSource = GetRepeaterFaultData(repeaterAlarms);
                dgvRepeaterAlarms.DataSource = repeaterFaultsBindingSource;
            }
        }

        /// <summary>
        /// Adds one row for each set flag from 1 to 85 on each repeater, tagged with that
        /// repeater's id, so rows come grouped by repeater in sorted order with ascending codes
        /// within a repeater.
        /// </summary>
        private BindingList<NamedRepeaterAlarm> GetRepeaterFaultData(List<NtiRepeaterAlarm> repeaterAlarms)
        {
            BindingList<NamedRepeaterAlarm> namedRepeaterAlarms = new BindingList<NamedRepeaterAlarm>();
         
            // Sort them so that they show up in order.
            repeaterAlarms.Sort();

            // List.Sort reorders the caller's list in place, which here is the connection's own
            // repeater alarm list.
            foreach (NtiRepeaterAlarm repeaterAlarm in repeaterAlarms)
            {
                // The 0th bit doesn't count.
                for (int i = 1; i < 86; i++)
                {
                    if (repeaterAlarm.RepeaterAlarms.IsFlagSet(i))
                        namedRepeaterAlarms.Add(new NamedRepeaterAlarm(i, repeaterAlarm.RepeaterId));
                }
            }

            return namedRepeaterAlarms;
        }

        /// <summary>
        /// Closing runs FormClosing, which detaches the update handler.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmFaultManagement_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Without this, the connection would keep a reference to the closed form and keep
            // calling its update handler.
            netConn.AlertsAlarmsUpdated -= netConn_AlertsAlarmsUpdated;
        }

        /// <summary>
        /// Handles the "Refresh" button, which refreshes alarms and alerts.
        /// </summary>
		private void btnRefresh_Click(object sender, EventArgs e)
		{
			// Passing true keeps the form open if the fetch fails.
			LoadAlertsAlarmsFromController(true);
		}

        #region Private Variables.

        /// <summary>
        /// The connection this form reads from and sends clear requests through. It is set in the
        /// constructor.
        /// </summary>
        private NtiNetConnection netConn = null;
        /// <summary>
        /// Set in the constructor for DRARIZA and XRT; for other app types it keeps the enum's
        /// default value.
        /// </summary>
        UserRolesEnum aaManagement_userrole;

        /// <summary>
        /// Column positions returned by Columns.Add when the columns are set up.
        /// </summary>
        private int AlertCodeColIndex;
        private int AlertNameColIndex;
        private int AlertActionColIndex;
        private int AlarmCodeColIndex;
        private int AlarmNameColIndex;
        private int AlarmRepeaterIdColIndex;

        /// <summary>
        /// Replaced by a new instance on each successful bind.
        /// </summary>
        private BindingSource controllerFaultsBindingSource = new BindingSource();
		private BindingSource repeaterFaultsBindingSource = new BindingSource();

        #endregion
    }
}
