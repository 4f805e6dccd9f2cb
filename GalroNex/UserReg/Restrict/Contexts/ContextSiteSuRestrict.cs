/*
 * For one site, sets or clears that site in the RestrictedSites lists of chosen SU records.
 * CheckAddEntries and CheckRemoveEntries load each entry id as an SU into checkedSus, and
 * AddAndSave and RemoveAndSave then walk that list, so a check call must come before each save
 * call. Each SU is saved separately, and sitePrivs.UnitDict is updated to match only after that
 * SU's save succeeds.
 */
using System.Collections.Generic;
using SytaDor;
using SytaDor.Connections;
using SytaDor.UserReg;

namespace GalroNex.UserReg.Restrict.Contexts
{
    public class ContextSiteSuRestrict : ContextSite
    {
        /// <summary>
        /// Set only by the two check methods, each starting a new list; holds the SUs loaded by the
        /// latest check.
        /// </summary>
        private List<NtiSu> checkedSus;

        public ContextSiteSuRestrict(System.Threading.CancellationToken ct, NtiConnection conn,
            NtiSitePrivileges sitePrivs, URChangeTracker changeTracker)
            : base(ct, conn, sitePrivs, changeTracker)
        {
        }

        public override ContextIdType GetRecordType()
        {
            return ContextIdType.Su;
        }

        public override string TitleText
        {
            get
            {
                return string.Format(Translator.Lang.GetString("@SAPR_RestrictedSUsForSite"),
                    this.sitePrivs.SiteNo);
            }
        }

        /// <summary>
        /// SUs that already restrict the site are not saved again, only removed from entries. A
        /// failed save ends the loop with false, leaving that SU's id and the ids not yet reached
        /// in entries.
        /// </summary>
        override protected bool AddAndSave(ICollection<int> entries, out string errorString)
        {
            bool ret = true;
            errorString = string.Empty;
            foreach (NtiSu su in checkedSus)
            {
                if (!su.RestrictedSites.Contains(sitePrivs.SiteNo))
                {
                    su.RestrictedSites.Add(sitePrivs.SiteNo);
                    ret = SaveRecord(su, out errorString);
                    if (!ret)
                    {
                        break;
                    }
                    // UnitDict gets an abbreviated entry for the SU only if none exists under its
                    // id.
                    if (!sitePrivs.UnitDict.ContainsKey(su.Id))
                    {
                        NtiAbbreviatedUrEntry urEntry = new NtiAbbreviatedUrEntry(su);
                        sitePrivs.UnitDict.Add(urEntry.Id, urEntry);
                    }
                    entries.Remove(su.Id);
                }
                else
                {
                    entries.Remove(su.Id);
                }
            }

            return ret;
        }

        /// <summary>
        /// Same walk as AddAndSave, but removes the site and drops the SU from UnitDict; SUs
        /// without the site are only removed from entries.
        /// </summary>
        override protected bool RemoveAndSave(ICollection<int> entries, out string errorString)
        {
            bool ret = true;
            errorString = string.Empty;
            foreach (NtiSu su in checkedSus)
            {
                if (su.RestrictedSites.Contains(sitePrivs.SiteNo))
                {
                    su.RestrictedSites.Remove(sitePrivs.SiteNo);
                    ret = SaveRecord(su, out errorString);
                    if (!ret)
                    {
                        break;
                    }
                    if (sitePrivs.UnitDict.ContainsKey(su.Id))
                    {
                        sitePrivs.UnitDict.Remove(su.Id);
                    }
                    entries.Remove(su.Id);
                }
                else
                {
                    entries.Remove(su.Id);
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Loading happens only after the base check passes; the first id that does not load as an
        /// SU returns false with LoadRecord's error text, and checkedSus keeps the SUs loaded
        /// before it.
        /// </summary>
        override protected bool CheckAddEntries(ICollection<int> entries, out string errorString)
        {
            bool ret = base.CheckAddEntries(entries, out errorString);
            if (ret)
            {
                checkedSus = new List<NtiSu>();
                foreach (int entry in entries)
                {
                    NtiSu su = LoadRecord(entry, (byte)RecordTypes.Su, out errorString) as NtiSu;
                    if (su != null)
                    {
                        checkedSus.Add(su);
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

        /// <summary>
        /// Same loading as CheckAddEntries, run after the base removal check passes, so
        /// RemoveAndSave sees the SUs named in this call.
        /// </summary>
        override protected bool CheckRemoveEntries(List<int> entries, out string errorString)
        {
            bool ret = base.CheckRemoveEntries(entries, out errorString);
            if (ret)
            {
                errorString = string.Empty;
                checkedSus = new List<NtiSu>();
                foreach (int entry in entries)
                {
                    NtiSu su = LoadRecord(entry, (byte)RecordTypes.Su, out errorString) as NtiSu;
                    if (su != null)
                    {
                        checkedSus.Add(su);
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
