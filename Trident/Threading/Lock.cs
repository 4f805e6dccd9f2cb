using System;
using System.Threading;

namespace Trident.Threading
{
    /// <summary>
    /// A simple, scoped entrypoint into a lock that will enter and exit for you.
    /// Using is recommended.
    /// </summary>
    public class Lock : IDisposable
    {
        LockWrapper<object> theLock;

        /// <summary>
        /// Entered here and exited in Dispose, so dispose on the same thread, exactly once. A
        /// second Dispose dereferences null and throws.
        /// </summary>
        public Lock( LockWrapper<object> lockMe )
        {
            theLock = lockMe;
            Monitor.Enter( lockMe.Lock );
        }

        public void Dispose()
        {
            Monitor.Exit( theLock.Lock );
            theLock = null;
        }
    }
}
