using System;
using System.Collections.Generic;
using System.Threading;

namespace Trident.Threading
{
    public abstract class LockWrapperBase : IDisposable
    {
        private static UInt64 nextId = 0;
        private static readonly object nextIdLock = new object();
        /// <summary>
        /// Ids start at 0 and are unique per process. The increment is locked so concurrent
        /// constructors never share an id.
        /// </summary>
        protected static UInt64 NextId()
        {
            lock (nextIdLock)
            {
                return nextId++;
            }
        }

        /// <summary>
        /// Gets the unique ID of this lock.  Useful for tracking th ativity of one specific lock.
        /// Read only.  If you need to change an ID, Dispose this and start over.
        /// </summary>
        public UInt64 Id
        {
            get { return myId; }
        }

        private readonly UInt64 myId;
        protected object myLock;

        protected bool isDisposed;

        /// <summary>
        /// To save space, if you don't pass a non-null lock to this, this class will just use
        /// itself as the lock.
        /// </summary>
        /// <param name="theLock"></param>
        protected LockWrapperBase( object theLock, string name )
        {
            // With no lock supplied, the wrapper itself serves as the lock object.
            myLock = theLock != null ? theLock : this;
            myId = NextId();
        }

        /// <summary>
        /// Repeated calls do nothing. After the first call myLock is null, so Lock returns null.
        /// </summary>
        public void Dispose()
        {
            if (!isDisposed)
            {
                isDisposed = true;
                DeadLockHelper.DeregisterLock( myId );
                myLock = null;
            }
        }
    }

    /// <summary>
    /// This is basically a wrapper for a semaphore, for ease of debugging.
    /// </summary>
    public class LockWrapper< LOCKT > : LockWrapperBase where LOCKT : class, new()
    {
        public LOCKT Lock
        {
            // Returns null when myLock is not a LOCKT, which includes after Dispose.
            get { return myLock as LOCKT; }
            private set { myLock = value; }
        }

        /// <summary>
        /// DO NOT CALL THIS DIRECTLY!
        /// Call the other constructor, w/the description first.
        /// If theLock is NULL, a new instance of your Lock type will be created.
        /// </summary>
        /// <param name="theLock"></param>
        /// <param name="description"></param>
        public LockWrapper( LOCKT theLock, string theDescription, IEnumerable< string > supercedes = null)
            : this( theLock, theDescription )
        {
        }

        private LockWrapper( LOCKT theLock, string name )
            : base( theLock, name )
        {
            // When the base fell back to the wrapper itself, a fresh LOCKT replaces it, so Lock is
            // non-null until Dispose.
            if (Lock == null)
                Lock = new LOCKT();
        }

        /// <summary>
        /// Creates a new Lock wrapper.
        /// </summary>
        /// <param name="description">A simple, non-changing text name for this lock.</param>
        public LockWrapper( string theDescription, IEnumerable< string > supercedes = null )
            : this( new LOCKT(), theDescription, supercedes )
        {
        }
    }
}
