/*
 * Wraps a HashSet<T> and raises INotifyCollectionChanged events for every change made through its
 * own methods, so bound views can follow set operations. All reads and membership tests go
 * straight to the inner set. Each mutating method first changes the inner set, records which items
 * actually went in or out, and then raises one batched Add or Remove event for them. The event's
 * handler list is kept in a private delegate field that is updated with a lock-free
 * compare-and-swap loop.
 */
namespace Trident.ObservableCollections
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading;

    public class ObservableHashSet<T> : ISet<T>, INotifyCollectionChanged
    {
        /// <summary>
        /// Inner storage; its comparer, taken from the constructor or the default, decides equality
        /// for every operation below.
        /// </summary>
        private readonly HashSet<T> data;

        public ObservableHashSet()
        {
            data = new HashSet<T>();
        }

        public ObservableHashSet(IEnumerable<T> collection)
        {
            data = new HashSet<T>(collection);
        }

        public ObservableHashSet(IEqualityComparer<T> comparer)
        {
            data = new HashSet<T>(comparer);
        }

        public ObservableHashSet(IEnumerable<T> collection, IEqualityComparer<T> comparer)
        {
            data = new HashSet<T>(collection, comparer);
        }

        /// <summary>
        /// Backing delegate for CollectionChanged; null means no subscribers, and every mutator
        /// checks it before building event args.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChanged;

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                // Compare-and-swap loop: build the combined delegate from the value last seen, and
                // publish it only if the field still holds that value. If another thread
                // subscribed in between, CompareExchange returns the newer delegate and the loop
                // retries on top of it, so no subscription is lost.
                var wasValue = collectionChanged;
                var assumedValue = wasValue;
                do
                {
                    wasValue = assumedValue;
                    var desiredValue = (NotifyCollectionChangedEventHandler)System.Delegate.Combine(wasValue, value);
                    assumedValue = Interlocked.CompareExchange(ref collectionChanged, desiredValue, wasValue);
                } while (assumedValue != wasValue);
            }
            remove
            {
                // Same compare-and-swap loop as add, using Delegate.Remove; removing a handler
                // that is not subscribed leaves the list unchanged.
                var wasValue = collectionChanged;
                var assumedValue = wasValue;
                do
                {
                    wasValue = assumedValue;
                    var desiredValue = (NotifyCollectionChangedEventHandler)System.Delegate.Remove(wasValue, value);
                    assumedValue = Interlocked.CompareExchange(ref collectionChanged, desiredValue, wasValue);
                } while (assumedValue != wasValue);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Add(T item)
        {
            // Routes through the explicit ISet<T>.Add so notification happens in one place; the
            // bool result is dropped.
            var isSet = (ISet<T>)this;

            isSet.Add(item);
        }

        public void UnionWith(IEnumerable<T> other)
        {
            // Only items the inner set did not already hold are collected, so a duplicate in other
            // is reported once: for a set {1} and other {1,2,2}, the list is [2].
            var added = new List<T>();
            foreach (var t in other)
            {
                if (data.Add(t))
                {
                    added.Add(t);
                }
            }

            // One Add event carries the whole batch, and none is raised when nothing was new.
            if (added.Any() && collectionChanged != null)
            {
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added));
            }
        }

        public void IntersectWith(IEnumerable<T> other)
        {
            // Starts from a snapshot of every item and drops any item matched in other; what is
            // left is removed. For {1,2,3} intersected with {2,4}, toRemove ends as [1,3]. Each
            // element of other scans the whole list.
            var toRemove = data.ToList();
            foreach (var t in other)
            {
                // Matched with the set's comparer, so items the set considers present in other
                // are kept.
                toRemove.RemoveAll(x => data.Comparer.Equals(x, t));
            }

            foreach (var t in toRemove)
            {
                data.Remove(t);
            }

            if (collectionChanged != null)
            {
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, toRemove));
            }
        }

        public void ExceptWith(IEnumerable<T> other)
        {
            // Collects only items that were actually present, so an item missing from the set or
            // repeated in other is not reported.
            var removed = new List<T>();
            foreach (var t in other)
            {
                if (data.Remove(t))
                {
                    removed.Add(t);
                }
            }

            if (removed.Any() && collectionChanged != null)
            {
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
            }
        }

        public void SymmetricExceptWith(IEnumerable<T> other)
        {
            var added = new List<T>();
            var removed = new List<T>();
            // Other is deduplicated with the set's comparer first, so a repeated item toggles only
            // once. For {1,2} with other {2,3,3}: 2 is removed, 3 is added once, giving {1,3}.
            foreach (var t in new HashSet<T>(other, data.Comparer))
            {
                if (data.Remove(t))
                {
                    removed.Add(t);
                }
                else
                {
                    data.Add(t);
                    added.Add(t);
                }
            }

            // The Remove event is raised before the Add event, so a listener sees removals first.
            if (removed.Any() && collectionChanged != null)
            {
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed));
            }

            if (added.Any() && collectionChanged != null)
            {
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added));
            }
        }

        /// <summary>
        /// The set comparisons delegate to the inner set and raise no events.
        /// </summary>
        public bool IsSubsetOf(IEnumerable<T> other)
        {
            return data.IsSubsetOf(other);
        }

        public bool IsSupersetOf(IEnumerable<T> other)
        {
            return data.IsSupersetOf(other);
        }

        public bool IsProperSupersetOf(IEnumerable<T> other)
        {
            return data.IsProperSupersetOf(other);
        }

        public bool IsProperSubsetOf(IEnumerable<T> other)
        {
            return data.IsProperSubsetOf(other);
        }

        public bool Overlaps(IEnumerable<T> other)
        {
            return data.Overlaps(other);
        }

        public bool SetEquals(IEnumerable<T> other)
        {
            return data.SetEquals(other);
        }

        bool ISet<T>.Add(T item)
        {
            // Notifies only when the item was really inserted; a duplicate returns false and stays
            // silent.
            if (data.Add(item))
            {
                if (collectionChanged != null)
                {
                    collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
                }

                return true;
            }

            return false;
        }

        public void Clear()
        {
            // Snapshot is taken before clearing so the Remove event can still list the items that
            // were dropped.
            var toRemove = data.ToList();
            data.Clear();

            if (collectionChanged != null)
            {
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, toRemove));
            }
        }

        public bool Contains(T item)
        {
            return data.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            data.CopyTo(array, arrayIndex);
        }

        public bool Remove(T item)
        {
            // Raises a single-item Remove event only when the item was present.
            if (data.Remove(item))
            {
                if (collectionChanged != null)
                {
                    collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
                }

                return true;
            }

            return false;
        }

        public int Count
        {
            get
            {
                return data.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
    }
}
