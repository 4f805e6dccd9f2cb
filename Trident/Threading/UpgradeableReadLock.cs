using System;
using System.Threading;

namespace Trident.Threading
{
    /// <summary>
    /// A simple, scoped entrypoint into the upgradeable read mode of a reader/writer lock that will enter and exit for you.
    /// Using is recommended.
    /// </summary>
    public class UpgradeableReadLock : IDisposable
    {
        LockWrapper<ReaderWriterLockSlim> theLock;

        public UpgradeableReadLock( LockWrapper<ReaderWriterLockSlim> lockMe )
        {
            theLock = lockMe;
            lockMe.Lock.EnterUpgradeableReadLock();
            DeadLockHelper.EnterUpgradeable( lockMe.Lock, lockMe.Id );
        }

        public void Dispose()
        {
            DeadLockHelper.ExitUpgradeable( theLock.Lock, theLock.Id );
            theLock.Lock.ExitUpgradeableReadLock();
            theLock = null;
        }
    }
}
