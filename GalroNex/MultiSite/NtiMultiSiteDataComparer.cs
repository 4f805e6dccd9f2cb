namespace GalroNex.MultiSite
{
    using System.ComponentModel;
    using System.Net;
    using General;

    /// <summary>
    ///     Orders multi-site rows by one of their bound columns: ids and port as numbers, the host
    ///     as an IP address, alias and notes in natural text order.
    /// </summary>
    public class NtiMultiSiteDataComparer : ISortablePropComparer<NtiMultiSiteData>
    {
        #region Private member vars

        private readonly StringAsIntComparer intComparer = new StringAsIntComparer();

        private readonly IpAddrComparer ipComparer = new IpAddrComparer();

        private readonly AlphaNumericComparer textComparer = new AlphaNumericComparer();

        #endregion Private member vars

        #region Properties

        /// <summary>
        ///     Name of the NtiMultiSiteData property to sort by
        /// </summary>
        public string SortPropertyName { get; set; }

        /// <summary>
        ///     Sort direction
        /// </summary>
        public ListSortDirection SortDirection { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        ///     Compares two rows by SortPropertyName; a descending sort reverses the result.
        /// </summary>
        public int Compare(NtiMultiSiteData x, NtiMultiSiteData y)
        {
            int compareResult = 0;

            switch (this.SortPropertyName)
            {
                case "NetworkId":
                    compareResult = this.intComparer.Compare(x.NetworkId, y.NetworkId);
                    break;
                case "SiteId":
                    compareResult = this.intComparer.Compare(x.SiteId, y.SiteId);
                    break;
                case "Port":
                    compareResult = this.intComparer.Compare(x.Port, y.Port);
                    break;
                case "Host":
                    compareResult = this.ipComparer.Compare(ParseIp(x.Host), ParseIp(y.Host));
                    break;
                case "Alias":
                    compareResult = this.textComparer.Compare(x.Alias ?? string.Empty, y.Alias ?? string.Empty);
                    break;
                case "Notes":
                    compareResult = this.textComparer.Compare(x.Notes ?? string.Empty, y.Notes ?? string.Empty);
                    break;
            }

            if (this.SortDirection == ListSortDirection.Descending)
            {
                compareResult = -compareResult;
            }

            return compareResult;
        }

        /// <summary>
        ///     Parses a host text; text that is not an address gives null.
        /// </summary>
        private static IPAddress ParseIp(string host)
        {
            IPAddress ip;
            IPAddress.TryParse(host, out ip);
            return ip;
        }

        #endregion Methods
    }
}
