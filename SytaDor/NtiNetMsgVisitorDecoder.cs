using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using SytaDor;
using SytaDor.AlertsAlarms;
using SytaDor.auth;
using SytaDor.FileXfer;
using SytaDor.rtd;
using SytaDor.SiteStatus;
using Trident;
using SytaDor.Util;
using SytaDor.Fgps;
using SytaDor.Adcc;
using SytaDor.Failover;
using System.Diagnostics.CodeAnalysis;
using SytaDor.Torririx;
using SytaDor.Util.StringEncoding;
using SytaDor.Features;
using SytaDor.smtp;
using SytaDor.UserReg;

namespace SytaDor
{
    /**
     * The Decoder implementation of the Nti NnmNetMsg Visitor.  It decodes the network manager layer data after a message has
     * been pulled off the comm port.  This class implements INtiNetMsgElementVisitor.
     */
    public class NtiNetMsgVisitorDecoder : INtiNetMsgElementVisitor
    {
        protected IStrCodeStrategy smallString;
        protected IStrCodeStrategy bigString;

        public IStrCodeStrategy SmallString
        {
            get
            {
                return smallString;
            }
        }

        public IStrCodeStrategy BigString
        {
            get
            {
                return bigString;
            }
        }

        public int ProtocolVersion { get; set; }

        public Util.ComEnum.DeviceTypeEnum DeviceType { get; set; }

        /// <summary>
        /// Constructor.  Should be called if the inheriting class doesn't take an NtiNetMsgVisitorDecoder parameter in its
        /// constructor.  This strictly exists for Unit Tests right now.
        /// </summary>
        protected NtiNetMsgVisitorDecoder()
        {
        }

        /**
         * Constructor.
         */
        public NtiNetMsgVisitorDecoder(NtiNetMsgVisitorDecoder decoder)
        {
            smallString = decoder.SmallString;
            bigString = decoder.BigString;
        }

        /**
         * Constructor.
         */
        public NtiNetMsgVisitorDecoder(IStrCodeStrategy smallString, IStrCodeStrategy bigString)
        {
            this.smallString = smallString;
            this.bigString = bigString;
        }

        /**
         * Allows for this to be populated.  Will need to be called prior to invoking the Visits, which should act upon the
         * passed in byte array.
         *
         * Wrapper class for the Stream implementation of Populate below, to avoid creating two stream-based implementations of
         * each visit method.  It results in a performance hit, but will only be used for unit tests.
         */
        public void Populate(byte[] buf)
        {
            bufStream = new MemoryStream(buf);
        }

        /**
         * Allows for this to be populated.  Will need to be called prior to invoking the Visits, which should act upon the
         * passed in byte array.
         */
        public void Populate(Stream inputStream)
        {
            this.bufStream = inputStream;
        }

        public bool IsBytesRemaining
        {
            get
            {
                return bufStream.Position < bufStream.Length;
            }
        }

        /// <summary>
        /// Completes the NetMsg by reading the NwmTrailers
        /// </summary>
        private void CompleteVisit()
        {
            bufStream.ReadByte();
            bufStream.ReadByte();
        }

        /// <summary>
        /// Verifies that a length read from the message fits within the data remaining in the stream.
        /// </summary>
        private static void CheckLength(Stream stream, long length)
        {
            long available = stream.CanSeek ? stream.Length - stream.Position : int.MaxValue;
            if (length < 0 || length > available)
            {
                throw new InvalidDataException("Length field exceeds the remaining message data.");
            }
        }

        protected Stream bufStream = null;

        /**
         * Visitor interface implementation.
         */
        public void Visit(Tuuid e)
        {
            ByteShift.ReadInput(bufStream, e.val, 0, e.val.Length);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiNetMsg msg)
        {
            ByteShift.GetUint16(bufStream); // header dle flags
            msg.Flags = (byte)bufStream.ReadByte(); // header flags
            msg.MessageId.Decode(bufStream); // 4 bytes for message id
            msg.Length = (int)ByteShift.GetUint32(bufStream); // 4 bytes for message length
            ByteShift.GetUint16(bufStream); // header dle length
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(AnmAdccConfigurationReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();

        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmAck e)
        {
            Visit(e as NtiNetMsg);
            e.ackReason = ByteShift.GetUint16(bufStream); // 2 bytes for ack reason code
            CompleteVisit();
        }

        public void Visit(NnmAddGroup e)
        {
            Visit(e as NtiNetMsg);
            e.Record = GetNtiUnitRecordFromPayload(bufStream) as NtiGroup;
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmAddUser e)
        {
            Visit(e as NtiNetMsg);
            e.Record = GetNtiUnitRecordFromPayload(bufStream) as NtiSu;
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmAirLoggerClear e)
        {
            // Nothing to decode
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visit for actually setting the data on the object.
         */
        public void Visit(NnmAirLoggerGet e)
        {
            // Nothing to decode
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor Thread implementation for GetAirLoggerReturn.
         */
        public void Visit(NnmAirLoggerReturn e)
        {
            Visit(e as NtiNetMsg);
            var cnt = (long)ByteShift.GetUint64(bufStream); // 8-bytes for msg length
            CheckLength(bufStream, cnt);
            e.recs = new byte[cnt];
            bufStream.Read(e.recs, 0, (int)cnt); // variable bytes for samples
            CompleteVisit();
        }

        /// <summary>
        /// Visitor for ATR archive file list request
        /// </summary>
        public void Visit(NnmAtrArchiveFileListReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /// <summary>
        /// Site sending block transfer progress to Network Manager.
        /// </summary>
        public void Visit(NnmBlockTransferStatus e)
        {
            Visit(e as NtiNetMsg);
            e.SiteNo = ByteShift.GetUint16(bufStream);
            e.Status = (Util.ComEnum.BtStatus)ByteShift.GetUint16(bufStream);
            e.PercentComplete = ByteShift.GetUint16(bufStream);
            CompleteVisit();
        }

        /// <summary>
        /// Visitor interface implementation.
        /// </summary>
        public void Visit(NnmChangePasswordRequest e)
        {
            Visit(e as NtiNetMsg);
            e.LoginCredentials.Decode(bufStream);
            CompleteVisit();
        }

        /// <summary>
        /// Visitor interface implementation.
        /// </summary>
        public void Visit(NnmXrtChangePasswordRequestI18N e)
        {
            Visit(e as NtiNetMsg);
            e.Username = smallString.Decode(bufStream);
            e.OldEncryptedPasswordLegacy = smallString.Decode(bufStream);
            e.OldEncryptedPassword = smallString.Decode(bufStream);
            e.NewEncryptedPassword = smallString.Decode(bufStream);
            CompleteVisit();
        }

        /// <summary>
        /// Visitor interface implementation.
        /// </summary>
        public void Visit(NnmChangePasswordResponse e)
        {
            Visit(e as NtiNetMsg);
            e.Response = (NnmChangePasswordResponse.NnmChangePasswordResponseTypes)ByteShift.GetUint16(bufStream); // 2 bytes for response
            CompleteVisit();
        }
        /// <summary>
        /// visiter
        /// </summary>
        public void Visit(NnmCheckAssignToUser e)
        {
            Visit(e as NtiNetMsg);

            e.assignedID = ByteShift.GetUint24FromBuf(bufStream);
            e.assignedFlag = bufStream.ReadByte();

            CompleteVisit();
        }
        /// <summary>
        /// Request for config
        /// </summary>
        public void Visit(NnmConfigReturn e)
        {
            Visit(e as NtiNetMsg);
            CheckLength(bufStream, e.Length);
            e.config = new byte[e.Length];

            bufStream.Read(e.config, 0, e.config.Length);
            CompleteVisit();
        }

        /// <summary>
        /// Visitor interface implementation.
        /// </summary>
        public void Visit(NnmCopySuReg e)
        {
            Visit(e as NtiNetMsg);
            e.FromSite = bufStream.ReadByte();
            e.ToSite = bufStream.ReadByte();
            CompleteVisit();
        }
        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmRemoveGroup e)
        {
            Visit(e as NtiNetMsg);
            e.groupId = ByteShift.GetUint24FromBuf(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmDeleteSite e)
        {
            Visit(e as NtiNetMsg);
            Visit(e.UID);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmRemoveUser e)
        {
            Visit(e as NtiNetMsg);
            e.userId = ByteShift.GetUint24FromBuf(bufStream);
            CompleteVisit();
        }

        /**
         * Thread implementation for clearing event log.
         */
        public void Visit(NnmEventLogClear e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor Thread implementation for getting event logs.
         */
        public void Visit(NnmEventLogGet e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor Thread implementation for getting event logs for multiple messages (a NIT-690 feature).
         */
        public void Visit(NnmEventLogGetMulti e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor Thread implementation for getting the network manager event log info.
         */
        public void Visit(NnmEventLogInfo e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor Thread implementation for getting the network manager event log info response.
         */
        public void Visit(NnmEventLogInfoResp e)
        {
            Visit(e as NtiNetMsg);
            e.Count = (long)ByteShift.GetUint64(bufStream);
            e.Size = (long)ByteShift.GetUint64(bufStream);
            CompleteVisit();
        }

        public void Visit(NnmEventLogInfoRespI18N e)
        {
            Visit(e as NtiNetMsg);
            e.Count = (long)ByteShift.GetUint64(bufStream);
            e.Size = (long)ByteShift.GetUint64(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFindUserRequest e)
        {
            Visit(e as NtiNetMsg);
            e.UserId = ByteShift.GetUint24FromBuf(bufStream);
            CompleteVisit();
        }

        public void Visit(NnmFindUserResponse e)
        {
            Visit(e as NtiNetMsg);
            e.UserId = ByteShift.GetUint24FromBuf(bufStream);
            e.SiteNumber = ByteShift.GetUint16(bufStream);
            CompleteVisit();
        }

        public void Visit(NnmFirmwareFileListReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFirmwareFileListResp e)
        {
            Visit(e as NtiNetMsg);
            var count = bufStream.ReadByte(); // 1-byte for filecount
            for (var i = 0; i < count; i++)
            {
                e.FileNames.Add(smallString.Decode(bufStream));

            }
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFirmwareFileUpload e)
        {
            Visit(e as NtiNetMsg);
            e.FileName = smallString.Decode(bufStream);

            e.FileLen = (uint)ByteShift.GetUint32(bufStream);

            CheckLength(bufStream, e.FileLen);
            e.File = new byte[e.FileLen];

            bufStream.Read(e.File, 0, (int)e.FileLen);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFirmwareRemove e)
        {
            Visit(e as NtiNetMsg);
            e.FileName = smallString.Decode(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFirmwareUpgrade e)
        {
            Visit(e as NtiNetMsg);
            e.FileName = smallString.Decode(bufStream);
            CompleteVisit();
        }

        /**
         * Visit for setting GetConfig message fields.
         */
        public void Visit(NnmGetConfig e)
        {
            Visit(e as NtiNetMsg);
            e.recLen = ByteShift.GetUShortFromBuff(bufStream, ProcType.BigEndian); // 2-bytes for record length
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmGetSite e)
        {
            Visit(e as NtiNetMsg);
            Visit(e.UID);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmGetUser e)
        {
            Visit(e as NtiNetMsg);
            e.Id = ByteShift.GetUint24FromBuf(bufStream); // 3-bytes for user id
            e.RecordType = bufStream.ReadByte(); // 1-byte for record type
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmLoginRequest e)
        {
            Visit(e as NtiNetMsg);
            e.LoginCredentials = new EchoConnectorLoginCredentials();
            e.LoginCredentials.Decode(bufStream);
            CompleteVisit();
        }

        public void Visit(NnmXrtLoginRequestI18N e)
        {
            Visit(e as NtiNetMsg);
            e.Username = smallString.Decode(bufStream);
            e.EncryptedPasswordLegacy = ByteShift.NtiSmallAscii.Decode(bufStream);
            e.EncryptedPassword = smallString.Decode(bufStream);
            CompleteVisit();
        }


        public void Visit(NnmLoginResponse e)
        {
            Visit(e as NtiNetMsg);
            e.Response = (NnmLoginResponse.NnmLoginResponseTypes)ByteShift.GetUint16(bufStream); // 2 bytes for response
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmNak e)
        {
            Visit(e as NtiNetMsg);
            e.NakReasonCode = ByteShift.GetUint16(bufStream); // 2 bytes for reason code
            
            if (this.ProtocolVersion >= 10)
            {
                e.Errors = new List<int>();
                var count = (int)ByteShift.GetUint32(bufStream); // 4 bytes for count of timer expired
                for (var i = 0; i < count; i++)
                {
                    e.Errors.Add((int)ByteShift.GetUint32(bufStream)); // 4 bytes for timer that expired
                }
            }
            CompleteVisit();
        }

        public void Visit(NnmNetworkReq e)
        {
            Visit(e as NtiNetMsg);
            bufStream.ReadByte(); // 1 byte for the network name
            CompleteVisit();
        }

        public void Visit(NnmNetworkResp e)
        {
            Visit(e as NnmSaveNetwork);
        }

        public void Visit(NnmNewGroup e)
        {
            Visit(e as NtiNetMsg);
            e.Record = GetNtiUnitRecordFromPayload(bufStream) as NtiGroup;  // 3 bytes for payload length and N bytes for payload
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmNewOtaCodeplugFile e)
        {
            Visit(e as NtiNetMsg);
            int buffsize = 16; // seems to be the MQ buffer standard size
            var msStream = new MemoryStream();
            var len = e.Length;
            int read;
            var buffer = new byte[buffsize];
            while (len > 0 && (read = bufStream.Read(buffer, 0, Math.Min(len, buffer.Length))) != 0)
            {
                msStream.Write(buffer, 0, read);
                len -= read;
            }
            e.file = msStream.ToArray();
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmNewOtaFile e)
        {
            Visit(e as NtiNetMsg);
            int buffsize = 16; // seems to be the MQ buffer standard size
            var msStream = new MemoryStream();
            var len = e.Length;
            int read;
            var buffer = new byte[buffsize];
            while (len > 0 && (read = bufStream.Read(buffer, 0, Math.Min(len, buffer.Length))) != 0)
            {
                msStream.Write(buffer, 0, read);
                len -= read;
            }
            e.file = msStream.ToArray();
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmNewSite e)
        {
            Visit(e as NtiNetMsg);
            var dataLen = ByteShift.GetUint16(bufStream);
            var payLoad = new byte[dataLen];
            bufStream.Read(payLoad, 0, dataLen);
            e.SiteList = new NtiSiteList();
            VisitHelper(e.SiteList, new MemoryStream(payLoad));
            CompleteVisit();
        }

        public void Visit(NnmTorririxFileTypePromptDelete e)
        {
            Visit(e as NtiNetMsg);
            e.VoicePromptFileName = smallString.Decode(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmNewUser e)
        {
            Visit(e as NtiNetMsg);
            e.Record = GetNtiUnitRecordFromPayload(bufStream) as NtiSu;
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmNtiInfoReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmNtiInfoResp e)
        {
            Visit(e as NtiNetMsg);
            e.NtiVersion = ByteShift.GetUint64(bufStream); // 8 bytes for nti version
            e.NtiKey = smallString.Decode(bufStream);
            e.NtiReboots = ByteShift.GetUint64(bufStream);
            if (this.DeviceType == Util.ComEnum.DeviceTypeEnum.XRT)
            {
                e.AdccNoTalkpaths = ByteShift.GetUint16(bufStream);
            }
            e.NtiVersionTypeNum = bufStream.ReadByte();
            int tmpRole = bufStream.ReadByte();
            if (tmpRole > -1)
            {
                e.Role = (Failover.FailoverRole)tmpRole;
            }
            else
            {
                e.Role = Failover.FailoverRole.StandAlone;
            }
            int tmpState = bufStream.ReadByte();
            if (tmpState > -1)
            {
                e.State = (Failover.FailoverState)tmpState;
            }

            e.WindRiverVersion = smallString.Decode(bufStream);

            int hw = bufStream.ReadByte();
            //v19.8
            if (hw > -1 && Enum.IsDefined(typeof(NnmNtiInfoResp.HwPlatformType), hw))
            {
                e.HwPlatform = (NnmNtiInfoResp.HwPlatformType)hw;
            }

            if (ProtocolVersion > 2)
            {
                e.NetworkId = ByteShift.GetUint16(bufStream);  // 2 bytes for network id
                e.SiteId = ByteShift.GetUint16(bufStream);  // 2 bytes for site id
                e.CcId = bufStream.ReadByte(); // 1 byte for ccId
                int ccListCount = bufStream.ReadByte();  // 1 byte for ccListCount
                e.CcList = new int[ccListCount];
                for (var i = 0; i < ccListCount; i++)
                {
                    e.CcList[i] = bufStream.ReadByte();  // 1 byte for cc channel number
                }
                e.MaxTrafficSlotsPerNetwork = (int)ByteShift.GetUint16(bufStream);  // 2 bytes for max traffic slots
                e.FgpsReportChannelsEnabled = bufStream.ReadByte();  // 1 byte for FGPS report channels enabled/disabled
            }

            CompleteVisit();
        }

        public void Visit(NnmNtiInfoRespSr14 e)
        {
            Visit(e as NnmNtiInfoResp);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmPing e)
        {
            Visit(e as NtiNetMsg);
            e.NanoSent = (ulong)ByteShift.GetULongFromBuff(bufStream, ProcType.BigEndian); // 8 bytes for nanosecond stamp
            if (e.Length > 8)
            {
                e.SiteNo = ByteShift.GetUint16(bufStream); // 2-bytes for site number
                if (this.ProtocolVersion == 0)
                {
                    e.NtiVersion = ByteShift.GetUint64(bufStream); // 8 bytes for nti software version (new protocol only)
                }
                else {
                    //netmanager V==1, set null
                    e.NtiVersion = 0;
                }
                e.PingFlags = (NnmPing.PingFlagVals)bufStream.ReadByte(); // 1 byte for ping flags
                e.SuFingerprint = ByteShift.GetUint16(bufStream); // 2 bytes for user fingerprint
                e.SerialNo = ByteShift.NtiSmallAscii.Decode(bufStream); // 1 byte length + N bytes for NTI serial number
                if (this.ProtocolVersion >= 3)
                {
                    byte flags = (byte)bufStream.ReadByte(); // 1 byte for reset state machine flags
                    e.YouAreTheRebootStateTokenHolder = (flags & 0x80) != 0; // top byte is the YouAreTheRebootStateTokenHolder flag
                    int val = (flags & (0x80 - 1)); // bottom bits are the reboot flags
                    if (Enum.IsDefined(typeof(RebootFlags), val))
                    {
                        e.RebootState = (RebootFlags)val;
                    }
                }
            }
            else
            {
                // old client sent ping with no payload
                e.SiteNo = 0;
                e.NtiVersion = 0;
                e.PingFlags = NnmPing.PingFlagVals.PingFlags_NoFlags;
                e.SuFingerprint = 0;
                e.SerialNo = null;
            }

            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmPong e)
        {
            Visit(e as NtiNetMsg);
            e.NanoSent = (UInt64)ByteShift.GetULongFromBuff(bufStream, ProcType.BigEndian); // 8 bytes for nanosecond stamp
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmProperties e)
        {
            Visit(e as NtiNetMsg);
            CheckLength(bufStream, e.Length);
            e.File = new byte[e.Length];
            bufStream.Read(e.File, 0, e.Length); // variable bytes for config file
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmQueryUserWithSiteAllCallEnabled e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmQueueOtaCodeplugFile e)
        {
            Visit(e as NtiNetMsg);
            e.fileName = smallString.Decode(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmQueueOtaFile e)
        {
            Visit(e as NtiNetMsg);
            e.fileName = smallString.Decode(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmReboot e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
        * Visitor interface implementation.
        */
        public void Visit(NnmDeleteGroup e)
        {
            Visit(e as NtiNetMsg);
            e.groupId = ByteShift.GetUint24FromBuf(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmRemoveMultiSites e)
        {
            Visit(e as NtiNetMsg);
            var count = bufStream.ReadByte();
            while (count-- > 0)
            {
                Tuuid tmp = new Tuuid();
                tmp.Decode(bufStream);
                e.removeSites.Add(tmp);
            }
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmDeleteUser e)
        {
            Visit(e as NtiNetMsg);
            e.userId = ByteShift.GetUint24FromBuf(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmResetConfiguration e)
        {
            Visit(e as NtiNetMsg);
            e.ResetFlags = ByteShift.GetUint16(bufStream); // 2 bytes for reset flags
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmRestoreGroup e)
        {
            Visit(e as NtiNetMsg);
            e.Record = GetNtiUnitRecordFromPayload(bufStream) as NtiGroup; // 3 bytes for payload length and N bytes for payload
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmRestoreUser e)
        {
            Visit(e as NtiNetMsg);
            e.Record = GetNtiUnitRecordFromPayload(bufStream) as NtiSu;
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSaveConfig e)
        {
            Visit(e as NtiNetMsg);
            e.bodyLen = ByteShift.GetUint16(bufStream);
            e.config = new byte[e.bodyLen];
            bufStream.Read(e.config, 0, e.bodyLen);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSaveGroup e)
        {
            Visit(e as NtiNetMsg);
            e.Record = GetNtiUnitRecordFromPayload(bufStream) as NtiGroup; // 3 bytes for payload length and N bytes for payload
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSaveNetwork e)
        {
            Visit(e as NtiNetMsg);
            e.HostIp = smallString.Decode(bufStream);
            e.NetMask = smallString.Decode(bufStream);
            e.Gateway = smallString.Decode(bufStream);
            e.NameServer1 = smallString.Decode(bufStream);
            e.NameServer2 = smallString.Decode(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSaveSite e)
        {
            Visit(e as NtiNetMsg);
            var len = ByteShift.GetUint16(bufStream); // 2 bytes for payload length
            var buf = new byte[len];
            bufStream.Read(buf, 0, len); // ? bytes for payload
            e.SiteList = new NtiSiteList();
            VisitHelper(e.SiteList, new MemoryStream(buf));

            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSaveUser e)
        {
            Visit(e as NtiNetMsg);
            e.Record = GetNtiUnitRecordFromPayload(bufStream) as NtiSu;
            CompleteVisit();
        }

        public void Visit(NnmSiteBoot e)
        {
            Visit(e as NtiNetMsg);
            e.FromSite = ByteShift.GetUint16(bufStream);
            CompleteVisit();
        }

        /**
         * Thread implementation for setting site return fields.
         */
        public void Visit(NnmSiteReturn e)
        {
            Visit(e as NtiNetMsg);
            CheckLength(bufStream, e.Length);
            var payLoad = new byte[e.Length];
            bufStream.Read(payLoad, 0, e.Length); // variable number of bytes for payload
            e.SiteList = new NtiSiteList();
            VisitHelper(e.SiteList, new MemoryStream(payLoad));
            CompleteVisit();
        }

        /**
         * Visit for setting the site status fields to the site status object.
         */
        public void Visit(NnmSiteStatus e)
        {
            Visit(e as NtiNetMsg);
            e.ssVersion = bufStream.ReadByte(); //1-byte for version number
            e.SiteNo = bufStream.ReadByte();  // 1-byte for site number
            e.IsConnected = (bufStream.ReadByte() != 0);  // 1-byte for connection status
            if (e.ssVersion > 0)  // NTR v8 and later
            {
                long count = ByteShift.GetUint32(bufStream);  // 4-bytes for subscriber unit count
                for (long n = 0; n < count; n++)
                {
                    int[] registeredUnit = new int[5];
                    registeredUnit[0] = bufStream.ReadByte();  // 1-byte for eyecon type
                    registeredUnit[1] = (int)ByteShift.GetUint24FromBuf(bufStream);  // 3-byte for gu id
                    registeredUnit[2] = (int)ByteShift.GetUint24FromBuf(bufStream); // 3-byte for su id
                    registeredUnit[3] = (int)ByteShift.GetUint24FromBuf(bufStream); // 3-byte for current slot
                    registeredUnit[4] = (int)ByteShift.GetUint24FromBuf(bufStream); // 3-byte for registration time
                    e.RegisteredUnits.Add(registeredUnit);
                }
                if (e.ssVersion >= 2)  // NTR v10 (Datacom only) and later
                {
                    byte isMismatched = (byte)bufStream.ReadByte();  // 1-byte for site ip-address mismatch status
                    e.IpMismatched = (isMismatched == 0) ? false : true;
                }
                if (e.ssVersion >= 3)  // NTR v18 and later
                {
                    e.TrafficSlots = (int)ByteShift.GetUint16(bufStream);  // 2-bytes for consumed traffic slots
                }
            }
            else  // SmartR, NTR v7 and earlier
            {
                int count = bufStream.ReadByte();  // 1-byte for subscriber unit count
                for (int n = 0; n < count; n++)
                {
                    int[] registeredUnit = new int[5];
                    registeredUnit[0] = bufStream.ReadByte();  // 1-byte for eyecon type
                    registeredUnit[1] = (int)ByteShift.GetUint24FromBuf(bufStream);  // 3-byte for gu id
                    registeredUnit[2] = (int)ByteShift.GetUint24FromBuf(bufStream); // 3-byte for su id
                    registeredUnit[3] = (int)ByteShift.GetUint24FromBuf(bufStream); // 3-byte for current slot
                    registeredUnit[4] = (int)ByteShift.GetUint24FromBuf(bufStream); // 3-byte for registration time
                    e.RegisteredUnits.Add(registeredUnit);
                }
            }
            if (ProtocolVersion >= 10)
            {
                e.PermRegisteredGroups = new List<int>();
                var permRegCount = ByteShift.GetUint32(bufStream);
                for (int i = 0; i < permRegCount; i++)
                {
                    e.PermRegisteredGroups.Add((int)ByteShift.GetUint24FromBuf(bufStream));
                }
            }
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSiteStatusListReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSiteStatusListResp e)
        {
            Visit(e as NtiNetMsg);
            var count = ByteShift.GetUint16(bufStream); // 2-bytes for count
            for (var i = 0; i < count; i++)
            {
                var tmp = new SiteStatusInfo();
                Visit(tmp);
                e.ssiList.Add(tmp);
            }
            CompleteVisit();
        }

        public void Visit(NnmEraseSiteUr e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Populates the SiteStatusInfo object with values read from the stream.
         */
        public void Visit(SiteStatusInfo e)
        {
            e.SiteNo = ByteShift.GetUint16(bufStream); // 2-bytes for site number
            e.NetworkId = ByteShift.GetUint16(bufStream); // 2-bytes for network id
            e.IsConnected = (ByteShift.GetUint16(bufStream) == 0 ? false : true); // 2-bytes for network status
            e.IsIpMismatch = (ByteShift.GetUint16(bufStream) == 0 ? false : true); // 2-bytes for mismatch status
            e.TrafficSlots = (int)ByteShift.GetUint16(bufStream); // 2-bytes for consumed traffic slots
            e.SiteAlias = smallString.Decode(bufStream); // 1 + N bytes for site alias
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSiteStatusReq e)
        {
            Visit(e as NtiNetMsg);
            e.SiteNo = ByteShift.GetUint16(bufStream); // 2-bytes for site no
            CompleteVisit();
        }

        /// <summary>
        /// Visitor interface implementation.
        /// </summary>
        public void Visit(NnmSiteUrFingerprintReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /// <summary>
        /// Visitor interface implementation.
        /// </summary>
        public void Visit(NnmSiteUrFingerprintResp e)
        {
            Visit(e as NtiNetMsg);
            e.SiteNo = ByteShift.GetUint16(bufStream);
            var recLen = (int)ByteShift.GetUint16(bufStream);
            e.recs = new byte[recLen];
            bufStream.Read(e.recs, 0, recLen);
            CompleteVisit();
        }

        /**
         * Thread implementation for requesting the SNMP data.
         */
        public void Visit(NnmSnmpReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Thread implementation for setting the snmp return.
         */
        public void Visit(NnmSnmpResp e)
        {
            Visit(e as NtiNetMsg);
            var bodyLen = ByteShift.GetUint32(bufStream); // 4-bytes for messsage length
            CheckLength(bufStream, bodyLen);
            if (bodyLen > 0)
            {
                e.filePackage = new byte[bodyLen];
                bufStream.Read(e.filePackage, 0, (int)bodyLen); // variable number of bytes for the message body
            }
            CompleteVisit();
        }

        //Visit for setting the save to NNM fields.  Upor recieving this, NNM should send an SNMP write request
        public void Visit(NnmSnmpSave e)
        {
            Visit(e as NtiNetMsg);
            var bodyLen = ByteShift.GetUint32(bufStream); // 4-bytes for messsage length
            CheckLength(bufStream, bodyLen);
            e.filePackage = new byte[bodyLen];
            bufStream.Read(e.filePackage, 0, (int)bodyLen); // variable number of bytes for the message body (config file)
            CompleteVisit();
        }

        /*
        * Visitor thread for request to start block transfer.
        */
        public void Visit(NnmStartBlockTransfer e)
        {
            Visit(e as NtiNetMsg);
            e.SrcSite = ByteShift.GetUint16(bufStream);
            e.TgtSite = ByteShift.GetUint16(bufStream);
            CompleteVisit();
        }

        /// <summary>
        /// Thread for requesting a switch between dual control channels.
        /// </summary>
        public void Visit(NnmSwitchControllerRequest e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmTimeGet e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmTimeReturn e)
        {
            Visit(e as NnmTimeSet);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmTimeSet e)
        {
            Visit(e as NtiNetMsg);

            e.TimeString = smallString.Decode(bufStream);

            CompleteVisit();
        }

        /**
         * Thread implementation for user return info.
         */
        public void Visit(NnmUserReturn e)
        {
            Visit(e as NtiNetMsg);
            CheckLength(bufStream, e.Length);
            var payLoad = new byte[e.Length];
            bufStream.Read(payLoad, 0, payLoad.Length); // variable bytes for record list
            var strm = new MemoryStream(payLoad);
            VisitHelper(e.RecordList, strm);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmUserStatus e)
        {
            Visit(e as NtiNetMsg);
            e.UserID = ByteShift.GetUint24FromBuf(bufStream); // 3 bytes for user id
            e.RecordDisabled = (bufStream.ReadByte() == 1 ? true : false); // 1-byte for userstatus boolean
            CompleteVisit();
        }

        public void Visit(AnmAdccConfigurationReturn e)
        {
            Visit(e as NtiNetMsg);
            CheckLength(bufStream, e.Length);
            e.config = new byte[e.Length];

            bufStream.Read(e.config, 0, e.config.Length);
            CompleteVisit();
        }

        public void Visit(AnmAdccConfigurationSave e)
        {
            Visit(e as NtiNetMsg);
            CheckLength(bufStream, e.Length);
            e.config = new byte[e.Length];

            bufStream.Read(e.config, 0, e.config.Length);
            CompleteVisit();
        }


        public void Visit(AnmAirtimeClearNetwork e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmUserListSave e)
        {
            Visit(e as NnmUserListResponse);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmUserListReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Thread implementation for user query.
         */
        public void Visit(NnmUserListResponse e)
        {
            Visit(e as NtiNetMsg);
            CheckLength(bufStream, e.Length);
            var payLoad = new byte[e.Length];
            bufStream.Read(payLoad, 0, e.Length); // variable bytes for users list
            MemoryStream userStrm = new MemoryStream(payLoad);
            e.EchoUserFile = new EchoUserFileLegacy();
            VisitHelper(e.EchoUserFile, userStrm);

            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(AlertFaultNotificationsResponse e)
        {
            Visit(e as NtiNetMsg);
            var count = bufStream.ReadByte();
            for (var i = 0; i < count; i++)
            {
                var tmp = new NtiFaultNotificationGroup();
                Visit(tmp);
                e.FaultNotificationList.Add(tmp);
            }
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmAlertClearRequest e)
        {
            Visit(e as NtiNetMsg);
            e.FaultIndex = (int)bufStream.ReadByte();
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmAlertNotificationsRequest e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmAlertNotificationsStore e)
        {
            Visit(e as NtiNetMsg);
            var count = bufStream.ReadByte();
            for (var i = 0; i < count; i++)
            {
                var tmp = new NtiFaultNotificationGroup();
                Visit(tmp);
                e.FaultNotificationList.Add(tmp);
            }
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmAlertNotificationTestRequest e)
        {
            Visit(e as NtiNetMsg);
            e.TestNotificationGroup = new NtiFaultNotificationGroup();
            Visit(e.TestNotificationGroup);
            CompleteVisit();
        }

        public void Visit(NnmAlertNotificationTestResponse e)
        {
            Visit(e as NtiNetMsg);
            e.FailureType = (NtiSmtpFailureTypes)bufStream.ReadByte();
            e.EmailLog = bigString.Decode(bufStream);
            CompleteVisit();
        }

        public void Visit(NnmAlertsAlarmsRequest e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmAlertsAlarmsResponse e)
        {
            Visit(e as NtiNetMsg);
            e.ControllerFaults.SetFlags(ByteShift.GetUint64(bufStream));
            var count = bufStream.ReadByte();
            for (var i = 0; i < count; i++)
            {
                var tmp = new NtiRepeaterAlarm();
                tmp.RepeaterId = (uint)ByteShift.GetUint32(bufStream);
                if (this.ProtocolVersion >= 9)
                {
                    var arraySize = ByteShift.GetUint16(bufStream);
                    for (int j = 0; j < arraySize; j++)
                    {
                        tmp.RepeaterAlarms.SetFlag((int)ByteShift.GetUint16(bufStream), true);
                    }
                }
                else
                {
                    tmp.RepeaterAlarms.SetFlags(ByteShift.GetUint64(bufStream));
                }
                e.RepeaterAlarms.Add(tmp);
            }
            CompleteVisit();
        }

        public void Visit(NnmAccessRequest e)
        {
            Visit(e as NtiNetMsg);
            e.Token = smallString.Decode(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmAccessResponse e)
        {
            Visit(e as NtiNetMsg);
            e.AuthorizedConnection = (bufStream.ReadByte() == 1 ? true : false);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmChallengeAnswer e)
        {
            Visit(e as NtiNetMsg);
            bufStream.Read(e.EncryptedChallengeCode, 0, 8);
            CompleteVisit();
        }

        public void Visit(NnmChallengeConnect e)
        {
            Visit(e as NtiNetMsg);
            if ((bufStream.Length - bufStream.Position >= 4 + 2))
            {
                e.ProtocolVersion = (int)ByteShift.GetUint32(bufStream);
            }
            CompleteVisit();
        }

        public void Visit(NnmChallengeRequest e)
        {
            Visit(e as NtiNetMsg);
            bufStream.Read(e.ChallengeCode, 0, 16);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmChallengeResponse e)
        {
            Visit(e as NtiNetMsg);
            e.ChallengeAccepted = (bufStream.ReadByte() == 1); // 1 byte for challenge accepted flag
            if (e.ChallengeAccepted && bufStream.Length - bufStream.Position > 2)
            {
                e.ProtocolVersion = (int)ByteShift.GetUint32(bufStream);
                e.BuildNumber = (int)ByteShift.GetUint32(bufStream);
                e.BuildVersion = smallString.Decode(bufStream);
                e.BuildBranch = smallString.Decode(bufStream);
            }
            else
            {
                e.ProtocolVersion = 0;
                e.BuildNumber = 0;
                e.BuildVersion = string.Empty;
                e.BuildBranch = string.Empty;
            } 
            CompleteVisit();
        }

        public void Visit(NnmNetworkManagerGet e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(SytaDor.auth.NnmNetworkManagerReturn e)
        {
            Visit(e as NtiNetMsg);
            var bodyLen = ByteShift.GetUint32(bufStream); // 4-bytes for messsage length
            CheckLength(bufStream, bodyLen);
            e.filePackage = new byte[bodyLen];
            bufStream.Read(e.filePackage, 0, e.filePackage.Length);
            CompleteVisit();
        }

        /**
         * Visit for checking login credentials.
         */
        public void Visit(NnmSignedUserRoleReq e)
        {
            Visit(e as NtiNetMsg);
            e.userName = smallString.Decode(bufStream);
            CompleteVisit();
        }

        /**
         * Visit for returning login credentials.
         */
        public void Visit(NnmSignedUserRoleResp e)
        {
            Visit(e as NtiNetMsg);

            var firstByte = bufStream.ReadByte();
            //Since NTI username cannot exceed 50 chars and roles go upto four chars.totLength will always be<255 for version1.0
            if (firstByte == 255)
            { //Version1.0
                e.Version = bufStream.ReadByte();
                if(e.Version == 1){
                    e.AccessUserRole = (UserRole.UserRolesEnum)bufStream.ReadByte(); // 1-byte for UserRole 
                }
            }
            else
            {
                e.Version = 0;
                var userRoleStream = new MemoryStream();
                userRoleStream.WriteByte((byte)firstByte);
                var byteArray = new byte[firstByte];
                bufStream.Read(byteArray, 0, (int)firstByte);
                userRoleStream.Write(byteArray, 0, byteArray.Length);
                userRoleStream.Seek(0, SeekOrigin.Begin);
                var str = smallString.Decode(userRoleStream);
                e.AccessUserRole = UserRole.UserRoleConverter.GetRoleFromUsEngString(str);

            }
            CompleteVisit();
        }

        public void Visit(NnmTokenRequest e)
        {
            Visit(e as NtiNetMsg);

            e.Username = smallString.Decode(bufStream);
            e.EncryptedPassword = smallString.Decode(bufStream);

            CompleteVisit();
        }

        public void Visit(NnmTokenRequestI18N e)
        {
            Visit(e as NtiNetMsg);

            e.Username = smallString.Decode(bufStream);
            e.EncryptedLegacyPassword = ByteShift.NtiSmallAscii.Decode(bufStream);
            e.EncryptedPassword = smallString.Decode(bufStream);

            CompleteVisit();
        }

        public void Visit(NnmTokenResponse e)
        {
            Visit(e as NtiNetMsg);

            e.TokenIssued = (bufStream.ReadByte() == 1 ? true : false);
            e.Token = smallString.Decode(bufStream);
            e.NetworkManagerVersion = smallString.Decode(bufStream);

            CompleteVisit();
        }

        public void Visit(NnmUserRolesReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmUserRolesReqI18N e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmUserRolesResp e)
        {
            Visit(e as NtiNetMsg);
            CheckLength(bufStream, e.Length);
            var payLoad = new byte[e.Length];
            bufStream.Read(payLoad, 0, e.Length);
            var memoryStrm = new MemoryStream(payLoad);
            VisitHelper(e.UserRoleFile, memoryStrm);
            CompleteVisit();
        }

        public void Visit(NnmUserRolesRespI18N e)
        {
            Visit(e as NtiNetMsg);
            Visit(e.UserRoleFile);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmUserRolesSave e)
        {
            Visit(e as NnmUserRolesResp);
        }

        public void Visit(NnmUserRolesSaveI18N e)
        {
            Visit(e as NnmUserRolesRespI18N);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmXrtChallengeConnect e)
        {
            Visit(e as NtiNetMsg);
            if ((bufStream.Length - bufStream.Position >= 4 + 2))
            {
                e.ProtocolVersion = (int)ByteShift.GetUint32(bufStream);
            }
            CompleteVisit();
        }

        /**
         * Visitor for requesting parameters of a failover configuration from an MNM.
         */
        public void Visit(NnmFailoverConfigReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor for response of a failover configuration from an MNM. 
         */
        public void Visit(NnmFailoverConfigResp e)
        {
            Visit(e as NtiNetMsg);
            e.Config = new FailoverConfig();

            //Read 1 byte -- foRole
            int tmpRole = bufStream.ReadByte();
            if (tmpRole > -1)
            {
                Failover.FailoverRole role = (Failover.FailoverRole)tmpRole;
                switch (role)
                {
                    case FailoverRole.StandAlone:
                        e.Config.foRole = FailoverRole.StandAlone;
                        break;

                    case FailoverRole.Primary:
                        e.Config.foRole = FailoverRole.Primary;
                        break;

                    case FailoverRole.Secondary:
                        e.Config.foRole = FailoverRole.Secondary;
                        break;
                        
                    default:
                        e.Config.foRole = FailoverRole.StandAlone;
                        break;
                }
            }
            else
            {
                e.Config.foRole = FailoverRole.StandAlone;
            }

            //Read 1 byte -- foState 
            int tmpState = bufStream.ReadByte();
            if (tmpState > -1)
            {
                Failover.FailoverState state = (Failover.FailoverState)tmpState;
                switch (state)
                {
                    case FailoverState.Active:
                        e.Config.foState = FailoverState.Active;
                        break;

                    case FailoverState.Inactive:
                        e.Config.foState = FailoverState.Inactive;
                        break;

                    default:
                        e.Config.foState = FailoverState.Active;
                        break;
                }
            }
            else
            {
                e.Config.foState = FailoverState.Active;
            }

            //Other Int Read Types
            e.Config.activeIp = smallString.Decode(bufStream);
            e.Config.inactiveIp = smallString.Decode(bufStream);
            e.Config.subnetMask = ByteShift.GetUint32(bufStream);
            e.Config.gateWay = smallString.Decode(bufStream);
            e.Config.dns1 = smallString.Decode(bufStream);
            e.Config.dns2 = smallString.Decode(bufStream);
            e.Config.primaryFailoverNetIp = smallString.Decode(bufStream);
            e.Config.secondaryFailoverNetIp = smallString.Decode(bufStream);

            CompleteVisit();
        }

        /**
         * Visitor for setting parameters of a failover configuration for an MNM.
         */
        public void Visit(NnmFailoverConfigSet e)
        {
            Visit(e as NnmFailoverConfigResp);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFeaturesReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFeaturesResp e)
        {
            Visit(e as NtiNetMsg);
            e.LegacyFeatures.Decode(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFileBlockReq e)
        {
            Visit(e as NtiNetMsg);
            e.FileId = new Tuuid();
            bufStream.Read(e.FileId.val, 0, e.FileId.val.Length); // 16 bytes for file id
            e.BlockNo = ByteShift.GetUint64(bufStream); // 8 bytes for block id

            //NIT-3575 (Added Block Size to the FXP) 
            if (this.ProtocolVersion > 4)
            {
                e.BlockSize = (uint)ByteShift.GetUint32(bufStream); // 4 bytes for block size
            }
            else
            {
                e.BlockSize = 1024;  // 1K default
            }

            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFileBlockResp e)
        {
            Visit(e as NtiNetMsg);
            e.FileID = new Tuuid();
            bufStream.Read(e.FileID.val, 0, e.FileID.val.Length); // 16 bytes for the file id
            e.BlockNo = ByteShift.GetUint64(bufStream); // 8 bytes for the block number
            e.BlockLen = ByteShift.GetUint16(bufStream); // 2 bytes for block length
            e.Block = new byte[e.BlockLen];
            bufStream.Read(e.Block, 0, e.Block.Length); // variable bytes for block
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFileXferComplete e)
        {
            Visit(e as NtiNetMsg);
            e.fileId = new Tuuid();
            bufStream.Read(e.fileId.val, 0, e.fileId.val.Length); // 16 bytes for fileId
            if (e.Length > e.fileId.val.Length)
            {
                // NIT-2901 optional result code.
                var result = bufStream.ReadByte();
                if (Enum.IsDefined(typeof(NnmFileXferComplete.ResultEnum), result))
                {
                    e.PostTransferResult = (NnmFileXferComplete.ResultEnum)result;
                }
            }
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFileXferHdr e)
        {
            Visit(e as NtiNetMsg);
            VisitHelper(e, this.bufStream);
            CompleteVisit();
        }

        public void VisitHelper(NnmFileXferHdr e, Stream inputStream)
        {
            e.FileId = new Tuuid();
            inputStream.Read(e.FileId.val, 0, e.FileId.val.Length); // 16 bytes for file id
            e.FileName = smallString.Decode(inputStream); // 1 + N bytes for file name
            e.FileSize = ByteShift.GetUint64(inputStream); // 8 bytes for file size
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFileXferReq e)
        {
            Visit(e as NtiNetMsg);
            e.FileType = ByteShift.GetUint16(bufStream); // 2 bytes for file type
            if (e.Length > 2)
            {
                var tmp = bufStream.ReadByte();
                if (Enum.IsDefined(typeof(RebootFlags), tmp))
                {
                    e.RebootFlag = (RebootFlags)tmp; // 1 byte for reboot flag
                }
            }
            CompleteVisit();
        }

        public void Visit(NnmFileXferReqPath e)
        {
            Visit(e as NtiNetMsg);
            e.FileType = ByteShift.GetUint16(bufStream); // 2 bytes for file type
            e.FileName = smallString.Decode(bufStream);

            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmBsiTransmitting e)
        {
            Visit(e as NtiRtdMsg);
            e.BsiTransmitting = (bufStream.ReadByte() == 1 ? true : false);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmEmergencyDeclarer e)
        {
            Visit(e as NtiRtdMsg);
            e.SourceId = (int)ByteShift.GetUint24FromBuf(bufStream);
            e.TargetId = (int)ByteShift.GetUint24FromBuf(bufStream);
            e.SessionId.Decode(bufStream);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmEndSessionRtd e)
        {
            Visit(e as NtiRtdMsg);
            e.SessionId.Decode(bufStream); // 16 bytes for session id
            e.ShutdownReason = bufStream.ReadByte(); // 1 byte shutdown reason
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmInterferenceRtd e)
        {
            Visit(e as NtiRtdMsg);
            e.InterferenceDetected = (bufStream.ReadByte() == 1 ? true : false);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmKeyupRtd e)
        {
            Visit(e as NtiRtdMsg);
            e.SessionId.Decode(bufStream); // 16 bytes for session id
            e.SourceId = ByteShift.GetUint24FromBuf(bufStream); // 3 bytes for unit id
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmNewSessionRtd e)
        {
            Visit(e as NtiRtdMsg);
            e.SessionId.Decode(bufStream);  // decode 16 byte uuid
            e.SessionType = bufStream.ReadByte();  // decode 1 byte session type
            e.SourceId = (int)ByteShift.GetUint24FromBuf(bufStream);  // decode 3 byte su id
            e.TargetId = (int)ByteShift.GetUint24FromBuf(bufStream);  // decode 3 byte target id
            e.SessionState = bufStream.ReadByte();  // decode 1 byte session state
            e.Priority = ByteShift.GetUint16(bufStream);  // decode 2 byte priority
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmRepeaterLockedRtd e)
        {
            Visit(e as NtiRtdMsg);
            // 1-byte for repeater store-and-forward status
            e.isLocked = (bufStream.ReadByte() == 0 ? false : true);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmResourceAddedRtd e)
        {
            Visit(e as NtiRtdMsg);

            if (bufStream.Length > 1)
            {
                e.ResourceType = bufStream.ReadByte();  // 1-byte for resource type
                // 1-byte for peer mode, only if NNM is sending it: more than the 2-byte trailer is left.
                int peerMode = bufStream.Length - bufStream.Position > 2 ? bufStream.ReadByte() : -1;
                if (peerMode > -1)
                {
                    //Shift to get peerMode from top byte
                    e.PeerMode = (RepeaterStatus)((peerMode & 0xC0) >> 6);
                }
                else
                {
                    //Default if NNM is not sending peer mode
                    e.PeerMode = RepeaterStatus.PM_PS_ENABLED;
                }
            }
            else
            {
                // RTDv3 .. leave in place for now.
                e.ResourceType = bufStream.ReadByte();  // 1-byte for resource type
            }
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmResourceRemovedRtd e)
        {
            //Resource Added and Resource Removed use identical packets. Just let them forward to Resource Added
            Visit(e as NnmResourceAddedRtd);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmRptrAlrmRtd e)
        {
            Visit(e as NtiRtdMsg);
            e.RptrId = (int)bufStream.ReadByte();  // decode 1 byte repeater id
            e.IsOn = (bufStream.ReadByte() == 0 ? false : true);  // decode 1 byte on/off flag
            e.AlarmCode = ByteShift.GetUint32(bufStream);  // 4 bytes for the alarm code
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmRtdControlChannelChange e)
        {
            Visit(e as NtiRtdMsg);
            e.OldControlChannel = ByteShift.GetUint16(bufStream);  // 2 bytes for old control channel
            e.NewControlChannel = ByteShift.GetUint16(bufStream);  // 2 bytes for new control channel
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSessionStateChange e)
        {
            Visit(e as NtiRtdMsg);
            e.SessionId.Decode(bufStream); // 16 bytes for session id
            e.SessionState = bufStream.ReadByte(); // 1 byte for session state
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmUnkeyRtd e)
        {
            Visit(e as NnmKeyupRtd);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmUnkeyRtdSr14 e)
        {
            Visit(e as NnmKeyupRtd);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmUnwatchRtd e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmUpdateSessionId e)
        {
            Visit(e as NtiRtdMsg);
            e.newSessionId.Decode(bufStream); // 16 bytes for new session id
            e.oldSessionId.Decode(bufStream); // 16 bytes for old session id
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmWatchRtd e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiRtdMsg e)
        {
            Visit(e as NtiNetMsg);

            e.TimeStamp = (long)ByteShift.GetUint64(bufStream); // 8 bytes for timestamp
            e.RtdFlags = ByteShift.GetUint16(bufStream);  // 2 bytes for flags
            var tmpval = (byte)bufStream.ReadByte();  // 1 byte for repeater id and repeater slot
            e.RepeaterId = tmpval & 0x7f;  // retrieve repeater id part
            e.RepeaterSlot = ((tmpval & 0x80) == 0x80) ? 2 : 1;  // retrieve repeater slot part
            e.Detail = smallString.Decode(bufStream); // 1 + N bytes for detail
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSmtpSettingsRequest e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSmtpSettingsResponse e)
        {
            Visit(e as NtiNetMsg);
            Visit(e.SmtpSettings);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmSmtpSettingsStore e)
        {
            Visit(e as NtiNetMsg);
            Visit(e.SmtpSettings);
            CompleteVisit();
        }

        /**
         * Based on the passed in Record's type, visits the appropriate inheriting class that derives from it.
         */
        private NtiUnitRecord GetNtiUnitRecordFromPayload(Stream iStream)
        {

            ByteShift.GetUint24FromBuf(iStream); // 3 bytes for message id
            var dataLen = ByteShift.GetUint16(iStream); // 2 bytes for payload length
            var buf = new byte[dataLen];
            iStream.Read(buf, 0, dataLen); // ? bytes for payload
            var strm = new MemoryStream(buf);
            return GetNtiUnitRecord(strm);
        }

        private NtiUnitRecord GetNtiUnitRecord(Stream iStream)
        {

            NtiUnitRecord theRec = null;
            var recordType = iStream.ReadByte(); // 1-byte for record type
            switch (recordType)
            {
                case 1:
                    NtiSu su = new NtiSu();
                    VisitHelper(su, iStream);
                    theRec = su;
                    break;
                case 2:
                    NtiGroup grp = new NtiGroup();
                    VisitHelper(grp, iStream);
                    theRec = grp;
                    break;
                case 3:
                    NtiPrimaryGroup prm = new NtiPrimaryGroup();
                    VisitHelper((NtiGroup)prm, iStream);
                    theRec = prm;
                    break;
                case 10:
                    NtiSiteAllCallGroup aCall = new NtiSiteAllCallGroup();
                    VisitHelper((NtiGroup)aCall, iStream);
                    theRec = aCall;
                    break;
                default:
                    theRec = null;
                    break;
            }

            return theRec;

        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiUnitRecord e)
        {
            VisitHelper(e, bufStream);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiUnitRecordList e)
        {
            VisitHelper(e, bufStream);
        }

        /**
         * Visitor Helper interface implementation
         */
        private void VisitHelper(NtiUnitRecordList e, Stream iStream)
        {
            while (iStream.Position < iStream.Length)
            {
                var rec = GetNtiUnitRecord(iStream);
                if (rec != null)
                {
                    e.Add(rec);
                }
            }
        }
        private void VisitHelper(NtiUnitRecord e, Stream iStream)
        {
            ByteShift.GetUint16(iStream); // 2 bytes for record length
            e.DecodedRecVersion = iStream.ReadByte(); // 1 byte for record version
            e.Id = ByteShift.GetUint24FromBuf(iStream); // 3 bytes for su id
            if (e.DecodedRecVersion < 6)
            {
                e.Alias = ByteShift.NtiSmallAscii.Decode(iStream); // 1 + N bytes for su alias
                e.Notes = ByteShift.NtiBigAscii.Decode(iStream); // 2 + N bytes for su notes
            }
            else
            {
                e.Alias = smallString.Decode(iStream);
                e.Notes = bigString.Decode(iStream);
            }
            // Between Nti Nmanager : BigEndian, Other ByLittleEndian Machine
            e.msbUnitFlags = iStream.ReadByte(); //  2 bytes for record flags : Now consider BigEndian SU_Read.
            e.lsbUnitFlags = iStream.ReadByte(); //  
            if (e.DecodedRecVersion >= 2)
            {
                e.Priority = iStream.ReadByte(); // 1 byte for priority
            }
        }
        private void VisitHelper(NtiSu e, Stream iStream)
        {
            VisitHelper((NtiUnitRecord)e, iStream);
            if (e.DecodedRecVersion < 3)
            {
                iStream.Position += 4; // skip 4 bytes
            }
            else
            {
                e.SerialNo = StringByteShift.GetString(iStream);
            }
            e.MultiGroupId = ByteShift.GetUint24FromBuf(iStream); // 3 bytes for multi-group id
            if (e.DecodedRecVersion == 1)
            {
                e.Priority = iStream.ReadByte(); // 1 byte for priority
            }
            e.MsbHighFlags = iStream.ReadByte();
            e.MsbLowFlags = iStream.ReadByte();
            e.LsbHighFlags = iStream.ReadByte();
            e.LsbLowFlags = iStream.ReadByte();
            iStream.ReadByte();    // Not Use

            e.TimeStamp = ByteShift.GetULongFromBuff(iStream, ProcType.BigEndian); // 8 bytes for time stamp

            if (e.DecodedRecVersion >= 4)
            {
                e.EmergencyRevertGroupId = ByteShift.GetUint24FromBuf(iStream);
            }

            if (e.DecodedRecVersion >= 5)
            {
                e.RestrictedSites.Clear();

                var totalNumRestrictedSites = iStream.ReadByte();

                while (totalNumRestrictedSites-- > 0)
                {
                    e.RestrictedSites.Add(iStream.ReadByte());
                }
            }

            if (e.DecodedRecVersion >= 8)
            {
                for (int i = 0; i < 32; ++i)
                {
                    e.PhysicalSerialNumber[i] = (byte)iStream.ReadByte();
                }
            }
        }

        private void VisitHelper(NtiGroup e, Stream iStream)
        {
            VisitHelper((NtiUnitRecord)e, iStream);
            e.TimeStamp = ByteShift.GetULongFromBuff(iStream, ProcType.BigEndian); // 8 bytes for time stamp
            if (e.DecodedRecVersion >= 7)
            {
                e.groupFlags = iStream.ReadByte();
            }
            if (e.DecodedRecVersion >= 10)
            {
                e.RestrictedSites.Clear();
                var totalRestrictedSites = iStream.ReadByte();

                while (totalRestrictedSites-- > 0)
                {
                    e.RestrictedSites.Add(iStream.ReadByte());
                }

                e.PermanentlyRegisteredSites.Clear();

                var totalPermRegisteredSites = iStream.ReadByte();

                while (totalPermRegisteredSites-- > 0)
                {
                    e.PermanentlyRegisteredSites.Add(iStream.ReadByte());
                }
            }
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiSu e)
        {
            VisitHelper(e, bufStream);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiGroup e)
        {
            VisitHelper(e, bufStream);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiPrimaryGroup e)
        {
            Visit(e as NtiGroup);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiSiteAllCallGroup e)
        {
            Visit(e as NtiGroup);
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiSiteList e)
        {
            VisitHelper(e, bufStream);
        }

        public void VisitHelper(NtiSiteList e, Stream iStream)
        {
            ByteShift.GetUint16(iStream); // record hdr length - 2 bytes
            var dataLen = ByteShift.GetUint16(iStream); // 2 bytes for length
            var payload = new byte[dataLen];
            iStream.Read(payload, 0, dataLen); // ? bytes for buf
            var buf = new MemoryStream(payload);
            while (buf.Position < buf.Length)
            {
                var recLen = ByteShift.GetUint16(buf); // 2 bytes for hdr length
                switch (recLen)
                {
                    case 32:  // length matches current structure
                        var site = new NtiSite();
                        VisitHelper(site, buf); // ID_SITE_SIZE bytes for site record
                        e.Add(site);
                        break;
                    default:
                        break;
                }
            }
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiSite e)
        {
            VisitHelper(e, bufStream);
        }

        private void VisitHelper(NtiSite e, Stream iStream)
        {
            var totLength = ByteShift.GetUint16(iStream); // 2 bytes for record length
            e.RecVersion = ByteShift.GetUint16(iStream); // 2 bytes for record version

            var payload = new byte[totLength];
            iStream.Read(payload, 0, totLength); // N bytes for unpacked record
            var cmp = new MemoryStream(payload);

            if (e.RecVersion < 5)
            {
                e.Alias = StringByteShift.GetString(cmp); // 1 + N bytes for alias (if available)
                e.NetworkId = ByteShift.GetUint16(cmp);
                e.SiteId = ByteShift.GetUint16(cmp);  // 2 bytes for site id

                e.Note = StringByteShift.GetBigStringFromBuf(cmp); // 4 bytes for note length and ? bytes for note data
                ByteShift.ReadInput(cmp, e.IP, 0, 4); // not treated as a string

                e.SiteKey = StringByteShift.GetString(cmp);  // 1 length byte + N bytes for site key (32 bytes max)

                e.timestamp = ByteShift.GetUint64(cmp);  // ignored

                e.UID.Decode(cmp); // 16 bytes for site UID
            }
            else
            {
                e.Alias = smallString.Decode(cmp);
                e.NetworkId = ByteShift.GetUint16(cmp); // 2-bytes for network id
                e.SiteId = ByteShift.GetUint16(cmp); // 2 bytes for site id

                e.Note = bigString.Decode(cmp);
                ByteShift.ReadInput(cmp, e.IP, 0, 4); // not treated as a string

                e.SiteKey = smallString.Decode(cmp); // ignored
                e.timestamp = ByteShift.GetUint64(cmp); // ignored
                e.UID.Decode(cmp); // 16 bytes for site UID
            }
            if (e.RecVersion >= 2)
            {
                for (var i = 0; i < NtiSite.MAX_NEIGHBOR_SITES; i++)
                {
                    e.NEIGHBOR_SITES[i] = (int)ByteShift.GetUint16(cmp);  // 2 bytes for neighbor site
                }
            }
            if (e.RecVersion >= 3)
            {
                e.IPPort = (Int32)ByteShift.GetUint16(cmp);  // 2 bytes for IP port
            }
            if (e.RecVersion >= 4)
            {
                e.isMasterTimeServer = (cmp.ReadByte() == 1 ? true : false); // 1 byte for is master time server
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Not sure why dispose is not called.")]
        public void Visit(NtiFaultNotificationGroup e)
        {
            var recLen = ByteShift.GetUint16(bufStream); // 2 bytes for recLen

            if (recLen < 3)
            {
                if (recLen >= 1)
                {
                    e.Title = StringByteShift.GetString(bufStream); // 1 byte for title length and N bytes for title
                    e.FromAddress = StringByteShift.GetString(bufStream); // 1 byte for fromaddress length and N bytes for fromaddress
                    e.EmailRecipients = StringByteShift.GetBigStringFromBuf(bufStream); // 4 bytes for emailrecipients length and N bytes for emailrecipients
                    e.EmailSubjectPrefix = StringByteShift.GetString(bufStream); // 1 byte for emailsubjectprefix length and N bytes for emailsubjectprefix
                    e.Triggers.SetFlags(ByteShift.GetUint64(bufStream)); // 8 bytes for triggers
                }
                if (recLen >= 2)
                {
                    e.IsEnabled = (bufStream.ReadByte() == 0 ? false : true); // 1 byte for is enabled
                }
                else
                {
                    e.IsEnabled = true; // set to enable for backwards compatibility
                }
            }
            else if (recLen >= 3)
            {
                e.Title = smallString.Decode(bufStream);
                e.FromAddress = smallString.Decode(bufStream);
                e.EmailRecipients = bigString.Decode(bufStream);
                e.EmailSubjectPrefix = smallString.Decode(bufStream);
                e.Triggers.SetFlags(ByteShift.GetUint64(bufStream)); // 8 bytes for triggers
                e.IsEnabled = (bufStream.ReadByte() == 0 ? false : true); // 1 byte for is enabled

                e.LocalizedAlertNames = new Dictionary<int, string>();

                if (recLen >= 4)
                {
                    bigString.Decode(bufStream);
                    var numLocalizedStrings = (int)bufStream.ReadByte();
                    for (var i = 0; i < numLocalizedStrings; i++)
                    {
                        var index = (int)bufStream.ReadByte();
                        var localizedAlertName = smallString.Decode(bufStream);
                        e.LocalizedAlertNames.Add(index, localizedAlertName);
                    }
                }
            }
        }

        public void Visit(NtiSmtpSettings e)
        {
            var recLen = ByteShift.GetUint16(bufStream);

            if (recLen == 1)
            {
                e.SmtpHostName = ByteShift.NtiSmallAscii.Decode(bufStream); // 1 byte for n, N bytes for SMTP server hostname 
                e.SmtpPort = (int)ByteShift.GetUint16(bufStream); // 2 bytes for SMTP port
                e.SmtpAuthRequired = (bufStream.ReadByte() == 0 ? false : true); // 1 byte for SMTP auth required
                e.SmtpAuthUsername = ByteShift.NtiSmallAscii.Decode(bufStream); // 1 byte for n, N bytes for SMTP auth username
                e.SmtpAuthPassword = ByteShift.NtiSmallAscii.Decode(bufStream); // 1 byte for n, N bytes for SMTP auth password
                e.IsSslConnection = (bufStream.ReadByte() == 0 ? false : true); // 1 byte for SSL connection
                e.IsTlsConnection = (bufStream.ReadByte() == 0 ? false : true); // 1 byte for TLS connection
                var pad = ByteShift.GetUint16(bufStream); // skip padding bytes - 2 bytes
            }
            else if (recLen >= 2)
            {
                e.SmtpHostName = smallString.Decode(bufStream); // 1 byte for n, N bytes for SMTP server hostname 
                e.SmtpPort = (int)ByteShift.GetUint16(bufStream); // 2 bytes for SMTP port
                e.SmtpAuthRequired = (bufStream.ReadByte() == 0 ? false : true); // 1 byte for SMTP auth required
                e.SmtpAuthUsername = smallString.Decode(bufStream); // 1 byte for n, N bytes for SMTP auth username
                e.SmtpAuthPassword = smallString.Decode(bufStream); // 1 byte for n, N bytes for SMTP auth password
                e.IsSslConnection = (bufStream.ReadByte() == 0 ? false : true); // 1 byte for SSL connection
                e.IsTlsConnection = (bufStream.ReadByte() == 0 ? false : true); // 1 byte for TLS connection
                var pad = ByteShift.GetUint16(bufStream); // skip padding bytes - 2 bytes
            }
        }

        public void Visit(NtiUserRoleFileI18N e)
        {
            bufStream.ReadByte();  // skip root rec type
            bufStream.ReadByte();  // skip root rec length (bytes 1 & 2)
            bufStream.ReadByte();  // skip root rec length (bytes 3 & 4)
            e.DecodedFileVersion = bufStream.ReadByte();  // 1 byte for file version
            bufStream.ReadByte();  // skip root rec reserved byte 1
            bufStream.ReadByte();  // skip root rec reserved byte 2
            for (var count = ByteShift.GetUint16(bufStream); count > 0; count--)
            {
                NtiUserRoleI18N userRoleI18N = new NtiUserRoleI18N();
                Visit(userRoleI18N);
                e.UserRoles.AddLast(userRoleI18N);
            }
        }

        public void Visit(NtiUserRoleFileLegacy e)
        {
            VisitHelper(e, bufStream);
        }

        private void VisitHelper(NtiUserRoleFileLegacy e, Stream iStream)
        {
            e.FileVersion = (ushort)ByteShift.GetUint16(iStream);  // 2 bytes for file version
            e.ModifiedDate = (long)ByteShift.GetUint64(iStream);  // 8 bytes for modification date
            while (iStream.Position < iStream.Length)
            {
                NtiUserRoleLegacy userRoleLegacy = new NtiUserRoleLegacy();
                VisitHelper(userRoleLegacy, iStream);
                e.UserRoles.AddLast(userRoleLegacy);
            }
        }

        /**
         * Visitor interface implementation.  Assumes the "iStream" currently pointed to a user role entry
         */
        public void Visit(NtiUserRoleI18N e)
        {
            bufStream.ReadByte();  // skip user role record type
            ByteShift.GetUint32(bufStream);  // skip  user role entry record length -AnnT1.0
            e.EncodeType = (RoleEncodingType)bufStream.ReadByte();  // 1-byte for entry encoding type
            e.UserType = (UserRole.UserRolesEnum)bufStream.ReadByte();  // 1-byte for entry user type (1- admin, 2 - non-admin)
            bufStream.ReadByte(); // reserved byte
            bufStream.ReadByte(); // reserved byte
            e.ModifiedDate = DateTimeHelper.JavaTimeToDateTime((long)ByteShift.GetUint64(bufStream));  // 8-bytes for modification date
            IStrCodeStrategy codec = null;
            if (e.EncodeType == RoleEncodingType.Utf8)
            {
                codec = ByteShift.NtiUtf8; // ANNT1.0
            } else
            {
                codec = ByteShift.NtiSmallAscii;
            }

            e.Username = codec.Decode(bufStream); // 1 byte username length (1- 50) + username bytes
            e.EncryptedPassword = codec.Decode(bufStream); // 2-bytes for encrypted password length (1-50)  + encrypted password bytes 
            
        }

        public void Visit(NtiUserRoleLegacy e)
        {
            VisitHelper(e, bufStream);
        }

        private void VisitHelper(NtiUserRoleLegacy e, Stream iStream)
        {
            e.Username = ByteShift.NtiSmallAscii.Decode(iStream); // 1 byte for length n, N bytes for username
            e.EncryptedPassword = ByteShift.NtiSmallAscii.Decode(iStream); // 1 byte for length n, N bytes for encrypted password
            e.UserType = (SytaDor.UserRole.UserRolesEnum)iStream.ReadByte(); // 1-byte for legacy user type 
        }

        public void VisitHelper(EchoUser e, IStrCodeStrategy strStrategy, Stream iStream)
        {
            e.Id = ByteShift.GetUint24FromBuf(iStream); // 3 bytes for user id
            e.Username = strStrategy.Decode(iStream); // 1 byte for length n, N bytes for user name
            e.UserPassword = strStrategy.Decode(iStream); // 1 byte for length n, N bytes for user password
            e.MaxTalkpaths = ByteShift.GetUint24FromBuf(iStream); // 3 bytes for max talk paths
            e.FeatureAuthFlags = iStream.ReadByte() & 0xFF; // 1-byte for Site Kill and Scanning bitmask - ANNT1.0
            var numOfGroups = ByteShift.GetUint16(iStream); // 2 bytes for num of groups
            for (int i = 0; i < numOfGroups; i++)
            {
                e.GroupTalkpaths.Add(ByteShift.GetUint24FromBuf(iStream)); // 3 bytes for group num
            }
            var numOfPrivUnits = ByteShift.GetUint16(iStream); // 2 bytes for num of private units
            for (var i = 0; i < numOfPrivUnits; i++)
            {
                e.PrivateTalkpaths.Add(ByteShift.GetUint24FromBuf(iStream)); // 3 bytes for private unit num
            }
        }

        public void Visit(EchoUserLegacy e)
        {
            //Here onwards, bufStream is still pointing to user instance
            VisitHelper(e, bufStream);
        }

        private void VisitHelper(EchoUserLegacy e, Stream iStream)
        {
            VisitHelper(e, ByteShift.NtiSmallAscii, iStream);
        }

        public void Visit(EchoUserI18N e)
        {
            //Here onwards, bufStream is still pointing to user instance
            bufStream.ReadByte();  // skip user record type
            var userCapacity = ByteShift.GetUint32(bufStream);  // 4-bytes for user capacity 
            CheckLength(bufStream, userCapacity);
            var userByteArray = new byte[userCapacity];
            bufStream.Read(userByteArray, 0, (int)userCapacity); // bytes for user instance
            var userInsStream = new MemoryStream(userByteArray);
            e.EncodeType = (RoleEncodingType)userInsStream.ReadByte(); // 1-byte for user instance encoding type
            IStrCodeStrategy strStrategy = null;
            if (e.EncodeType == RoleEncodingType.SmallAscii)
            {
                strStrategy = ByteShift.NtiSmallAscii;
            }
            else if (e.EncodeType == RoleEncodingType.Utf8)
            {
                strStrategy = ByteShift.NtiUtf8;
            }
            userInsStream.ReadByte(); //reserved bytes
            userInsStream.ReadByte(); //reserved bytes
            VisitHelper(e, strStrategy, userInsStream);
        }

        public void Visit(EchoUserListLegacy e)
        {
            VisitHelper(e, bufStream);
        }

        public void Visit(EchoUserListI18N e)
        {
            for (int count = ByteShift.GetUint16(bufStream); count > 0; count--)
            {
                EchoUserI18N user = new EchoUserI18N();
                Visit(user);
                e.AddLast(user);
            }
        }

        private void VisitHelper(EchoUserListLegacy e, Stream iStream)
        {
            while (iStream.Position < iStream.Length)
            {
                EchoUserLegacy user = new EchoUserLegacy();
                VisitHelper(user, iStream);
                e.AddLast(user);
            }
        }

        public void Visit(EchoUserFileLegacy e)
        {
            VisitHelper(e, bufStream);
        }

        private void VisitHelper(EchoUserFileLegacy e, Stream iStream)
        {
            e.EchoUserList = new EchoUserListLegacy();
            VisitHelper(e.EchoUserList, iStream);
        }

        public void Visit(EchoUserFileI18N e)
        {
            bufStream.ReadByte();  // skip root rec type
            bufStream.ReadByte();  // skip root rec length (bytes 1 & 2)
            bufStream.ReadByte();  // skip root rec length (bytes 3 & 4)
            e.DecodedFileVersion = bufStream.ReadByte();  // 1 byte for file version
            bufStream.ReadByte();  // skip root rec reserved byte 1
            bufStream.ReadByte();  // skip root rec reserved byte 2
            e.EchoUserList = new EchoUserListI18N();
            Visit(e.EchoUserList);
        }

        public void Visit(NnmUserListSaveI18N e)
        {
            Visit(e as NnmUserListResponseI18N);
        }

        public void Visit(NnmUserListResponseI18N e)
        {
            Visit(e as NtiNetMsg);
            Visit(e.EchoUserFile);

            CompleteVisit();
        }

        public void Visit(NnmTorririxVoicePromptListReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmTorririxVoicePromptListResp e)
        {
            Visit(e as NtiNetMsg);

            var count = ByteShift.GetUint32(bufStream);
            for (long i = 0; i < count; i++)
            {
                var tmp = smallString.Decode(bufStream); // 1-byte for file name length + N bytes for file name
                e.VoicePromptList.Add(tmp);
            }
            CompleteVisit();
        }

        public void Visit(NnmTorririxCallLogRequest e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmTorririxSiteStatusReq e)
        {
            Visit(e as NtiNetMsg);

            CompleteVisit();
        }

        public void Visit(NnmTorririxSiteStatusResp e)
        {
            Visit(e as NtiNetMsg);

            var count = ByteShift.GetUint32(bufStream);  // 4-bytes for site count
            for (long i = 0; i < count; i++)
            {
                var tmp = new NnmTorririxSiteStatusResp.SiteStatusInfo();

                tmp.Alias = smallString.Decode(bufStream); // SmallString
                tmp.Host = smallString.Decode(bufStream); // SmallString
                tmp.SiteNo = (int)ByteShift.GetUint16(bufStream);  // 2-bytes for site number
                tmp.Connected = (bufStream.ReadByte() == 0 ? false : true);  // 1-byte for IsConnected status

                e.SiteStatusList.Add(tmp);
            }
            CompleteVisit();
        }

        public void Visit(NnmTorririxGatewayStatusReq e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmTorririxGatewayStatusResp e)
        {
            Visit(e as NtiNetMsg);

            var count = ByteShift.GetUint32(bufStream); // 4-bytes for gateway count
            for (long i = 0; i < count; i++)
            {
                var tmp = new NnmTorririxGatewayStatusResp.GatewayStatusInfo();

                tmp.Alias = smallString.Decode(bufStream); // SmallString
                tmp.Host = smallString.Decode(bufStream);  // SmallString
                tmp.Port = (int)ByteShift.GetUint16(bufStream);  // 2-bytes for port number
                tmp.Connected = (bufStream.ReadByte() == 0 ? false : true);  // 1-byte for IsConnected status

                e.GatewayStatusList.Add(tmp);
            }
            CompleteVisit();
        }

        public void Visit(NnmTorririxConfigReturn e)
        {
            Visit(e as NtiNetMsg);
            var bodyLen = ByteShift.GetUint32(bufStream); // 4-bytes for messsage length
            CheckLength(bufStream, bodyLen);
            e.config = new byte[bodyLen];
            bufStream.Read(e.config, 0, e.config.Length);

            CompleteVisit();
        }

        public void Visit(NnmTorririxSaveConfig e)
        {
            Visit(e as NtiNetMsg);
            var bodyLen = ByteShift.GetUint32(bufStream); // 4-bytes for messsage length
            CheckLength(bufStream, bodyLen);
            e.Config = new byte[bodyLen];
            bufStream.Read(e.Config, 0, e.Config.Length); // variable number of bytes for the message body
            CompleteVisit();
        }

        public void Visit(NnmTorririxFileTypePromptSave e)
        {
            Visit(e as NtiNetMsg);
            CheckLength(bufStream, e.Length);
            e.File = new byte[e.Length];
            bufStream.Read(e.File, 0, e.File.Length);
            CompleteVisit();
        }

        public void Visit(NnmDiagDownloadLogRequest e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmDiagFileListRequest e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmDiagClearLogRequest e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmDiagGenerateLogRequest e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        public void Visit(NnmDiagFileListResponse e)
        {
            Visit(e as NtiNetMsg);

            e.FileList = new List<String>();

            // Number of files as 8-bit integer (up to 255)
            // followed by each string
            var fileCount = bufStream.ReadByte();

            for (int i = 0; i < fileCount; ++i)
            {
                e.FileList.Add(bigString.Decode(bufStream));
            }

            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFileXferHdrBlock e)
        {
            Visit(e as NtiNetMsg);
            VisitHelper((NnmFileXferHdr)e, this.bufStream);
            e.BlockSize = (uint)ByteShift.GetUint32(bufStream); // 4 bytes for block size
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NnmFeaturesRespEx e)
        {
            Visit(e as NtiNetMsg);
            
            var strLegacyProp = bigString.Decode(bufStream);
            var strCurrentProp = bigString.Decode(bufStream);
            //Create Instance
            NtiFeatureFactory ntiFeatureFactory = new NtiFeatureFactory();
            e.LegacyProperties = new Features.NtiFeatureProperties();
            e.CurrentProperties = new Features.NtiFeatureProperties();
            e.LegacyProperties.PropertiesDict = ntiFeatureFactory.GetFeaturesFromNtiPropStr(strLegacyProp, true);
            e.CurrentProperties.PropertiesDict = ntiFeatureFactory.GetFeaturesFromNtiPropStr(strCurrentProp, false);

            CompleteVisit();
        }

        /**
         * Visitor Thread implementation for FGPS_START message (5200).  Directs NmAgent to start FGPS with NNM.
         */
        public void Visit(NnmFgpsStart e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /// <summary>
        /// Implements visitor for <see cref="NnmFgpsChannelResp"/> message.
        /// </summary>
        /// <param name="e">A reference to the object visiting this message.</param>
        public void Visit(NnmFgpsChannelResp e)
        {
            Visit(e as NtiNetMsg);
            
            e.ResponseHeaders = new List<NtiFgpsSuperframeHeader>(); 
            
            var headerCount = bufStream.ReadByte(); // Number of fgps channels
            for (int i = 0; i < headerCount; ++i)
            {
                NtiFgpsSuperframeHeader header = new NtiFgpsSuperframeHeader();
                VisitHelper((NtiFgpsSuperframeHeader)header, true); // isFgpsChannelRespHeader flag
                e.ResponseHeaders.Add(header);
            }
            CompleteVisit();
        }
        
        /// <summary>
        /// Visit for NnmFgpsChannelAdded message.
        /// </summary>
        /// <param name="e">A reference to the object visiting this message.</param>
        public void Visit(NnmFgpsChannelAdded e)
        {
            Visit(e as NtiNetMsg);
            e.Header = new NtiFgpsSuperframeHeader();
            VisitHelper(e.Header, true);
            CompleteVisit();
        }

        /**
         * Visitor Thread implementation for FGPS_REQUEST message (5204), which requests the 
         * name of the window slot that the NTI start sending messages in for a particular repeater and slot.
         */
        public void Visit(NnmFgpsFrameRequest e)
        {
            Visit(e as NtiNetMsg);
            var value = bufStream.ReadByte();
            e.Repeater = value & 0x7f; // 7 bytes for the repeater number
            e.Slot = ((value & 0x80) == 0x80) ? 2 : 1; // 1 byte for a slot
            e.Frame = bufStream.ReadByte(); // 1 byte for the frame number
            CompleteVisit();
        }

        /// <summary>
        /// Visitor for <see cref="NnmFgpsFrameReport"/> message.
        /// </summary>
        /// <param name="e">A reference to the object visiting this message.</param>
        public void Visit(NnmFgpsFrameReport e)
        {
            Visit(e as NtiNetMsg);
            e.Superframe = new NtiFgpsSuperframe();
            e.Superframe.Accept(this);
            CompleteVisit();
        }

        /// <summary>
        /// Visit for NnmFgpsFindUserRequest
        /// </summary>
        public void Visit(NnmFgpsFindUserRequest e)
        {
            Visit(e as NtiNetMsg);
            e.SuId = ByteShift.GetUint24FromBuf(bufStream);
            CompleteVisit();
        }

        /// <summary>
        /// Visit for NnmFgpsFindUserResponse
        /// </summary>
        public void Visit(NnmFgpsFindUserResponse e)
        {
            Visit(e as NtiNetMsg);

            e.SuId = ByteShift.GetUint24FromBuf(bufStream);
            var value = bufStream.ReadByte();
            e.Repeater = value & 0x7f; // 7 bytes for the repeater number
            e.Slot = ((value & 0x80) == 0x80) ? 2 : 1; // 1 byte for a slot
            e.WindowIndex = bufStream.ReadByte(); // 1 byte for the window index number
            e.InitialFrame = bufStream.ReadByte(); // 1 byte for the frame number

            var frameType = bufStream.ReadByte();
            if (Enum.IsDefined(typeof(FgpsFrameType), frameType))
            {
                e.FrameType = (FgpsFrameType)frameType; // 1 byte for the frame type - v3.11+
            }
            else
            {
                e.FrameType = FgpsFrameType.Thirty_Sec;  // default to 30-sec for backward compatibility
            }

            e.ReportIntervalIndex = bufStream.ReadByte(); // 1 byte for the reporting interval - v3.11+

            CompleteVisit();
        }

        public void Visit(NnmFgpsChannelRemoved e)
        {
            Visit(e as NtiNetMsg);

            var value = bufStream.ReadByte();
            e.Repeater = value & 0x7f; // 7 bytes for the repeater number
            e.Slot = ((value & 0x80) == 0x80) ? 2 : 1; // 1 byte for a slot

            // only available in 1.10.2+ NMs
            var removeReason = bufStream.ReadByte(); // 1 byte for the remove reason
            if (Enum.IsDefined(typeof(NnmFgpsChannelRemoved.FgpsChRemoveReason), removeReason))
            {
                e.RemoveReason = (NnmFgpsChannelRemoved.FgpsChRemoveReason)removeReason;
            }
            else
            {
                e.RemoveReason = NnmFgpsChannelRemoved.FgpsChRemoveReason.ChannelRollover;
            }

            CompleteVisit();
        }

        /// <summary>
        /// Visitor Thread implementation for FGPS_END message (5210), which Directs NmAgent to end FGPS with NNM.
        /// </summary>
        public void Visit(NnmFgpsStop e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor interface implementation.  Decodes an FGPS superframe.
         */
        public void Visit(NtiFgpsSuperframe e)
        {
            e.Header = new NtiFgpsSuperframeHeader();
            e.Header.Accept(this);

            int dataLength = ByteShift.GetUint16(bufStream);
            for (int i = 0; i < dataLength; i++)
            {
                NtiFgpsWindow fgpsWindow = new NtiFgpsWindow();
                fgpsWindow.Accept(this);
                e.AddFrameWindow(fgpsWindow.FrameNumber, fgpsWindow);
            }
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiFgpsSuperframeHeader e)
        {
            VisitHelper(e, false);  // isFgpsChannelResponseHeader flag
        }

        public void VisitHelper(NtiFgpsSuperframeHeader e, bool isFgpsChannelResponseHeader)
        {
            // Address restriction: Networks prior to 2.20.3 put the start stamp in unix time and not NTI time 
            if (!isFgpsChannelResponseHeader)
            {
                long startStamp = (long)ByteShift.GetUint64(bufStream);  // 8 bytes for start stamp
                e.StartTime = DateTimeHelper.JavaTimeToDateTime(startStamp);
            }

            var value = bufStream.ReadByte();
            e.Repeater = value & 0x7f;  // 7 bytes for repeater
            e.Slot = ((value & 0x80) == 0x80) ? 2 : 1;  // 1 byte for slot
            e.TotalWindows = bufStream.ReadByte();  // 1 byte for number of windows

            int num = bufStream.ReadByte();
            if (Enum.IsDefined(typeof(FgpsFrameType), num))
            {
                e.FrameType = (FgpsFrameType)num;
            }
            else
            {
                e.FrameType = FgpsFrameType.Thirty_Sec;
            }

            if (!isFgpsChannelResponseHeader)
            {
                e.FrameIndex = bufStream.ReadByte();  // 1 byte for frame index
            }
            e.HeaderFlags = (FgpsHeaderFlag)bufStream.ReadByte();  // 1 byte to indicate how the NM version
            bufStream.ReadByte(); // 1 byte reserved
        }

        /**
         * Visitor interface implementation.
         */
        public void Visit(NtiFgpsWindow e)
        {
            e.FrameNumber = bufStream.ReadByte();  // 1 byte frame index
            e.WindowNumber = bufStream.ReadByte();  // 1 byte window id
            e.Suid = ByteShift.GetUint24FromBuf(bufStream);  // 3 byte su id
            e.FrameIntervalIndex = bufStream.ReadByte();  // 1 byte unique frame id
            bufStream.ReadByte();  // not used: 1 byte reserved
            e.Flags = (NtiFgpsWindowFlags)bufStream.ReadByte();  // 1 byte window flags
            e.MissedReportsCount = bufStream.ReadByte();  // 1 byte count of missed reports

            e.NumberOfRequests = (long)ByteShift.GetUint32(bufStream);  // 4 bytes number of requests
            e.NumberOfResponses = (long)ByteShift.GetUint32(bufStream);  // 4 bytes number of responses
        }


        public void Visit(NnmFgpsHistDataClear e)
        {
            Visit(e as NtiNetMsg);
            CompleteVisit();
        }

        /**
         * Visitor of NnmTransferPrepStatus.
         */
        public void Visit(NnmFileXferPrepStatus e)
        {
            Visit(e as NtiNetMsg);
            e.FileId = new Tuuid();
            e.FileId.Decode(bufStream); // Tuuid is 16 bytes
            e.TotalSize = (long)ByteShift.GetUint64(bufStream); // 8 bytes for the total size
            e.BytesCopied = (long)ByteShift.GetUint64(bufStream); // 8 bytes for the bytes copied
            CompleteVisit();
        }

        /**
         * Visitor of NnmSuPsnConflict.
         */
        public void Visit(NnmSuPsnConflict e)
        {
            Visit(e as NtiNetMsg);
            e.ConflictSuId = ByteShift.GetUint24FromBuf(bufStream);
            CompleteVisit();
        }

        /// <summary>
        /// Visitor of Nnm file xfer with config header.
        /// </summary>
        public void Visit(NnmFileXferConfigHdr e)
        {
            Visit(e as NtiNetMsg);
            VisitHelper((NnmFileXferHdr)e, this.bufStream);
            var tmp = bufStream.ReadByte();
            if (Enum.IsDefined(typeof(RebootFlags), tmp))
            {
                e.RebootState = (RebootFlags)tmp;  // 1 byte for reboot state (v14.5+)
            }
            CompleteVisit();
        }

        public void Visit(NnmGroupRestrictSiteConflict e)
        {
            Visit(e as NtiNetMsg);
            e.SiteId = ByteShift.GetUint16(bufStream);  // 2-byte for site id
            CompleteVisit();
        }

        /// <summary>
        /// Implements the visitor
        /// </summary>
        public void Visit(NnmTorririxKeyManagerDecryptReq e)
        {
            Visit(e as NtiNetMsg);

            e.IsDisplayOnly = (bufStream.ReadByte() == 0); // 0 for display-only

            var countOfValue = ByteShift.GetUint32(bufStream); // 4 bytes for the length of the key file
            CheckLength(bufStream, countOfValue);
            e.File = new byte[countOfValue];
            bufStream.Read(e.File, 0, (int)countOfValue);

            CompleteVisit();
        }

        public void Visit(NnmTorririxKeyManagerDecryptResp e)
        {
            Visit(e as NtiNetMsg);

            e.CmType = bufStream.ReadByte(); // 1 byte for the CM Type

            var countOfValue = (int)ByteShift.GetUint32(bufStream); // 4 bytes for the number of IP addresses
            for (long i = 0; i < countOfValue; i++)
            {
                var tmp = smallString.Decode(bufStream); // 1 byte for the String Length + N bytes for the String
                e.IpAddrList.Add(tmp);
            }
            CompleteVisit();
        }

        /// <summary>
        /// Visit for NnmTorririxPublicKeyReq
        /// </summary>
        public void Visit(NnmTorririxPublicKeyReq msg)
        {
            Visit(msg as NtiNetMsg);
            CompleteVisit();
        }

        /// <summary>
        /// Visit for NnmTorririxPublicKeyResp
        /// </summary>
        public void Visit(NnmTorririxPublicKeyResp msg)
        {
            Visit(msg as NtiNetMsg);
            msg.PublicKey = smallString.Decode(bufStream);
            CompleteVisit();
        }

        public void Visit(NtiSitePrivileges e)
        {
            e.SiteNo = bufStream.ReadByte();
            e.UnitDict = new Dictionary<int, NtiAbbreviatedUrEntry>();

            var unitCount = ByteShift.GetUint16(bufStream);

            for (var i = 0; i < unitCount; i++)
            {
                var ur = new NtiAbbreviatedUrEntry();

                Visit(ur);

                if (!e.UnitDict.ContainsKey(ur.Id))
                {
                    e.UnitDict.Add(ur.Id, ur);
                }
            }
        }

        public void Visit(NtiAbbreviatedUrEntry e)
        {
            e.Id = (int)ByteShift.GetUint24FromBuf(bufStream);
            e.RecordType = bufStream.ReadByte();
            e.Alias = bigString.Decode(bufStream);
        }

        public void Visit(NnmFileXferReqSitePrivs e)
        {
            Visit(e as NtiNetMsg);

            e.FileType = ByteShift.GetUint16(bufStream);    // 2 bytes for file type

            var tmp = bufStream.ReadByte();
            if (Enum.IsDefined(typeof(RebootFlags), tmp))
            {
                e.RebootFlag = (RebootFlags)tmp;            // 1 byte for reboot flag
            }

            e.SiteNo = bufStream.ReadByte();                // 1 byte for origin site

            CompleteVisit();
        }

        /// <summary>
        /// Visitor for NnmLockUrRequest
        /// </summary>
        public void Visit(NnmLockUrRequest e)
        {
            Visit(e as NtiNetMsg);
            e.LockIt = (bufStream.ReadByte() == 1);  // 1-byte for a lock flag
            e.LockHolder = new Tuuid();
            e.LockHolder.Decode(bufStream); // 16-bytes for lock holder
            CompleteVisit();
        }
    }
}
