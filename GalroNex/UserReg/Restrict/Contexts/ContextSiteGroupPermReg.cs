/*
 * Manages which groups hold one site as a permanently registered site, working from the site's
 * privilege record (sitePrivs) and its UnitDict of listed units. Checks come first:
 * CheckAddEntries caps the count and then defers to the base check, CheckGroupRecord refuses
 * multigroups and groups already listed in groupRestrictPrivs, and CheckRemoveEntries loads the
 * groups into checkedGroups. AddAndSave and RemoveAndSave then walk checkedGroups, change each
 * group's PermanentlyRegisteredSites, save that group, and mirror the change in
 * sitePrivs.UnitDict.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SytaDor;
using SytaDor.Connections;
using SytaDor.UserReg;

namespace GalroNex.UserReg.Restrict.Contexts
{
    public class ContextSiteGroupPermReg : ContextSiteGroup
    {
        /// <summary>
        /// Privileges whose UnitDict lists the groups for which this site is restricted;
        /// CheckGroupRecord refuses any group found there.
        /// </summary>
        private readonly NtiSitePrivileges groupRestrictPrivs;

        public ContextSiteGroupPermReg(System.Threading.CancellationToken ct, NtiConnection conn, NtiSitePrivileges sitePrivs,
            NtiSitePrivileges groupRestrictPrivs, URChangeTracker changeTracker)
            : base(ct, conn, sitePrivs, changeTracker)
        {
            this.groupRestrictPrivs = groupRestrictPrivs;
        }

        public override string TitleText
        {
            get
            {
                return string.Format(Translator.Lang.GetString("@SAPR_PermRegTGforSite"), this.sitePrivs.SiteNo);
            }
        }

        /// <summary>
        /// Each group is saved on its own; a failed save stops the loop before that group reaches
        /// UnitDict or leaves entries, so entries keeps the failed id and any not yet reached.
        /// Groups already holding the site are only dropped from entries.
        /// </summary>
        override protected bool AddAndSave(ICollection<int> entries, out string errorString)
        {
            bool ret = true;
            errorString = string.Empty;
            foreach (NtiGroup group in checkedGroups)
            {
                if (!group.PermanentlyRegisteredSites.Contains(sitePrivs.SiteNo))
                {
                    group.PermanentlyRegisteredSites.Add(sitePrivs.SiteNo);
                    ret = SaveRecord(group, out errorString);
                    if (!ret)
                    {
                        break;
                    }
                    // UnitDict is touched only after the save succeeds, and an existing key is
                    // left as it is.
                    if (!sitePrivs.UnitDict.ContainsKey(group.Id))
                    {
                        NtiAbbreviatedUrEntry urEntry = new NtiAbbreviatedUrEntry(group);
                        sitePrivs.UnitDict.Add(urEntry.Id, urEntry);
                    }
                    entries.Remove(group.Id);
                }
                else
                {
                    entries.Remove(group.Id);
                }
            }

            return ret;
        }

        /// <summary>
        /// Mirrors AddAndSave: remove the site, save the group, then drop it from UnitDict; a
        /// failed save stops the loop.
        /// </summary>
        override protected bool RemoveAndSave(ICollection<int> entries, out string errorString)
        {
            bool ret = true;
            errorString = string.Empty;
            foreach (NtiGroup group in checkedGroups)
            {
                if (group.PermanentlyRegisteredSites.Contains(sitePrivs.SiteNo))
                {
                    group.PermanentlyRegisteredSites.Remove(sitePrivs.SiteNo);
                    ret = SaveRecord(group, out errorString);
                    if (!ret)
                    {
                        break;
                    }
                    if (sitePrivs.UnitDict.ContainsKey(group.Id))
                    {
                        sitePrivs.UnitDict.Remove(group.Id);
                    }
                    entries.Remove(group.Id);
                }
                else
                {
                    entries.Remove(group.Id);
                }
            }

            return ret;
        }

        override protected bool CheckAddEntries(ICollection<int> entries, out string errorString)
        {
            bool ret = true;
            errorString = string.Empty;
            // Reassigning the parameter filters only this method's copy; the caller's collection
            // keeps its ids, while the limit check and the base check use the filtered list.
            entries = entries.Where(item => !sitePrivs.UnitDict.ContainsKey(item)).ToList(); // remove entries that already exist as perm reg
            // Example: UnitDict holds 3 units and entries are [5, 7, 8] with 7 already listed: 2
            // remain, the sum is 5, and the check fails if the limit is 4.
            int entryCountSum = sitePrivs.UnitDict.Count + entries.Count;
            if (entryCountSum > SytaDor.Util.CommonConfig.MAX_PERM_REG_GROUPS)
            {
                errorString = string.Format(Translator.Lang.GetString("@SAPR_MaxPermReg"), 
                    SytaDor.Util.CommonConfig.MAX_PERM_REG_GROUPS, sitePrivs.SiteNo);
                ret = false;
            }
            if (ret)
            {
                ret = base.CheckAddEntries(entries, out errorString);
            }

            return ret;
        }

        /// <summary>
        /// Multigroups are refused outright; any other group is refused when groupRestrictPrivs
        /// already lists its id, and the message names the site, the record type and the id.
        /// </summary>
        override protected bool CheckGroupRecord(NtiGroup group, out string errorString)
        {
            bool ret = true;
            errorString = string.Empty;

            if (group.GetRecordType() != (byte)RecordTypes.Multigroup)
            {
                if (groupRestrictPrivs.UnitDict.ContainsKey(group.Id))
                {
                    errorString = string.Format(Translator.Lang.GetString("@SAPR_SiteAlreadyRestricted"),
                        sitePrivs.SiteNo,
                        NtiUnitRecord.GetRecordTypeDescription(group.GetRecordType()),
                        group.Id);

                    ret = false;
                }
            }
            else
            {
                errorString = string.Format(Translator.Lang.GetString("@SAPR_MultigroupCannotBePermReg"),
                        group.Id);

                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// After the base check passes, each id is loaded as a Group record into a fresh
        /// checkedGroups, the list RemoveAndSave walks; the first id that fails to load ends the
        /// check with false and LoadRecord's error text.
        /// </summary>
        override protected bool CheckRemoveEntries(List<int> entries, out string errorString)
        {
            bool ret = base.CheckRemoveEntries(entries, out errorString);
            if (ret)
            {
                errorString = string.Empty;
                checkedGroups = new List<NtiGroup>();
                foreach (int entry in entries)
                {
                    NtiGroup group = LoadRecord(entry, (byte)RecordTypes.Group, out errorString) as NtiGroup;
                    if (group != null)
                    {
                        checkedGroups.Add(group);
                    }
                    else
                    {
                        ret = false;
                        break;
                    }
                }
            }
            
            return ret;
        }
    }
}
