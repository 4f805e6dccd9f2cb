/*
 * Base for contexts whose ids are site numbers attached to one record, with aliases read from the
 * shared site list. Added ids must fall in the site-number range, while removals are never refused
 * here.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SytaDor;
using SytaDor.Connections;
using static GalroNex.Translator;

namespace GalroNex.UserReg.Restrict.Contexts
{
    public abstract class ContextRecord : Context
    {
        protected NtiSiteList siteList;

        protected ContextRecord(CancellationToken ct, NtiConnection conn, NtiSiteList siteList, URChangeTracker changeTracker)
            : base(ct, conn, changeTracker)
        {
            this.siteList = siteList;
        }
        public override string GetIdAlias(int id)
        {
            string alias = string.Empty;
            // An id missing from the site list yields an empty alias.
            var rec = siteList.FirstOrDefault(x => x.SiteId == id);
            if (rec != null)
            {
                alias = rec.Alias;
            }

            return alias;
        }

        public override string GetTypeName(int id)
        {
            return "Site";
        }

        protected override bool CheckAddEntries(ICollection<int> entries, out string errorString)
        {
            bool result = true;
            errorString = string.Empty;
            foreach (int entry in entries)
            {
                // Accepts 1 to 250 inclusive and stops at the first id outside that range. For {5,
                // 300, 0} the error names 300 with the bounds 1 and 250.
                if ((entry < 1) || (entry > 250))
                {
                    errorString = string.Format(Lang.GetString("@SAPR_Site_ID_Range"), entry, 1, 250);
                    result = false;
                    break;
                }
            }

            return result;
        }

        protected override bool CheckRemoveEntries(List<int> entries, out string errorString)
        {
            errorString = string.Empty;
            return true;
        }
    }
}
