namespace GalroNex.MultiSite
{
    using System.ComponentModel;
    using System.Globalization;
    using System.Net;
    using SytaDor;

    /// <summary>
    ///     One row of the multi-site table as the grid edits it. The bound columns hold the text the
    ///     user typed; ToSite turns them back into a site. The local site row is read-only.
    /// </summary>
    public class NtiMultiSiteData : INotifyPropertyChanged
    {
        #region Private member vars

        /// <summary>
        ///     The site this row was made from; ToSite keeps its other settings
        /// </summary>
        private NtiSite site;

        private string networkId;
        private string siteId;
        private string alias;
        private string host;
        private string port;
        private string notes;

        /// <summary>
        ///     Column values when the row was loaded or last saved, used by IsDirty
        /// </summary>
        private string[] cleanValues;

        #endregion Private member vars

        #region Constructors

        /// <summary>
        ///     A new, empty row (the grid's new row)
        /// </summary>
        public NtiMultiSiteData()
        {
            this.site = new NtiSite();
            this.networkId = string.Empty;
            this.siteId = string.Empty;
            this.alias = string.Empty;
            this.host = string.Empty;
            this.port = string.Empty;
            this.notes = string.Empty;
            this.ClearDirtyFlag();
        }

        /// <summary>
        ///     A row showing a remote site
        /// </summary>
        public NtiMultiSiteData(NtiSite site)
        {
            this.SetSite(site, new IPAddress(site.IP));
            this.ClearDirtyFlag();
        }

        /// <summary>
        ///     The local site row, showing the given address instead of the one in the site
        /// </summary>
        public NtiMultiSiteData(NtiSite site, IPAddress localIp)
        {
            this.IsLocalSite = true;
            this.SetSite(site, localIp);
            this.ClearDirtyFlag();
        }

        #endregion Constructors

        #region Events

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        public string NetworkId
        {
            get { return this.networkId; }
            set { this.SetField(ref this.networkId, value, "NetworkId"); }
        }

        public string SiteId
        {
            get { return this.siteId; }
            set { this.SetField(ref this.siteId, value, "SiteId"); }
        }

        public string Alias
        {
            get { return this.alias; }
            set { this.SetField(ref this.alias, value, "Alias"); }
        }

        public string Host
        {
            get { return this.host; }
            set { this.SetField(ref this.host, value, "Host"); }
        }

        public string Port
        {
            get { return this.port; }
            set { this.SetField(ref this.port, value, "Port"); }
        }

        public string Notes
        {
            get { return this.notes; }
            set { this.SetField(ref this.notes, value, "Notes"); }
        }

        /// <summary>
        ///     True when a column differs from its value at load or last save
        /// </summary>
        [Browsable(false)]
        public bool IsDirty
        {
            get
            {
                string[] values = this.GetValues();
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] != this.cleanValues[i])
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        ///     True for the row of the site this application is connected to
        /// </summary>
        [Browsable(false)]
        public bool IsLocalSite { get; private set; }

        /// <summary>
        ///     The local site row cannot be edited or deleted
        /// </summary>
        [Browsable(false)]
        public bool IsReadOnly
        {
            get { return this.IsLocalSite; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        ///     Takes the current values as the clean state
        /// </summary>
        public void ClearDirtyFlag()
        {
            this.cleanValues = this.GetValues();
        }

        /// <summary>
        ///     Builds the site from the row. Text that is not a number gives id 0; a host or port
        ///     that does not parse keeps the site's own value.
        /// </summary>
        public NtiSite ToSite()
        {
            NtiSite retSite = this.site.DeepCopy();

            int netId;
            retSite.NetworkId = int.TryParse(this.networkId, out netId) ? netId : 0;
            retSite.SiteId = this.GetSiteIdAsInt();
            retSite.Alias = this.alias ?? string.Empty;
            retSite.Note = this.notes ?? string.Empty;

            IPAddress ip;
            if (IPAddress.TryParse(this.host, out ip))
            {
                retSite.IP = ip.GetAddressBytes();
            }

            int portNum = this.GetPortAsInt();
            if (portNum > -1)
            {
                retSite.IPPort = portNum;
            }

            return retSite;
        }

        /// <summary>
        ///     Shows the local site's current settings; the new values are clean, not edits
        /// </summary>
        public void UpdateLocalSiteProperties(NtiSite localSite, IPAddress localIp)
        {
            this.SetSite(localSite, localIp);
            this.ClearDirtyFlag();
        }

        /// <summary>
        ///     SiteId as a number, 0 when it is not one
        /// </summary>
        public int GetSiteIdAsInt()
        {
            int id;
            return int.TryParse(this.siteId, out id) ? id : 0;
        }

        /// <summary>
        ///     SiteId as normalized number text (e.g. "007" gives "7"), empty when it is not a number
        /// </summary>
        public string GetSiteIdAsIntString()
        {
            int id;
            return int.TryParse(this.siteId, out id) ? id.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>
        ///     Host as normalized address text, empty when it is not an address
        /// </summary>
        public string GetHostAsIpString()
        {
            IPAddress ip;
            return IPAddress.TryParse(this.host, out ip) ? ip.ToString() : string.Empty;
        }

        /// <summary>
        ///     Port as a number, -1 when it is not one
        /// </summary>
        public int GetPortAsInt()
        {
            int portNum;
            return int.TryParse(this.port, out portNum) ? portNum : -1;
        }

        private void SetSite(NtiSite newSite, IPAddress ip)
        {
            this.site = newSite;
            this.NetworkId = newSite.NetworkId.ToString(CultureInfo.InvariantCulture);
            this.SiteId = newSite.SiteId.ToString(CultureInfo.InvariantCulture);
            this.Alias = newSite.Alias;
            this.Host = ip.ToString();
            this.Port = newSite.IPPort.ToString(CultureInfo.InvariantCulture);
            this.Notes = newSite.Note;
        }

        private string[] GetValues()
        {
            return new[] { this.networkId, this.siteId, this.alias, this.host, this.port, this.notes };
        }

        private void SetField(ref string field, string value, string propertyName)
        {
            if (field != value)
            {
                field = value;
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        #endregion Methods
    }
}
