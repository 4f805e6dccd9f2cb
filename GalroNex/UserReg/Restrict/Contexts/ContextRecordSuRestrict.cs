/*
 * Keeps the restricted-site list of one SU record, adding or removing site ids in it and saving
 * that record once per batch. IdList hands out the SU's own RestrictedSites list, so the adds and
 * removes below show up in it directly. CheckAddEntries gates additions: ids already on the list
 * pass, and new ones must name a site present in siteList.
 */
using System.Collections.Generic;
using System.Linq;
using SytaDor;
using SytaDor.Connections;
using SytaDor.UserReg;

namespace GalroNex.UserReg.Restrict.Contexts
{
    public class ContextRecordSuRestrict : ContextRecord
    {
        /// <summary>
        /// The one record every method here works on; its RestrictedSites list is changed in place.
        /// </summary>
        private readonly NtiSu su;

        public ContextRecordSuRestrict(System.Threading.CancellationToken ct, NtiConnection conn,
            NtiSiteList siteList, NtiSu su, URChangeTracker changeTracker)
            : base(ct, conn, siteList, changeTracker)
        {
            this.su = su;
        }

        public override ContextIdType GetRecordType()
        {
            return ContextIdType.Site;
        }

        public override string TitleText
        {
            get
            {
                return string.Format(Translator.Lang.GetString("@SAPR_RestrictedSitesforSU"),
                    su.Id);
            }
        }

        public override List<int> IdList()
        {
            return su.RestrictedSites;
        }

        /// <summary>
        /// Ids already present are skipped so none is listed twice; the record is saved once after
        /// the whole batch, even when no id was new.
        /// </summary>
        override protected bool AddAndSave(ICollection<int> entries, out string errorString)
        {
            foreach (int entry in entries)
            {
                if (!su.RestrictedSites.Contains(entry))
                {
                    su.RestrictedSites.Add(entry);
                }
            }

            return SaveRecord(su, out errorString);
        }

        /// <summary>
        /// Ids not on the list are ignored; one save follows the batch.
        /// </summary>
        override protected bool RemoveAndSave(ICollection<int> entries, out string errorString)
        {
            foreach (int entry in entries)
            {
                if (su.RestrictedSites.Contains(entry))
                {
                    su.RestrictedSites.Remove(entry);
                }
            }

            return SaveRecord(su, out errorString);
        }

        /// <summary>
        /// The base check runs first and sites are looked up only if it passes. Example:
        /// RestrictedSites [4], entries [4, 9], no site 9 in siteList: 4 passes, 9 sets the
        /// not-exists message naming 9 and the loop stops with false.
        /// </summary>
        override protected bool CheckAddEntries(ICollection<int> entries, out string errorString)
        {
            bool ret = base.CheckAddEntries(entries, out errorString);

            if (ret)
            {
                foreach (int entry in entries)
                {
                    if (!su.RestrictedSites.Contains(entry))
                    {
                        if (siteList.ToArray().FirstOrDefault(x => x.SiteId == entry) == null)
                        {
                            errorString = string.Format(Translator.Lang.GetString("@SAPR_Context_SiteDoesNotExist"),
                                entry);
                            ret = false;
                            break;
                        }
                    }
                }
            }
            return ret;
        }
    }
}
