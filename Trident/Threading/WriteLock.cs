using System;
using System.Threading;

namespace Trident.Threading
{
    /// <summary>
    /// A simple, scoped entrypoint into the write mode of a reader/writer lock that will enter and exit for you.
    /// Using is recommended.
    /// </summary>
    public class WriteLock : IDisposable
    {
        LockWrapper<ReaderWriterLockSlim> theLock;

        public WriteLock( LockWrapper<ReaderWriterLockSlim> lockMe )
        {
            theLock = lockMe;
            lockMe.Lock.EnterWriteLock();
            DeadLockHelper.EnterWrite( lockMe.Lock, lockMe.Id );
        }

        public void Dispose()
        {
            DeadLockHelper.ExitWrite( theLock.Lock, theLock.Id );
            theLock.Lock.ExitWriteLock();
            theLock = null;
        }
    }
}
