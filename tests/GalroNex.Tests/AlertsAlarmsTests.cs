using System;
using System.Linq;
using System.Windows.Forms;
using GalroNex.AlertsAlarms;
using SytaDor.AlertsAlarms;
using SytaDor.Connections;
using SytaDor.Util;
using SytaDor.Util.ComEnum;
using Xunit;
using static GalroNex.Tests.FormDriver;

namespace GalroNex.Tests
{
    /// <summary>
    /// Alerts and alarms (FrmAlertAlarmManagement) against the stand-in.
    /// </summary>
    [Collection("AlertsAlarms")]
    public class AlertsAlarmsTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public AlertsAlarmsTests(SiteFixture site)
        {
            this.site = site;
            // This class shares the "AlertsAlarms" collection, whose definition below turns off
            // xUnit's parallel runs for it.
            AppIdentifier.Instance.AppType = DeviceTypeEnum.DRARIZA;
        }

        [Fact]
        public void ActiveAlertsAndAlarmsAreListedAndAnAlertIsCleared()
        {
            NtiNetConnection netCon;
            MelderiaNetConnMgr mgr = site.Connect("admin", "admin123", out netCon);
            try
            {
                using (FrmAlertAlarmManagement form = new FrmAlertAlarmManagement(netCon))
                {
                    form.Show();
                    DataGridView alerts = Field<DataGridView>(form, "dgvControllerAlerts");
                    DataGridView alarms = Field<DataGridView>(form, "dgvRepeaterAlarms");
                    // The grids fill only after the first update from the site.
                    PumpUntil(() => alerts.Rows.Count > 0);

                    // The order and names come from the seeded controller alerts and repeater
                    // alarms.
                    Assert.Equal(new[] { "Remote Site Connection Lost", "Secondary Controller Missing" },
                                 alerts.Rows.Cast<DataGridViewRow>().Select(r => ((NamedControllerAlert)r.DataBoundItem).AlertName));
                    Assert.Equal(new[] { "AC Power Alarm/2", "VSWR Minor Alarm/2" },
                                 alarms.Rows.Cast<DataGridViewRow>().Select(r => (NamedRepeaterAlarm)r.DataBoundItem)
                                       .Select(a => a.AlarmName + "/" + a.RepeaterId));

                    // The user clicks Clear on the first alert: the site clears it, and the list
                    // follows the next update.
                    int clearColumn = Field<int>(form, "AlertActionColIndex");
                    // The column index comes from the form's own field, so a column move does not
                    // break the click. Row 0 is the first alert.
                    Call(form, "dgvControllerAlerts_CellClick", alerts, new DataGridViewCellEventArgs(clearColumn, 0));
                    Application.DoEvents();

                    Assert.Equal(new[] { (int)ControllerAlert.SecondaryControllerMissing },
                                 alerts.Rows.Cast<DataGridViewRow>().Select(r => ((NamedControllerAlert)r.DataBoundItem).AlertCode));
                    // Checks the site itself, not only the grid.
                    Assert.False(site.Host.Site.ControllerAlerts.IsFlagSet((int)ControllerAlert.RemoteSiteConnectionLost));
                }
            }
            finally
            {
                mgr.Stop();
            }
        }
    }

    /// <summary>
    /// The alert screens' tests: their forms are not driven while other tests drive forms.
    /// </summary>
    [CollectionDefinition("AlertsAlarms", DisableParallelization = true)]
    public class AlertsAlarmsCollection
    {
    }
}
