// Part of the site controller stand-in: the subscriber registry (units, groups, multigroups and the
// site all-call group) and the site configuration, as UserRegForm reads and changes them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using SytaDor;
using SytaDor.Connections;

namespace SiteController
{
    public partial class SiteControllerHost
    {
        /// <summary>
        /// The file type of the site's configuration file (globalConfig), which ConfigMgr downloads.
        /// </summary>
        private const int CONFIG_FILE_TYPE = 75;

        /// <summary>
        /// The records of one type, all of them or the one asked for (a record the site doesn't
        /// hold is refused as not found). Copies are returned.
        /// </summary>
        private NtiNetMsg HandleGetUser(NtiConnection con, NtiNetMsg request)
        {
            NnmGetUser req = (NnmGetUser)request;
            List<NtiUnitRecord> found = site.FindRecords(req.RecordType, req.Id);
            if (found.Count == 0 && req.Id != NnmGetUser.ALL_USERS)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_USER_NOT_FOUND);
            }
            NnmUserReturn reply = new NnmUserReturn();
            reply.RecordList.AddRange(found.Select(SiteState.CopyRecord));
            return reply;
        }

        private NtiNetMsg HandleNewUser(NtiConnection con, NtiNetMsg request)
        {
            NtiSu su = ((NnmNewUser)request).Record;
            if (su == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_MESSAGE_DECODE_FAIL);
            }
            if (site.FindUnit(su.Id) != null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_USER_EXISTS);
            }
            if (site.UnitRecords.OfType<NtiSu>().Count() >= site.Config.MAX_SU_ENTRIES)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_SU_DB_FULL);
            }
            NtiNetMsg refusal = CheckRules(site.CheckUnitRules(su, true));
            if (refusal != null)
            {
                return refusal;
            }
            if (site.FindPsnConflict(su) != null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_SUID_PSN_CONFLICT);
            }
            site.StoreRecord(su);
            return new NnmAck();
        }

        /// <summary>
        /// Replaces a unit the site holds. A PSN that another unit with enhanced registration
        /// security has is answered with NnmSuPsnConflict naming that unit.
        /// </summary>
        private NtiNetMsg HandleSaveUser(NtiConnection con, NtiNetMsg request)
        {
            NtiSu su = ((NnmSaveUser)request).Record;
            if (su == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_MESSAGE_DECODE_FAIL);
            }
            if (site.FindUnit(su.Id) == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_USER_NOT_FOUND);
            }
            NtiNetMsg refusal = CheckRules(site.CheckUnitRules(su, false));
            if (refusal != null)
            {
                return refusal;
            }
            NtiSu conflict = site.FindPsnConflict(su);
            if (conflict != null)
            {
                return new NnmSuPsnConflict { ConflictSuId = conflict.Id };
            }
            site.StoreRecord(su);
            return new NnmAck();
        }

        private NtiNetMsg HandleRemoveUser(NtiConnection con, NtiNetMsg request)
        {
            NtiSu su = site.FindUnit(((NnmRemoveUser)request).userId);
            if (su == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_USER_NOT_FOUND);
            }
            site.RemoveRecord(su);
            return new NnmAck();
        }

        /// <summary>
        /// Enables or disables a unit.
        /// </summary>
        private NtiNetMsg HandleUserStatus(NtiConnection con, NtiNetMsg request)
        {
            NnmUserStatus req = (NnmUserStatus)request;
            NtiSu su = site.FindUnit(req.UserID);
            if (su == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_USER_NOT_FOUND);
            }
            NtiSu changed = SiteState.CopyRecord(su);
            changed.SetDisabled(req.RecordDisabled);
            site.StoreRecord(changed);
            return new NnmAck();
        }

        /// <summary>
        /// A new group or multigroup (the record's type says which); both share one id space.
        /// </summary>
        private NtiNetMsg HandleNewGroup(NtiConnection con, NtiNetMsg request)
        {
            NtiGroup group = ((NnmNewGroup)request).Record;
            if (group == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_MESSAGE_DECODE_FAIL);
            }
            if (group is NtiSiteAllCallGroup || site.FindGroup(group.Id) != null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_USER_EXISTS);
            }
            if (site.UnitRecords.OfType<NtiGroup>().Count() >= site.Config.MAX_GROUP_ENTRIES)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NT_GROUP_DB_FULL);
            }
            NtiNetMsg refusal = CheckRules(site.CheckRecordRules(group));
            if (refusal != null)
            {
                return refusal;
            }
            site.StoreRecord(group);
            return new NnmAck();
        }

        /// <summary>
        /// Replaces a group, multigroup or the site all-call group; the site must hold a record of
        /// that type with that id.
        /// </summary>
        private NtiNetMsg HandleSaveGroup(NtiConnection con, NtiNetMsg request)
        {
            NtiGroup group = ((NnmSaveGroup)request).Record;
            if (group == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_MESSAGE_DECODE_FAIL);
            }
            if (!site.FindRecords(group.GetRecordType(), group.Id).Any())
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_USER_NOT_FOUND);
            }
            NtiNetMsg refusal = CheckRules(site.CheckRecordRules(group));
            if (refusal != null)
            {
                return refusal;
            }
            site.StoreRecord(group);
            return new NnmAck();
        }

        /// <summary>
        /// Removes a group or multigroup. One that a unit still names as its multigroup or
        /// emergency revert group is in use, and stays.
        /// </summary>
        private NtiNetMsg HandleRemoveGroup(NtiConnection con, NtiNetMsg request)
        {
            NtiGroup group = site.FindGroup(((NnmRemoveGroup)request).groupId);
            if (group == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_USER_NOT_FOUND);
            }
            if (site.IsGroupInUse(group.Id))
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_REGISTRY_LOCKED);
            }
            site.RemoveRecord(group);
            return new NnmAck();
        }

        private NtiNetMsg HandleGetConfig(NtiConnection con, NtiNetMsg request)
        {
            MemoryStream stream = new MemoryStream();
            site.Config.Encode(stream);
            return new NnmConfigReturn { config = stream.ToArray() };
        }

        private NtiNetMsg HandleSaveConfig(NtiConnection con, NtiNetMsg request)
        {
            NnmSaveConfig req = (NnmSaveConfig)request;
            if (req.config == null || req.config.Length == 0)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_VALIDATION_ERROR);
            }
            site.StoreConfig(new NtiConfig(new MemoryStream(req.config)));
            return new NnmAck();
        }

        /// <summary>
        /// The site's configuration file (globalConfig) as ConfigMgr downloads it.
        /// </summary>
        private byte[] ConfigFile()
        {
            XDocument config = site.WriteConfig();
            return Encoding.UTF8.GetBytes(config.ToString(SaveOptions.DisableFormatting));
        }

        /// <summary>
        /// A record that breaks rules is refused with the rules it breaks.
        /// </summary>
        private static NtiNetMsg CheckRules(List<int> errors)
        {
            if (errors.Count == 0)
            {
                return null;
            }
            return new NnmNak(NnmNak.NAK_REASONS.NR_VALIDATION_ERROR) { Errors = errors };
        }
    }
}
