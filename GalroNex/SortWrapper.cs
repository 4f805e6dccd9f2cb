/*
 * Pairs a ListViewItem with a column index so that list rows can be ordered by that column's
 * subitem text. SortComparer casts both arguments to SortWrapper, compares columns 0 and 1 as
 * integers and any other column as strings, and negates the result when ascending is false.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace GalroNex{

    /// <summary>
    /// simple wrapper class to sort any listview by any of its subitem values
    /// </summary>
    public class SortWrapper{
        public ListViewItem sortItem;
        public int sortColumn;

        public SortWrapper(ListViewItem Item,int iColumn){
            sortItem=Item;
            sortColumn=iColumn;
        }
        /// <summary>
        /// simple Text property based on the sort column
        /// </summary>
        public string Text{
            get{
                return sortItem.SubItems[sortColumn].Text;
            }
        }

        public class SortComparer:IComparer{
            bool ascending;

            public SortComparer(bool asc){
                ascending=asc;
            }
            public int Compare(object x, object y) {
                SortWrapper item1 = (SortWrapper)x;
                SortWrapper item2 = (SortWrapper)y;
                int iResult=0;
                // The branch is picked from the first item's column alone. Text in columns 0 and 1
                // must parse as Int32, or Convert.ToInt32 throws. Parsing is why "10" sorts after
                // "9" here, where string order would put it before.
                if(item1.sortColumn==0 || item1.sortColumn==1){
                   int d1 = System.Convert.ToInt32(item1.sortItem.SubItems[item1.sortColumn].Text);
                   int d2 = System.Convert.ToInt32(item2.sortItem.SubItems[item2.sortColumn].Text);
                   iResult=d1.CompareTo(d2) * (ascending ? 1 : -1);
                }
                else{
                   string d1=item1.sortItem.SubItems[item1.sortColumn].Text;
                   string d2=item2.sortItem.SubItems[item2.sortColumn].Text;
                   iResult = d1.CompareTo(d2) * (ascending ? 1 : -1);
                }
                return iResult;
                
            }
        }
    }
}
