/*
 * Edits the sites on which one group is permanently registered. The list shown and edited is the
 * group's own PermanentlyRegisteredSites, so IdList returns it directly. The save paths change
 * that list in place and then send the whole group through SaveRecord. Adding is guarded by the
 * base range check plus three more checks on each new site: it is not already restricted for the
 * group, it exists in the site list, and it still has room for another permanently registered
 * group.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SytaDor;
using SytaDor.Connections;
using SytaDor.UserReg;
using SytaDor.Util;
using SytaDor.Util.Communication;
using static GalroNex.Translator;

namespace GalroNex.UserReg.Restrict.Contexts
{
    public class ContextRecordGroupPermReg : ContextRecord
    {
        // Rule:
        // A site may be listed only once,
        //	either once in the Restricted list
        //	or once in the Permanently Registered list.

        NtiGroup group;
        /// <summary>
        /// Used only to ask how many groups are already permanently registered at a site.
        /// </summary>
        NtiSitePrivilegesMgr sitePrivMgr;

        public ContextRecordGroupPermReg(CancellationToken ct, NtiConnection conn, NtiSiteList siteList, NtiSitePrivilegesMgr sitePrivMgr, NtiGroup group, URChangeTracker changeTracker)
            : base(ct, conn, siteList, changeTracker)
        {
            this.sitePrivMgr = sitePrivMgr;
            this.group = group;
        }

        public override ContextIdType GetRecordType()
        {
            return ContextIdType.Site;
        }

        public override string TitleText
        {
            get
            {
                return string.Format(Lang.GetString("@SAPR_PermRegSitesforGroup"), group.Id);
            }
        }

        /// <summary>
        /// This is the live list, not a copy, so changes from AddAndSave, RemoveAndSave and the
        /// in-place sort in SaveRecord all show in what callers hold.
        /// </summary>
        public override List<int> IdList()
        {
            return group.PermanentlyRegisteredSites;
        }

        /// <summary>
        /// Sites already listed are skipped, so the list keeps one copy of each; the group is saved
        /// once for the whole batch.
        /// </summary>
        protected override bool AddAndSave(ICollection<int> entries, out string errorString)
        {
            foreach (int entry in entries)
            {
                if (!group.PermanentlyRegisteredSites.Contains(entry))
                {
                    group.PermanentlyRegisteredSites.Add(entry);
                }
            }

            return SaveRecord(group, out errorString);
        }

        /// <summary>
        /// Sites not in the list are ignored, and the group is saved even when nothing was removed.
        /// </summary>
        protected override bool RemoveAndSave(ICollection<int> entries, out string errorString)
        {
            foreach (int entry in entries)
            {
                if (group.PermanentlyRegisteredSites.Contains(entry))
                {
                    group.PermanentlyRegisteredSites.Remove(entry);
                }
            }

            return SaveRecord(group, out errorString);
        }

        protected override bool CheckAddEntries(ICollection<int> entries, out string errorString)
        {
            bool result = base.CheckAddEntries(entries, out errorString);

            if (result)
            {
                foreach (int entry in entries)
                {
                    // Sites the group already lists skip every remaining check, so they never
                    // count against the limit again.
                    if (!group.PermanentlyRegisteredSites.Contains(entry))
                    {
                        // Make sure the site isn't restricted
                        if (group.RestrictedSites.Contains(entry))
                        {
                            errorString = string.Format(Lang.GetString("@SAPR_SiteAlreadyRestricted"), entry, NtiUnitRecord.GetRecordTypeDescription(group.GetRecordType()), group.Id);
                            result = false;
                            break;
                        }

                        // Make sure the site exists
                        NtiSite[] sites = siteList.ToArray();
                        var site = sites.FirstOrDefault(x => x.SiteId == entry);
                        if (site == null)
                        {
                            errorString = string.Format(Lang.GetString("@SAPR_Context_SiteDoesNotExist"), entry);
                            result = false;
                            break;
                        }

                        try
                        {
                            // This call goes to NNM, so it can throw the timeout and NAK
                            // exceptions caught below. A null result skips the limit check.
                            NtiSitePrivileges sp = sitePrivMgr.GetPermanentGroups(entry, ct);

                            // The number of permanently registered groups per site is limited
                            if (sp != null)
                            {
                                // Rejects the site when one more group would exceed the limit:
                                // with N groups already registered and a limit of N, N + 1 > N
                                // fails.
                                if (sp.UnitDict.Count + 1 > (int)CommonConfig.MAX_PERM_REG_GROUPS)
                                {
                                    errorString = string.Format(Lang.GetString("@SAPR_MaxPermReg"), (int)CommonConfig.MAX_PERM_REG_GROUPS, entry);
                                    result = false;
                                    break;
                                }
                            }
                        }
                        catch (NnmCommTimeoutException)
                        {
                            // Any failure here ends the whole check, and ids after this one are
                            // not examined.
                            errorString = Lang.GetString("@Timeout_Body");
                            result = false;
                            break;
                        }
                        catch (NnmCommNakException nakEx)
                        {
                            errorString = string.Format(Lang.GetString("@SAPR_Nak"), nakEx.NakReason.Description());
                            result = false;
                            break;
                        }
                    }
                }
            }

            return result;
        }
    }
}
