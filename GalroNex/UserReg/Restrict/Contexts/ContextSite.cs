/*
 * Base for contexts that edit one site's privileges, where the ids are units listed in the site's
 * UnitDict. Ids, aliases and type names all come from that dictionary. Both adding and removing
 * are capped at a batch size.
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
    public abstract class ContextSite : Context
    {
        /// <summary>
        /// Largest number of ids accepted in one add or remove.
        /// </summary>
        protected const int MAX_ADD_TO_ADD = 100;
        protected NtiSitePrivileges sitePrivs;

        protected ContextSite(CancellationToken ct, NtiConnection conn, NtiSitePrivileges sitePrivs, URChangeTracker changeTracker)
            : base(ct, conn, changeTracker)
        {
            this.sitePrivs = sitePrivs;
        }

        public override List<int> IdList()
        {
            // Built from the dictionary values on each call, so the returned list is new and later
            // edits to it do not reach UnitDict.
            return sitePrivs.UnitDict.Values.Select(x => x.Id).ToList();
        }

        public override string GetIdAlias(int id)
        {
            string alias = string.Empty;
            NtiAbbreviatedUrEntry entry = null;

            // Unknown ids give an empty alias; GetTypeName below does the same for the type name.
            if (sitePrivs.UnitDict.TryGetValue(id, out entry))
            {
                alias = entry.Alias;
            }

            return alias;
        }

        public override string GetTypeName(int id)
        {
            string type = string.Empty;
            NtiAbbreviatedUrEntry entry = null;

            if (sitePrivs.UnitDict.TryGetValue(id, out entry))
            {
                type = NtiUnitRecord.GetRecordTypeDescription(entry.RecordType);
            }

            return type;
        }

        protected override bool CheckAddEntries(ICollection<int> entries, out string errorString)
        {
            return CheckMaxIds(entries, out errorString);
        }

        protected override bool CheckRemoveEntries(List<int> entries, out string errorString)
        {
            return CheckMaxIds(entries, out errorString);
        }

        private bool CheckMaxIds(ICollection<int> entries, out string errorString)
        {
            bool result = true;
            errorString = string.Empty;

            // Counts the list as passed in, which from Context is already free of duplicates: 100
            // ids pass, 101 fail.
            if (entries.Count > MAX_ADD_TO_ADD)
            {
                errorString = Lang.GetString("@SAPR_MaxIds");
                result = false;
            }

            return result;
        }
    }
}
