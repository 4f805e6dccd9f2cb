/*
 * Declares the message types sent over the network connection, along with the event-args type for
 * connection status changes. Each message class pairs a constant OP_CODE with an OpCode property
 * that returns the same number. Each also overrides Accept to pass itself to an
 * INtiNetMsgElementVisitor, so a visitor can pick type-specific handling without casting. Requests
 * mostly carry a few public fields or one registry record, and some have a matching reply, such as
 * NnmConfigReturn for NnmGetConfig or NnmPong built from NnmPing. NnmNak holds a raw reason code
 * that NakReason maps onto an enumeration, and NakReasonsExtension turns reason and rule codes
 * into display text through the Translator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using SytaDor.Configuration;
using MelderiaNetMsg = SytaDor.NtiNetMsg;
using IMelderiaNetMsgElementVisitor = SytaDor.INtiNetMsgElementVisitor;
using MelderiaSite = SytaDor.NtiSite;
using MelderiaSiteList = SytaDor.NtiSiteList;
using MelderiaSu = SytaDor.NtiSu;
using MelderiaGroup = SytaDor.NtiGroup;
using MelderiaUnitRecord = SytaDor.NtiUnitRecord;
using MelderiaConfig = SytaDor.NtiConfig;
using NncStatus = SytaDor.Connections.NtiNetConnection.NncStatus;

namespace SytaDor.Connections
{
    #region NetConnectionEvents

    /// <summary>
    /// Defines arguments for a NetConnection.StatusChanged event.
    /// </summary>
    public class NetConStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the constructor and exposed through a getter with no setter, so no handler
        /// of the event can change the status that later handlers read.
        /// </summary>
        private NncStatus status;
        public NncStatus Status { get { return status; } }
        /// <summary>
        /// Takes the connection status that the StatusChanged event reports to its handlers.
        /// </summary>
        public NetConStatusChangedEventArgs(NncStatus status)
        { this.status = status; }
    }

    #endregion
}

namespace SytaDor
{
    /// <summary>
    /// Ack (positive acknowledgement, as opposed to NnmNak) for
    /// messages that have no other return message.
    /// </summary>
    public class NnmAck : MelderiaNetMsg
    {
        /// <summary>
        /// OpCode returns this constant, so code that needs a message's opcode without an instance
        /// can read OP_CODE and get the same value as the property.
        /// </summary>
        public const int OP_CODE = 0xfffe;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
        /// <summary>
        /// Reason code carried with the acknowledgement; a new instance leaves it at 0, and nothing
        /// in this class assigns it.
        /// </summary>
        public int ackReason;
        
        /// <summary>
        /// Create instance with empty body.
        /// </summary>
        public NnmAck() { }
    }
    /// <summary>
    /// Add a group to the unit's config registry.
    /// </summary>
    public class NnmAddGroup : MelderiaNetMsg
    {
        public const int OP_CODE = 143;
        /// <summary>
        /// The group record to add; the parameterless constructor leaves it null, so it must be set
        /// before the message carries any data.
        /// </summary>
        public MelderiaGroup Record { get; set; }
        
        public NnmAddGroup() { }
        public NnmAddGroup(MelderiaGroup record) { this.Record = record; }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Add a radio to the unit's config registry.
    /// </summary>
    public class NnmAddUser : MelderiaNetMsg
    {
        public const int OP_CODE = 142;
        /// <summary>
        /// The radio record to add; null after the parameterless constructor, set by the other one
        /// or by the property setter.
        /// </summary>
        public MelderiaSu Record { get; set; }
        
        public NnmAddUser() { }
        public NnmAddUser(MelderiaSu record) { this.Record = record; }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Clears air messages logged to file on unit.
    /// </summary>
    public class NnmAirLoggerClear : MelderiaNetMsg
    {
        /// <summary>
        /// Carries no fields, so the opcode alone tells the receiver what to do.
        /// </summary>
        public const int OP_CODE = 97;
        public NnmAirLoggerClear()
        {
        }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Gets air messages logged to file on unit (most recent are at head of returned byte array).
    /// </summary>
    public class NnmAirLoggerGet : MelderiaNetMsg
    {
        /// <summary>
        /// Request with no body; the opcode alone selects the air-logger read.
        /// </summary>
        public const int OP_CODE = 96;
        public NnmAirLoggerGet()
        {
        }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Returns octets (and size) of air logger records if successful.
    /// </summary>
    public class NnmAirLoggerReturn : MelderiaNetMsg
    {
        public const int OP_CODE = 98;
        /// <summary>
        /// Raw logger octets, null until assigned; the class keeps no separate length field, so a
        /// reader takes the size from recs.Length after checking for null.
        /// </summary>
        public byte[] recs;

        public NnmAirLoggerReturn()
        {
        }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Request list of archived config filenames that are stored in configured save config directory.
    /// </summary>
    public class NnmAtrArchiveFileListReq : MelderiaNetMsg
    {
        public const int OP_CODE = 2;
        public NnmAtrArchiveFileListReq()
        {
        }
        /// <summary>
        /// Returns the literal 2 rather than OP_CODE; the two hold the same number and must be
        /// changed together.
        /// </summary>
        public override int OpCode { get { return 2; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Request verification that a specified user is assigned to any groups. 
    /// </summary>
    public class NnmCheckAssignToUser : MelderiaNetMsg
    {
        public const int OP_CODE = 154;
        /// <summary>
        /// Plain fields that start at 0; the constructor does not set them, so the sender assigns
        /// them after creating the message.
        /// </summary>
        public int assignedID;
        public int assignedFlag;

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmCheckAssignToUser()
        {
        }
    }
    /// <summary>
    /// Response for NnmGetConfig.
    /// </summary>
    public class NnmConfigReturn : MelderiaNetMsg
    {
        public const int OP_CODE = 17;
        /// <summary>
        /// Encoded configuration bytes; null until assigned, because the constructor sets nothing.
        /// </summary>
        public byte[] config;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmConfigReturn()
        {
        }
    }
    public class NnmCopySuReg : MelderiaNetMsg
    {
        public const int OP_CODE = 83;
        /// <summary>
        /// Source and destination site numbers for the copy; both start at 0, and only the sender's
        /// assignments give them meaning.
        /// </summary>
        public int FromSite;
        public int ToSite;

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmCopySuReg()
        {
        }
    }
    public class NnmRemoveGroup : MelderiaNetMsg
    {
        public const int OP_CODE = 25;
        public int groupId;
        public NnmRemoveGroup() { }

        /// <summary>
        /// Keeps only the record's Id, so none of the rest of the record travels with the message;
        /// passing a null record throws a NullReferenceException here.
        /// </summary>
        public NnmRemoveGroup(MelderiaUnitRecord r)
        {
            this.groupId = r.Id;
        }

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    public class NnmRemoveUser : MelderiaNetMsg
    {
        public const int OP_CODE = 5;
        public int userId;

        public NnmRemoveUser() { }

        /// <summary>
        /// Same pattern as NnmRemoveGroup: only r.Id is kept, taken as the user identifier.
        /// </summary>
        public NnmRemoveUser(MelderiaUnitRecord r)
        {
            this.userId = r.Id;
        }

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Empties the current File-System Event Log.
    /// </summary>
    public class NnmEventLogClear : MelderiaNetMsg
    {
        public const int OP_CODE = 145;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmEventLogClear()
        {
        }
    }
    /// <summary>
    /// Get the File-System Event Logs for backup.
    /// </summary>
    public class NnmEventLogGet : MelderiaNetMsg
    {
        public const int OP_CODE = 144;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmEventLogGet()
        {
        }
    }
    /// <summary>
    /// Request information about the current File-System Event Log
    /// including the size of the file and the count of records inside.
    /// </summary>
    public class NnmEventLogInfo : MelderiaNetMsg
    {
        public const int OP_CODE = 146;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmEventLogInfo()
        {
        }
    }
    /// <summary>
    /// Response to GetEventLogInfo request.
    /// </summary>
    public class NnmEventLogInfoResp : MelderiaNetMsg
    {
        public const int OP_CODE = 147;
        /// <summary>
        /// Both are long, so a count or size above the int range still fits without overflow.
        /// </summary>
        public long Count;
        public long Size;

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmEventLogInfoResp()
        {
        }
    }
}
namespace SytaDor.Failover
{
    /// <summary>
    /// Requests the NNM Server to return the failover configuration.
    /// </summary>
    public class NnmFailoverConfigReq : MelderiaNetMsg
    {
        /// <summary>
        /// Declared in the SytaDor.Failover namespace but derived from the same base, so it
        /// dispatches through the same visitor interface as the other messages.
        /// </summary>
        public const int OP_CODE = 171;
        public NnmFailoverConfigReq() { }

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }

}
namespace SytaDor
{
    /// <summary>
    /// Request a record for a specific userId.
    /// </summary>
    public class NnmFindUserRequest : MelderiaNetMsg
    {
        public const int OP_CODE = 168;
        /// <summary>
        /// Backing field for UserId; both constructors and the property setter write to it, and the
        /// parameterless constructor leaves it at 0.
        /// </summary>
        private int userId;

        public int UserId { get { return userId; } set { userId = value; } }
        public NnmFindUserRequest() { }
        public NnmFindUserRequest(int userId) { this.userId = userId; }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Request to find a specific userId
    /// Returned message will have the siteNumber where the userId exists
    /// </summary>
    public class NnmFindUserResponse : MelderiaNetMsg
    {
        public const int OP_CODE = 169;
        private int userId;
        /// <summary>
        /// Backing field for SiteNumber, the site on which the user was found; 0 until the sender
        /// sets it.
        /// </summary>
        private int siteNo;

        public int UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        public int SiteNumber
        {
            get { return siteNo; }
            set { siteNo = value; }
        }
        public NnmFindUserResponse()
        {
        }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Sends to the server to request a list of file names that are available.
    /// </summary>
    public class NnmFirmwareFileListReq : MelderiaNetMsg
    {
        public const int OP_CODE = 54;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
        public NnmFirmwareFileListReq()
        {
        }
    }
    public class NnmFirmwareFileListResp : MelderiaNetMsg
    {
        public const int OP_CODE = 55;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
        /// <summary>
        /// Initialised to an empty list, so a new response never has a null list, even when no file
        /// names are added.
        /// </summary>
        public List<String> FileNames = new List<String>();

        public NnmFirmwareFileListResp()
        {
        }
    }
    /// <summary>
    /// Message contains the name and file location 
    /// </summary>
    public class NnmFirmwareFileUpload : MelderiaNetMsg
    {
        public const int OP_CODE = 52;
        /// <summary>
        /// FileName starts empty. FileLen and File are independent fields, and nothing here derives
        /// one from the other, so the sender keeps FileLen equal to File.Length itself.
        /// </summary>
        public String FileName = "";
        public uint FileLen;
        public byte[] File;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmFirmwareFileUpload()
        {
        }
    }
    /// <summary>
    /// Message containing the name of the file to be removed
    /// </summary>
    public class NnmFirmwareRemove : MelderiaNetMsg
    {
        public const int OP_CODE = 56;
        /// <summary>
        /// Name of the file to remove; defaults to an empty string rather than null, so string
        /// calls on a new instance do not throw.
        /// </summary>
        public String FileName = "";
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmFirmwareRemove()
        {
        }
    }
    public class NnmFirmwareUpgrade : MelderiaNetMsg
    {
        public const int OP_CODE = 53;
        /// <summary>
        /// Name of the firmware file to upgrade with; starts as an empty string until assigned.
        /// </summary>
        public String FileName = "";
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmFirmwareUpgrade()
        {
        }
    }
    /// <summary>
    /// Request for the MelderiaConfig object (configuration registry). Requests are always satisfied with
    /// a fresh snapshot of the current configuration regardless of the recLen parameter.
    /// </summary>
    public class NnmGetConfig : MelderiaNetMsg
    {
        public const int OP_CODE = 16;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public int recLen = 2;

        public NnmGetConfig()
        {
        }
    }
    /// <summary>
    /// Request for site records; a UID of 16 bytes of 0xff requests all sites.
    /// </summary>
    public class NnmGetSite : MelderiaNetMsg
    {
        public const int OP_CODE = 21;
        /// <summary>
        /// A single static array shared by every caller. This class never copies it into UID, which
        /// starts as a new Tuuid; the sender sets UID to ask for all sites.
        /// </summary>
        public static byte[] ALL_SITES = new byte[] {0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff,
                                                     0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
        public Tuuid UID = new Tuuid();

        /// <summary>
        /// Create instance.
        /// </summary>
        public NnmGetSite()
        {
        }
        /// <summary>
        /// Reads just the UID from the stream, so the message body is exactly one encoded Tuuid;
        /// the messageId and flags arguments do not affect the result.
        /// </summary>
        public virtual void Decode(Tuuid messageId, int flags, Stream s)
        {
            UID.Decode(s);
        }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Request for the MelderiaSU object (User Registry). To get a list of
    /// userIds, send a request the MelderiaConfig object and from the received
    /// MelderiaSite object get the userIds.
    /// </summary>
    public class NnmGetUser : MelderiaNetMsg
    {
        public const int OP_CODE = 1;
        /// <summary>
        /// Id starts at 0 and RecordType at 1, and the constructor changes neither, so a request
        /// that needs a different Id must set it explicitly.
        /// </summary>
        public const int ALL_USERS = 0x00ffffff;
        public int RecordType = 1;
        public int Id;

        public NnmGetUser()
        {
        }
        /// <summary>
        /// Returns the literal 1, which equals OP_CODE; keep the two in step if either changes.
        /// </summary>
        public override int OpCode { get { return 1; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Response exception message. Sent back in response to for a received
    /// message that is has general exception madnling or has no specific
    /// response message.
    /// </summary>
    public class NnmNak : MelderiaNetMsg
    {
        public const int OP_CODE = 0xffff;
        /// <summary>
        /// Members take implicit values by position, from UNKNOWN = 0 up to NR_TOO_MANY_REQUESTS =
        /// 34. NakReason casts the received int straight onto them, so inserting or reordering a
        /// member changes how every later code is read.
        /// </summary>
        public enum NAK_REASONS {
            UNKNOWN,
            NR_USER_NOT_FOUND,
            NR_USER_EXISTS,
            NR_USER_CHANGED,
            NR_SITE_NOT_FOUND,
            NR_SITE_EXISTS,
            NR_LOCAL_CONFIG_ERROR,
            NR_FILE_ERROR,
            NR_INCORRECT_SITE_KEY,
            NR_MAX_REGISTRY_LIMIT,
            NR_FILE_MISSING,
            NR_INCORRECT_FIRMWARE_FILE,
            NR_ACCESS_DENIED,
            NR_RESOURCE_NOT_AVAILABLE,
            NR_SU_DB_FULL,
            NT_GROUP_DB_FULL,
            NR_EXCEPTION,
            NR_FILE_CRC_NOT_MATCHED,
            NR_USER_NOT_REGISTERED,
            NR_CODEPLUG_QUEUE_FULL,
            NR_SERIAL_NUMBER_DOES_NOT_MATCH,
            NR_ERROR_PARSING_MESSAGE,
            NR_REBOOT_OPERATION_INPROGRESS,
            NR_MESSAGE_DECODE_FAIL,
            NR_REGISTRY_LOCKED,
            NR_SUID_PSN_CONFLICT,
            NR_WRONG_CONTROLLER_TYPE,
            NR_JDK_MISSING,
            NR_KEYFILE_NOT_FOUND,
            NR_INVALID_LICENSED,
            NR_MAX_PR_GROUPS_EXCEEDED,
            NR_VALIDATION_ERROR,
            NR_PROXY_TIMEOUT,
            NR_INVALID_COMMAND,
            NR_TOO_MANY_REQUESTS
        };
        /// <summary>
        /// Also numbered by position, from INVALID_TEST_RULE = 0 to RC_DELETED_GROUP_EXISTS = 22,
        /// so the same care about inserting or reordering applies.
        /// </summary>
        public enum RuleCodes {
            INVALID_TEST_RULE,
			RC_UR_ALIAS_LEN,
			RC_UR_NOTES_LEN,
			RC_UR_ID_RANGE,
			RC_GROUP_PER_REG_SITES_INBOUNDS,
			RC_UR_PRIORITY_RANGE,
			RC_NUM_GROUPS_PER_REG_ON_SITE,
			RC_PER_REG_GROUP_RESTR_CONFL,
			RC_PER_REG_GROUP_NOT_GROUP_TYPE,
			RC_NEW_USER_ID_UNIQUE,
			RC_RESTRICT_IN_BOUNDS,
			RC_SU_MULTIGROUP_RULE,
			RC_SU_DEF_EG_RULE,
			RC_SU_PSN_VALID,
			RC_SU_PSN_UNIQUE,
			RC_SU_PSN_SEGMENTS_VALID, 
			RC_LRRP_ENABLE_UNCF_RULE,
			RC_LRRP_ENABLE_FGPS_RULE, 
		    RC_SAVED_USER_EXISTS,
		    RC_DELETED_USER_EXISTS,
  		    RC_NEW_GROUP_ID_UNIQUE,
		    RC_SAVED_GROUP_EXISTS,
		    RC_DELETED_GROUP_EXISTS
        };
        /// <summary>
        /// Kept as a raw int, so a code that has no NAK_REASONS member is still stored exactly as
        /// received; the NakReason getter does the mapping.
        /// </summary>
        private int nakReasonCode;
        /// <summary>
        /// Null by default, and no constructor fills it, so readers must handle both null and an
        /// empty list.
        /// </summary>
        public List<int> Errors = null;
        /// <summary>
        /// Constuctor.  Creates instance with empty body.
        /// </summary>
        public NnmNak() { }

        /// <summary>
        /// Constructor.  Creates instance with specified reason.
        /// </summary>
        public NnmNak(NAK_REASONS reason) { NakReasonCode = (int)reason; }

        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        /// <summary>
        /// Gets the reason code that explains the why this message was sent.
        /// </summary>
        public int NakReasonCode
        {
            get { return nakReasonCode; }
            set { nakReasonCode = value; }
        }

        /// <summary>
        /// Gets the reason code as an enumeration.
        /// </summary>
        public NAK_REASONS NakReason
        {
            get
            {
                // Fallback for codes with no member. A code of 99 is not defined, so NakReason
                // returns NR_EXCEPTION, while a code of 3 maps to NR_USER_CHANGED.
                NAK_REASONS result = NAK_REASONS.NR_EXCEPTION;
                // Enum.IsDefined tests the int against the declared values, so the cast below
                // never yields an unnamed enum value.
                if (Enum.IsDefined(typeof(NAK_REASONS), nakReasonCode))
                {
                    result = (NAK_REASONS)nakReasonCode;
                }
                return result;
            }
        }

        public override int OpCode { get { return OP_CODE; } }
    }
    /// <summary>
    /// Translated descriptions for NAK reasons and rule codes.
    /// </summary>
    public static class NakReasonsExtension
    {
        /// <summary>
        /// Three reasons get their own translated text. The reasons in the long case group keep
        /// their member name, and every other member gets the generic unknown text.
        /// </summary>
        public static string Description(this NnmNak.NAK_REASONS nakReason)
        {
            // Starts as the member name, for example "NR_FILE_ERROR"; the switch overwrites it
            // only for the translated cases and the default branch.
            string description = nakReason.ToString();
            switch (nakReason)
            {
                case NnmNak.NAK_REASONS.NR_REBOOT_OPERATION_INPROGRESS:
                    description = Translator.Lang.GetString("@NakReasons_NR_REBOOOT_OPERATION_INPROGRESS");
                    break;
                case NnmNak.NAK_REASONS.NR_USER_NOT_FOUND:
                    description = Translator.Lang.GetString("@NakReasons_NR_USER_NOT_FOUND");
                    break;
                case NnmNak.NAK_REASONS.NR_VALIDATION_ERROR:
                    description = Translator.Lang.GetString("@NakReasons_NR_VALIDATION_ERROR");
                    break;
                // These cases go straight to break without touching description, so they return
                // the untranslated member name from ToString.
                case NnmNak.NAK_REASONS.NR_USER_EXISTS:
                case NnmNak.NAK_REASONS.NR_USER_CHANGED:
                case NnmNak.NAK_REASONS.NR_SITE_NOT_FOUND:
                case NnmNak.NAK_REASONS.NR_SITE_EXISTS:
                case NnmNak.NAK_REASONS.NR_LOCAL_CONFIG_ERROR:
                case NnmNak.NAK_REASONS.NR_FILE_ERROR:
                case NnmNak.NAK_REASONS.NR_INCORRECT_SITE_KEY:
                case NnmNak.NAK_REASONS.NR_MAX_REGISTRY_LIMIT:
                case NnmNak.NAK_REASONS.NR_FILE_MISSING:
                case NnmNak.NAK_REASONS.NR_INCORRECT_FIRMWARE_FILE:
                case NnmNak.NAK_REASONS.NR_ACCESS_DENIED:
                case NnmNak.NAK_REASONS.NR_RESOURCE_NOT_AVAILABLE:
                case NnmNak.NAK_REASONS.NR_SU_DB_FULL:
                case NnmNak.NAK_REASONS.NT_GROUP_DB_FULL:
                case NnmNak.NAK_REASONS.NR_EXCEPTION:
                case NnmNak.NAK_REASONS.NR_FILE_CRC_NOT_MATCHED:
                case NnmNak.NAK_REASONS.NR_USER_NOT_REGISTERED:
                case NnmNak.NAK_REASONS.NR_CODEPLUG_QUEUE_FULL:
                case NnmNak.NAK_REASONS.NR_SERIAL_NUMBER_DOES_NOT_MATCH:
                case NnmNak.NAK_REASONS.NR_ERROR_PARSING_MESSAGE:
                case NnmNak.NAK_REASONS.NR_MESSAGE_DECODE_FAIL:
                case NnmNak.NAK_REASONS.NR_REGISTRY_LOCKED:
                case NnmNak.NAK_REASONS.NR_KEYFILE_NOT_FOUND:
                case NnmNak.NAK_REASONS.NR_INVALID_LICENSED:
                    break;
                // Reached by UNKNOWN, NR_SUID_PSN_CONFLICT, NR_WRONG_CONTROLLER_TYPE,
                // NR_JDK_MISSING, NR_MAX_PR_GROUPS_EXCEEDED, NR_PROXY_TIMEOUT, NR_INVALID_COMMAND
                // and NR_TOO_MANY_REQUESTS, as well as by any cast int outside the enum.
                default:
                    description = Translator.Lang.GetString("@NakReasons_UNKNOWN");
                    break;
            }
            return description;
        }

        /// <summary>
        /// Unlike the reason version, this switch has no default branch. INVALID_TEST_RULE,
        /// RC_NUM_GROUPS_PER_REG_ON_SITE, both RC_PER_REG_GROUP rules, both RC_LRRP rules and the
        /// saved and deleted user rules keep their ToString name. An undefined value such as
        /// (RuleCodes)40 returns "40".
        /// </summary>
        public static string Description(this NnmNak.RuleCodes ruleCode)
        {
            string description = ruleCode.ToString();
            switch (ruleCode)
            {
                case NnmNak.RuleCodes.RC_UR_ALIAS_LEN:
                    description = Translator.Lang.GetString("@RuleCodes_RC_UR_ALIAS_LEN");
                    break;
                case NnmNak.RuleCodes.RC_UR_NOTES_LEN:
                    description = Translator.Lang.GetString("@RuleCodes_RC_UR_NOTES_LEN");
                    break;
                case NnmNak.RuleCodes.RC_UR_ID_RANGE:
                    description = Translator.Lang.GetString("@RuleCodes_RC_UR_ID_RANGE");
                    break;
                case NnmNak.RuleCodes.RC_GROUP_PER_REG_SITES_INBOUNDS:
                    description = Translator.Lang.GetString("@RuleCodes_RC_GROUP_PER_REG_SITES_INBOUNDS");
                    break;
                case NnmNak.RuleCodes.RC_UR_PRIORITY_RANGE:
                    description = Translator.Lang.GetString("@RuleCodes_RC_UR_PRIORITY_RANGE");
                    break;
                case NnmNak.RuleCodes.RC_NEW_USER_ID_UNIQUE:
                    description = Translator.Lang.GetString("@RuleCodes_RC_NEW_USER_ID_UNIQUE");
                    break;
                case NnmNak.RuleCodes.RC_RESTRICT_IN_BOUNDS:
                    description = Translator.Lang.GetString("@RuleCodes_RC_RESTRICT_IN_BOUNDS");
                    break;
                case NnmNak.RuleCodes.RC_SU_MULTIGROUP_RULE:
                    description = Translator.Lang.GetString("@RuleCodes_RC_SU_MULTIGROUP_RULE");
                    break;
                case NnmNak.RuleCodes.RC_SU_DEF_EG_RULE:
                    description = Translator.Lang.GetString("@RuleCodes_RC_SU_DEF_EG_RULE");
                    break;
                case NnmNak.RuleCodes.RC_SU_PSN_VALID:
                    description = Translator.Lang.GetString("@RuleCodes_RC_SU_PSN_VALID");
                    break;
                case NnmNak.RuleCodes.RC_SU_PSN_UNIQUE:
                    description = Translator.Lang.GetString("@RuleCodes_RC_SU_PSN_UNIQUE");
                    break;
                case NnmNak.RuleCodes.RC_SU_PSN_SEGMENTS_VALID:
                    description = Translator.Lang.GetString("@RuleCodes_RC_SU_PSN_SEGMENTS_VALID");
                    break;
                case NnmNak.RuleCodes.RC_NEW_GROUP_ID_UNIQUE:
                    description = Translator.Lang.GetString("@RuleCodes_RC_NEW_GROUP_ID_UNIQUE");
                    break;
                case NnmNak.RuleCodes.RC_SAVED_GROUP_EXISTS:
                    description = Translator.Lang.GetString("@RuleCodes_RC_SAVED_GROUP_EXISTS");
                    break;
                case NnmNak.RuleCodes.RC_DELETED_GROUP_EXISTS:
                    description = Translator.Lang.GetString("@RuleCodes_RC_NEW_GROUP_ID_UNIQUE");
                    break;
            }
            return description;
        }
    }
    public class NnmNetworkReq : MelderiaNetMsg
    {
        public const int OP_CODE = 50;

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        /// <summary>
        /// Request with no fields; only the opcode is carried.
        /// </summary>
        public NnmNetworkReq()
        {
        }
    }
    public class NnmSaveNetwork : MelderiaNetMsg
    {
        public const int OP_CODE = 48;

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        /// <summary>
        /// The address fields are plain strings defaulting to empty; nothing in this class parses
        /// or validates them.
        /// </summary>
        public String HostIp = "";

        public String NetMask = "";

        public String Gateway = "";

        public String NameServer1 = "";

        public String NameServer2 = "";

        public NnmSaveNetwork()
        {
        }
    }

    /// <summary>
    /// Carries the same address fields as NnmSaveNetwork. OpCode is overridden here so it returns
    /// the 49 declared in this class rather than the base constant.
    /// </summary>
    public class NnmNetworkResp : NnmSaveNetwork
    {
        /// <summary>
        /// This constant hides the inherited one, so NnmNetworkResp.OP_CODE is 49 while
        /// NnmSaveNetwork.OP_CODE stays 48; code that reads the constant through the base type gets
        /// 48.
        /// </summary>
        public const int OP_CODE = 49;
        public override int OpCode { get { return OP_CODE; } }
        /// <summary>
        /// Overriding Accept again makes the Visit call bind with NnmNetworkResp as the static type
        /// of this, instead of the base class's NnmSaveNetwork.
        /// </summary>
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
        public NnmNetworkResp()
        {
        }
    }

    /// <summary>
    /// Adds a new group to the Melderia configuration registry.
    /// </summary>
    public class NnmNewGroup : MelderiaNetMsg
    {
        public const int OP_CODE = 23;
        public MelderiaGroup Record { get; set; }

        public NnmNewGroup() { }
        public NnmNewGroup(MelderiaGroup record) { this.Record = record; }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Message contains the name of the file to be sent as
    /// an OTA codeplug
    /// </summary>
    public class NnmNewOtaCodeplugFile : MelderiaNetMsg
    {
        public const int OP_CODE = 0xA6;
        /// <summary>
        /// Codeplug file bytes; null after the parameterless constructor.
        /// </summary>
        public byte[] file;
		public override int OpCode { get { return OP_CODE; } }
		public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }


        public NnmNewOtaCodeplugFile()
        {
        }
        public NnmNewOtaCodeplugFile(byte[] file)
        {
            // Stores the caller's array reference, so later writes to that array show up in the
            // message.
            this.file = file;
        }
    }
    public class NnmNewOtaFile : MelderiaNetMsg
    {
        public const int OP_CODE = 39;
        /// <summary>
        /// File bytes for the OTA message; the constructor below stores the given array, and the
        /// parameterless one leaves it null.
        /// </summary>
        public byte[] file;
		public override int OpCode { get { return OP_CODE; } }
		public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }


        public NnmNewOtaFile()
        {
        }
        public NnmNewOtaFile(byte[] file)
        {
            this.file = file;
        }
    }

    ///<summary>
    ///Adds a new radio to the Melderia configuration registry.
    ///</summary>
    public class NnmNewUser : MelderiaNetMsg
    {
        public const int OP_CODE = 7;
        public MelderiaSu Record { get; set; }

        public NnmNewUser() { }
        public NnmNewUser(MelderiaSu record) { this.Record = record; }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    public class NnmNtiInfoReq : MelderiaNetMsg
    {
        public const int OP_CODE = 66;
        public override int OpCode { get { return OP_CODE; } }
		public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }


        public NnmNtiInfoReq()
        {
        }

    }
    public class NnmPing : MelderiaNetMsg
    {
        public const int OP_CODE = 40;
        /// <summary>
        /// Values are single bits, so flags combine: UrEmpty | IsNtpServer is 5 and HasFlag tests
        /// each bit. PingFlags_NoFlags is 0, the value a new ping starts with.
        /// </summary>
        [Flags]
        public enum PingFlagVals
        {
            PingFlags_NoFlags = 0,
            UrEmpty = 1,
            UrUpdating = 2,
            IsNtpServer = 4
        };
        /// <summary>
        /// Defaults to String.Empty rather than null, so a new ping has a usable serial string.
        /// </summary>
        public String SerialNo = String.Empty;
        /// <summary>
        /// Echoed back unchanged by the NnmPong constructor, so a ping and its reply carry the same
        /// value.
        /// </summary>
        public ulong NanoSent;
        public int SiteNo;
        [Obsolete("This field is no longer encoded in > 2.5A.")]
        public ulong NtiVersion;
        public int SuFingerprint;
        public bool YouAreTheRebootStateTokenHolder;
        /// <summary>
        /// Typed with FileXfer.RebootFlags, so its values come from that enumeration rather than
        /// from PingFlagVals.
        /// </summary>
        public FileXfer.RebootFlags RebootState;
        public PingFlagVals PingFlags;

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
        

        public NnmPing()
        {
        }
    }
    public class NnmPong : MelderiaNetMsg
    {
        public const int OP_CODE = 41;
        public ulong NanoSent;

        public NnmPong()
        {
        }
        /// <summary>
        /// Copies only NanoSent from the ping; the serial number, site, flags and reboot fields are
        /// not carried into the reply.
        /// </summary>
        public NnmPong(NnmPing ping)
        {
            this.NanoSent = ping.NanoSent;
        }

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    public class NnmDeleteSite : MelderiaNetMsg
    {
        public const int OP_CODE = 20;
        public Tuuid UID = new Tuuid();
        public NnmDeleteSite()
        {
        }
        public NnmDeleteSite(MelderiaSite site)
        {
            // Assigns the site UID's val to this message's own Tuuid instead of replacing the
            // Tuuid instance; a null site or site UID throws here.
            this.UID.val = site.UID.val;
        }
        public virtual void Decode(Tuuid messageId, int flags, Stream s)
        {
            // As in NnmGetSite, the body decoded here is just the UID.
            UID.Decode(s);
        }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

    }
    ///<summary>
    ///Message contains the name of the file to be sent as
    ///an OTA codeplug from the configured OTA directory
    ///</summary>
    public class NnmQueueOtaCodeplugFile : MelderiaNetMsg
    {
        public const int OP_CODE = 0xA7;
        /// <summary>
        /// File name within the OTA directory; empty until assigned.
        /// </summary>
        public String fileName = "";
		public override int OpCode { get { return OP_CODE; } }
		public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmQueueOtaCodeplugFile()
        {
        }
    }
    public class NnmQueueOtaFile : MelderiaNetMsg
    {
        public const int OP_CODE = 148;
        /// <summary>
        /// Name of the OTA file to queue; an empty string by default.
        /// </summary>
        public String fileName = "";
		public override int OpCode { get { return OP_CODE; } }
		public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmQueueOtaFile()
        {
        }
    }
    public class NnmReboot : MelderiaNetMsg
    {
        /// <summary>
        /// Request with no body; the opcode alone asks the unit to reboot.
        /// </summary>
        public const int OP_CODE = 51;

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmReboot()
        {
        }

    }
    /// <summary>
    /// Delete a group from the unit's config registry.
    /// </summary>
    public class NnmDeleteGroup : MelderiaNetMsg
    {
        public const int OP_CODE = 141;
        public int groupId;

        public NnmDeleteGroup() { }

        public NnmDeleteGroup(MelderiaUnitRecord r)
        {
            // Only the record's Id is kept as groupId; a null record throws a
            // NullReferenceException.
            this.groupId = r.Id;
        }

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }

    /// <summary>
    /// Delete a radio from the unit's config registry.
    /// </summary>
    public class NnmDeleteUser : MelderiaNetMsg
    {
        public const int OP_CODE = 139;
        public int userId;

        public NnmDeleteUser() { }

        public NnmDeleteUser(MelderiaUnitRecord r)
        {
            // Copies r.Id into userId; no other part of the record is sent.
            this.userId = r.Id;
        }

        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }
    /// <summary>
    /// Replace a group in the unit's config registry.
    /// </summary>
    public class NnmRestoreGroup : MelderiaNetMsg
    {
        public const int OP_CODE = 140;
        /// <summary>
        /// Replacement group record; null unless supplied through the constructor or the setter.
        /// </summary>
        public MelderiaGroup Record { get; set; }

        public NnmRestoreGroup() { }
        public NnmRestoreGroup(MelderiaGroup record) { this.Record = record; }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }

    /// <summary>
    /// Replace a radio in the unit's config registry.
    /// </summary>
    public class NnmRestoreUser : MelderiaNetMsg
    {
        public const int OP_CODE = 138;
        /// <summary>
        /// Replacement radio record; null after the parameterless constructor.
        /// </summary>
        public MelderiaSu Record { get; set; }

        public NnmRestoreUser() { }
        public NnmRestoreUser(MelderiaSu record) { this.Record = record; }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }

    /// <summary>
    /// Message containing byte-array for config instance.
    /// </summary>
    public class NnmSaveConfig : MelderiaNetMsg
    {
        public const int OP_CODE = 9;
        /// <summary>
        /// Length of config in bytes; both filling constructors set it from config.Length, so it
        /// matches the array they store.
        /// </summary>
        public int bodyLen;
        public byte[] config;
        public NnmSaveConfig(MelderiaConfig c)
        {
            // Encodes the whole configuration into an in-memory stream, then takes its bytes with
            // ToArray; the array length becomes bodyLen.
            MemoryStream ms = new MemoryStream();
            c.Encode(ms);
            this.config = ms.ToArray();
            this.bodyLen = config.Length;
        }
        public NnmSaveConfig(byte[] c)
        {
            // Stores the given array as it is; a null array throws a NullReferenceException on the
            // Length read below.
            this.config = c;
            this.bodyLen = config.Length;
        }
        /// <summary>
        /// Leaves config null and bodyLen 0, so the fields must be filled before the message
        /// carries a configuration.
        /// </summary>
        public NnmSaveConfig()
        {
        }
        /// <summary>
        /// Returns the literal 9, which matches OP_CODE; change both together.
        /// </summary>
        public override int OpCode { get { return 9; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }

    }

    /// <summary>
    /// Saves the specified group record to the unit's config registry.
    /// </summary>
    public class NnmSaveGroup : MelderiaNetMsg
    {
        public const int OP_CODE = 24;
        /// <summary>
        /// Group record to save; null unless set by the constructor or the property.
        /// </summary>
        public MelderiaGroup Record { get; set; }

        public NnmSaveGroup() { }
        public NnmSaveGroup(MelderiaGroup record) { this.Record = record; }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor) { visitor.Visit(this); }
    }

    /// <summary>
    /// Saves site records to the unit's configuration registry.
    /// </summary>
    public class NnmSaveSite : MelderiaNetMsg
    {
        public const int OP_CODE = 19;
        public MelderiaSiteList SiteList { get; set; }

        public NnmSaveSite() { }
        /// <summary>
        /// Wraps the single site in a new one-element list through a collection initializer, so the
        /// message always carries a list.
        /// </summary>
        public NnmSaveSite(MelderiaSite site) { this.SiteList = new MelderiaSiteList { site }; }
        /// <summary>
        /// Keeps the caller's list reference as given, so later changes to that list are seen
        /// through SiteList.
        /// </summary>
        public NnmSaveSite(MelderiaSiteList siteList) { this.SiteList = siteList; }
        public NnmSaveSite(IEnumerable<MelderiaSite> siteList)
        {
            // Builds a fresh list and adds the sequence's sites to it, so SiteList is a list of
            // this message's own rather than the caller's sequence object.
            this.SiteList = new MelderiaSiteList();
            this.SiteList.AddRange(siteList);
        }
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(IMelderiaNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
