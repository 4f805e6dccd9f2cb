namespace GalroNex.MultiSite
{
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    ///     Binding list that a bound DataGridView can sort by a column. The items are sorted in
    ///     place with the given comparer, so the list order is the order the grid shows.
    /// </summary>
    /// <typeparam name="T">Item type</typeparam>
    public class SortableBindingList<T> : BindingList<T>
    {
        #region Private member vars

        /// <summary>
        ///     Comparer told the property and direction of each sort
        /// </summary>
        private readonly ISortablePropComparer<T> comparer;

        private bool isSorted;

        private PropertyDescriptor sortProperty;

        private ListSortDirection sortDirection = ListSortDirection.Ascending;

        #endregion Private member vars

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="SortableBindingList{T}" /> class.
        /// </summary>
        /// <param name="comparer">Comparer used to sort the items</param>
        public SortableBindingList(ISortablePropComparer<T> comparer)
        {
            this.comparer = comparer;
        }

        #endregion Constructors

        #region Properties

        /// <inheritdoc />
        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        /// <inheritdoc />
        protected override bool IsSortedCore
        {
            get { return this.isSorted; }
        }

        /// <inheritdoc />
        protected override PropertyDescriptor SortPropertyCore
        {
            get { return this.sortProperty; }
        }

        /// <inheritdoc />
        protected override ListSortDirection SortDirectionCore
        {
            get { return this.sortDirection; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        ///     Sorts the items by the given property and direction
        /// </summary>
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            List<T> items = this.Items as List<T>;
            if (items != null)
            {
                this.comparer.SortPropertyName = prop.Name;
                this.comparer.SortDirection = direction;
                items.Sort(this.comparer);

                this.sortProperty = prop;
                this.sortDirection = direction;
                this.isSorted = true;
            }

            this.OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        /// <summary>
        ///     Forgets the sort; the items keep their current order
        /// </summary>
        protected override void RemoveSortCore()
        {
            this.isSorted = false;
            this.sortProperty = null;
            this.sortDirection = ListSortDirection.Ascending;
        }

        #endregion Methods
    }
}
