/*
 * Wraps a CountdownEvent in the lock-wrapper base, so it gets an Id like other wrappers; passing
 * null to the base makes the instance its own lock object. Waiting is public, while Signal is
 * internal, so only code in this assembly can count the event down.
 */
using System;
using System.Threading;

namespace Trident.Threading
{
    public class CountdownEventHelper : LockWrapperBase
    {
        readonly CountdownEvent evt;

        public CountdownEventHelper( int count, string name )
            : base( null, name )
        {
            evt = new CountdownEvent( count );
        }

        public void Reset( int count )
        {
            evt.Reset( count );
        }

        public void Reset()
        {
            evt.Reset();
        }

        public void Wait()
        {
            evt.Wait();
        }

        public bool Wait( TimeSpan ts )
        {
            return evt.Wait( ts );
        }

        public bool Wait( int milliseconds )
        {
            return evt.Wait( milliseconds );
        }

        public bool IsSet()
        {
            return evt.IsSet;
        }

        /// <summary>
        /// Returns true only when this call brings the count to zero.
        /// </summary>
        internal bool Signal()
        {
            return evt.Signal();
        }

        internal bool Signal( int count )
        {
            return evt.Signal( count );
        }
    }
}
