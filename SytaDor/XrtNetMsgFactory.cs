/*
 * Turns one fully buffered network message into a typed message object chosen by its opcode and
 * queues it for consumers. ProcessMsg works on state inherited from NetMsgFactory: it rewinds the
 * msg buffer, resets payRead, switches on msgOpCode, lets the chosen class decode itself from the
 * buffer, and enqueues the result on readMsgs under a lock. Opcodes with no case create nothing
 * and the method returns false. msg and msgOpCode must therefore already hold the message when
 * ProcessMsg is called.
 */
using SytaDor;
using SytaDor.ip;
using SytaDor.rtd;
using SytaDor.security;
using SytaDor.Event;
using SytaDor.timeDate;
using SytaDor.network;
using SytaDor.process;
using SytaDor.auth;
using SytaDor.EventLog;
using SytaDor.AlertsAlarms;
using SytaDor.FileXfer;
using SytaDor.XCMP;
using SytaDor.Features;
using SytaDor.Failover;
using SytaDor.Adcc;
using SytaDor.Util.FileXfer;

namespace SytaDor {
	public class XrtNetMsgFactory : NetMsgFactory {

        /// <summary>
        /// Uses the base class's default construction.
        /// </summary>
        public XrtNetMsgFactory()
		{
        }

        /// <param name="isSerialConn"></param>
        public XrtNetMsgFactory(bool isSerialConn) 
            : base(isSerialConn)
        {
        }

        public override bool ProcessMsg() {
           bool msgCreated = false;
           
           // Rewinding is needed because Decode reads from the stream's current position; left at
           // the end of the written payload, every decode would start past the data.
           msg.Position = 0;
           // Reset together with the rewind; payRead is inherited and is zeroed before each
           // decode.
           payRead = 0;
           
           NtiNetMsg nnm = null;

           // Every case follows one pattern: construct the class whose constant equals the opcode,
           // then decode the payload into it. The compiler rejects duplicate case labels, so each
           // opcode value maps to exactly one class.
           switch(msgOpCode) {
            
              // Adding a message type means adding a case here; without one, its opcode leaves nnm
              // null and the message is dropped by the check below.
              case NnmGetUser.OP_CODE:
                nnm = new NnmGetUser();
                nnm.Decode(msg);
                break;

            case NnmUserReturn.OP_CODE:
                nnm = new NnmUserReturn();
                nnm.Decode(msg);
                break;

            case NnmPing.OP_CODE:
                nnm = new NnmPing();
                nnm.Decode(msg);
                break;

            case NnmPong.OP_CODE:
                nnm = new NnmPong();
                nnm.Decode(msg);
                break;

            case NnmConfigReturn.OP_CODE:
                nnm = new NnmConfigReturn();
                nnm.Decode(msg);
                break;

            case NnmSiteReturn.OP_CODE:
                nnm = new NnmSiteReturn();
                nnm.Decode(msg);
                break;

            case NnmNetworkResp.OP_CODE:
                nnm = new NnmNetworkResp();
                nnm.Decode(msg);
                break;

            case NnmFirmwareFileListResp.OP_CODE:
                nnm = new NnmFirmwareFileListResp();
                nnm.Decode(msg);
                break;

            case NnmSiteStatusReq.OP_CODE:
                nnm = new NnmSiteStatusReq();
                nnm.Decode(msg);
                break;

            case NnmSiteStatus.OP_CODE:
                nnm = new NnmSiteStatus();
                nnm.Decode(msg);
                break;

            // NnmXrtInfoResp reads extra failover fields only for newer version numbers, so how
            // much of the payload its Decode consumes varies.
            case NnmXrtInfoReq.OP_CODE:
                nnm = new NnmXrtInfoReq();
                nnm.Decode(msg);
                break;

            case NnmXrtInfoResp.OP_CODE:
                nnm = new NnmXrtInfoResp();
                nnm.Decode(msg);
                break;

            // The real-time cases name the full SytaDor.rtd namespace, even though a using
            // directive for it is also present.
            case SytaDor.rtd.NnmNewSessionRtd.OP_CODE:
                nnm = new SytaDor.rtd.NnmNewSessionRtd();
                nnm.Decode(msg);
                break;

            case SytaDor.rtd.NnmEndSessionRtd.OP_CODE:
                nnm = new SytaDor.rtd.NnmEndSessionRtd();
                nnm.Decode(msg);
                break;

            case SytaDor.rtd.NnmKeyupRtd.OP_CODE:
                nnm = new SytaDor.rtd.NnmKeyupRtd();
                nnm.Decode(msg);
                break;

            case SytaDor.rtd.NnmUnkeyRtd.OP_CODE:
                nnm = new SytaDor.rtd.NnmUnkeyRtd();
                nnm.Decode(msg);
                break;

			case SytaDor.rtd.NnmResourceAddedRtd.OP_CODE:
                nnm = new SytaDor.rtd.NnmResourceAddedRtd();
                nnm.Decode(msg);
                break;

            case SytaDor.rtd.NnmResourceRemovedRtd.OP_CODE:
                nnm = new SytaDor.rtd.NnmResourceRemovedRtd();
                nnm.Decode(msg);
                break;

            case SytaDor.rtd.NnmSessionStateChange.OP_CODE:
                nnm = new SytaDor.rtd.NnmSessionStateChange();
                nnm.Decode(msg);
                break;

            case SytaDor.rtd.NnmWatchRtd.OP_CODE:
                nnm = new SytaDor.rtd.NnmWatchRtd();
                nnm.Decode(msg);
                break;

            case SytaDor.rtd.NnmUnwatchRtd.OP_CODE:
                nnm = new SytaDor.rtd.NnmUnwatchRtd();
                nnm.Decode(msg);
                break;

            case NnmTimeSet.OP_CODE:
            	nnm = new NnmTimeSet();
				nnm.Decode(msg);
				break;

			case NnmTimeGet.OP_CODE:
                nnm = new NnmTimeGet();
                nnm.Decode(msg);
                break;

			case NnmTimeReturn.OP_CODE:
                nnm = new NnmTimeReturn();
                nnm.Decode(msg);
                break;

            case NnmAirLoggerGet.OP_CODE:
                nnm = new NnmAirLoggerGet();
				nnm.Decode(msg);
                break;

            case NnmAirLoggerClear.OP_CODE:
                nnm = new NnmAirLoggerClear();
                nnm.Decode(msg);
                break;
            
            case NnmAirLoggerReturn.OP_CODE:
				nnm = new NnmAirLoggerReturn();
				nnm.Decode(msg);
                break;
                    
            // authentication   
            case auth.NnmChallengeRequest.OP_CODE:
                nnm = new auth.NnmChallengeRequest();
                nnm.Decode(msg);
                break;

            case auth.NnmChallengeAnswer.OP_CODE:
                nnm = new auth.NnmChallengeAnswer();
                nnm.Decode(msg);
                break;

            case auth.NnmChallengeResponse.OP_CODE:
                nnm = new auth.NnmChallengeResponse();
                nnm.Decode(msg);
                break;

            case auth.NnmTokenRequest.OP_CODE:
                nnm = new auth.NnmTokenRequest();
                nnm.Decode(msg);
                break;

            case auth.NnmTokenResponse.OP_CODE:
                nnm = new auth.NnmTokenResponse();
                nnm.Decode(msg);
                break;

            case auth.NnmNetworkManagerGet.OP_CODE:
                nnm = new auth.NnmNetworkManagerGet();
                nnm.Decode(msg);
                break;


            case auth.NnmNetworkManagerReturn.OP_CODE:
                nnm = new auth.NnmNetworkManagerReturn();
                nnm.Decode(msg);
                break;

            case auth.NnmAccessRequest.OP_CODE:
                nnm = new auth.NnmAccessRequest();
                nnm.Decode(msg);
                break;

            case auth.NnmAccessResponse.OP_CODE:
                nnm = new auth.NnmAccessResponse();
                nnm.Decode(msg);
                break;

            case NnmAck.OP_CODE:
				nnm = new NnmAck();
				nnm.Decode(msg);
				break;

			// These two cases switch on a MSG_ID constant instead of OP_CODE; its value must still
			// be a compile-time constant that differs from every other label.
			case NnmLoginResponse.MSG_ID:
				nnm = new NnmLoginResponse();
				nnm.Decode(msg);
				break;

			case NnmNak.OP_CODE:
				nnm = new NnmNak();
				nnm.Decode(msg);
				break;

			case NnmChangePasswordResponse.MSG_ID:
				nnm = new NnmChangePasswordResponse();
				nnm.Decode(msg);
				break;

            case NnmSnmpReq.OP_CODE:
                nnm = new NnmSnmpReq();
                nnm.Decode(msg);
                break;

			case NnmSnmpResp.OP_CODE:
				nnm = new NnmSnmpResp();
				nnm.Decode(msg);
				break;

            case NnmSnmpSave.OP_CODE:
                nnm = new NnmSnmpSave();
                nnm.Decode(msg);
                break;

            case auth.NnmUserRolesReq.OP_CODE:
                nnm = new auth.NnmUserRolesReq();
                nnm.Decode(msg);
                break;

            case auth.NnmUserRolesResp.OP_CODE:
                nnm = new auth.NnmUserRolesResp();
                nnm.Decode(msg);
                break;

            case auth.NnmUserRolesSave.OP_CODE:
                nnm = new auth.NnmUserRolesSave();
                nnm.Decode(msg);
                break;

            case SytaDor.rtd.NnmInterferenceRtd.OP_CODE:
                nnm = new SytaDor.rtd.NnmInterferenceRtd();
                nnm.Decode(msg);
                break;

            // Each file transfer message type has its own case, and each decoded message is queued
            // separately in the order ProcessMsg is called.
            case FileXfer.NnmFileXferHdr.OP_CODE:
                nnm = new FileXfer.NnmFileXferHdr();
                nnm.Decode(msg);
                break;

            case FileXfer.NnmFileBlockReq.OP_CODE:
                nnm = new FileXfer.NnmFileBlockReq();
                nnm.Decode(msg);
                break;

            case FileXfer.NnmFileBlockResp.OP_CODE:
                nnm = new FileXfer.NnmFileBlockResp();
                nnm.Decode(msg);
                break;

            case FileXfer.NnmFileXferComplete.OP_CODE:
                nnm = new FileXfer.NnmFileXferComplete();
                nnm.Decode(msg);
                break;

            case FileXfer.NnmFileXferReq.OP_CODE:
                nnm = new FileXfer.NnmFileXferReq();
                nnm.Decode(msg);
                break;

            case SytaDor.rtd.NnmBsiTransmitting.OP_CODE:
                nnm = new SytaDor.rtd.NnmBsiTransmitting();
                nnm.Decode(msg);
                break;

            case auth.NnmXrtChallengeConnect.OP_CODE:
                nnm = new auth.NnmXrtChallengeConnect();
                nnm.Decode(msg);
                break;

            case NnmEventLogInfoResp.OP_CODE:
                nnm = new NnmEventLogInfoResp();
                nnm.Decode(msg);
                break;

            case NnmQueueOtaFile.OP_CODE:
                nnm = new NnmQueueOtaFile();
                nnm.Decode(msg);
                break;

            // Matches the base class constant; EchoUserListSave declares its own OP_CODE of 514
            // with new, so that value is a separate label.
            case EnmUserListResponse.OP_CODE:
                nnm = new EnmUserListResponse();
                nnm.Decode(msg);
                break;

            // Selected by a literal value rather than a named constant; it must stay distinct from
            // every constant used in the other cases.
            case 516:
                nnm = new AnmAdccConfigurationReturn();
                nnm.Decode(msg);
                break;

            case auth.NnmSignedUserRoleReq.OP_CODE:
                nnm = new auth.NnmSignedUserRoleReq();
                nnm.Decode(msg);
                break;

            case auth.NnmSignedUserRoleResp.OP_CODE:
                nnm = new auth.NnmSignedUserRoleResp();
                nnm.Decode(msg);
                break;

            case NnmFeaturesResp.OP_CODE:
                nnm = new NnmFeaturesResp();
                nnm.Decode(msg);
                break;

            case NnmUpdateSessionId.OP_CODE:
                nnm = new NnmUpdateSessionId();
                nnm.Decode(msg);
                break;

            // Case order has no effect on which case matches, since all labels are distinct
            // constants.
            case SytaDor.rtd.NnmEmergencyDeclarer.OP_CODE:
                nnm = new SytaDor.rtd.NnmEmergencyDeclarer();
                nnm.Decode(msg);
                break;

            case NnmFailoverConfigResp.OP_CODE:
                nnm = new NnmFailoverConfigResp();
                nnm.Decode(msg);
                break;

            // The diagnostic log generation, clearing and file-list messages close the switch; any
            // opcode not listed leaves nnm null.
            case NnmDiagGenerateLogRequest.OP_CODE:
                nnm = new NnmDiagGenerateLogRequest();
                nnm.Decode(msg);
                break;

            case NnmDiagClearLogRequest.OP_CODE:
                nnm = new NnmDiagClearLogRequest();
                nnm.Decode(msg);
                break;

            case NnmDiagFileListResponse.OP_CODE:
                nnm = new NnmDiagFileListResponse();
                nnm.Decode(msg);
                break;
          
          }
         // A null nnm means the opcode was unknown, so nothing is queued and false is returned; if
         // Decode throws, the exception leaves ProcessMsg before anything is queued.
         if (nnm != null) {
             // Enqueuing under a lock on readMsgs means any reader that takes the same lock sees
             // whole updates to the queue.
             lock (readMsgs) {
                 readMsgs.Enqueue(nnm);
                 msgCreated = true;
             }
         }

         return msgCreated;
      }

   }
}
