/*
 * Base for site contexts whose units are groups. After the batch-size limit, its add check refuses
 * the reserved all-call ids, loads each group from NNM and runs the subclass CheckGroupRecord
 * hook. The loaded groups are collected in checkedGroups for the subclass save to use.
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
    public abstract class ContextSiteGroup : ContextSite
    {
        /// <summary>
        /// Rebuilt by each check, so a save works on the groups loaded by the check just before it.
        /// Context.AddEntryList only saves after a passing check.
        /// </summary>
        protected List<NtiGroup> checkedGroups;

        protected ContextSiteGroup(CancellationToken ct, NtiConnection conn, NtiSitePrivileges sitePrivs, URChangeTracker changeTracker)
            : base(ct, conn, sitePrivs, changeTracker)
        {
        }

        public override ContextIdType GetRecordType()
        {
            return ContextIdType.Group;
        }

        protected override bool CheckAddEntries(ICollection<int> entries, out string errorString)
        {
            bool result = base.CheckAddEntries(entries, out errorString);

            if (result)
            {
                checkedGroups = new List<NtiGroup>();
                NtiGroup group;
                foreach (int entry in entries)
                {
                    //All call voice and all call text are reserved:
                    if (entry == CommonConfig.SITE_ALL_CALL_VOICE_ID || entry == CommonConfig.SITE_ALL_CALL_TEXT_ID)
                    {
                        errorString = string.Format(Lang.GetString("@SAPR_ReservedId"), CommonConfig.SITE_ALL_CALL_VOICE_ID, CommonConfig.SITE_ALL_CALL_TEXT_ID);
                        result = false;
                        break;
                    }

                    // A null group means LoadRecord failed. errorString then holds LoadRecord's
                    // message, which is empty when NNM replied with something other than an
                    // NnmUserReturn.
                    group = LoadRecord(entry, (int)NnmRecordTypeName.eGROUP, out errorString) as NtiGroup;
                    if (group != null)
                    {
                        if (CheckGroupRecord(group, out errorString))
                        {
                            checkedGroups.Add(group);
                        }
                        else
                        {
                            result = false;
                            break;
                        }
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

        protected abstract bool CheckGroupRecord(NtiGroup group, out string errorString);
    }
}
