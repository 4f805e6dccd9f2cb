using System.Threading.Tasks;
using SytaDor;
using SytaDor.Connections;
using GalroNex.Reboot;
using SytaDor.FileXfer;

namespace GalroNex.Config
{
    public partial class FrmResetConfigurationStatus : FrmRebootStatus
    {
        public FrmResetConfigurationStatus()
        { InitializeComponent(); }

        public FrmResetConfigurationStatus(NtiNetConnection netCon)
        {
            InitializeComponent();

            this.netCon = netCon;

            operatingMode = OperatingMode.SendCommand;
        }

        protected override void DoSendCommand()
        {
            //Make sure we don't have another reboot queued up on this same config session
            if (netCon.CachedRebootState.RebootState != RebootFlags.NoReboot)
            {
                this.lblStatus.Text = Translator.Lang.GetString("@NAK_RebootPendingSameSession_Body");
                SetButtonsForError();
            }
            else
            {
                //NOTE:  In the firmware, the file data flow firmware doesn't know if we're in production or not.
                //       So instead we send a boolean to describe if we should Reboot or Reset (no command is sent by terminal to reconfigure the IESs).
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    // Checked before a transaction is opened, so a cancel made before the task
                    // starts sends nothing.
                    if (tokenSource.IsCancellationRequested)
                        return;

                    NnmTrans trans = new NnmTrans(netCon.Con);

                    NnmResetConfiguration ConReset = new NnmResetConfiguration();
                    ConReset.ResetFlags = 1;
                    HandleSendResults(trans.DoTask(tokenSource.Token, ConReset));
                }, System.Threading.CancellationToken.None, System.Threading.Tasks.TaskCreationOptions.None, System.Threading.Tasks.TaskScheduler.Default);
            }
        }
    }
}
