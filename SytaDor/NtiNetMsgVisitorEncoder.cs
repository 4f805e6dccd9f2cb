/*
 * Serializes network messages and their nested records into bytes, using one Visit overload per
 * element type. A message's Visit builds its body in a fresh MemoryStream and passes it to
 * CompleteVisit. CompleteVisit records the body length on the message, writes the common header
 * with its own CRC into the shared msgBuf, then appends the body followed by a CRC16-CCITT of the
 * body. Nested records are written by private VisitHelper overloads into whatever stream they are
 * given. The public element Visit overloads aim those helpers at msgBuf directly. ProtocolVersion
 * and DeviceType add or drop fields, and the two string strategies encode most strings; GetBytes
 * returns what has accumulated and Reset starts an empty buffer.
 */
using SytaDor.auth;
using SytaDor.Torririx;
using SytaDor.Util.ComEnum;
using System;
using System.Collections.Generic;
using System.IO;
using Trident;
using SytaDor.Util;
using SytaDor.rtd;
using SytaDor.SiteStatus;
using SytaDor.FileXfer;
using SytaDor.UserReg;
using SytaDor.Util.StringEncoding;
using SytaDor.Adcc;
using SytaDor.AlertsAlarms;
using SytaDor.smtp;
using SytaDor.Failover;
using SytaDor.Fgps;
using SytaDor.Features;

namespace SytaDor
{
    /// <summary>
    /// Writes into one output buffer, msgBuf, that the Visit overloads append to. An instance holds
    /// one message at a time unless the caller lets messages pile up before GetBytes.
    /// </summary>
    public class NtiNetMsgVisitorEncoder : INtiNetMsgElementVisitor
    {
        // Attributes
        public int ProtocolVersion { get; set; }
        /// <summary>
        /// Only NtiInfoResp reads this: for XRT it inserts a 16-bit talkpath count mid-body, so a
        /// reader must know the device type to parse the rest.
        /// </summary>
        public DeviceTypeEnum DeviceType { get; set; }
        /// <summary>
        /// The field decides which strategy it uses. The small one covers names, addresses and
        /// aliases; the big one covers notes, recipient lists, logs and a few file-name lists.
        /// </summary>
        protected IStrCodeStrategy smallString;
        protected IStrCodeStrategy bigString;
        public IStrCodeStrategy SmallString { get { return smallString; } }
        public IStrCodeStrategy BigString { get { return bigString; } }

        // Constructors  
        public NtiNetMsgVisitorEncoder(NtiNetMsgVisitorEncoder encoder)
        {
            // Copies only the two string strategies. ProtocolVersion and DeviceType stay at their
            // defaults, and msgBuf comes new and empty from its initializer, so the copy shares no
            // output with the source.
            smallString = encoder.SmallString;
            bigString = encoder.BigString;
        }

        public NtiNetMsgVisitorEncoder(IStrCodeStrategy smallString, IStrCodeStrategy bigString)
        {
            this.smallString = smallString;
            this.bigString = bigString;
        }

        // Functions
        protected void CompleteVisit(NtiNetMsg msg)
        {
            // Used for messages without a body: Length becomes 0 and only the header reaches
            // msgBuf.
            CompleteVisit(msg, (MemoryStream)null);
        }

        /// <summary>
        /// Shared output. Headers, bodies and directly visited elements land here in call order,
        /// and only Reset replaces it.
        /// </summary>
        protected MemoryStream msgBuf = new MemoryStream();

        /// <summary>
        /// Finishes a message whose body was built in os. Example: an NnmAck body of 2 bytes gives
        /// Length 2, then the header, then those 2 bytes, then their 2 CRC bytes.
        /// </summary>
        protected void CompleteVisit(NtiNetMsg msg, MemoryStream os)
        {
            if (os != null)
            {
                // Length is taken before the body CRC is appended, so it counts only body bytes
                // and not the 2 trailing CRC bytes.
                msg.Length = (Int32)os.Length;
            }
            else
            {
                msg.Length = 0;
            }
            // The header goes out before the body, after Length is set, because the header carries
            // Length and its CRC covers msgBuf as it stands at that moment.
            Visit(msg);
            // An empty body sends neither payload nor CRC, so it looks the same as a bodiless
            // message; NnmNetworkReq writes a dummy byte to avoid this.
            if (os != null && os.Length != 0)
            {
                // The CRC is computed over the body alone and appended to os itself, then the
                // whole of os, body plus CRC, is copied into msgBuf.
                ByteShift.PutUint16(ByteShift.GetCrc16CCITT(os.ToArray()), os);
                msgBuf.Write(os.ToArray());
            }
        }

        /// <summary>
        /// MemoryStream.ToArray returns a copy, so later writes or a Reset do not change the array
        /// already handed out.
        /// </summary>
        public byte[] GetBytes()
        {
            return msgBuf.ToArray();
        }

        #region Visitor implementation

        /// <summary>
        /// Raw id bytes with no length prefix, written straight into msgBuf.
        /// </summary>
        public void Visit(Tuuid e)
        {
            msgBuf.Write(e.ToByteArray());
        }

        /// <summary>
        /// Without this, the next message is appended after the previous one in the same buffer.
        /// </summary>
        public void Reset()
        {
            msgBuf = new MemoryStream();
        }

        public void Visit(NtiNetMsg msg)
        {
            // Every encode marks the message object as I18N, a side effect on the caller's object.
            msg.IsI18N = true;
            // Header layout: 16-bit opcode, flags byte, the message id handed to its own Accept
            // with this visitor, 32-bit body length, then a 16-bit CRC.
            ByteShift.PutUint16(msg.OpCode, msgBuf);
            msgBuf.WriteByte(msg.Flags);
            msg.MessageId.Accept(this);
            ByteShift.PutUint32(msg.Length, msgBuf);
            // The header CRC covers all of msgBuf, so bytes of an earlier message left without
            // Reset are folded into this CRC too.
            ByteShift.PutUint16(ByteShift.GetCrc16CCITT(msgBuf.ToArray()), msgBuf);
        }

        public void Visit(NnmAck e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.ackReason, os);
            CompleteVisit(e, os);
        }

        /// <summary>
        /// Framing for add, save, new and restore unit-record messages: a 24-bit record Id, a
        /// 16-bit length, then the encoded record. The record is built first in tmp so its length
        /// is known; a record type the dispatch does not match encodes as nothing, giving length 0.
        /// </summary>
        public void PutUrPayload(NtiUnitRecord unitRecord, Stream os)
        {
            MemoryStream tmp = new MemoryStream();
            VisitHelper(unitRecord, tmp);
            ByteShift.PutUint24InBuf(unitRecord.Id, os);
            ByteShift.PutUint16((int)tmp.Length, os);
            os.Write(tmp.ToArray());
        }

        public void Visit(NnmAddGroup e)
        {
            MemoryStream os = new MemoryStream();
            PutUrPayload(e.Record, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmAddUser e)
        {
            MemoryStream os = new MemoryStream();
            PutUrPayload(e.Record, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmAirLoggerClear e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmAirLoggerGet e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmAirLoggerReturn e)
        {
            MemoryStream os = new MemoryStream();
            // A 64-bit byte count precedes the raw records, unlike the 16-bit count used for
            // fingerprint records.
            ByteShift.PutUint64((ulong)e.recs.Length, os);
            os.Write(e.recs);
            CompleteVisit(e, os);
        }

        public void Visit(NnmAtrArchiveFileListReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmBlockTransferStatus e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.SiteNo, os);
            ByteShift.PutUint16((int)e.Status, os);
            ByteShift.PutUint16(e.PercentComplete, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmChangePasswordRequest e)
        {      
            MemoryStream os = new MemoryStream();   
            e.LoginCredentials.Encode(os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmXrtChangePasswordRequestI18N e)
        {
            var os = new MemoryStream();
            // All four fields, the legacy password included, use smallString. The login and token
            // I18N requests instead force NtiSmallAscii for their legacy password.
            os.Write(smallString.Encode(e.Username));
            os.Write(smallString.Encode(e.OldEncryptedPasswordLegacy));
            os.Write(smallString.Encode(e.OldEncryptedPassword));
            os.Write(smallString.Encode(e.NewEncryptedPassword));
            CompleteVisit(e, os);
        }

        public void Visit(NnmChangePasswordResponse e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16((int)e.Response, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmCheckAssignToUser e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.assignedID, os);
            os.WriteByte((byte)e.assignedFlag);
            CompleteVisit(e, os);
        }

        public void Visit(NnmConfigReturn e)
        {
            MemoryStream os = new MemoryStream();
            // The config goes in raw with no length prefix; the header's Length is the only length
            // a reader gets. NnmProperties and the Adcc config messages do the same.
            os.Write(e.config);
            CompleteVisit(e, os);
        }

        public void Visit(NnmCopySuReg e)
        {
            MemoryStream os = new MemoryStream();
            os.WriteByte((byte)e.FromSite);
            os.WriteByte((byte)e.ToSite);
            CompleteVisit(e, os);
        }

        public void Visit(NnmRemoveGroup e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.groupId, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmDeleteSite e)
        {
            MemoryStream os = new MemoryStream();
            e.UID.Encode(os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmRemoveUser e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.userId, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmEventLogClear e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmEventLogGet e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmEventLogGetMulti e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmEventLogInfo e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmEventLogInfoResp e)
        {
            MemoryStream os = new MemoryStream();
            // The I18N variant below writes the identical 64-bit count and size.
            ByteShift.PutUint64((ulong)e.Count, os);
            ByteShift.PutUint64((ulong)e.Size, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmEventLogInfoRespI18N e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint64((ulong)e.Count, os);
            ByteShift.PutUint64((ulong)e.Size, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFindUserRequest e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.UserId, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFindUserResponse e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.UserId, os);
            ByteShift.PutUint16(e.SiteNumber, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFirmwareFileListReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmFirmwareFileListResp e)
        {
            MemoryStream os = new MemoryStream();
            // The name count is a single byte, so more than 255 names wrap the count.
            os.WriteByte((byte)e.FileNames.Count);
            foreach (String fileName in e.FileNames)
            {
                os.Write(smallString.Encode(fileName));
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmFirmwareFileUpload e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.FileName));
            // FileLen is written as set on the message, not computed from File, and then File
            // follows in full.
            ByteShift.PutUint32(e.FileLen, os);
            os.Write(e.File);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFirmwareRemove e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.FileName));
            CompleteVisit(e, os);
        }

        public void Visit(NnmFirmwareUpgrade e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.FileName));
            CompleteVisit(e, os);
        }

        public void Visit(NnmGetConfig e)
        {
            MemoryStream os = new MemoryStream();
            // recLen goes out as an explicit big-endian 16-bit value.
            ByteShift.PutUShortInBuff((ushort)e.recLen, os, ProcType.BigEndian);
            CompleteVisit(e, os);
        }

        public void Visit(NnmGetSite e)
        {
            MemoryStream os = new MemoryStream();
            e.UID.Encode(os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmGetUser e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.Id, os);
            os.WriteByte((byte)e.RecordType);
            CompleteVisit(e, os);
        }

        public void Visit(NnmLoginRequest e)
        {
            MemoryStream os = new MemoryStream();
            e.LoginCredentials.Encode(os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmXrtLoginRequestI18N e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.Username));
            // The legacy password uses NtiSmallAscii whatever smallString is set to, while
            // username and current password use smallString.
            os.Write(ByteShift.NtiSmallAscii.Encode(e.EncryptedPasswordLegacy));
            os.Write(smallString.Encode(e.EncryptedPassword));
            CompleteVisit(e, os);
        }

        public void Visit(NnmLoginResponse e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16((int)e.Response, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmNak e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.NakReasonCode, os);

            // From protocol 10 a 32-bit error count follows, 0 when Errors is null, then each
            // error as 32 bits. Example: Errors {5, 7} adds count 2, then 5 and 7, 12 bytes in
            // all.
            if(ProtocolVersion >= 10)
            {
                int msecCountDown = 0;
                if (e.Errors != null)
                {
                    msecCountDown = e.Errors.Count;
                }

                ByteShift.PutUint32(msecCountDown, os);
                if (e.Errors != null)
                {
                    foreach (int delay in e.Errors)
                    {
                        ByteShift.PutUint32(delay, os);
                    }
                }
            }

            CompleteVisit(e, os);
        }

        public void Visit(NnmNetworkReq e)
        {
            MemoryStream os = new MemoryStream();
            // A single zero byte keeps the body non-empty, so CompleteVisit still emits a body and
            // its CRC.
            os.WriteByte(0);
            CompleteVisit(e, os);
        }

        public void Visit(NnmNetworkResp e)
        {
            // Uses the NnmSaveNetwork body: host, mask, gateway and two name servers as small
            // strings.
            Visit((NnmSaveNetwork)e);
        }

        public void Visit(NnmNewGroup e)
        {
            MemoryStream os = new MemoryStream();
            PutUrPayload(e.Record, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmNewOtaCodeplugFile e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(e.file, 0, e.file.Length);
            CompleteVisit(e, os);
        }

        public void Visit(NnmNewOtaFile e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(e.file, 0, e.file.Length);
            CompleteVisit(e, os);
        }

        public void Visit(NnmNewSite e)
        {
            MemoryStream os = new MemoryStream();
            MemoryStream tmp = new MemoryStream();
            VisitHelper(e.SiteList, tmp);
            // Outer 16-bit length of the encoded site list, which already contains its own word 9
            // and inner length. NnmSaveSite frames the same way; NnmSiteReturn leaves this outer
            // length out.
            ByteShift.PutUint16((int)tmp.Length, os);
            os.Write(tmp.ToArray());
            CompleteVisit(e, os);
        }

        public void Visit(NnmNewUser e)
        {
            MemoryStream os = new MemoryStream();
            PutUrPayload(e.Record, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmNtiInfoReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmNtiInfoResp e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint64(e.GetNtiVersionLong, os);
            os.Write(smallString.Encode(e.NtiKey));
            ByteShift.PutUint64(e.NtiReboots, os);

            // Only XRT devices get this 16-bit field, so later fields shift by two bytes on other
            // device types.
            if (DeviceType == DeviceTypeEnum.XRT)
            {
                ByteShift.PutUint16(e.AdccNoTalkpaths, os);
            }

            os.WriteByte(e.NtiVersionTypeNum);
            os.WriteByte((byte)e.Role);
            os.WriteByte((byte)e.State);
            os.Write(smallString.Encode(e.WindRiverVersion));
            os.WriteByte((byte)e.HwPlatform);

            // Above protocol 2 the body adds: network id, site id, CC id, a one-byte CcList count,
            // each CcList entry as one byte, max traffic slots, and the report-channels byte.
            if (ProtocolVersion > 2)
            {
                ByteShift.PutUint16(e.NetworkId, os);
                ByteShift.PutUint16(e.SiteId, os);
                os.WriteByte(e.CcId);

                os.WriteByte((byte)e.CcList.Length);
                foreach (int ccid in e.CcList)
                {
                    os.WriteByte((byte)ccid);
                }

                ByteShift.PutUint16(e.MaxTrafficSlotsPerNetwork, os);
                
                os.WriteByte((byte)e.FgpsReportChannelsEnabled);
            }

            CompleteVisit(e, os);
        }

        public void Visit(NnmNtiInfoRespSr14 e)
        {
            // The Sr14 variant shares the NnmNtiInfoResp layout, including its version and
            // device-type switches.
            Visit((NnmNtiInfoResp)e);
        }

        public void Visit(NnmPing e)
        {
            MemoryStream os = new MemoryStream();
            // NanoSent is written as an explicit big-endian 64-bit value.
            ByteShift.PutULongInBuff(os, e.NanoSent, ProcType.BigEndian);
            ByteShift.PutUint16(e.SiteNo, os);
            // NtiVersion is present only at protocol 0; every later level leaves it out.
            if (ProtocolVersion == 0)
            {
                ByteShift.PutUint64(e.NtiVersion, os);
            }
            os.WriteByte((byte)e.PingFlags);
            ByteShift.PutUint16(e.SuFingerprint, os);
            // SerialNo uses NtiSmallAscii regardless of the smallString strategy.
            os.Write(ByteShift.NtiSmallAscii.Encode(e.SerialNo));

            if (ProtocolVersion >= 3)
            {
              // Packs the token-holder flag into bit 7 and ORs RebootState into the low bits of
              // one byte. Example: holder true with RebootState 2 gives 0x80 | 0x02 = 0x82.
              int tokenHolder = Convert.ToByte(e.YouAreTheRebootStateTokenHolder) << 7;
              tokenHolder |= (int)e.RebootState;
              os.WriteByte((byte)tokenHolder);
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmPong e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutULongInBuff(e.NanoSent, os, ProcType.BigEndian);
            CompleteVisit(e, os);
        }

        public void Visit(NnmProperties e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(e.File);
            CompleteVisit(e, os);
        }

        public void Visit(NnmQueryUserWithSiteAllCallEnabled e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmQueueOtaCodeplugFile e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.fileName));
            CompleteVisit(e, os);
        }

        public void Visit(NnmQueueOtaFile e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.fileName));
            CompleteVisit(e, os);
        }

        public void Visit(NnmReboot e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmDeleteGroup e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.groupId, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmRemoveMultiSites e)
        {
            MemoryStream os = new MemoryStream();
            // One-byte site count, then each Tuuid encodes itself in turn.
            os.WriteByte((byte)e.removeSites.Count);
            foreach (Tuuid tuuid in e.removeSites)
            {
                tuuid.Encode(os);
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmDeleteUser e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.userId, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmResetConfiguration e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.ResetFlags, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmRestoreGroup e)
        {
            MemoryStream os = new MemoryStream();
            PutUrPayload(e.Record, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmRestoreUser e)
        {
            MemoryStream os = new MemoryStream();
            PutUrPayload(e.Record, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSaveConfig e)
        {
            MemoryStream os = new MemoryStream();
            // bodyLen is written as set on the message, not derived from the length of config.
            ByteShift.PutUint16(e.bodyLen, os);
            os.Write(e.config);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSaveGroup e)
        {
            MemoryStream os = new MemoryStream();
            PutUrPayload(e.Record, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSaveNetwork e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.HostIp));
            os.Write(smallString.Encode(e.NetMask));
            os.Write(smallString.Encode(e.Gateway));
            os.Write(smallString.Encode(e.NameServer1));
            os.Write(smallString.Encode(e.NameServer2));
            CompleteVisit(e, os);
        }

        public void Visit(NnmSaveSite e)
        {
            MemoryStream os = new MemoryStream();
            MemoryStream tmp = new MemoryStream();
            VisitHelper(e.SiteList, tmp);
            ByteShift.PutUint16((int)tmp.Length, os);
            os.Write(tmp.ToArray());
            CompleteVisit(e, os);
        }

        public void Visit(NnmSaveUser e)
        {
            MemoryStream os = new MemoryStream();
            PutUrPayload(e.Record, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSiteBoot e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.FromSite, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSiteReturn e)
        {
            MemoryStream os = new MemoryStream();
            // No outer length here; the list's own word 9 and inner length start the body.
            VisitHelper(e.SiteList, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSiteStatus e)
        {
            MemoryStream os = new MemoryStream();
            // The body opens with the constant byte 3.
            os.WriteByte(3);

            os.WriteByte((byte)e.SiteNo);
            os.WriteByte(e.IsConnected ? (byte)1 : (byte)0);
            // Each registered unit is an array read by index: element 0 as one byte and elements 1
            // to 4 as 24-bit values. That is 13 bytes per unit, so each array needs at least five
            // entries.
            ByteShift.PutUint32(e.RegisteredUnits.Count, os);
            foreach (Int32[] su in e.RegisteredUnits)
            {
                os.WriteByte((byte)su[0]);
                ByteShift.PutUint24InBuf(su[1], os);
                ByteShift.PutUint24InBuf(su[2], os);
                ByteShift.PutUint24InBuf(su[3], os);
                ByteShift.PutUint24InBuf(su[4], os);
            }
            os.WriteByte(e.IpMismatched ? (byte)1 : (byte)0);
            ByteShift.PutUint16(e.TrafficSlots, os);
            // From protocol 10, a 32-bit count and each permanently registered group as 24 bits
            // are appended.
            if (ProtocolVersion >= 10)
            {
                ByteShift.PutUint32(e.PermRegisteredGroups.Count, os);
                foreach (Int32 group in e.PermRegisteredGroups)
                {
                    ByteShift.PutUint24InBuf(group, os);
                }
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmSiteStatusListReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmSiteStatusListResp e)
        {
            MemoryStream os = new MemoryStream();
            // 16-bit entry count, then each entry in the SiteStatusInfo helper layout.
            ByteShift.PutUint16(e.ssiList.Count, os);
            foreach (SiteStatusInfo ssi in e.ssiList)
            {
                VisitHelper(ssi, os);
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmEraseSiteUr e)
        {
            CompleteVisit(e);
        }

        /// <summary>
        /// Writes the entry straight into msgBuf, with no message header or CRC.
        /// </summary>
        public void Visit(SiteStatusInfo e)
        {
            VisitHelper(e, msgBuf);
        }

        /// <summary>
        /// Entry layout: site number, network id, then connected and IP-mismatch as 16-bit 0/1
        /// words rather than bytes, then traffic slots and the alias.
        /// </summary>
        private void VisitHelper(SiteStatusInfo e, Stream os)
        {
            ByteShift.PutUint16(e.SiteNo, os);
            ByteShift.PutUint16(e.NetworkId, os);
            ByteShift.PutUint16(e.IsConnected ? (int)1 : (int)0, os);
            ByteShift.PutUint16(e.IsIpMismatch ? (int)1 : (int)0, os);
            ByteShift.PutUint16(e.TrafficSlots, os);
            os.Write(smallString.Encode(e.SiteAlias));
        }

        public void Visit(NnmSiteStatusReq e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.SiteNo, os);
            os.WriteByte(e.GetUnits ? (byte)1 : (byte)0);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSiteUrFingerprintReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmSiteUrFingerprintResp e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.SiteNo, os);
            // A 16-bit record length, so record blocks here must stay under 65536 bytes to be
            // described correctly.
            ByteShift.PutUint16(e.recs.Length, os);
            os.Write(e.recs);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSnmpReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmSnmpResp e)
        {
            MemoryStream os = new MemoryStream();
            // 32-bit length then the package; SnmpSave and NetworkManagerReturn use the same
            // layout.
            ByteShift.PutUint32(e.filePackage.Length, os);
            os.Write(e.filePackage);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSnmpSave e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint32(e.filePackage.Length, os);
            os.Write(e.filePackage);
            CompleteVisit(e, os);
        }

        public void Visit(NnmStartBlockTransfer e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.SrcSite, os);
            ByteShift.PutUint16(e.TgtSite, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSwitchControllerRequest e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmTimeGet e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmTimeReturn e)
        {
            // Shares the NnmTimeSet body: the time string alone.
            Visit((NnmTimeSet)e);
        }

        public void Visit(NnmTimeSet e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.TimeString));
            CompleteVisit(e, os);
        }

        public void Visit(NnmUserReturn e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e.RecordList, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmUserStatus e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.UserID, os);
            os.WriteByte(e.RecordDisabled ? (byte)1 : (byte)0);
            CompleteVisit(e, os);
        }

        public void Visit(AnmAdccConfigurationReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(AnmAdccConfigurationReturn e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(e.config);
            CompleteVisit(e, os);
        }

        public void Visit(AnmAdccConfigurationSave e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(e.config);
            CompleteVisit(e, os);
        }

        public void Visit(AnmAirtimeClearNetwork e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmUserListSave e)
        {
            Visit((NnmUserListResponse)e);
        }

        public void Visit(NnmUserListReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmUserListResponse e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e.EchoUserFile, os);
            CompleteVisit(e, os);
        }

        public void Visit(AlertFaultNotificationsResponse e)
        {
            MemoryStream os = new MemoryStream();
            // Group count in one byte, then each group in the fault-notification layout;
            // NnmAlertNotificationsStore writes the same shape.
            os.WriteByte((byte)e.FaultNotificationList.Count);

            foreach (var fnGroup in e.FaultNotificationList)
            {
                VisitHelper(fnGroup, os);
            }

            CompleteVisit(e, os);
        }
        
        public void Visit(NnmAlertClearRequest e)
        {
            MemoryStream os = new MemoryStream();
            os.WriteByte((byte)e.FaultIndex);
            CompleteVisit(e, os);
        }

        public void Visit(NnmAlertNotificationsRequest e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmAlertNotificationsStore e)
        {
            MemoryStream os = new MemoryStream();
            os.WriteByte((byte)e.FaultNotificationList.Count);

            foreach (var fnGroup in e.FaultNotificationList)
            {
                VisitHelper(fnGroup, os);
            }

            CompleteVisit(e, os);
        }

        public void Visit(NnmAlertNotificationTestRequest e)
        {
            MemoryStream os = new MemoryStream();

            VisitHelper(e.TestNotificationGroup, os);

            CompleteVisit(e, os);
        }

        public void Visit(NnmAlertNotificationTestResponse e)
        {
            MemoryStream os = new MemoryStream();
            
            os.WriteByte((byte)e.FailureType);
            // The email log uses the big-string strategy, after a one-byte failure type.
            os.Write(bigString.Encode(e.EmailLog));

            CompleteVisit(e, os);
        }
        
        public void Visit(NnmAlertsAlarmsRequest e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmAlertsAlarmsResponse e)
        {
            MemoryStream os = new MemoryStream();

            // Controller faults go out as one 64-bit mask before the per-repeater list, whose
            // count is a single byte.
            ByteShift.PutUint64(e.ControllerFaults.GetFlagsMask(), os);

            os.WriteByte((byte)e.RepeaterAlarms.Count);

            foreach (var ra in e.RepeaterAlarms)
            {
                ByteShift.PutUint32(ra.RepeaterId, os);
                // From protocol 9 each repeater sends a 16-bit flag count and each flag as 16
                // bits; lower levels get one 64-bit mask per repeater instead.
                if (ProtocolVersion >= 9)
                {
                    ByteShift.PutUint16(ra.RepeaterAlarms.FlagCount, os);
                    foreach (int flags in ra.RepeaterAlarms.Flags)
                    {
                        ByteShift.PutUint16(flags, os);
                    }
                }
                else
                {
                    ByteShift.PutUint64(ra.RepeaterAlarms.GetFlagsMask(), os);
                }
            }

            CompleteVisit(e, os);
        }

        public void Visit(NnmAccessRequest e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.Token));
            CompleteVisit(e, os);
        }

        public void Visit(NnmAccessResponse e)
        {
            MemoryStream os = new MemoryStream();
            os.WriteByte(e.AuthorizedConnection ? (byte)1 : (byte)0);
            CompleteVisit(e, os);
        }

        public void Visit(NnmChallengeAnswer e)
        {
            MemoryStream os = new MemoryStream();
            // Exactly the first 8 bytes are sent; MemoryStream.Write throws ArgumentException when
            // the array is shorter.
            os.Write(e.EncryptedChallengeCode, 0, 8);
            CompleteVisit(e, os);
        }

        public void Visit(NnmChallengeConnect e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint32(e.ProtocolVersion, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmChallengeRequest e)
        {
            MemoryStream os = new MemoryStream();
            // Exactly the first 16 bytes of ChallengeCode are sent, with the same length rule as
            // the answer above.
            os.Write(e.ChallengeCode, 0, 16);
            CompleteVisit(e, os);
        }

        public void Visit(NnmChallengeResponse e)
        {
            MemoryStream os = new MemoryStream();
            os.WriteByte(e.ChallengeAccepted ? (byte)1 : (byte)0);

            // A rejected challenge sends only the single 0 byte; version and build fields follow
            // only when it is accepted.
            if (e.ChallengeAccepted)
            {
                ByteShift.PutUint32(e.ProtocolVersion, os);
                ByteShift.PutUint32(e.BuildNumber, os);
                os.Write(smallString.Encode(e.BuildVersion));
                os.Write(smallString.Encode(e.BuildBranch));
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmNetworkManagerGet e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmNetworkManagerReturn e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint32(e.filePackage.Length, os);
            os.Write(e.filePackage);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSignedUserRoleReq e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.userName));
            CompleteVisit(e, os);
        }

        public void Visit(NnmSignedUserRoleResp e)
        {
            MemoryStream os = new MemoryStream();
            //****Important Version 16bit number would normally start a 0.
            //* we are writing an invalid version to avoid any conflicts
            //* in the future.
            os.WriteByte(0xFF);
            os.WriteByte(e.Version);
            os.WriteByte((byte)e.AccessUserRole);
            CompleteVisit(e, os);
        }

        public void Visit(NnmTokenRequest e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.Username));
            os.Write(smallString.Encode(e.EncryptedPassword));
            CompleteVisit(e, os);
        }

        public void Visit(NnmTokenRequestI18N e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(e.Username));
            os.Write(ByteShift.NtiSmallAscii.Encode(e.EncryptedLegacyPassword));
            os.Write(smallString.Encode(e.EncryptedPassword));
            CompleteVisit(e, os);
        }

        public void Visit(NnmTokenResponse e)
        {
            MemoryStream os = new MemoryStream();
            os.WriteByte(e.TokenIssued ? (byte)1 : (byte)0);
            os.Write(smallString.Encode(e.Token));
            // Token and manager version are written whether or not TokenIssued is set.
            os.Write(smallString.Encode(e.NetworkManagerVersion));
            CompleteVisit(e, os);
        }

        public void Visit(NnmUserRolesReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmUserRolesReqI18N e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmUserRolesResp e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e.UserRoleFile, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmUserRolesRespI18N e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e.UserRoleFile, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmUserRolesSave e)
        {
            // Save messages reuse the matching response body; the I18N pair below does the same.
            Visit((NnmUserRolesResp)e);
        }

        public void Visit(NnmUserRolesSaveI18N e)
        {
            Visit((NnmUserRolesRespI18N)e);
        }

        public void Visit(NnmXrtChallengeConnect e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint32(e.ProtocolVersion, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFailoverConfigReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmFailoverConfigResp e)
        {
            MemoryStream os = new MemoryStream();
            // Role and state bytes lead. The subnet mask is a 32-bit number, while each other
            // address is a small string.
            os.WriteByte((byte)e.Config.foRole);
            os.WriteByte((byte)e.Config.foState);
            os.Write(smallString.Encode(e.Config.activeIp));
            os.Write(smallString.Encode(e.Config.inactiveIp));
            ByteShift.PutUint32(e.Config.subnetMask, os);
            os.Write(smallString.Encode(e.Config.gateWay));
            os.Write(smallString.Encode(e.Config.dns1));
            os.Write(smallString.Encode(e.Config.dns2));
            os.Write(smallString.Encode(e.Config.primaryFailoverNetIp));
            os.Write(smallString.Encode(e.Config.secondaryFailoverNetIp));
            CompleteVisit(e, os);
        }

        public void Visit(NnmFailoverConfigSet e)
        {
            Visit((NnmFailoverConfigResp)e);
        }

        public void Visit(NnmFeaturesReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmFeaturesResp e)
        {
            MemoryStream os = new MemoryStream();
            e.LegacyFeatures.Encode(os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFileBlockReq e)
        {
            MemoryStream os = new MemoryStream();
            // The file id's raw bytes lead with no length prefix, so their size is fixed by the
            // id's own array.
            os.Write(e.FileId.val, 0, e.FileId.val.Length);
            ByteShift.PutUint64(e.BlockNo, os);
            // BlockSize exists only above protocol 4.
            if (ProtocolVersion > 4) { ByteShift.PutUint32(e.BlockSize, os); }
            CompleteVisit(e, os);
        }

        public void Visit(NnmFileBlockResp e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(e.FileID.val, 0, e.FileID.val.Length);
            ByteShift.PutUint64(e.BlockNo, os);
            ByteShift.PutUint16(e.BlockLen, os);
            // Only the first BlockLen bytes of Block are sent, matching the 16-bit length written
            // just before.
            os.Write(e.Block, 0, e.BlockLen);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFileXferComplete e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(e.fileId.val, 0, e.fileId.val.Length);
            os.WriteByte((byte)e.PostTransferResult);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFileXferHdr e)
        {
            MemoryStream os = new MemoryStream();
            // The transfer header is file id, name and 64-bit size; NnmFileXferHdrBlock and
            // NnmFileXferConfigHdr append their own field after this same prefix.
            VisitHelper(e, os);
            CompleteVisit(e, os);
        }

        private void VisitHelper(NnmFileXferHdr e, Stream os)
        {
            os.Write(e.FileId.val, 0, e.FileId.val.Length);
            os.Write(smallString.Encode(e.FileName));
            ByteShift.PutUint64(e.FileSize, os);
        }

        public void Visit(NnmFileXferReq e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.FileType, os);
            os.WriteByte((byte)e.RebootFlag);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFileXferReqPath e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.FileType, os);
            os.Write(smallString.Encode(e.FileName));
            CompleteVisit(e, os);
        }

        public void Visit(NnmBsiTransmitting e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            // Transmitting is 1 and not transmitting is 2, not 0.
            os.WriteByte(e.BsiTransmitting ? (byte)1 : (byte)2);
            CompleteVisit(e, os);
        }

        public void Visit(NnmEmergencyDeclarer e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            
            //Intentional download compatibility break.
            //3.0.x and previous saw Source as an ID type and type rather than an ID.

            ByteShift.PutUint24InBuf(e.SourceId, os);
            ByteShift.PutUint24InBuf(e.TargetId, os);
            e.SessionId.Encode(os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmEndSessionRtd e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            e.SessionId.Encode(os);
            os.WriteByte(e.ShutdownReason);
            CompleteVisit(e, os);
        }

        public void Visit(NnmInterferenceRtd e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            os.WriteByte(e.InterferenceDetected ? (byte)1 : (byte)0);
            CompleteVisit(e, os);
        }

        public void Visit(NnmKeyupRtd e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            e.SessionId.Encode(os);
            ByteShift.PutUint24InBuf(e.SourceId, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmNewSessionRtd e)
        {
            MemoryStream os = new MemoryStream();
            // After the RTD prefix: session id, session type byte, 24-bit source and target,
            // session state byte, and a 16-bit priority.
            VisitHelper(e, os);
            e.SessionId.Encode(os);
            os.WriteByte(e.SessionType);

            //Intentional download compatibility break.
            //3.0.x and previous saw Source/Target as an ID type and type rather than an ID.
            ByteShift.PutUint24InBuf(e.SourceId, os);
            ByteShift.PutUint24InBuf(e.TargetId, os);

            os.WriteByte(e.SessionState);
            ByteShift.PutUint16(e.Priority, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmRepeaterLockedRtd e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            os.WriteByte((byte)(e.isLocked ? 1 : 0));
            CompleteVisit(e, os);
        }

        public void Visit(NnmResourceAddedRtd e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            os.WriteByte((byte)e.ResourceType);
            // The peer mode goes in the top two bits (PM_PEER_STATUS_MASK), where the decoder reads it.
            os.WriteByte((byte)((int)e.PeerMode << 6));
            CompleteVisit(e, os);
        }

        public void Visit(NnmResourceRemovedRtd e)
        {
            // Removal carries the same resource-type and peer-mode bytes as the add.
            Visit((NnmResourceAddedRtd)e);
        }

        public void Visit(NnmRptrAlrmRtd e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            os.WriteByte((byte)e.RptrId);
            os.WriteByte(e.IsOn ? (byte)1 : (byte)0);
            ByteShift.PutUint32(e.AlarmCode, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmRtdControlChannelChange e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            ByteShift.PutUint16(e.OldControlChannel, os);
            ByteShift.PutUint16(e.NewControlChannel, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSessionStateChange e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            e.SessionId.Encode(os);
            os.WriteByte(e.SessionState);
            CompleteVisit(e, os);
        }

        /// <summary>
        /// Unkey messages carry session and source like a keyup, as the decoder reads them.
        /// </summary>
        public void Visit(NnmUnkeyRtd e)
        {
            Visit((NnmKeyupRtd)e);
        }

        public void Visit(NnmUnkeyRtdSr14 e)
        {
            // The Sr14 unkey also uses the keyup body: session id, then a 24-bit source.
            Visit((NnmKeyupRtd)e);
        }

        public void Visit(NnmUnwatchRtd e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmUpdateSessionId e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            e.newSessionId.Encode(os);
            // The new session id precedes the old one.
            e.oldSessionId.Encode(os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmWatchRtd e)
        {
            CompleteVisit(e);
        }

        public void Visit(NtiRtdMsg e)
        {
            VisitHelper(e, msgBuf);
        }

        /// <summary>
        /// Common prefix for the RTD event bodies: 64-bit timestamp, 16-bit RTD flags, one
        /// repeater/slot byte, and the detail string. Each RTD Visit adds its own fields after it.
        /// </summary>
        private void VisitHelper(NtiRtdMsg e, Stream os)
        {
            ByteShift.PutUint64((ulong)e.TimeStamp, os);
            ByteShift.PutUint16(e.RtdFlags, os);

            // Bit 7 carries the timeslot and bits 0-6 the repeater id, so ids above 127 lose their
            // top bit. Example: RepeaterId 5 on slot 2 gives 0x85; on slot 1, or any other slot
            // value, it gives 0x05.
            int repeaterId = e.RepeaterId & 0x7F; //clear MSB
            if (e.RepeaterSlot == 2)
            {
                repeaterId = repeaterId | 0x80;  //Set MSB to 1 for timeslot 2; clear for slot 1
            }
            os.WriteByte((byte)repeaterId);
            os.Write(smallString.Encode(e.Detail));
        }

        public void Visit(NnmSmtpSettingsRequest e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmSmtpSettingsResponse e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e.SmtpSettings, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSmtpSettingsStore e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e.SmtpSettings, os);
            CompleteVisit(e, os);
        }

        /// <summary>
        /// Picks the layout from the record's type byte. The multigroup and site-all-call cases
        /// cast to their own class first, so an object of another class throws
        /// InvalidCastException. A type byte matching no case writes nothing.
        /// </summary>
        private void VisitHelper(NtiUnitRecord e, Stream os)
        {
            switch (e.GetRecordType())
            {
                case (byte)UnitRecType.SU_REC:
                    VisitHelper((NtiSu)e, os);
                    return;
                case (byte)UnitRecType.GROUP_REC:
                    VisitHelper((NtiGroup)e, os);
                    return;
                case (byte)UnitRecType.MULTIGROUP_REC:
                    VisitHelper((NtiGroup)(NtiPrimaryGroup)e, os);
                    return;
                case (byte)UnitRecType.SITEALLCALL_REC:
                    VisitHelper((NtiGroup)(NtiSiteAllCallGroup)e, os);
                    return;
            }
        }

        // Serializing the record names as the specific type is legacy stuff.
        // Yes, it adds extra length to the message.
        private void VisitHelper(NtiSu e, Stream os)
        {
            MemoryStream tmp = new MemoryStream();
            // The serial number goes through StringByteShift.PutString rather than either string
            // strategy.
            StringByteShift.PutString(e.SerialNo, tmp);
            ByteShift.PutUint24InBuf(e.MultiGroupId, tmp);
            tmp.WriteByte(e.MsbHighFlags);
            tmp.WriteByte(e.MsbLowFlags);
            tmp.WriteByte(e.LsbHighFlags);
            tmp.WriteByte(e.LsbLowFlags);
            // A zero byte separates the four flag bytes from the big-endian 64-bit timestamp.
            tmp.WriteByte(0);
            ByteShift.PutULongInBuff(tmp, e.TimeStamp, ProcType.BigEndian);
            ByteShift.PutUint24InBuf(e.EmergencyRevertGroupId, tmp);
            // One-byte count, then each restricted site number as one byte.
            tmp.WriteByte((byte)e.RestrictedSites.Count);
            foreach (int siteNum in e.RestrictedSites)
            {
                tmp.WriteByte((byte)siteNum);
            }
            // The physical serial bytes come last, raw and without a count, so their length is
            // only implied by the body length in the record header.
            foreach(byte physicalSerialByte in e.PhysicalSerialNumber)
            {
                tmp.WriteByte(physicalSerialByte);
            }
            // The body is built first in tmp so its length can go into the record header; the
            // header goes to os first, then the body.
            CompleteVisit(e, (int)tmp.Length, os);
            os.Write(tmp.ToArray());
        }

        private void VisitHelper(NtiGroup e, Stream os)
        {
            MemoryStream tmp = new MemoryStream();
            // Group body: big-endian 64-bit timestamp and a flags byte. Then restricted and
            // permanently registered sites, each as a one-byte count followed by one byte per
            // site.
            ByteShift.PutULongInBuff(tmp, e.TimeStamp, ProcType.BigEndian);
            tmp.WriteByte((byte)e.groupFlags);
            tmp.WriteByte((byte)e.RestrictedSites.Count);
            foreach (int siteNum in e.RestrictedSites)
            {
                tmp.WriteByte((byte)siteNum);
            }
            tmp.WriteByte((byte)e.PermanentlyRegisteredSites.Count);
            foreach (int siteNum in e.PermanentlyRegisteredSites)
            {
                tmp.WriteByte((byte)siteNum);
            }
            
            CompleteVisit(e, (int)tmp.Length, os);
            os.Write(tmp.ToArray());
        }

        public void Visit(NtiUnitRecordList e)
        {
            VisitHelper(e, msgBuf);
        }

        /// <summary>
        /// No count precedes the records; each record's own header and length delimit it.
        /// </summary>
        public void VisitHelper(NtiUnitRecordList e, Stream os)
        {
            foreach (NtiUnitRecord ur in e)
            {
                VisitHelper(ur, os);
            }
        }

        public void Visit(NtiUnitRecord e)
        {
            VisitHelper(e, msgBuf);
        }

        public void Visit(NtiSu e)
        {
            VisitHelper(e, msgBuf);
        }

        public void Visit(NtiGroup e)
        {
            VisitHelper(e, msgBuf);
        }

        public void Visit(NtiPrimaryGroup e)
        {
            // Primary and site-all-call groups take the plain group layout here, without going
            // through the type dispatch.
            Visit((NtiGroup)e);
        }

        public void Visit(NtiSiteAllCallGroup e)
        {
            Visit((NtiGroup)e);
        }

        /// <summary>
        /// Record header: type byte, then the body length as big-endian 16 bits, counting only the
        /// body written after this header. Then a format code byte, the 24-bit Id, alias (small
        /// string), notes (big string), two unit-flag bytes and a priority byte. The UInt16 cast
        /// keeps only the low 16 bits of bodyLen.
        /// </summary>
        private void CompleteVisit(NtiUnitRecord e, Int32 bodyLen, Stream os)
        {
            os.WriteByte(e.GetRecordType());
            ByteShift.PutUShortInBuff((UInt16)bodyLen, os, ProcType.BigEndian);
            os.WriteByte((byte)NtiUnitRecord.FormatCode.TYPE_STRING);
            ByteShift.PutUint24InBuf(e.Id, os);
            os.Write(smallString.Encode(e.Alias));
            os.Write(bigString.Encode(e.Notes));
            os.WriteByte((byte)e.msbUnitFlags);
            os.WriteByte((byte)e.lsbUnitFlags);
            os.WriteByte((byte)e.Priority);
        }

        public void Visit(NtiSiteList e)
        {
            VisitHelper(e, msgBuf);
        }

        private void VisitHelper(NtiSiteList e, Stream os)
        {
            MemoryStream tmp = new MemoryStream();
            foreach (NtiSite s in e)
            {
                // Each site entry opens with the constant word 32, followed by the site's own
                // length, its constant 5, and its payload.
                ByteShift.PutUint16(32, tmp);
                VisitHelper(s, tmp);
            }
            // The list opens with the constant word 9 and the 16-bit total length of all site
            // entries.
            ByteShift.PutUint16(9, os);
            ByteShift.PutUint16((int)tmp.Length, os);
            os.Write(tmp.ToArray());
        }

        public void Visit(NtiSite e)
        {
            VisitHelper(e,msgBuf);
        }

        private void VisitHelper(NtiSite e, Stream os)
        {
            MemoryStream payload = new MemoryStream();
            payload.Write(smallString.Encode(e.Alias));
            ByteShift.PutUint16(e.NetworkId, payload);
            ByteShift.PutUint16(e.SiteId, payload);
            payload.Write(bigString.Encode(e.Note));
            // Exactly four IP bytes are taken from e.IP.
            payload.Write(e.IP, 0, 4);
            payload.Write(smallString.Encode(e.SiteKey));
            ByteShift.PutUint64(e.timestamp, payload);
            
            e.UID.Encode(payload);

            // All MAX_NEIGHBOR_SITES slots are written at 16 bits each with no count, giving a
            // fixed-size neighbour table.
            for (int neighbourIndex = 0; neighbourIndex < NtiSite.MAX_NEIGHBOR_SITES; neighbourIndex++)
            {
                ByteShift.PutUint16(e.NEIGHBOR_SITES[neighbourIndex], payload);
            }

            ByteShift.PutUint16(e.IPPort, payload);
            payload.WriteByte((byte)(e.isMasterTimeServer ? 1 : 0));

            // Site framing: payload length first, then the constant word 5, then the payload.
            ByteShift.PutUint16((int)payload.Length, os);
            ByteShift.PutUint16(5, os);
            os.Write(payload.ToArray());
        }
        
        public void Visit(NtiFaultNotificationGroup e)
        {
            VisitHelper(e, msgBuf);
        }

        public void VisitHelper(NtiFaultNotificationGroup e, Stream os)
        {
            // The group opens with the constant word 4 ahead of its strings.
            ByteShift.PutUint16(4, os);
            os.Write(smallString.Encode(e.Title));
            os.Write(smallString.Encode(e.FromAddress));
            os.Write(bigString.Encode(e.EmailRecipients));
            os.Write(smallString.Encode(e.EmailSubjectPrefix));
            ByteShift.PutUint64(e.Triggers.GetFlagsMask(), os);
            os.WriteByte((byte)(e.IsEnabled ? 1 : 0));
            os.Write(bigString.Encode(e.EmailSubjectTemplate));

            // One-byte count of localized alert names, then each as a key byte and a small string.
            os.WriteByte((byte)e.LocalizedAlertNames.Count);
            foreach (var alertPair in e.LocalizedAlertNames)
            {
                os.WriteByte((byte)alertPair.Key);
                os.Write(smallString.Encode(alertPair.Value));
            }
        }

        public void Visit(NtiSmtpSettings e)
        {
            VisitHelper(e, msgBuf);
        }

        private void VisitHelper(NtiSmtpSettings e, Stream os)
        {
            // Settings open with the constant word 2 and close with the constant word 10000;
            // neither comes from the settings object.
            ByteShift.PutUint16(2, os);
            os.Write(smallString.Encode(e.SmtpHostName));
            ByteShift.PutUint16(e.SmtpPort, os);
            os.WriteByte((byte)(e.SmtpAuthRequired ? 1 : 0));
            os.Write(smallString.Encode(e.SmtpAuthUsername));
            os.Write(smallString.Encode(e.SmtpAuthPassword));
            os.WriteByte((byte)(e.IsSslConnection ? 1 : 0));
            os.WriteByte((byte)(e.IsTlsConnection ? 1 : 0));
            ByteShift.PutUint16(10000, os);
        }

        public void Visit(NtiUserRoleFileI18N e)
        {
            VisitHelper(e, msgBuf);
        }

        /// <summary>
        /// The file opens with the 24-bit constant 0xAD00DE, then bytes 2, 0, 0, then a 16-bit role
        /// count and each role.
        /// </summary>
        private void VisitHelper(NtiUserRoleFileI18N e, Stream os)
        {
            ByteShift.PutUint24InBuf(0xAD00DE, os);
            os.WriteByte(2);
            os.WriteByte(0);
            os.WriteByte(0);
            ByteShift.PutUint16(e.UserRoles.Count, os);

            foreach(NtiUserRoleI18N userRole in e.UserRoles)
            {
                VisitHelper(userRole, os);
            }

            //Append CRC to end of version
            byte[] payload = new byte[os.Length];
            // Rewinds os and reads all of it, so the CRC covers everything in os from position 0,
            // even bytes written before this helper ran. Reached through Visit, that is all of
            // msgBuf. After the read the position is at the end again, so the CRC is appended
            // there; os must be readable and seekable.
            os.Position = 0;
            os.Read(payload, 0, payload.Length);
            UInt16 crc = (UInt16)ByteShift.GetCrc16CCITT(payload, 0, payload.Length);
            ByteShift.PutUint16(crc, os);
        }

        public void Visit(NtiUserRoleFileLegacy e)
        {
            VisitHelper(e, msgBuf);
        }

        private void VisitHelper(NtiUserRoleFileLegacy e, Stream os)
        {
            ByteShift.PutUint16(e.FileVersion, os);
            // ModifiedDate is overwritten with the current local time in ticks on every encode.
            // This changes the file object, and two encodes of the same file differ.
            e.ModifiedDate = DateTime.Now.Ticks;
            ByteShift.PutUint64((ulong)e.ModifiedDate, os);
            // Roles follow with no count.
            foreach (NtiUserRoleLegacy userRole in e.UserRoles)
            {
                VisitHelper(userRole, os);
            }
        }

        public void Visit(NtiUserRoleI18N e)
        {
            VisitHelper(e, msgBuf);
        }

        /// <summary>
        /// Role record: a 1 byte, a 32-bit length, then the body built in tmp. Username and
        /// password use NtiUtf8 when EncodeType is Utf8 and NtiSmallAscii for any other value,
        /// never the instance's smallString.
        /// </summary>
        public void VisitHelper(NtiUserRoleI18N e, Stream os)
        {
            IStrCodeStrategy strStrategy = null;
            MemoryStream tmp = new MemoryStream();
            tmp.WriteByte((byte)e.EncodeType);
            tmp.WriteByte((byte)e.UserType);
            tmp.WriteByte(0);   //reserved
            tmp.WriteByte(0);   //reserved
            // ModifiedDate is sent as a 64-bit Unix timestamp, after encode type, user type and
            // two reserved zeros.
            ByteShift.PutUint64(DateTimeHelper.DateTimeToUnixTimestamp(e.ModifiedDate), tmp);

            if (e.EncodeType == RoleEncodingType.Utf8)
            {
                strStrategy = ByteShift.NtiUtf8;
            }
            else //If RoleEncodingType.ISO_S_ASCII use SmallAscii
            {
                strStrategy = ByteShift.NtiSmallAscii;
            }

            tmp.Write(strStrategy.Encode(e.Username));
            tmp.Write(strStrategy.Encode(e.EncryptedPassword));

            os.WriteByte(1);
            ByteShift.PutUint32(tmp.Length, os);
            os.Write(tmp.ToArray());
        }

        public void Visit(NtiUserRoleLegacy e)
        {
            VisitHelper(e, msgBuf);
        }

        private void VisitHelper(NtiUserRoleLegacy e, Stream os)
        {
            // Legacy role: two NtiSmallAscii strings and a user-type byte, with no length framing.
            os.Write(ByteShift.NtiSmallAscii.Encode(e.Username));
            os.Write(ByteShift.NtiSmallAscii.Encode(e.EncryptedPassword));
            os.WriteByte((byte)e.UserType);
        }

        public void Visit(NnmUserListSaveI18N e)
        {
            Visit((NnmUserListResponseI18N)e);
        }

        public void Visit(NnmUserListResponseI18N e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e.EchoUserFile, os);
            CompleteVisit(e, os);
        }

        public void Visit(EchoUserLegacy e)
        {
            VisitHelper(e, msgBuf);
        }

        /// <summary>
        /// Legacy users use the shared user layout with NtiSmallAscii and no record framing.
        /// </summary>
        private void VisitHelper(EchoUserLegacy e, Stream os)
        {
            VisitHelper(e, ByteShift.NtiSmallAscii, os);
        }

        public void Visit(EchoUserI18N e)
        {
            VisitHelper(e, msgBuf);
        }

        public void Visit(EchoUserListLegacy e)
        {
            VisitHelper(e, msgBuf);
        }

        public void Visit(EchoUserListI18N e)
        {
            VisitHelper(e, msgBuf);
        }

        /// <summary>
        /// The legacy list has no count; the I18N list below opens with a 16-bit count.
        /// </summary>
        private void VisitHelper(EchoUserListLegacy e, Stream os)
        {
            foreach(EchoUserLegacy user in e)
            {
                VisitHelper(user, os);
            }
        }

        public void VisitHelper(EchoUserListI18N e, Stream os)
        {
            ByteShift.PutUint16(e.Count, os);
            foreach (EchoUserI18N user in e)
            {
                VisitHelper(user, os);
            }
        }

        /// <summary>
        /// I18N user: a 1 byte, a 32-bit length, then encode type, two reserved zeros and the
        /// shared user layout. Its strings use the strategy chosen from EncodeType, as for roles.
        /// </summary>
        private void VisitHelper(EchoUserI18N e, Stream os)
        {
            IStrCodeStrategy strStrategy = null;
            MemoryStream tmp = new MemoryStream();
            tmp.WriteByte((byte)e.EncodeType);

            if (e.EncodeType == RoleEncodingType.Utf8)
            {
                strStrategy = ByteShift.NtiUtf8;
            }
            else //If RoleEncodingType.ISO_S_ASCII use SmallAscii
            {
                strStrategy = ByteShift.NtiSmallAscii;
            }

            tmp.WriteByte(0);   //Reserved
            tmp.WriteByte(0);   //Reserved
            VisitHelper(e, strStrategy, tmp);
            
            os.WriteByte(1);
            ByteShift.PutUint32(tmp.Length, os);
            os.Write(tmp.ToArray());
        }

        /// <summary>
        /// Shared user layout: 24-bit Id, username, password, 24-bit MaxTalkpaths and a
        /// feature-flags byte. Then the group and private talkpath lists, each as a 16-bit count
        /// and 24-bit ids.
        /// </summary>
        private void VisitHelper(EchoUser e, IStrCodeStrategy strStrategy, Stream os)
        {
            ByteShift.PutUint24InBuf(e.Id, os);
            os.Write(strStrategy.Encode(e.Username));
            os.Write(strStrategy.Encode(e.UserPassword));
            ByteShift.PutUint24InBuf(e.MaxTalkpaths, os);
            os.WriteByte(e.FeatureAuthFlags);

            ByteShift.PutUint16(e.GroupTalkpaths.Count, os);
            foreach (int gid in e.GroupTalkpaths)
            {
                ByteShift.PutUint24InBuf(gid, os);
            }

            ByteShift.PutUint16(e.PrivateTalkpaths.Count, os);
            foreach (int sid in e.PrivateTalkpaths)
            {
                ByteShift.PutUint24InBuf(sid, os);
            }
        }

        public void Visit(EchoUserFileLegacy e)
        {
            VisitHelper(e, msgBuf);
        }

        private void VisitHelper(EchoUserFileLegacy e, MemoryStream os)
        {
            foreach (EchoUserLegacy user in e.EchoUserList)
            {
                VisitHelper(user, os);
            }
        }

        public void Visit(EchoUserFileI18N e)
        {
            VisitHelper(e, msgBuf);
        }

        /// <summary>
        /// File header: the 24-bit constant 0xCABE01, then bytes 1, 0, 0, then the user list. A CRC
        /// follows over os as a whole, so anything already in os before this call is included.
        /// </summary>
        private void VisitHelper(EchoUserFileI18N e, MemoryStream os)
        {
            ByteShift.PutUint24InBuf(0xCABE01, os);
            os.WriteByte(1);
            os.WriteByte(0);
            os.WriteByte(0);
            VisitHelper(e.EchoUserList, os);

            //Append CRC to end of version
            ByteShift.PutUint16(ByteShift.GetCrc16CCITT(os.ToArray(), 0, os.Length), os);
        }

        public void Visit(NnmTorririxVoicePromptListReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmTorririxVoicePromptListResp e)
        {
            MemoryStream os = new MemoryStream();
            // 32-bit count of prompt names, each a small string.
            ByteShift.PutUint32(e.VoicePromptList.Count, os);
            foreach(String file in e.VoicePromptList)
            {
                byte[] fileName = smallString.Encode(file);
                os.Write(fileName, 0, fileName.Length);
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmTorririxFileTypePromptDelete e)
        {
            MemoryStream os = new MemoryStream();
            byte[] vpName = smallString.Encode(e.VoicePromptFileName);
            os.Write(vpName, 0, vpName.Length);
            CompleteVisit(e, os);
        }

        public void Visit(NnmTorririxCallLogRequest e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmTorririxSiteStatusReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmTorririxSiteStatusResp e)
        {
            // 32-bit entry count; each entry is alias, host, 16-bit site number and a connected
            // byte. The gateway response below has the same shape with a port in place of the site
            // number.
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint32(e.SiteStatusList.Count, os);
            foreach (NnmTorririxSiteStatusResp.SiteStatusInfo info in e.SiteStatusList)
            {
                byte[] aliasName = smallString.Encode(info.Alias);
                os.Write(aliasName, 0, aliasName.Length);
                byte[] host = smallString.Encode(info.Host);
                os.Write(host, 0, host.Length);
                ByteShift.PutUint16(info.SiteNo, os);
                os.WriteByte(info.Connected ? (byte)1 : (byte)0);
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmTorririxGatewayStatusReq e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmTorririxGatewayStatusResp e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint32(e.GatewayStatusList.Count, os);
            foreach (NnmTorririxGatewayStatusResp.GatewayStatusInfo info in e.GatewayStatusList)
            {
                byte[] aliasName = smallString.Encode(info.Alias);
                os.Write(aliasName, 0, aliasName.Length);
                byte[] host = smallString.Encode(info.Host);
                os.Write(host, 0, host.Length);
                ByteShift.PutUint16(info.Port, os);
                os.WriteByte(info.Connected ? (byte)1 : (byte)0);
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmTorririxConfigReturn e)
        {
            MemoryStream os = new MemoryStream();
            // A 32-bit length precedes the config, unlike the raw configs of NnmConfigReturn.
            ByteShift.PutUint32(e.config.Length, os);
            os.Write(e.config, 0, e.config.Length);
            CompleteVisit(e, os);
        }

        public void Visit(NnmTorririxSaveConfig e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint32(e.Config.Length, os);
            os.Write(e.Config, 0, e.Config.Length);
            CompleteVisit(e, os);
        }

        public void Visit(NnmTorririxFileTypePromptSave e)
        {
            MemoryStream os = new MemoryStream();
            os.Write(e.File, 0, e.File.Length);
            CompleteVisit(e, os);
        }

        public void Visit(NnmDiagDownloadLogRequest e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmDiagFileListRequest e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmDiagClearLogRequest e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmDiagGenerateLogRequest e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmDiagFileListResponse e)
        {
            MemoryStream os = new MemoryStream();
            // One-byte count; these file names use the big-string strategy, unlike the firmware
            // list.
            os.WriteByte((byte)e.FileList.Count);
            foreach (String fileName in e.FileList)
            {
                os.Write(bigString.Encode(fileName));
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmFileXferHdrBlock e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            // BlockSize is appended after the standard transfer header.
            ByteShift.PutUint32(e.BlockSize, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFeaturesRespEx e)
        {
            MemoryStream os = new MemoryStream();
            // Each property set is turned into text by its own Encode and then written as a big
            // string, legacy set first.
            os.Write(bigString.Encode(e.LegacyProperties.Encode()));
            os.Write(bigString.Encode(e.CurrentProperties.Encode()));
            CompleteVisit(e, os);
        }

        public void Visit(NnmFgpsStart e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmFgpsStop e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmFgpsChannelResp e)
        {
            MemoryStream os = new MemoryStream();
            os.WriteByte((byte)e.ResponseHeaders.Count);

            foreach(NtiFgpsSuperframeHeader header in e.ResponseHeaders)
            {
                // Channel-response headers use the short 5-byte form, without start time or frame
                // index.
                VisitHelper(header, os, true);
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmFgpsChannelAdded e)
        {
            MemoryStream os = new MemoryStream();

            VisitHelper(e.Header, os, true);

            CompleteVisit(e, os);
        }
        
        /// <summary>
        /// A directly visited superframe goes straight into msgBuf with no message header.
        /// </summary>
        public void Visit(NtiFgpsSuperframe e)
        {
            VisitHelper(e, msgBuf);
        }

        public void Visit(NnmFgpsChannelRemoved e)
        {
            MemoryStream os = new MemoryStream();
            // Same repeater/slot byte as the RTD prefix, with slot 2 meaning FgpsTimeslot.T2.
            int repeaterId = e.Repeater & 0x7F; //clear MSB
            if (e.Slot == FgpsTimeslot.T2) { repeaterId = repeaterId | 0x80; } //Set MSB to 1 for timeslot 2; clear for slot 1
            os.WriteByte((byte)repeaterId);
            os.WriteByte((byte)e.RemoveReason);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFgpsFrameRequest e)
        {
            MemoryStream os = new MemoryStream();
            int repeaterId = e.Repeater &  0x7F; //clear MSB
            if(e.Slot == FgpsTimeslot.T2) { repeaterId = repeaterId | 0x80; } //Set MSB to 1 for timeslot 2; clear for slot 1
            os.WriteByte((byte)repeaterId);
            os.WriteByte(e.Frame);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFgpsFindUserRequest e)
        {
            MemoryStream os = new MemoryStream();

            ByteShift.PutUint24InBuf(e.SuId, os);

            CompleteVisit(e, os);
        }

        public void Visit(NnmFgpsFindUserResponse e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.SuId, os);
            int repeaterId = e.Repeater & 0x7F; //clear MSB
            if (e.Slot == FgpsTimeslot.T2) { repeaterId = repeaterId | 0x80; } //Set MSB to 1 for timeslot 2; clear for slot 1
            os.WriteByte((byte)repeaterId);
            os.WriteByte(e.WindowIndex);
            os.WriteByte(e.InitialFrame);
            os.WriteByte((byte)e.FrameType);
            os.WriteByte(e.ReportIntervalIndex);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFgpsFrameReport e)
        {
            MemoryStream os = new MemoryStream();

            VisitHelper(e.Superframe, os);

            CompleteVisit(e, os);
        }

        /// <summary>
        /// Superframe: the full 14-byte header, a 16-bit window count, then each window in 17
        /// bytes. Example: 3 windows give 14 + 2 + 51 = 67 bytes.
        /// </summary>
        public void VisitHelper(NtiFgpsSuperframe e, Stream os)
        {
            VisitHelper(e.Header, os, false);

            List<NtiFgpsWindow> allWindows = e.GetAllWindows();
            ByteShift.PutUint16(allWindows.Count, os);
            foreach (NtiFgpsWindow window in allWindows)
            {
                VisitHelper(window, os);
            }
        }

        private void VisitHelper(NtiFgpsWindow e, Stream os)
        {
            os.WriteByte(e.FrameNumber);
            os.WriteByte(e.WindowNumber);
            ByteShift.PutUint24InBuf(e.Suid, os);
            os.WriteByte(e.FrameIntervalIndex);
            os.WriteByte(0); //Padding/reserved byte
            os.WriteByte((byte)e.Flags);
            os.WriteByte((byte)e.MissedReportsCount);
            ByteShift.PutUint32(e.NumberOfRequests, os);
            ByteShift.PutUint32(e.NumberOfResponses, os);
        }

        /// <summary>
        /// Full form: 64-bit Unix start time, repeater/slot byte, total windows, frame type, frame
        /// index, header flags and a reserved zero, 14 bytes. The channel-response form drops start
        /// time and frame index, leaving 5 bytes.
        /// </summary>
        private void VisitHelper(NtiFgpsSuperframeHeader e, Stream os, bool isFgpsChannelResponseHeader)
        {
            if (isFgpsChannelResponseHeader == false)
            {
                ulong startTimeInUnixTime = DateTimeHelper.DateTimeToUnixTimestamp(e.StartTime);
                ByteShift.PutUint64(startTimeInUnixTime, os);               
            }
            int repeaterId = e.Repeater & 0x7F; //clear MSB
            if (e.Slot == FgpsTimeslot.T2) { repeaterId = repeaterId | 0x80; } //Set MSB to 1 for timeslot 2; clear for slot 1
            os.WriteByte((byte)repeaterId);
            os.WriteByte((byte)e.TotalWindows);
            os.WriteByte((byte)e.FrameType);
            if (isFgpsChannelResponseHeader == false)
            {
                os.WriteByte(e.FrameIndex);
            }
            os.WriteByte((byte)e.HeaderFlags);
            os.WriteByte(0); //Padding/reserved byte
        }

        public void Visit(NtiFgpsSuperframeHeader e)
        {
            // Direct visits use the full header form.
            VisitHelper(e, msgBuf, false);
        }

        public void Visit(NtiFgpsWindow e)
        {
            VisitHelper(e, msgBuf);
        }

        public void Visit(NnmFgpsHistDataClear e)
        {
            CompleteVisit(e);
        }

        public void Visit(NnmFileXferPrepStatus e)
        {
            MemoryStream os = new MemoryStream();
            // Raw file-id bytes, then 64-bit total size and bytes copied.
            os.Write(e.FileId.ToByteArray());
            ByteShift.PutUint64((ulong)e.TotalSize, os);
            ByteShift.PutUint64((ulong)e.BytesCopied, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmSuPsnConflict e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint24InBuf(e.ConflictSuId, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmFileXferConfigHdr e)
        {
            MemoryStream os = new MemoryStream();
            VisitHelper(e, os);
            os.WriteByte((byte)e.RebootState);
            CompleteVisit(e, os);
        }

        public void Visit(NnmGroupRestrictSiteConflict e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.SiteId, os);
            CompleteVisit(e, os);
        }

        public void Visit(NnmTorririxKeyManagerDecryptReq e)
        {
            MemoryStream os = new MemoryStream();
            // IsDisplayOnly true is written as 0 and false as 1, the reverse of the other boolean
            // bytes in this encoder.
            os.WriteByte(e.IsDisplayOnly ? (byte)0 : (byte)1);
            ByteShift.PutUint32(e.File.Length, os);
            os.Write(e.File, 0, e.File.Length);
            CompleteVisit(e, os);
        }

        public void Visit(NnmTorririxKeyManagerDecryptResp e)
        {
            MemoryStream os = new MemoryStream();
            os.WriteByte(e.CmType);
            ByteShift.PutUint32(e.IpAddrList.Count, os);
            foreach(String address in e.IpAddrList)
            {
                os.Write(smallString.Encode(address));
            }
            CompleteVisit(e, os);
        }

        public void Visit(NnmTorririxPublicKeyReq msg)
        {
            CompleteVisit(msg);
        }

        public void Visit(NnmTorririxPublicKeyResp msg)
        {
            MemoryStream os = new MemoryStream();
            os.Write(smallString.Encode(msg.PublicKey));
            CompleteVisit(msg, os);
        }

        /// <summary>
        /// Writes straight into msgBuf: a site number byte, then a 16-bit unit count that is 0 when
        /// UnitDict is null. Then each dictionary value is passed back to Visit, whose overload is
        /// chosen from the value's static type.
        /// </summary>
        public void Visit(NtiSitePrivileges e)
        {
            msgBuf.WriteByte((byte)e.SiteNo);
            int unitCount = 0;
            if (e.UnitDict != null) { unitCount = e.UnitDict.Count; }
            ByteShift.PutUint16(unitCount, msgBuf);

            if (e.UnitDict != null)
            {
                foreach (var item in e.UnitDict)
                {
                    Visit(item.Value);
                }
            }
        }

        public void Visit(NtiAbbreviatedUrEntry e)
        {
            ByteShift.PutUint24InBuf(e.Id, msgBuf);
            msgBuf.WriteByte(e.RecordType);
            // The abbreviated entry's alias uses the big-string strategy.
            msgBuf.Write(bigString.Encode(e.Alias));
        }

        public void Visit(NnmFileXferReqSitePrivs e)
        {
            MemoryStream os = new MemoryStream();
            ByteShift.PutUint16(e.FileType, os);
            os.WriteByte((byte)e.RebootFlag);
            os.WriteByte(e.SiteNo);
            CompleteVisit(e, os);
        }

        public void Visit(NnmLockUrRequest e)
        {
            MemoryStream os = new MemoryStream();
            os.WriteByte(e.LockIt ? (byte)1 : (byte)0);
            // The lock holder encodes itself after the one-byte lock flag.
            e.LockHolder.Encode(os);
            CompleteVisit(e, os);
        }

        #endregion
    }
}
