/*
 * Adapts each value's own CompareTo result into an IComparer<T>, giving ascending order in sorts.
 */
using System;
using System.Collections.Generic;

namespace GalroNex
{
    public  class NormalComparer<T>
        : IComparer<T> where T : IComparable<T>
    {
        public int Compare(T obj1, T obj2)
        {
            return obj1.CompareTo(obj2);
        }
    }
}
