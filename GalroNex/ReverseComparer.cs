/*
 * Negates each CompareTo result, so sorts using this comparer run in descending order.
 */
using System;
using System.Collections.Generic;

namespace GalroNex
{
    public class ReverseComparer<T>
        : IComparer<T> where T : IComparable<T>
    {
        public int Compare(T obj1, T obj2)
        {
            return -obj1.CompareTo(obj2);
        }
    }
}
