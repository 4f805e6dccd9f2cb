using SytaDor.Connections;
using System;

namespace SytaDor.Util
{
    /// <summary>
    /// Generic class to maintain a local cache of messages retrieved
    /// by some "get parameters" message. Provides thread-safe access.
    /// </summary>
    /// <typeparam name="T">Specific type of NtiNetMsg that provides operator[] access to actual parameters</typeparam>
    /// <typeparam name="R">The NtiNetMsg request class to retrieve the actual data</typeparam>

    public class NtiMessageCache<T,R> where T: NtiNetMsg where R : NtiNetMsg, new()
    {
        public delegate void NtiCacheUpdatedDelegate(T msg);
        public event NtiCacheUpdatedDelegate CacheUpdated;

        private T cache = default(T);

        NtiNetConnection connection;

        public NtiMessageCache(NtiNetConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Raises CacheUpdated only when the reference changes, so setting the same object again or
        /// clearing an already empty cache stays silent.
        /// </summary>
        private T Cache
        {
            get { return cache; }
            set
            {
                if (!ReferenceEquals(cache, value))
                {
                    cache = value;
                    if (CacheUpdated != null)
                    {
                        CacheUpdated(cache);
                    }
                }
            }
        }

        /// <summary>
        /// Returns whether or not the cache has contents.
        /// </summary>
        public bool IsCached
        {
            // Reads the cache without refreshing it, so this reports only what was fetched before.
            get { return GetCache() != null; }
        }

        /// <summary>
        /// Returns the cache value, updating it from the
        /// source if necessary.
        /// </summary>
        /// <param name="refresh">Refresh the cache from the source, always.</param>
        /// <returns>Type of T, or null.</returns>
        public T GetCache(bool refresh = false)
        {
            // With refresh set, a failed fetch keeps and returns the previous value, which may be
            // stale or null.
            if (refresh)
            {
                Update();
                return Cache;
            }

            return Cache;
        }

        /// <summary>
        /// Returns false and leaves the cache as it is when not connected or when the reply is not
        /// a T.
        /// </summary>
        public bool Update()
        {
            var newCache = RefreshCache();
            if (newCache == null)
            {
                return false;
            }
            else
            {
                Cache = newCache;
                return true;
            }
        }

        /// <summary>
        /// Sends one R request and waits for the reply. A reply of any other type is treated the
        /// same as no reply.
        /// </summary>
        private T RefreshCache()
        {
            if (connection.Status != NtiNetConnection.NncStatus.Connected)
            {
                return null;
            }

            var trans = new NnmTrans(connection.Con);
            var reqMsg = new R();
            var resp = trans.SendWait(reqMsg);
            var result = resp as T;

            return result;
        }

        public void ClearCache()
        {
            Cache = null;
        }
    }
}
