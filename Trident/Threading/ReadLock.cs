using System;
using System.Threading;

namespace Trident.Threading
{
    /// <summary>
    /// A simple, scoped entrypoint into the read mode of a reader/writer lock that will enter and exit for you.
    /// Using is recommended.
    /// </summary>
    public class ReadLock : IDisposable
    {
        LockWrapper<ReaderWriterLockSlim> theLock;

        public ReadLock( LockWrapper<ReaderWriterLockSlim> lockMe )
        {
            theLock = lockMe;
            lockMe.Lock.EnterReadLock();
            DeadLockHelper.EnterRead( lockMe.Lock, lockMe.Id );
        }

        public void Dispose()
        {
            DeadLockHelper.ExitRead( theLock.Lock, theLock.Id );
            theLock.Lock.ExitReadLock();
            theLock = null;
        }
    }
}
