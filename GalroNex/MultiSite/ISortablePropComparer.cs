/*
 * Describes a comparer that also carries the property name and the direction that a sort uses.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace GalroNex.MultiSite {
  public interface ISortablePropComparer<T> : IComparer<T> {
    String SortPropertyName { get; set; }
    ListSortDirection SortDirection { get; set; }
  }
}
