/*
 * Declares the ascending or descending sort choice and the delegate signatures for plain
 * callbacks, a path callback, and item-indexed and indexing-completed events.
 */
namespace GalroNex.EventLogViewer
{
    public enum EVENT_SORT_ORDERS { ASCENDING, DESCENDING }
    public delegate void EmptyParamDel();
    public delegate void StringParamDel(string path);
    public delegate void IndexingCompletedHandler(object sender, IndexingCompletedEventArgs e);
    public delegate void ItemIndexedHandler(object sender, ItemsIndexedEventArgs e);
}
