/*
 * Watches ping messages on a connection and shows or clears a warning on a form when the
 * fingerprint carried by the pings differs from a recorded baseline. Con_NnmReceived compares each
 * ping under a lock, then queues the form update on a GUI task scheduler rather than touching the
 * form from the event thread. SetSuFingerprintChangeExpected and SetLocalFingerprintChanged make
 * the next ping the new baseline. Disabled turns tracking off and clears the warning, and Dispose
 * unsubscribes from the connection.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using GalroNex.General;
using SytaDor;
using SytaDor.Connections;

namespace GalroNex.UserReg
{
    public class URChangeTracker : IDisposable
    {
        private NtiConnection con;
        private readonly Form parent;
        private int suFingerprint;
        /// <summary>
        /// Starts true so the first ping received sets the baseline instead of raising a warning.
        /// </summary>
        private bool pendingSuFingerprintUpdate = true;
        private readonly object suFingerprintLock = new object();
        /// <summary>
        /// Tracks whether the warning is currently shown, so a run of differing pings posts one set
        /// and one later clear instead of one update per ping.
        /// </summary>
        private bool didNotifyUser;
        /// <summary>
        /// Checked inside each queued GUI task; once cancelled, updates that are already queued
        /// leave the form alone.
        /// </summary>
        private readonly CancellationToken token;
        public string WarningMessageOnChange { get; set; }
        private bool disabled;
        public bool Disabled
        {
            get
            {
                return disabled;
            } 
            set
            {
                if (value == disabled)
                    return;

                disabled = value;

                // Resetting the flag lets a differing ping after re-enabling show the warning
                // again, since the old baseline is kept.
                if (disabled)
                    lock (suFingerprintLock)
                        didNotifyUser = false;

                if (disabled)
                    Task.Factory.StartNew(() =>
                    {
                        if (token.IsCancellationRequested)
                            return;
                        parent.ClearWarningValue();
                    }, 
                    CancellationToken.None, 
                    TaskCreationOptions.None, 
                    GuiTaskScheduler);
            }
        }

        private readonly TaskScheduler GuiTaskScheduler;

        public URChangeTracker(Form parent, NtiConnection connection, CancellationToken t, string warningMessage, 
            TaskScheduler scheduler = null)
        {
            this.parent = parent;
            con = connection;
            con.NnmReceived += Con_NnmReceived;
            // Without a scheduler argument, the constructor must run on the form's UI thread,
            // because FromCurrentSynchronizationContext throws when the current thread has no
            // synchronization context.
            GuiTaskScheduler = scheduler ?? TaskScheduler.FromCurrentSynchronizationContext();
            token = t;
            WarningMessageOnChange = warningMessage;
        }

        private void Con_NnmReceived(object sender, NtiNetMsg msg)
        {
            if (Disabled)
                return;

            switch ((NetMsgId)msg.OpCode)
            {
                case NetMsgId.CFM_ping:
                {
                    bool turnOn = false;
                    bool turnOff = false;
                    lock (suFingerprintLock)
                    { 
                        NnmPing pmsg = (NnmPing)msg;
                        // Re-baselining example: the baseline is 5, a change is expected, and a
                        // ping carries 7. The baseline becomes 7, any shown warning is cleared,
                        // and the comparison below finds no difference.
                        if (pendingSuFingerprintUpdate)
                        {
                            suFingerprint = pmsg.SuFingerprint;
                            pendingSuFingerprintUpdate = false;
                            if (didNotifyUser)
                            {
                                didNotifyUser = false;
                                turnOff = true;
                            }
                        }

                        // With baseline 5, the first ping carrying 7 sets turnOn, later pings
                        // carrying 7 change nothing, and a ping carrying 5 again sets turnOff.
                        if (suFingerprint != pmsg.SuFingerprint)
                        {
                            if (!didNotifyUser)
                            {
                                turnOn = true;
                                didNotifyUser = true;
                            }
                        }
                        else if (didNotifyUser)
                        {
                            didNotifyUser = false;
                            turnOff = true;
                        }
                    } //end lock
                    // The form update is queued after the lock is released, so the lock is never
                    // held while GUI work is scheduled.
                    if (turnOn)
                        Task.Factory.StartNew(() =>
                        {
                            if (token.IsCancellationRequested)
                                return;
                            parent.SetWarningValue(WarningMessageOnChange, true);
                        }, 
                        CancellationToken.None, 
                        TaskCreationOptions.None, 
                        GuiTaskScheduler);
                    else if (turnOff)
                        Task.Factory.StartNew(() =>
                        {
                            if (token.IsCancellationRequested)
                                return;
                            parent.ClearWarningValue();
                        }, 
                        CancellationToken.None, 
                        TaskCreationOptions.None, 
                        GuiTaskScheduler);
                    break;
                }
            }
        }

        /// <summary>
        /// Passing false cancels a pending re-baseline, so the next differing ping warns against
        /// the old fingerprint.
        /// </summary>
        public void SetSuFingerprintChangeExpected(bool val = true)
        {
            lock(suFingerprintLock)
                pendingSuFingerprintUpdate = val;
        }

        /// <summary>
        /// Unlike SetSuFingerprintChangeExpected, this clears a shown warning at once instead of
        /// waiting for the next ping to re-baseline.
        /// </summary>
        public void SetLocalFingerprintChanged()
        {
            lock (suFingerprintLock)
            {
                pendingSuFingerprintUpdate = true;
                didNotifyUser = false;
            }
            Task.Factory.StartNew(() =>
                                  {
                                      if (token.IsCancellationRequested)
                                          return;
                                      parent.ClearWarningValue();
                                  }, 
                                  CancellationToken.None, 
                                  TaskCreationOptions.None, 
                                  GuiTaskScheduler);
        }

        /// <summary>
        /// Only detaches the handler. GUI tasks already queued may still run unless the token is
        /// cancelled.
        /// </summary>
        public void Dispose()
        {
            con.NnmReceived -= Con_NnmReceived;
        }
    }
}
