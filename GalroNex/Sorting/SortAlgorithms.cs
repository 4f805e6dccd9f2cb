/*
 * Sorts a ListView's items in place by insertion sort, comparing one or more per-item keys in
 * priority order. The column-name overload turns each name into a key that reads that subitem's
 * text. The bool overload passes ascending to ToInvertable on AlphanumComparatorFast.Default and
 * casts the result to IComparer. Both overloads end in the generic method.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Trident;

namespace GalroNex.Sorting
{
    public static class SortAlgorithms
    {
        public static void InsertionSort<T>(this ListView.ListViewItemCollection list, IComparer comparison, params Func<ListViewItem, T>[] fields)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            int count = list.Count;
            for (int i = 1; i < count; i++)
            {
                var orig = list[i];
                list.RemoveAt(i);
                int j = i - 1;
                while (j >= 0)
                {
                    // Keys are tried in order, and Select is lazy, so a later key is read only
                    // when every earlier one compares equal. With all keys equal, or no keys at
                    // all, the result is 0.
                    var cmp = fields.Select(field =>
                    {
                        var val1 = field.Invoke(list[j]);
                        var val2 = field.Invoke(orig);
                        return comparison.Compare(val1, val2);
                    }).FirstOrDefault(diff => diff != 0);
                    // Stopping on equal keeps equal items in their original order. Example: keys A
                    // then B, and item (x,1) follows (x,2). A gives 0; B gives a positive result
                    // if the comparer ranks 2 above 1. So j drops to -1 and the item goes to index
                    // 0.
                    if (cmp <= 0)
                    {
                        break;
                    }
                    j--;
                }

                list.Insert(j + 1, orig);
            }
        }

        public static void InsertionSort(this ListView.ListViewItemCollection list, IComparer comparison, params string[] orderOfColumns)
        {
            var fields = orderOfColumns.Select(name => (Func<ListViewItem, string>) (item => item.SubItems[name].Text)).ToArray();
            list.InsertionSort(comparison, fields);
        }

        public static void InsertionSort(this ListView.ListViewItemCollection list, bool ascending, params string[] orderOfColumns)
        {
            list.InsertionSort((IComparer)AlphanumComparatorFast.Default.ToInvertable(ascending), orderOfColumns);
        }
    }
}
