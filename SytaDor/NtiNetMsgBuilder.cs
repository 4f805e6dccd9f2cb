/*
 * Reassembles framed messages from a byte stream into typed NtiNetMsg objects, and encodes
 * outgoing messages. Bytes given to Read go into a 1 MB ring buffer. ProcessBuffer, a two-state
 * loop, checks a 25-byte header by CRC and then waits for the body plus its 2-byte CRC, copying
 * both into tempMsgBuf. DecodeAndQueueMessage creates the message for the header's opcode through
 * CreateMessage, fills it with the current decoder and queues it for Next or All. The decoder and
 * encoder share one string strategy, ASCII or UTF-8, and a decoded challenge message can switch
 * it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SytaDor;
using SytaDor.auth;
using Trident;
using SytaDor.smtp;
using SytaDor.Features;
using SytaDor.FileXfer;
using SytaDor.rtd;
using SytaDor.Torririx;
using SytaDor.AlertsAlarms;
using SytaDor.Fgps;
using SytaDor.Failover;
using SytaDor.Util;

namespace SytaDor
{
    /// <summary>
    /// Parse state (ring buffer, read state, current opcode and body length, partial frame) is kept
    /// across Read calls, so one frame may arrive over several calls; nothing here takes a lock
    /// around that state.
    /// </summary>
    public class NtiNetMsgBuilder
    {
            #region Packet Positions 
        /// <summary>
        /// Opcode of the frame in progress, read from header bytes 0-1; CreateMessage switches on
        /// it, so it must be set before DecodeAndQueueMessage runs.
        /// </summary>
        protected int opcode;
        /// <summary>
        /// Header layout by offset: opcode at 0 (2 bytes), flags at 2 (1 byte), a 16-byte field at
        /// 3, body length at 19 (4 bytes), header CRC at 23 (2 bytes), which totals the 25 bytes of
        /// FULL_HEADER.
        /// </summary>
        private static int POS_OP_CODE = 0;
        private static int POS_FLAGS = POS_OP_CODE + 2;
        private static int POS_MID = POS_FLAGS + 1;
        private static int POS_LEN = POS_MID + 16;
        private static int POS_HEADER_CRC = POS_LEN + 4;
        /// <summary>
        /// Must stay equal to POS_HEADER_CRC + 2; the header CRC covers the 23 bytes before it.
        /// </summary>
        private static int FULL_HEADER = 25;
        /// <summary>
        /// Ring buffer capacity of 1,048,576 bytes; a body is accepted only if it and its 2-byte
        /// CRC fit, so the largest allowed bodyLen is 1,048,574.
        /// </summary>
        private static readonly int MSG_BUF_SIZE = 1024 * 1024;
        
        /// <summary>
        /// Body length from the current header, not counting the trailing 2-byte body CRC; only
        /// meaningful while currentState is ReadingBody.
        /// </summary>
        private int bodyLen;
        #endregion
        /// <summary>
        /// LookingForHeader waits for 25 bytes and checks the header CRC; ReadingBody waits for
        /// bodyLen + 2 bytes. The field's default value, LookingForHeader, is the start state.
        /// </summary>
        private enum ReadState
        {
            LookingForHeader,
            ReadingBody
        }

        /// <summary>
        /// Raised on every ReadingBody pass, including passes that stop for lack of bytes, so
        /// listeners can follow a large body as it arrives; the empty default handler lets it be
        /// raised without a null check.
        /// </summary>
        public event EventHandler<ProcessingMsgEventArgs> ProcessingMsg = delegate { };

        /// <summary>
        /// Both coders are replaced together by SwitchEncodingStrategies, so they always share one
        /// string strategy; Decoder and Encoder return whichever instance is current when they are
        /// read.
        /// </summary>
        protected NtiNetMsgVisitorDecoder decoder; 
        protected NtiNetMsgVisitorEncoder encoder;
        /// <summary>
        /// Received bytes not yet consumed by ProcessBuffer, which may be a partial frame or
        /// several frames.
        /// </summary>
        private RingBufferByte msgBuf = new RingBufferByte(MSG_BUF_SIZE); 
        private ReadState currentState;
        /// <summary>
        /// Fully decoded messages waiting for Next or All, in arrival order.
        /// </summary>
        protected Queue<NtiNetMsg> readMsgQ = new Queue<NtiNetMsg>();
        /// <summary>
        /// Collects the raw header and then the body plus CRC of the frame in progress; the decoder
        /// is populated from its whole contents.
        /// </summary>
        protected MemoryStream tempMsgBuf = new MemoryStream();
        /// <summary>
        /// Grows on every Read by the whole chunk length, header bytes included, and is zeroed by
        /// ResetProcessorState; it is only reported through ProcessingMsg.
        /// </summary>
        protected int totalBodyBytesRead; 
        public NtiNetMsgVisitorDecoder Decoder { get {return decoder;} }
        public NtiNetMsgVisitorEncoder Encoder { get {return encoder;} }
        /// <summary>
        /// True while the UTF-8 strategy is active. It starts false, which is what lets the
        /// constructor's switch to UTF-8 run.
        /// </summary>
        public bool IsI18N {get; private set;} 

        //=====================================================================
        public NtiNetMsgBuilder()
        {
            // Creates the first decoder and encoder, which are null until this runs, so every
            // instance starts in UTF-8 mode.
            SwitchToUtf8EncodingStrategy();
        }

        public void SwitchToAsciiEncodingStrategy()
        {
            // Does nothing when ASCII is already active, so repeated calls do not recreate the
            // coders.
            if (IsI18N)
            {
                SwitchEncodingStrategies(ByteShift.NtiSmallAscii, ByteShift.NtiBigAscii);
                IsI18N = false;
            }
        }

        public void SwitchToUtf8EncodingStrategy()
        {
            // Does nothing when UTF-8 is already active; the first call, from the constructor,
            // always passes this check.
            if (IsI18N == false)
            {
                SwitchEncodingStrategies(ByteShift.NtiUtf8, ByteShift.NtiUtf8);
                IsI18N = true;
            }
        }

        /// <summary>
        /// Builds new coder instances instead of changing the existing ones, so a decoder or
        /// encoder reference a caller took earlier keeps its old strategy. Small and big string
        /// strategies are passed separately; for UTF-8 they are the same.
        /// </summary>
        private void SwitchEncodingStrategies(
            Util.StringEncoding.IStrCodeStrategy smallString,
            Util.StringEncoding.IStrCodeStrategy bigString)
        {
            decoder = new NtiNetMsgVisitorDecoder(smallString, bigString);
            encoder = new NtiNetMsgVisitorEncoder(smallString, bigString);
        }

        /// <summary>
        /// Consumes as many complete frames from msgBuf as are buffered and returns as soon as the
        /// remaining bytes cannot finish the current step. Example: with 30 bytes buffered and a
        /// valid header giving bodyLen 10, the header is skipped, leaving 5 bytes; ReadingBody
        /// needs 12, so the method returns and the frame continues on a later Read.
        /// </summary>
        private void ProcessBuffer()
        { 
            while (msgBuf.Size() > 0)
            {
                switch (currentState)
                {
                    case ReadState.LookingForHeader:
                        // Peek leaves the bytes in msgBuf, so a header that fails a check is given
                        // up without having been consumed.
                        if (msgBuf.Size() >= FULL_HEADER)
                        {
                            byte [] buf = new byte [NtiNetMsgBuilder.FULL_HEADER];
                            
                            //Look at the full header in order to decipher it
                            msgBuf.Peek(buf);

                            //Get the crc of bytes 0-22
                            int calculatedCrc = ByteShift.GetCrc16CCITT(buf, 0, 23);

                            //Get the crc at position 23 (This is the HEADER_CRC)
                            int msgCrc = ByteShift.GetUint16(buf, POS_HEADER_CRC);

                            //Line is okay
                            if (calculatedCrc == msgCrc)
                            {
                                opcode = ByteShift.GetUint16(buf, POS_OP_CODE);
                                // The length is read as an unsigned 32-bit big-endian value; cast
                                // to int in the default unchecked context, values above
                                // int.MaxValue turn negative, which the range check below rejects.
                                bodyLen = (int) ByteShift.GetUIntFromBuff(buf, POS_LEN, ProcType.BigEndian);

                                //Body and its crc must fit in the ring buffer
                                if (bodyLen < 0 || bodyLen > MSG_BUF_SIZE - 2)
                                {
                                    System.Console.WriteLine("NtiNetMsgBuilder - Bad Body Length: " + bodyLen);
                                    bodyLen = 0;
                                    // A header whose CRC matches but whose length is impossible is
                                    // handled like a bad CRC: msgBuf.Read() moves past the current
                                    // start and the switch break lets the while loop search again.
                                    msgBuf.Read();
                                    break;
                                }

                                // The header is consumed only now, after both checks passed, and
                                // copied into tempMsgBuf so the decoder later sees header and body
                                // together.
                                msgBuf.Skip(SytaDor.NtiNetMsgBuilder.FULL_HEADER);

                                tempMsgBuf.Write(buf);  

                                // A zero-length body has no body CRC, so the frame is complete
                                // once the header is read and no ReadingBody pass occurs.
                                if(bodyLen == 0)
                                {
                                    DecodeAndQueueMessage(); 
                                    ResetProcessorState(); 
                                }
                                else
                                {
                                     // opcode and bodyLen stay set for the coming ReadingBody
                                     // passes, which may happen in later Read calls.
                                     currentState = ReadState.ReadingBody;
                                } 

                            }
                            else
                            {
                                System.Console.WriteLine("NtiNetMsgBuilder - Bad Header CRC"); 
                                // Nothing of this frame is kept; moving past the current start
                                // lets the header search resynchronize further along the stream.
                                msgBuf.Read();
                            }
                        }
                        else
                        {
                            return;
                        }
                    break;
                    case ReadState.ReadingBody:
                        ProcessingMsg(this, new ProcessingMsgEventArgs(opcode, totalBodyBytesRead, bodyLen));
                        // Needs the whole body plus its 2 trailing CRC bytes; with bodyLen 10 it
                        // needs 12 buffered bytes, and with only 11 the method returns and waits.
                        if ( msgBuf.Size() >= bodyLen + 2 )
                        {
                            byte[] buf = new byte[bodyLen + 2]; 
                            msgBuf.Peek(buf);
                            
                            //Get the crc of everything but the last two bytes
                            int calculatedCrc = ByteShift.GetCrc16CCITT(buf, 0, bodyLen);
                            
                            //Grab the last 2 bytes
                            int msgCrc = ByteShift.GetUint16(buf, bodyLen);

                            // The body CRC covers only the bodyLen body bytes, not the header;
                            // only a match consumes the frame from msgBuf and queues a message.
                            if (calculatedCrc == msgCrc)
                            {
                                tempMsgBuf.Write(buf);  
                                msgBuf.Skip(bodyLen + 2);
                                DecodeAndQueueMessage(); 
                            }
                            else
                            {
                                // Here the frame bytes are added to tempMsgBuf only so the log
                                // line can print header and body in hex; no message is queued.
                                tempMsgBuf.Write(buf); 
                                Console.WriteLine("NtiNetMsgBuilder - Bad Body CRC: " + ByteShift.ToHexString(tempMsgBuf.ToArray(), true)); 
                            }
                            // Runs after either outcome, so the next pass looks for a new header
                            // with an empty tempMsgBuf.
                            ResetProcessorState();
                        }   
                        else
                        {
                            return; 
                        }
                    break;
                }
            }
        }

        /// <summary>
        /// Called after every finished or rejected body and after a zero-length frame; opcode and
        /// bodyLen are left as they are, and the next valid header overwrites them.
        /// </summary>
        private void ResetProcessorState()
        {
            totalBodyBytesRead = 0;
            currentState = ReadState.LookingForHeader;
            tempMsgBuf = new MemoryStream();
        }

        /// <summary>
        /// Turns the frame collected in tempMsgBuf into a queued message; the decoder is populated
        /// before the message is created so Accept reads this frame's bytes.
        /// </summary>
        private void DecodeAndQueueMessage()
        {   
            decoder.Populate(tempMsgBuf.ToArray());
            NtiNetMsg msg = CreateMessage();
            // An unknown opcode gives null from CreateMessage; then nothing is queued and the
            // frame is dropped.
            if (msg != null)
            {
                try
                {
                    // Any exception while reading fields is swallowed and the message is still
                    // queued, possibly with only some of its fields filled.
                    msg.Accept(decoder);
                }
                catch (Exception)
                {
                }

                readMsgQ.Enqueue(msg);                 

                // Only these two message types change the coding mode. If the peer's IsI18N
                // differs from the current mode, both coders are replaced, so every later frame,
                // including ones already buffered for this same ProcessBuffer loop, is decoded
                // with the new strategy, and Encode uses it as well.
                if(msg is NnmChallengeRequest || msg is NnmChallengeConnect)
                {
                    if(IsI18N != msg.IsI18N)
                    {
                        if(msg.IsI18N == false)
                        {
                            SwitchToAsciiEncodingStrategy(); 
                        }
                        else
                        {
                            SwitchToUtf8EncodingStrategy(); 
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Maps opcode to a new, empty message of the matching type, whose fields the decoder fills
        /// afterwards. Being virtual, a subclass can override it to handle other opcodes. Unknown
        /// opcodes return null after a console message.
        /// </summary>
        protected virtual NtiNetMsg CreateMessage()
        {
            NtiNetMsg msg = null; 

            // Case labels are not in numeric order; C# rejects duplicate labels at compile time,
            // so adding an opcode already listed fails to build. Some labels are a listed opcode
            // plus 32768, such as 115 for NnmTokenRequest and 32883 for NnmTokenRequestI18N.
            switch (opcode)
            {
                #region Create Message switch statement
                 case 1:
                    msg = new NnmGetUser(); break;
                case 2:
                    msg = new NnmUserReturn(); break;
                case 4:
                    msg = new NnmSaveUser(); break;
                case 5:
                    msg = new NnmRemoveUser(); break;
                case 7:
                    msg = new NnmNewUser() ; break;
                case 9:
                    msg = new NnmSaveConfig(); break;
                case 16:
                    msg = new NnmGetConfig(); break;
                case 17:
                    msg = new NnmConfigReturn(); break;
                case 18:
                    msg = new NnmNewSite();
                    break;
                case 19:
                    msg = new NnmSaveSite();
                    break;
                case 20:
                    msg = new NnmDeleteSite(); break;
                case 21:
                    msg = new NnmGetSite(); break;                   
                case 23:
                    msg = new NnmNewGroup(); break;
                case 24:
                    msg = new NnmSaveGroup(); break;
                case 25:
                    msg = new NnmRemoveGroup(); break;
                case 33:
                    msg = new NnmSiteReturn(); break;
                case 39:
                    msg = new NnmNewOtaFile(); break;
                case 40:
                    msg = new NnmPing(); break;
                case 41:
                    msg = new NnmPong(); break;
                case 45:
                    msg = new NnmSiteBoot(); break;
                case 48:
                    msg = new NnmSaveNetwork(); break;
                case 49:
                    msg = new NnmNetworkResp(); break;
                case 50:
                    msg = new NnmNetworkReq(); break;
                case 51:
                    msg = new NnmReboot(); break;
                case 52:
                    msg = new NnmFirmwareFileUpload(); break;
                case 53:
                    msg = new NnmFirmwareUpgrade(); break;
                case 54:
                    msg = new NnmFirmwareFileListReq(); break;
                case 55:
                    msg = new NnmFirmwareFileListResp(); break;
                case 56:
                    msg = new NnmFirmwareRemove(); break;
                case 58:
                    msg = new NnmSiteStatusReq(); break;
                case 59:
                    msg = new NnmSiteStatus(); break;
                case 61:
                    msg = new SytaDor.rtd.NnmNewSessionRtd(); break;
                case 66:
                    msg = new NnmNtiInfoReq(); break;
                case 67:
                    msg = new NnmNtiInfoResp(); break;
                case 32835:
                    msg = new NnmNtiInfoRespSr14(); break;
                case 69:
                    msg = new SytaDor.rtd.NnmEndSessionRtd(); break;
                case 70:
                    msg = new SytaDor.rtd.NnmKeyupRtd(); break;
                case 71:
                    msg = new SytaDor.rtd.NnmUnkeyRtd(); break;
                case 32839:
                    msg = new SytaDor.rtd.NnmUnkeyRtdSr14(); break;
                case 72:
                    msg = new SytaDor.rtd.NnmResourceAddedRtd(); break;
                case 73:
                    msg = new SytaDor.rtd.NnmResourceRemovedRtd(); break;
                case 74:
                    msg = new SytaDor.rtd.NnmSessionStateChange(); break;
                case 81:
                    msg = new NnmUserStatus(); break;
                case 83:
                    msg = new NnmCopySuReg() ; break;
                case 84:
                    msg = new SytaDor.rtd.NnmWatchRtd(); break;
                case 85:
                    msg = new SytaDor.rtd.NnmUnwatchRtd(); break;
                case 86:
                    msg = new SytaDor.rtd.NnmInterferenceRtd(); break;
                case 87:
                    msg = new NnmTimeSet(); break;
                case 88:
                    msg = new NnmTimeGet() ; break;
                case 89:
                    msg = new NnmTimeReturn() ; break;
                case 96:
                    msg = new NnmAirLoggerGet(); break;
                case 97:
                    msg = new NnmAirLoggerClear(); break;
                case 98:
                    msg = new NnmAirLoggerReturn(); break;
                case 102:
                    msg = new SytaDor.rtd.NnmBsiTransmitting(); break;
                case 112:
                    msg = new SytaDor.auth.NnmChallengeRequest(); break;
                case 113:
                    msg = new SytaDor.auth.NnmChallengeAnswer(); break;
                case 114:
                    msg = new SytaDor.auth.NnmChallengeResponse(); break;
                case 115:
                    msg = new SytaDor.auth.NnmTokenRequest(); break;
                case 32883:
                    msg = new SytaDor.auth.NnmTokenRequestI18N(); break;
                case 116:
                    msg = new SytaDor.auth.NnmTokenResponse(); break;
                case 117:
                    msg = new SytaDor.auth.NnmNetworkManagerGet(); break;
                case 118:
                    msg = new SytaDor.auth.NnmNetworkManagerReturn(); break;
                case 119:
                    msg = new SytaDor.auth.NnmAccessRequest();
                    break;
                case 120:
                    msg = new SytaDor.auth.NnmAccessResponse();
                    break;
                case 121:
                    msg = new NnmSnmpReq(); break;
                case 122:
                    msg = new SytaDor.auth.NnmSignedUserRoleReq(); break;
                case 123:
                    msg = new SytaDor.auth.NnmSignedUserRoleResp(); break;
                case 124:
                    msg = new SytaDor.Features.NnmFeaturesReq(); break;
                case 10:
                    msg = new SytaDor.Features.NnmFeaturesRespEx(); break;
                case 125:
                    msg = new SytaDor.Features.NnmFeaturesResp(); break;
                case 126:
                    msg = new SytaDor.rtd.NnmUpdateSessionId(); break;
                case 128:
                    msg = new NnmSnmpResp(); break;
                case 129:
                    msg = new NnmSnmpSave(); break;
                case 130:
                    msg = new SytaDor.auth.NnmUserRolesReq(); break;
                case 32898:
                    msg = new SytaDor.auth.NnmUserRolesReqI18N(); break;
                case 131:
                    msg = new SytaDor.auth.NnmUserRolesResp(); break;
                case 32899:
                    msg = new SytaDor.auth.NnmUserRolesRespI18N(); break;
                case 132:
                    msg = new SytaDor.auth.NnmUserRolesSave();
                    break;
                case 32900:
                    msg = new SytaDor.auth.NnmUserRolesSaveI18N();
                    break;
                case 133:
                    msg = new NnmFileXferHdr();
                    break;
                case 33157:
                    msg = new NnmFileXferConfigHdr();
                    break;
                case 134:
                    msg = new NnmFileBlockReq();
                    break;
                case 135:
                    msg = new NnmFileBlockResp();
                    break;
                case 136:
                    msg = new NnmFileXferComplete();
                    break;
                case 137:
                    msg = new NnmFileXferReq();
                    break;
                case 138:
                    msg = new NnmRestoreUser();
                    break;
                case 139:
                    msg = new NnmDeleteUser();
                    break;
                case 140:
                    msg = new NnmRestoreGroup();
                    break;
                case 141:
                    msg = new NnmDeleteGroup();
                    break;
                case 142:
                    msg = new NnmAddUser();
                    break;
                case 143:
                    msg = new NnmAddGroup();
                    break;
                case 144:
                    msg = new NnmEventLogGet();
                    break;
                case 145:
                    msg = new NnmEventLogClear();
                    break;
                case 146:
                    msg = new NnmEventLogInfo();
                    break;
                case 147:
                    msg = new NnmEventLogInfoResp();
                    break;
                case 32915:
                    msg = new NnmEventLogInfoRespI18N();
                    break;
                case 148:
                    msg = new NnmQueueOtaFile();
                    break;
                case 151:
                    msg = new SytaDor.rtd.NnmEmergencyDeclarer();
                    break;
                case 152:
                    msg = new SytaDor.FileXfer.NnmFileXferReqPath();
                    break;
                case 153:
                    msg = new SytaDor.auth.NnmChallengeConnect();
                    break;
                case 154:
                    msg = new SytaDor.rtd.NnmRptrAlrmRtd();
                    break;
                case 155:
                    msg = new SytaDor.AlertsAlarms.NnmAlertsAlarmsRequest();
                    break;
                case 156:
                    msg = new SytaDor.AlertsAlarms.NnmAlertsAlarmsResponse();
                    break;
                case 157:
                    msg = new SytaDor.AlertsAlarms.NnmAlertClearRequest(); 
                    break;
                case 158:
                    msg = new SytaDor.smtp.NnmSmtpSettingsRequest();
                    break;
                case 159:
                    msg = new SytaDor.smtp.NnmSmtpSettingsResponse();
                    break;
                case 160:
                    msg = new SytaDor.smtp.NnmSmtpSettingsStore();
                    break;
                case 161:
                    msg = new SytaDor.AlertsAlarms.NnmAlertNotificationsRequest();
                    break;
                case 162:
                    msg = new SytaDor.AlertsAlarms.AlertFaultNotificationsResponse();
                    break;
                case 163:
                    msg = new SytaDor.AlertsAlarms.NnmAlertNotificationsStore();
                    break;
                case 164:
                    msg = new SytaDor.AlertsAlarms.NnmAlertNotificationTestRequest();
                    break;
                case 165:
                    msg = new SytaDor.AlertsAlarms.NnmAlertNotificationTestResponse();
                    break;
                case 166:
                    msg = new NnmNewOtaCodeplugFile();
                    break;
                case 167:
                    msg = new NnmQueueOtaCodeplugFile();
                    break;
                case 168:
                    msg = new NnmFindUserRequest();
                    break;
                case 169:
                    msg = new NnmFindUserResponse();
                    break;
                case 170:
                    msg = new NnmSwitchControllerRequest();
                    break;
                case 171:
                    msg = new SytaDor.Failover.NnmFailoverConfigReq();
                    break;
                case 172:
                    msg = new SytaDor.Failover.NnmFailoverConfigResp();
                    break;
                case 173:
                    msg = new SytaDor.Failover.NnmFailoverConfigSet();
                    break;
                case 174:
                    msg = new SytaDor.auth.NnmXrtChallengeConnect();
                    break;
                case 176:
                    msg = new SytaDor.rtd.NnmRtdControlChannelChange();
                    break;
                case 178:
                    msg = new NnmQueryUserWithSiteAllCallEnabled();
                    break;
                case 179:
                    msg = new NnmRemoveMultiSites();
                    break;
                case 185:
                    msg = new NnmEventLogGetMulti();
                    break;
                case 191:
                    msg = new NnmBlockTransferStatus();
                    break;
                case 192:
                    msg = new NnmStartBlockTransfer();
                    break;
                case 193:
                    msg = new NnmSiteUrFingerprintReq();
                    break;
                case 194:
                    msg = new NnmSiteUrFingerprintResp();
                    break;
                case 199: 
                    msg = new NnmSiteStatusListReq(); 
                    break;
                case 200:
                    msg = new NnmSiteStatusListResp();
                    break;
                case 32785:
                    msg = new NnmTorririxConfigReturn();
                    break;
                case 32777:
                    msg = new NnmTorririxSaveConfig();
                    break;
                case 32774:
                    msg = new NnmTorririxVoicePromptListReq();
                    break;
                case 32775:
                    msg = new NnmTorririxVoicePromptListResp();
                    break;
                case 32773:
                    msg = new NnmTorririxFileTypePromptDelete();
                    break;
                case 32828:
                    msg = new NnmTorririxGatewayStatusReq();
                    break;
                case 32829:
                    msg = new NnmTorririxGatewayStatusResp();
                    break;
                case 32826:
                    msg = new NnmTorririxSiteStatusReq();
                    break;
                case 32827:
                    msg = new NnmTorririxSiteStatusResp();
                    break;
                case 206:
                    msg = new NnmDiagDownloadLogRequest();
                    break;
                case 202:
                    msg = new NnmDiagFileListRequest();
                    break;
                case 205:
                    msg = new NnmDiagClearLogRequest();
                    break;
                case 204:
                    msg = new NnmDiagGenerateLogRequest();
                    break;
                case 203:
                    msg = new NnmDiagFileListResponse();
                    break;
                case 32901:
                    msg = new NnmFileXferHdrBlock();
                    break;
                case 175:
                    msg = new NnmProperties();
                    break;
                case 1024:
                    msg = new SytaDor.Fgps.NnmFgpsStart();
                    break;
                case 1025:
                    msg = new SytaDor.Fgps.NnmFgpsStop();
                    break;
                case 1026:
                    msg = new SytaDor.Fgps.NnmFgpsChannelResp();
                    break;
                case 1027:
                    msg = new SytaDor.Fgps.NnmFgpsFrameRequest();
                    break;
                case 1028:
                    msg = new SytaDor.Fgps.NnmFgpsFrameReport();
                    break;
                case 1034:
                    msg = new SytaDor.Fgps.NnmFgpsChannelAdded();
                    break;
                case 1029:
                    msg = new SytaDor.Fgps.NnmFgpsChannelRemoved();
                    break;
                case 784:
                    msg = new SytaDor.FileXfer.NnmFileXferPrepStatus();
                    break;
                case 1030:
                    msg = new SytaDor.Fgps.NnmFgpsFindUserRequest();
                    break;
                case 1032:
                    msg = new SytaDor.Fgps.NnmFgpsHistDataClear();
                    break;
                case 1031:
                    msg = new SytaDor.Fgps.NnmFgpsFindUserResponse();
                    break;
                case 208:
                    msg = new NnmSuPsnConflict();
                    break;
                case 214:
                    msg = new NnmGroupRestrictSiteConflict();
                    break;
                case 32786:
                    msg = new SytaDor.Torririx.NnmTorririxKeyManagerDecryptReq();
                    break;
                case 32787:
                    msg = new SytaDor.Torririx.NnmTorririxKeyManagerDecryptResp();
                    break;
                case 32788:
                    msg = new SytaDor.Torririx.NnmTorririxPublicKeyReq();
                    break;
                case 32789:
                    msg = new SytaDor.Torririx.NnmTorririxPublicKeyResp();
                    break;
                case 217:
                    msg = new SytaDor.FileXfer.NnmFileXferReqSitePrivs();
                    break;
                case 57350:
                    msg = new NnmLockUrRequest();
                    break;
                case 65534:
                    msg = new NnmAck();
                    break;
                case 65535:
                    msg = new NnmNak();
                    break;
                #endregion
            }

            if (msg == null)
                Console.WriteLine("Could not decipher message from server. Created null message.");

            return msg;
        }

        /// <summary>
        /// Feeds the whole array; a null array throws on buf.Length before anything is buffered.
        /// </summary>
        public bool Read(byte[] buf)
        {
            return Read(buf, 0, buf.Length);
        }

        /// <summary>
        /// Feeds one received chunk, which may hold part of a frame, one frame or several, and runs
        /// the parser. Returns true whenever the queue is non-empty, which includes messages from
        /// earlier calls not yet taken with Next or All.
        /// </summary>
        public bool Read(byte[] buf, int start, int len)
        {
            bool msgAvaiable = false;  
            byte [] stream = new byte [len]; 
            // Copying into a new array means msgBuf never refers to the caller's buf; Array.Copy
            // throws if start and len fall outside buf.
            Array.Copy(buf, start, stream, 0, len);
            msgBuf.Write(stream);

            try
            {
                // Counts all bytes of the chunk, header bytes and bytes of later frames included.
                totalBodyBytesRead += len;
                ProcessBuffer();
            }
            catch (System.IO.IOException ex)
            { 
                // Only IOException is caught and logged; other exceptions, including any thrown by
                // a ProcessingMsg handler, reach the caller with the parse state left mid-frame.
                Console.WriteLine("Could not process message: " + ex.ToString());
            }

            msgAvaiable = readMsgQ.Count > 0; 
            return msgAvaiable; 
        }

        /// <summary>
        /// Removes and returns the oldest queued message, or null when the queue is empty.
        /// </summary>
        public NtiNetMsg Next()
        {
            NtiNetMsg msg = null; 
            if (readMsgQ.Count > 0)
            {
                msg = readMsgQ.Dequeue(); 
            }
            return msg;
        }

        public IEnumerable<NtiNetMsg> All()
        { 
            IEnumerable<NtiNetMsg> returnQ = new NtiNetMsg[0];

            // Returns a snapshot array of every queued message and empties the queue, so a second
            // call right after returns an empty sequence.
            returnQ = readMsgQ.ToArray();
            readMsgQ.Clear();
             
            return returnQ;
        }

        /// <summary>
        /// Number of decoded messages waiting, not bytes buffered.
        /// </summary>
        public int Size()
        {
            int size = 0; 
            size = readMsgQ.Count; 
            return size; 
        }

        /// <summary>
        /// Uses whichever encoder is current, so the string strategy depends on IsI18N at the time
        /// of the call.
        /// </summary>
        public byte[] Encode(NtiNetMsg msg)
        {
            byte [] buf = null; 
            // Reset runs before each use because the same encoder instance serves every Encode
            // call until the coders are switched.
            encoder.Reset(); 
            msg.Accept(encoder);
            buf = encoder.GetBytes();
            return buf;
        }
    }
}
