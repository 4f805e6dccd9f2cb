using System;
using System.Collections.Generic;

namespace GalroNex.General {
  /// <summary>
  /// Compare strings as integers
  /// </summary>
  public class StringAsIntComparer : IComparer<string> {
    /// <summary>
    /// Compares the x to y
    /// </summary>
    /// <param name="x">string version of an integer</param>
    /// <param name="y">string version of an integer</param>
    /// <returns>-1 (x less than y), 0 (x equal to y), 1 (x greater than y)</returns>
    public int Compare(string x, string y) {
      int compareResult = 0;
      int xInt;
      int yInt = -1;
      // A string that cannot be parsed, including null, and any negative number are both marked
      // -1, so both count as non-numeric.
      if (!int.TryParse(x, out xInt)) {
        xInt = -1;
      }
      if (!int.TryParse(y, out yInt)) {
        yInt = -1;
      }

      // Numbers sort first in ascending order and all non-numeric strings compare equal. For
      // example "10", "2", "x", "-3" sorts as 2, 10, then x and -3 in either order.
      if (xInt > -1) {           // check whether x is a num
        if (yInt > -1) {         // both x and y are num
          compareResult = xInt.CompareTo(yInt);
        } else {                   // only x is num
          compareResult = -1;    // treat x < y
        }
      } else {                     // x is not num
        if (yInt > -1) {         // only y is num
          compareResult = 1;     // treat x > y
        } else {                   // both x and y are not num
          compareResult = 0;     
        }
      }
      return compareResult;
    }
  }
}
