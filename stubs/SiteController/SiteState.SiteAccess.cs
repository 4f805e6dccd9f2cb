// Part of the site controller stand-in: the site access lists as the site hands them out (the
// privilege files NtiSitePrivilegesMgr downloads), made from the unit records' own restricted and
// permanently registered sites, and the registry fingerprint the site's pings carry.
using System.Linq;
using SytaDor;
using SytaDor.FileXfer;
using SytaDor.UserReg;
using Trident;

namespace SiteController
{
    public partial class SiteState
    {
        /// <summary>
        /// The privilege file of one site: the units restricted from it (RESTRICTED_SUS_FILE), the
        /// groups restricted from it (RESTRICTED_GROUPS_FILE) or the groups permanently registered
        /// at it (PERMANENTLY_REGISTERED_GROUPS_FILE), encoded as the client decodes it. Null for
        /// another file type.
        /// </summary>
        public byte[] EncodeSitePrivileges(int fileType, int siteNo)
        {
            NtiSitePrivileges privileges = new NtiSitePrivileges { SiteNo = siteNo };
            foreach (NtiUnitRecord record in UnitRecords.OrderBy(r => r.Id))
            {
                NtiSu su = record as NtiSu;
                NtiGroup group = record as NtiGroup;
                bool listed;
                switch (fileType)
                {
                    case NnmFileXferReq.RESTRICTED_SUS_FILE:
                        listed = su != null && su.RestrictedSites.Contains(siteNo);
                        break;
                    case NnmFileXferReq.RESTRICTED_GROUPS_FILE:
                        listed = group != null && group.RestrictedSites.Contains(siteNo);
                        break;
                    case NnmFileXferReq.PERMANENTLY_REGISTERED_GROUPS_FILE:
                        listed = group != null && group.PermanentlyRegisteredSites.Contains(siteNo);
                        break;
                    default:
                        return null;
                }
                if (listed && !privileges.UnitDict.ContainsKey(record.Id))
                {
                    privileges.UnitDict.Add(record.Id, new NtiAbbreviatedUrEntry(record));
                }
            }

            NtiNetMsgVisitorEncoder encoder = new NtiNetMsgVisitorEncoder(ByteShift.NtiUtf8, ByteShift.NtiUtf8);
            privileges.Accept(encoder);
            return encoder.GetBytes();
        }

        /// <summary>
        /// A 16-bit fingerprint of the whole registry (every unit record as it goes on the wire):
        /// any change to a record changes it, so clients see in the pings that the registry changed.
        /// </summary>
        public int RegistryFingerprint()
        {
            NtiUnitRecordList records = new NtiUnitRecordList();
            records.AddRange(UnitRecords.OrderBy(r => r.Id).ThenBy(r => r.GetRecordType()));
            NtiNetMsgVisitorEncoder encoder = new NtiNetMsgVisitorEncoder(ByteShift.NtiUtf8, ByteShift.NtiUtf8);
            records.Accept(encoder);
            return ByteShift.GetCrc16CCITT(encoder.GetBytes()) & 0xFFFF;
        }
    }
}
