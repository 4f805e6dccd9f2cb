using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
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
    /// Drives a form's own handlers and lets its queued work run.
    /// </summary>
    internal static class FormDriver
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        /// <summary>
        /// Installs a WinForms context on this thread for a test; returns the context to put back.
        /// </summary>
        public static SynchronizationContext UseFormsContext()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            return previous;
        }

        /// <summary>
        /// The form's UI work (its GuiTaskScheduler) runs on this thread, when PumpUntil lets it.
        /// (Mono's WindowsFormsSynchronizationContext, which the form takes, posts to the first
        /// thread that used it, and in a test run that is another test's thread.)
        /// </summary>
        public static void RunUiWorkHere(Form form)
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new ThreadContext());
            TaskScheduler here = TaskScheduler.FromCurrentSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(previous);
            form.GetType().GetField("GuiTaskScheduler", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, here);
        }

        /// <summary>
        /// Runs what is posted to it on the thread that made it, when that thread handles its
        /// messages.
        /// </summary>
        private sealed class ThreadContext : SynchronizationContext
        {
            private readonly Control marshal = new Control();

            public ThreadContext()
            {
                marshal.CreateControl();
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                marshal.BeginInvoke(d, state);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                marshal.Invoke(d, state);
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        /// <summary>
        /// Lets the form's queued work run until the condition holds.
        /// </summary>
        public static void PumpUntil(Func<bool> condition, int seconds = 20)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }
    }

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
                    PumpUntil(() => alerts.Rows.Count > 0);

                    Assert.Equal(new[] { "Remote Site Connection Lost", "Secondary Controller Missing" },
                                 alerts.Rows.Cast<DataGridViewRow>().Select(r => ((NamedControllerAlert)r.DataBoundItem).AlertName));
                    Assert.Equal(new[] { "AC Power Alarm/2", "VSWR Minor Alarm/2" },
                                 alarms.Rows.Cast<DataGridViewRow>().Select(r => (NamedRepeaterAlarm)r.DataBoundItem)
                                       .Select(a => a.AlarmName + "/" + a.RepeaterId));

                    // The user clicks Clear on the first alert: the site clears it, and the list
                    // follows the next update.
                    int clearColumn = Field<int>(form, "AlertActionColIndex");
                    Call(form, "dgvControllerAlerts_CellClick", alerts, new DataGridViewCellEventArgs(clearColumn, 0));
                    Application.DoEvents();

                    Assert.Equal(new[] { (int)ControllerAlert.SecondaryControllerMissing },
                                 alerts.Rows.Cast<DataGridViewRow>().Select(r => ((NamedControllerAlert)r.DataBoundItem).AlertCode));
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
