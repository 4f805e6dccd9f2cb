using System;
using System.Threading;
using System.Windows.Forms;
using SytaDor;
using SytaDor.Connections;

namespace GalroNex.Reboot
{
    /// <summary>
    /// Status dialog for a command that makes a site reboot. When shown in SendCommand mode it
    /// sends the command (DoSendCommand), shows the progress and then the result. The Cancel
    /// button cancels the pending send and closes the dialog.
    /// </summary>
    public abstract partial class FrmRebootStatus : Form
    {
        /// <summary>
        /// What the dialog does when it is shown.
        /// </summary>
        protected enum OperatingMode
        {
            /// <summary>
            /// Nothing is sent; the dialog only shows its status.
            /// </summary>
            None,
            /// <summary>
            /// The command is sent as soon as the dialog is shown.
            /// </summary>
            SendCommand,
        }

        /// <summary>
        /// The site the command is sent to.
        /// </summary>
        protected NtiNetConnection netCon;

        protected OperatingMode operatingMode = OperatingMode.None;

        /// <summary>
        /// Cancelled by the Cancel button and when the dialog closes, so a send still waiting
        /// for its reply stops.
        /// </summary>
        protected CancellationTokenSource tokenSource = new CancellationTokenSource();

        public FrmRebootStatus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sends the command without blocking and hands the reply to HandleSendResults.
        /// </summary>
        protected abstract void DoSendCommand();

        /// <summary>
        /// Shows the error image and turns the Cancel button into a Close button.
        /// </summary>
        protected void SetButtonsForError()
        {
            this.pbStatus.Image = Properties.Resources.base_exclamationmark_32;
            this.btnCancel.Text = Translator.Lang.GetString("@FrmRebootStatus_Close");
        }

        /// <summary>
        /// Shows the result of the send. An ack is a success, shown with the site's reboot state;
        /// a nak, no reply (timeout) or any other reply is an error. Can be called from any
        /// thread. Nothing is shown once the send was cancelled.
        /// </summary>
        protected void HandleSendResults(NtiNetMsg reply)
        {
            if (InvokeRequired)
            {
                MethodInvoker method = () => HandleSendResults(reply);
                if (!IsDisposed && IsHandleCreated)
                {
                    BeginInvoke(method);
                }
            }
            else
            {
                if (tokenSource.IsCancellationRequested || IsDisposed)
                    return;

                if (reply is NnmAck)
                {
                    this.pbStatus.Image = null;
                    this.btnCancel.Text = Translator.Lang.GetString("@FrmRebootStatus_Close");
                    // The site reports the reboot state that follows (in its pings): it is shown
                    // under the result and follows the site while the dialog is open.
                    ShowSuccessAndRebootState();
                    netCon.CachedRebootState.RebootStateChanged += CachedRebootState_RebootStateChanged;
                }
                else
                {
                    NnmNak nak = reply as NnmNak;
                    if (nak != null)
                    {
                        this.lblStatus.Text = string.Format(Translator.Lang.GetString("@FrmRebootStatus_Nak"), nak.NakReason.Description());
                    }
                    else
                    {
                        this.lblStatus.Text = Translator.Lang.GetString("@FrmRebootStatus_NoResponse");
                    }
                    SetButtonsForError();
                }
            }
        }

        private void ShowSuccessAndRebootState()
        {
            this.lblStatus.Text = Translator.Lang.GetString("@FrmRebootStatus_Success") + Environment.NewLine +
                                  string.Format(Translator.Lang.GetString("@FrmRebootStatus_RebootState"), netCon.CachedRebootState.RebootState);
        }

        private void CachedRebootState_RebootStateChanged(object sender, NtiSiteRebootStateChangedEventArgs e)
        {
            if (!IsDisposed && IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    if (!IsDisposed)
                    {
                        ShowSuccessAndRebootState();
                    }
                }));
            }
        }

        private void FrmRebootStatus_Shown(object sender, EventArgs e)
        {
            if (operatingMode == OperatingMode.SendCommand)
            {
                this.pbStatus.Image = Properties.Resources.wait;
                DoSendCommand();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FrmRebootStatus_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!tokenSource.IsCancellationRequested)
                tokenSource.Cancel();
            if (netCon != null)
                netCon.CachedRebootState.RebootStateChanged -= CachedRebootState_RebootStateChanged;
        }
    }
}
