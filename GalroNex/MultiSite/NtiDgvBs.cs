namespace GalroNex.MultiSite
{
    using System.Windows.Forms;

    /// <summary>
    ///     Datagridview binding handling AddNew method
    ///     Reason for this being, when AddNew is called, immediately calling Clear then setting DataSource again(to refresh the grid data)
    ///     caused the DataGridNotification to fire dgv_CurrentCellChanged, while the AddNew operation was still processing.  This cause the
    ///     call to CellValueChanged to return null value for the AddNew'd object, which threw an exception, thus AddNew never got called.
    ///
    ///     This class overrides the AddNew method and returns earlier before calling the base class and setting the DataSource and Clear.
    /// </summary>
    public class NtiDgvBs : BindingSource
    {
        /// <summary>
        ///     Gets the Dataview that this DgvBs applies to.
        /// </summary>
        public DataGridView Dgv { get; set; }

        /// <summary>
        ///     Mono's grid takes its new row out of Rows before it calls AddNew, so there the row
        ///     count equals Count on every call and says nothing about an item already added.
        /// </summary>
        private static readonly bool IsMono = System.Type.GetType("Mono.Runtime") != null;

        /// <summary>
        ///     If we have already added a new row this function will
        ///     return that object and not add another.
        ///     This is used for the last row of the dataview object.
        /// </summary>
        /// <returns> 
        ///     A new object added to the collection.
        /// </returns>
        public override object AddNew()
        {
            object addedNew;
            // A grid with AllowUserToAddRows shows one extra new row. When the grid row count
            // equals Count, the new row's item is already in the list, so it is returned and a
            // second item is not added.
            if ((Dgv != null) && (Dgv.Rows.Count == Count) && !IsMono)
            {   // we already added a new row nothing to do just return last entry
                addedNew = this[Count - 1];
            }
            else
            {
                addedNew = base.AddNew();
            }

            return addedNew;
        }
    }
}
