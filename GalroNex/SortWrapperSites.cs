/*
 * Pairs a ListViewItem with a column index so that list rows can be ordered by that column's
 * subitem text. The fields are internal, so only code in the same assembly can read them.
 * SortComparer casts both arguments to SortWrapperSites, compares only column 1 as integers, and
 * negates the result when ascending is false.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace GalroNex{

    /// <summary>
    /// simple wrapper class to sort any listview by any of its subitem values
    /// </summary>
    public class SortWrapperSites{
        internal ListViewItem sortItem;
        internal int sortColumn;

        public SortWrapperSites(ListViewItem Item,int iColumn){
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
                SortWrapperSites item1 = (SortWrapperSites)x;
                SortWrapperSites item2 = (SortWrapperSites)y;
                int iResult=0;
                // Only column 1 is parsed as Int32, and non-numeric text there makes
                // Convert.ToInt32 throw. Column 0 and every other column use culture-sensitive
                // string.CompareTo, so "10" sorts before "9" in those columns.
                if(item1.sortColumn==1){
                    int d1 = System.Convert.ToInt32(item1.sortItem.SubItems[item1.sortColumn].Text);
                    int d2 = System.Convert.ToInt32(item2.sortItem.SubItems[item2.sortColumn].Text);
                    iResult = d1.CompareTo(d2) * (ascending ? 1 : -1);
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
