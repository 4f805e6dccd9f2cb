using System;
using System.Collections.Generic;
using System.Net;

namespace GalroNex.General {
    /// <summary>
    /// Provides a method to compare pair of IPv4 addresses
    /// </summary>
    public class IpAddrComparer : IComparer<IPAddress> {
        #region IComparer<IPAddress> Members
        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than,
        /// equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare</param>
        /// <param name="y">The second object to compare</param>
        /// <returns>
        /// A signed integer that indicates the relative values of x and y.
        /// x &lt; y - Less than zero.
        /// x == y - Zero.
        /// x &gt; y - Greater than zero.
        /// </returns>
        public int Compare(IPAddress x, IPAddress y) {
            int compareResult = 0;

            if (x != null) {
                if (y != null) {
                    byte[] xAddrBytes = x.GetAddressBytes();
                    byte[] yAddrBytes = y.GetAddressBytes();
                    for (int byteIt = 0; byteIt < xAddrBytes.Length && byteIt < yAddrBytes.Length; byteIt++) {
                        compareResult = xAddrBytes[byteIt].CompareTo(yAddrBytes[byteIt]);
                        if (compareResult != 0) {
                            break;
                        }
                    }
                }
                else {
                    // A non-null address sorts before null, so nulls go to the end of a sorted
                    // list.
                    compareResult = -1;
                }
            }
            else if (y != null) {
                compareResult = 1;
            }
            else {
                compareResult = 0;
            }
            return compareResult;
        }

        public IpAddrComparer() {

        }
        #endregion
    }
}
