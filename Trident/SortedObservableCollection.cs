namespace Trident
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>
    /// Attempts to make a list of classes be sorted. Depending on how it is initialised, it will attempt
    /// to sort them using one of the comparer conditions passed in, or default to a Comparer if none provided.
    /// </summary>
    public class SortedObservableCollection<T> : ObservableCollection<T> where T : class
    {
        private readonly IComparer<T> comparer;

        public SortedObservableCollection(IComparer<T> comparer = null)
        {
            // Without a comparer, Comparer<T>.Default requires T to implement IComparable<T> or
            // IComparable, otherwise Compare throws.
            this.comparer = comparer ?? Comparer<T>.Default;
        }

        protected override void InsertItem(int index, T item)
        {
            // The requested index is ignored: the item goes before the first element not less than
            // it, so equal items are inserted ahead of existing ones.
            for (int i = 0; i < Count; i++)
            {
                switch (Math.Sign(comparer.Compare(this[i], item)))
                {
                    case 0:
                    case 1:
                        base.InsertItem(i, item);
                        return;
                }
            }

            base.InsertItem(Count, item);
        }
    }
}
