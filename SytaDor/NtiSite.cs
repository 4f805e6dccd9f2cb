using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace SytaDor
{   
  /// <summary>
  /// This class represents a site within a network.  It holds all information
  /// specific to a Network Manager Site. This includes a list of neighbor sites 
  /// and any other information or details that a user may configure.  Note that
  /// this object does not include any status information.  Status information for
  /// the site can be found in NtiSiteStatus.
  /// </summary>
    public class NtiSite : IComparer<NtiSite>
    {
        /// <summary>
        /// A static integer that is set to the value of 32 and is equal to the human
        /// readable Record Type Name.  The Record Type Name is a number which
        /// represents the type of the NTI record.  This NTI Record is a structure which
        /// contains the information for a single Network Manager Site.
        /// </summary>
        public const int RECORD_TYPE = 32;

      /// <summary>
      /// A static integer that has a constant value of 9 and is equal to the human
      /// readable NnmRspy Type.
      /// </summary>
        public const int NTI_SITE_LIST_REC_TYPE = 9;

        /// <summary>
        /// A static integer that represents the encode version of the NtiSite object.  
        /// The value of this constant is 5.
        /// </summary>
        public const int ENCODE_REC_VERSION = 5;

        /// <summary>
        /// A static integer that represents the max number of neighbor sites.
        /// </summary>
        public static int MAX_NEIGHBOR_SITES = 8;

        /// <summary>
        /// An integer that represents the record version.  The default value will 
        /// be set equal to ENCODE_REC_VERSION        
        /// </summary>
        public int RecVersion = ENCODE_REC_VERSION;

        /// <summary>
        /// A string that represents the name of the Site.  
        /// </summary>
        public string Alias = "";

        /// <summary>
        /// A string that represents a note about the Site.  This could be used by
        /// a user of NNM to store information about the Site for later reference.
        /// </summary>
        public string Note = "";

        /// <summary>
        /// An array of bytes that represents the IP Address of the Site.
        /// </summary>
        public byte[] IP = { 0x7F, 0x00, 0x00, 0x01 };

        /// <summary>
        /// An integer that represents the IP Port that the site is communicating on.
        /// </summary>
        public int IPPort = 45000;

        /// <summary>
        /// A string that represents the site key.
        /// </summary>
        public string SiteKey = "0";

        /// <summary>
        /// A double that represents the Latitude of the Site.  Used for display on 
        /// a map. 
        /// </summary>
        public double Latitude;

        /// <summary>
        /// A double that represents the Longitude of the Site.  Used for display on 
        /// a map.
        /// </summary>
        public double Longitude;

        /// <summary>
        /// A Tuuid object that represents the unique id of the site.
        /// </summary>
        public Tuuid UID = new Tuuid();

        /// <summary>
        /// An array of integers that represents the list of neighbor sites.
        /// </summary>
        public int[] NEIGHBOR_SITES = new int[MAX_NEIGHBOR_SITES];

        /// <summary>
        /// A ulong that represents the timestamp of the NtiSite object.
        /// </summary>
        public ulong timestamp;

        /// <summary>
        /// A boolean flag that denotes if the Site is currently the primary time
        /// server.
        /// </summary>
        public bool isMasterTimeServer;

        /// <summary>
        /// An Integer that represents the NetworkId that the Site is part 
        /// of.      
        /// </summary>
        public int NetworkId { get; set; }

        /// <summary>
        /// An Integer that represents the SiteId of the site.      
        /// </summary>
        public int SiteId { get; set; }

        /// <summary>
        /// This constructor creates a new NtiSite object and calls GenTimestamp() and 
        /// GenUID() to generate a new timestamp and UID.  
        /// </summary>
        public NtiSite()
        {
            // The timestamp is set before the UID, but neither step reads the other, so the order
            // does not matter; both are fresh for every new instance.
            GenTimestamp();
            GenUID();
        }

        /// <summary>
        /// This method generates a new UID for the NtiSite instance.
        /// </summary>
        public void GenUID()
        {
            UID = new Tuuid();
        }
        
        /// <summary>
        /// This method generates a new timestamp for the NtiSite instance.
        /// </summary>
        public void GenTimestamp()
        {
            // DateTime.Now is local time, so the stored value is local wall-clock milliseconds
            // measured from 1970, not UTC. It shifts by the local offset and jumps at
            // daylight-saving changes.
            timestamp = (ulong)DotNetTicksToJavaTime(System.DateTime.Now.Ticks);
        }

        /// <summary>
        /// This is a private method that converts DotNet Ticks to JavaTime.
        /// </summary>
        /// <param name="ticks">A Long that is the value of the DotNet Ticks.
        /// </param>
        /// <returns>A Long that represents the milliseconds since 1970-01-01.</returns>
        private long DotNetTicksToJavaTime(long ticks)
        {
        
            // This DateTime has Kind Unspecified, so only raw ticks are subtracted and no time
            // zone conversion happens. For example, a value of 1970-01-01 00:00:01 gives
            // 10,000,000 ticks / 10,000 = 1000 ms.
            System.DateTime netEp= new System.DateTime(1970,1,1,0,0,0);
            long epoch=netEp.Ticks;
            return (ticks - epoch)/TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// This Compare Method performs a comparison between two different NtiSite objects X&Y
        /// by their siteId's.
        /// </summary>
        /// <param name="x">A NtiSite object that is the first to be compared.
        /// </param>
        /// <param name="y">A NtiSite object that is the second to be compared.
        /// </param>
        /// <returns>An Integer that is the comparison result of the SiteIds of the two different
        /// NtiSite objects x & y.  </returns>
        public int Compare(NtiSite x, NtiSite y)
        {
            // A null value sorts before any site, and two nulls compare equal, so a sort that uses
            // this comparer never throws on null entries.
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    int retval = 0;
                    int siteId1 = x.SiteId;
                    int siteId2 = y.SiteId;
                    // Only SiteId is compared, so two sites with the same SiteId in different
                    // networks compare as equal.
                    retval = siteId1.CompareTo(siteId2); 
                    return retval;
                }
            }
        }

        /// <summary>
        /// This method determines if an instance of NtiSite is equal to
        /// another instance of NtiSite with respect to the Multi-Site Table 
        /// Configuration.
        /// </summary>
        /// <param name="site">A NtiSite object to be compared to another instance
        /// of NtiSite.</param>
        /// <returns>A Boolean specifying whether or not the two instances
        /// are equal.</returns>
        public bool IsEqualMultiSiteTableProperties(NtiSite site)
        {
            bool bRetVal = false;

            // A null argument always gives false.
            if (site != null)
            {
                // The UID, the coordinates, SiteKey, timestamp, neighbor list and time-server flag
                // are not part of this comparison.
                if (this.NetworkId.Equals(site.NetworkId))
                {
                    // Alias and Note must not be null on this instance, or Equals throws. The IP
                    // arrays must hold the same bytes in the same order and have the same length.
                    if (this.SiteId.Equals(site.SiteId)
                        && this.Alias.Equals(site.Alias, StringComparison.InvariantCulture)
                        && this.Note.Equals(site.Note, StringComparison.InvariantCulture)
                        && this.IP.SequenceEqual<byte>(site.IP)
                        && this.IPPort.Equals(site.IPPort))
                    {
                        bRetVal = true;
                    }
                }
            }
            return bRetVal;

        }

        /// <summary>
        /// This method makes a deep copy of a Site Id object and returns the result
        /// of the copy.
        /// </summary>
        /// <returns>A deep copy of this NtiSite object.</returns>
        public NtiSite DeepCopy()
        {
            // MemberwiseClone copies references, so the IP array and NEIGHBOR_SITES array are
            // cloned afterwards so that the copy does not share them with the source.
            NtiSite copy = (NtiSite)this.MemberwiseClone();
            copy.IP = this.IP == null ? null : (byte[])this.IP.Clone();
            copy.NEIGHBOR_SITES = this.NEIGHBOR_SITES == null ? null : (int[])this.NEIGHBOR_SITES.Clone();
            // Tuuid(Tuuid) copies the source's bytes, so the copy's UID shares nothing with the
            // original.
            copy.UID = new Tuuid(this.UID);
            return copy;
        }
    }
}
