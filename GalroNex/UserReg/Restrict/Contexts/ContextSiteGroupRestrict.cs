/*
 * Edits which groups are restricted from one site, identified by sitePrivs.SiteNo. The checks load
 * every requested group into checkedGroups. The saves then add or remove the site number in each
 * group's RestrictedSites, save that group on its own, and mirror the change in
 * sitePrivs.UnitDict. A group permanently registered at the site, as listed in permGroupPrivs,
 * cannot be added.
 */
using System.Collections.Generic;
using System.Threading;
using SytaDor;
using SytaDor.Connections;
using SytaDor.UserReg;
using SytaDor.Util;
using static GalroNex.Translator;

namespace GalroNex.UserReg.Restrict.Contexts
{
    public class ContextSiteGroupRestrict : ContextSiteGroup
    {
        NtiSitePrivileges permGroupPrivs;

        public ContextSiteGroupRestrict(CancellationToken ct, NtiConnection conn, NtiSitePrivileges sitePrivs, NtiSitePrivileges permGroupPrivs, URChangeTracker changeTracker)
            : base(ct, conn, sitePrivs, changeTracker)
        {
            this.permGroupPrivs = permGroupPrivs;
        }

        public override string TitleText
        {
            get
            {
                return string.Format(Lang.GetString("@SAPR_RestrictedGroupsforSite"), sitePrivs.SiteNo);
            }
        }

        /// <summary>
        /// Saves group by group and stops at the first failed save. Each handled id, whether saved
        /// or already restricted, is removed from entries, which from Context is its filtered list.
        /// For ids 7, 9 and 12 where saving 9 fails, 7 is removed and the caller's list ends with 9
        /// and 12.
        /// </summary>
        protected override bool AddAndSave(ICollection<int> entries, out string errorString)
        {
            bool result = true;
            errorString = string.Empty;
            NtiAbbreviatedUrEntry entry;

            foreach (NtiGroup group in checkedGroups)
            {
                if (!group.RestrictedSites.Contains(sitePrivs.SiteNo))
                {
                    group.RestrictedSites.Add(sitePrivs.SiteNo);

                    result = SaveRecord(group, out errorString);
                    if (!result)
                    {
                        break;
                    }

                    // The dictionary is updated only after the save succeeds, and only when the
                    // group is not yet listed.
                    if (!sitePrivs.UnitDict.ContainsKey(group.Id))
                    {
                        entry = new NtiAbbreviatedUrEntry(group);
                        sitePrivs.UnitDict.Add(entry.Id, entry);
                    }

                    entries.Remove(group.Id);
                }
                else
                {
                    entries.Remove(group.Id);
                }
            }

            return result;
        }

        /// <summary>
        /// Works like AddAndSave in reverse: a group that does not restrict the site is not saved
        /// but still counts as handled.
        /// </summary>
        protected override bool RemoveAndSave(ICollection<int> entries, out string errorString)
        {
            bool result = true;
            errorString = string.Empty;

            foreach (NtiGroup group in checkedGroups)
            {
                if (group.RestrictedSites.Contains(sitePrivs.SiteNo))
                {
                    group.RestrictedSites.Remove(sitePrivs.SiteNo);

                    result = SaveRecord(group, out errorString);
                    if (!result)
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

            return result;
        }

        protected override bool CheckGroupRecord(NtiGroup group, out string errorString)
        {
            bool result = true;
            errorString = string.Empty;

            // The one-list rule: a group already permanently registered at this site cannot also
            // be restricted from it.
            if (permGroupPrivs.UnitDict.ContainsKey(group.Id))
            {
                errorString = string.Format(Lang.GetString("@SAPR_SiteAlreadyPermReg"), sitePrivs.SiteNo, NtiUnitRecord.GetRecordTypeDescription(group.GetRecordType()), group.Id);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Unlike adding, removal skips the reserved-id and CheckGroupRecord checks. It only needs
        /// every group to load, and stops at the first group that does not.
        /// </summary>
        protected override bool CheckRemoveEntries(List<int> entries, out string errorString)
        {
            bool result = base.CheckRemoveEntries(entries, out errorString);

            if (result)
            {
                errorString = string.Empty;
                checkedGroups = new List<NtiGroup>();
                NtiGroup group;

                foreach (int entry in entries)
                {
                    group = LoadRecord(entry, (int)NnmRecordTypeName.eGROUP, out errorString) as NtiGroup;
                    if (group != null)
                    {
                        checkedGroups.Add(group);
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }
    }
}
