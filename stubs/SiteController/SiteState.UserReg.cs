using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using SytaDor;
using SytaDor.Configuration.Adapters;

namespace SiteController
{
    /// <summary>
    /// The subscriber registry as the site keeps it (units, groups, multigroups and the site
    /// all-call group in UnitRecords), the rules it checks before taking a record, and the site
    /// configuration (NtiConfig) that holds the site all-call group's priority monitor setting.
    /// Every change gives the record a new time stamp, which the client compares with the one it
    /// loaded to see edits made elsewhere.
    /// </summary>
    public partial class SiteState
    {
        public const string SITE_ALL_CALL_ALIAS = "Site All Call";

        /// <summary>
        /// The site configuration, as NnmGetConfig returns it and NnmSaveConfig replaces it.
        /// </summary>
        public NtiConfig Config = new NtiConfig();

        private ulong lastRecordTime;

        /// <summary>
        /// Called once the file is read: the configuration's local ids are the site's own, the
        /// multigroups join the registry, and the site all-call group, which every site has, too.
        /// </summary>
        public void SeedRegistry(SiteFile file)
        {
            Config.LOCAL_NET_ID = Info.NetworkId;
            Config.LOCAL_SITE_ID = Info.SiteId;

            foreach (UnitEntry entry in file.MultiGroups)
            {
                UnitRecords.Add(Fill(new NtiPrimaryGroup { TimeStamp = NextRecordTime() }, entry));
            }

            UnitRecords.Add(new NtiSiteAllCallGroup
            {
                Id = NtiSiteAllCallGroup.SITE_ALL_CALL_ID,
                Alias = SITE_ALL_CALL_ALIAS,
                IsPriorityMonitor = Config.SITE_ALL_CALL_IS_PRIORITY_MONITOR,
                TimeStamp = NextRecordTime()
            });
        }

        /// <summary>
        /// A time stamp for a changed record: now, in milliseconds since 1970, and always later
        /// than the last one given, so two changes in the same millisecond still differ.
        /// </summary>
        public ulong NextRecordTime()
        {
            lastRecordTime = Math.Max(JavaTimeNow(), lastRecordTime + 1);
            return lastRecordTime;
        }

        /// <summary>
        /// The records NnmGetUser asks for: one record type (a group request also gives the
        /// multigroups, whose ids share the groups' number space), all of them for ALL_USERS or
        /// the one with the id. The site all-call group is the only one of its type.
        /// </summary>
        public List<NtiUnitRecord> FindRecords(int recordType, int id)
        {
            IEnumerable<NtiUnitRecord> found;
            switch (recordType)
            {
                case NtiSu.RECORD_TYPE:
                    found = UnitRecords.OfType<NtiSu>();
                    break;
                case NtiGroup.RECORD_TYPE:
                    found = Groups();
                    break;
                case NtiPrimaryGroup.RECORD_TYPE:
                    found = UnitRecords.OfType<NtiPrimaryGroup>();
                    break;
                case NtiSiteAllCallGroup.RECORD_TYPE:
                    return UnitRecords.OfType<NtiSiteAllCallGroup>().Cast<NtiUnitRecord>().ToList();
                default:
                    return new List<NtiUnitRecord>();
            }
            if (id != NnmGetUser.ALL_USERS)
            {
                found = found.Where(r => r.Id == id);
            }
            return found.ToList();
        }

        public NtiSu FindUnit(int id)
        {
            return UnitRecords.OfType<NtiSu>().FirstOrDefault(r => r.Id == id);
        }

        /// <summary>
        /// The group or multigroup with this id (not the site all-call group).
        /// </summary>
        public NtiGroup FindGroup(int id)
        {
            return Groups().FirstOrDefault(r => r.Id == id);
        }

        /// <summary>
        /// Puts a record in place of the one with its key (or adds it), stamped with a new time.
        /// </summary>
        public void StoreRecord(NtiUnitRecord record)
        {
            SetTimeStamp(record, NextRecordTime());
            int index = UnitRecords.FindIndex(r => r.GetKey() == record.GetKey());
            if (index < 0)
            {
                UnitRecords.Add(record);
            }
            else
            {
                UnitRecords[index] = record;
            }
        }

        public void RemoveRecord(NtiUnitRecord record)
        {
            UnitRecords.Remove(record);
        }

        /// <summary>
        /// A group is in use while a unit names it as its multigroup or emergency revert group.
        /// </summary>
        public bool IsGroupInUse(int groupId)
        {
            return UnitRecords.OfType<NtiSu>().Any(su => su.MultiGroupId == groupId || su.EmergencyRevertGroupId == groupId);
        }

        /// <summary>
        /// The rules the site checks on a unit before it takes it (NnmNak.RuleCodes); empty when
        /// the unit may be stored. isNew also asks for an id that no unit has yet.
        /// </summary>
        public List<int> CheckUnitRules(NtiSu su, bool isNew)
        {
            List<int> errors = CheckRecordRules(su);
            if (isNew && FindUnit(su.Id) != null)
            {
                errors.Add((int)NnmNak.RuleCodes.RC_NEW_USER_ID_UNIQUE);
            }
            if (su.MultiGroupId != 0 && !(FindGroup(su.MultiGroupId) is NtiPrimaryGroup))
            {
                errors.Add((int)NnmNak.RuleCodes.RC_SU_MULTIGROUP_RULE);
            }
            if (su.EmergencyRevertGroupId != 0 && FindGroup(su.EmergencyRevertGroupId) == null)
            {
                errors.Add((int)NnmNak.RuleCodes.RC_SU_DEF_EG_RULE);
            }
            if (su.IsEnhancedRegistration && su.PhysicalSerialNumber.All(b => b == 0))
            {
                errors.Add((int)NnmNak.RuleCodes.RC_SU_PSN_VALID);
            }
            return errors;
        }

        /// <summary>
        /// The rules every record must keep: the id range and the alias and notes lengths.
        /// </summary>
        public List<int> CheckRecordRules(NtiUnitRecord record)
        {
            List<int> errors = new List<int>();
            if (record.Id < NtiUnitRecord.MIN_ID || record.Id > NtiUnitRecord.MAX_ID)
            {
                errors.Add((int)NnmNak.RuleCodes.RC_UR_ID_RANGE);
            }
            if ((record.Alias ?? "").Length > 255)
            {
                errors.Add((int)NnmNak.RuleCodes.RC_UR_ALIAS_LEN);
            }
            if ((record.Notes ?? "").Length > 1025)
            {
                errors.Add((int)NnmNak.RuleCodes.RC_UR_NOTES_LEN);
            }
            return errors;
        }

        /// <summary>
        /// The other unit with enhanced registration security that has the same PSN, or null.
        /// </summary>
        public NtiSu FindPsnConflict(NtiSu su)
        {
            if (!su.IsEnhancedRegistration)
            {
                return null;
            }
            return UnitRecords.OfType<NtiSu>().FirstOrDefault(other => other.Id != su.Id && other.IsEnhancedRegistration
                && other.PhysicalSerialNumber.SequenceEqual(su.PhysicalSerialNumber));
        }

        /// <summary>
        /// A new site configuration (NnmSaveConfig). The site all-call priority monitor setting
        /// is kept in it alone: a configuration save is no registry change.
        /// </summary>
        public void StoreConfig(NtiConfig config)
        {
            Config = config;
        }

        /// <summary>
        /// Adds the site configuration (globalConfig and its Nti section) to a configuration
        /// document, through the project's own adapter.
        /// </summary>
        public void WriteSiteConfig(XDocument config)
        {
            new ConfigAdapterSiteConfig(new NtiConfig(Config)).SaveToXml(CancellationToken.None, config);
        }

        /// <summary>
        /// Adds the multisite table (globalConfig/SiteList) to a configuration document.
        /// </summary>
        public void WriteMultisite(XDocument config)
        {
            new ConfigAdapterMultisite(Sites.DeepCopy()).SaveToXml(CancellationToken.None, config);
        }

        /// <summary>
        /// A copy of a record, so that a reply being encoded is not changed by a later request and a
        /// stored record is never changed in place.
        /// </summary>
        public static T CopyRecord<T>(T record) where T : NtiUnitRecord
        {
            T copy = (T)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(record, null);
            NtiSu su = copy as NtiSu;
            if (su != null)
            {
                su.RestrictedSites = new List<int>(su.RestrictedSites);
                su.PhysicalSerialNumber = (byte[])su.PhysicalSerialNumber.Clone();
            }
            NtiGroup group = copy as NtiGroup;
            if (group != null)
            {
                group.RestrictedSites = new List<int>(group.RestrictedSites);
                group.PermanentlyRegisteredSites = new List<int>(group.PermanentlyRegisteredSites);
            }
            return copy;
        }

        private IEnumerable<NtiGroup> Groups()
        {
            return UnitRecords.OfType<NtiGroup>().Where(g => !(g is NtiSiteAllCallGroup));
        }

        private static void SetTimeStamp(NtiUnitRecord record, ulong time)
        {
            if (record is NtiSu)
            {
                ((NtiSu)record).TimeStamp = time;
            }
            else if (record is NtiGroup)
            {
                ((NtiGroup)record).TimeStamp = time;
            }
        }
    }
}
