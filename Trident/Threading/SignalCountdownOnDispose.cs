/*
 * Signals the given countdown once on Dispose, so a using block counts down on exit. Setting
 * DoSignalOnDispose to false skips that signal.
 */
using System;

namespace Trident.Threading
{
    public class SignalCountdownOnDispose : IDisposable
    {
        private CountdownEventHelper theSemaphore;
        public bool DoSignalOnDispose { get; set; }

        public SignalCountdownOnDispose( CountdownEventHelper lockMe )
        {
            theSemaphore = lockMe;
            DoSignalOnDispose = true;
        }

        public void Dispose()
        {
            if (DoSignalOnDispose)
                theSemaphore.Signal();
            theSemaphore = null;
        }
    }
}
