/*
 * Holds one talkpath registration result as an event-log entry. DecodeBody fills the private
 * fields from a stream, EncodeBody writes them back in the same order, and Details turns them into
 * translated display text. Each of the three enum fields is read as a 16-bit number and falls back
 * to its Unset member when the number is not accepted. Details builds its text in two steps: an
 * inner part that depends on the registration status, then an outer template that adds the
 * address, port, identifiers and UDP ports.
 */
using System;
using System.IO;

namespace SytaDor.EventLog {
    public class AdccTalkpathRegistrationEvent : NtiEvent {
        public const int EV_TYPE = 0x1001; // 4097

        private RegStatus status = RegStatus.Unset;
        private TalkpathType type = TalkpathType.Unset;
        /// <summary>
        /// Has no initializer, so it starts at 0, which is StatusCodes.Unset.
        /// </summary>
        private StatusCodes statusCode;
        private int talkpathId;

        /// <summary>
        /// Each registration identifier, like talkpathId, is written and read as a 24-bit value, so
        /// only 0 to 16777215 fit in its three bytes.
        /// </summary>
        private int regSuId;
        private int regGroupId;

        /// <summary>
        /// The UDP ports and the port use 16-bit fields, so their range is 0 to 65535. ipAddress is
        /// the only variable-length field and starts empty rather than null, so a string is
        /// available before any decode.
        /// </summary>
        private int udpPortIn;
        private int udpPortOut;
        private string ipAddress = "";
        private int port;

        public enum RegStatus {
            Unset = -1,
            Registered = 0,
            NotRegistered = 1,
        }

        public enum TalkpathType {
            Unset = -1,
            Group = 0,
            Private = 1,
        }

        /// <summary>
        /// These numbers are wire codes and have gaps: 2 and 5 to 11 are not defined. A decoded gap
        /// value such as 2 fails the IsDefined check in DecodeBody and is stored as Unset.
        /// </summary>
        public enum StatusCodes {
            Unset = 0,
            UserNotFound = 1,
            UserDisabled = 3,
            GroupDisabled = 4,
            Invalid = 12,
            NoResources = 13,
            NoPoolIds = 14,
            InsufficientPrivs = 15,
            ConfigError = 16,
        }

        public override string Details {
            get {
                string statusMsg = string.Empty;
                string typePart = string.Empty;
                string statusCodePart = string.Empty;

                // The type text is resolved first because the Registered and NotRegistered
                // branches both use it. A registered talkpath shows only this text as its status
                // part.
                switch (type) {
                    case TalkpathType.Unset:
                        typePart = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_TalkPathType_Unset");
                        break;
                    case TalkpathType.Group:
                        typePart = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_TalkPathType_Group");
                        break;
                    case TalkpathType.Private:
                        typePart = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_TalkPathType_Private");
                        break;
                }

                switch (status) {
                    case RegStatus.Unset:
                        statusMsg = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_RegStatus_Unset");
                        break;
                    case RegStatus.Registered:
                        statusCodePart = typePart;
                        break;
                    case RegStatus.NotRegistered:
                        string statusCodePartVar = string.Empty;
                        // The default branch gives an unnamed code the same text as Unset. The
                        // chosen reason text fills slot {1} and the type text fills slot {0} of
                        // the NotRegistered template.
                        switch (statusCode) {
                            case StatusCodes.Unset:
                                statusCodePartVar = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_StatusCode_Unset");
                                break;
                            case StatusCodes.UserNotFound:
                                statusCodePartVar = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_StatusCode_UserNotFound");
                                break;
                            case StatusCodes.UserDisabled:
                                statusCodePartVar = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_StatusCode_UserDisabled");
                                break;
                            case StatusCodes.GroupDisabled:
                                statusCodePartVar = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_StatusCode_GroupDisabled");
                                break;
                            case StatusCodes.Invalid:
                                statusCodePartVar = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_StatusCode_Invalid");
                                break;
                            case StatusCodes.NoResources:
                                statusCodePartVar = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_StatusCode_NoResources");
                                break;
                            case StatusCodes.NoPoolIds:
                                statusCodePartVar = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_StatusCode_NoPoolIds");
                                break;
                            case StatusCodes.InsufficientPrivs:
                                statusCodePartVar = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_StatusCode_InsufficientPrivileges");
                                break;
                            case StatusCodes.ConfigError:
                                statusCodePartVar = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_StatusCode_ConfigErr");
                                break;
                            default:
                                statusCodePartVar = Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_StatusCode_Unset");
                                break;
                        }

                        //append the type part
                        statusCodePart = string.Format( Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_Details_NotRegistered_Template"),
                                                        typePart,
                                                        statusCodePartVar);
                        break;
                    default:
                        // A status value outside the three named members makes the getter throw
                        // instead of returning text.
                        throw new ArgumentOutOfRangeException();
                }

                // The outer template slots are {0} status part, {1} ipAddress, {2} port, {3}
                // talkpathId, {4} regSuId, {5} regGroupId, {6} udpPortIn and {7} udpPortOut. The
                // translated template must use these positions.
                statusMsg = string.Format(Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_Details_Template"), 
                                            statusCodePart,
                                            ipAddress,
                                            port,
                                            talkpathId,
                                            regSuId,
                                            regGroupId,
                                            udpPortIn,
                                            udpPortOut);

                return statusMsg;
            }
        }

        /// <summary>
        /// The field order here is the wire layout and must match DecodeBody exactly: three 16-bit
        /// codes, three 24-bit identifiers, two 16-bit UDP ports, the address string, then the
        /// 16-bit port. That is 19 fixed bytes before the string and 2 after it.
        /// </summary>
        public override void EncodeBody(Stream os) {
            Trident.ByteShift.PutUint16((int) status, os);
            Trident.ByteShift.PutUint16((int) statusCode, os);
            Trident.ByteShift.PutUint16((int) type, os);
            Trident.ByteShift.PutUint24InBuf(talkpathId, os);
            Trident.ByteShift.PutUint24InBuf(regSuId, os);
            Trident.ByteShift.PutUint24InBuf(regGroupId, os);
            Trident.ByteShift.PutUint16(udpPortIn, os);
            Trident.ByteShift.PutUint16(udpPortOut, os);
            StringByteShift.PutString(ipAddress, os);
            Trident.ByteShift.PutUint16(port, os);
        }

        public override void DecodeBody(Stream ios) {
            int temp = Trident.ByteShift.GetUint16(ios);
            // Check if the value was defined
            if (Enum.IsDefined(typeof(RegistrationType), temp)) {
                status = (RegStatus) temp;
            }
            else {
                // Otherwise, ignore the value and set it to the default
                status = RegStatus.Unset;
            }

            // A status code that is not a named StatusCodes member is replaced by Unset rather
            // than kept as a raw number.
            temp = Trident.ByteShift.GetUint16(ios);
            // Check if the value was defined
            if (Enum.IsDefined(typeof(StatusCodes), temp)) {
                statusCode = (StatusCodes) temp;
            }
            else {
                // Otherwise, ignore the value and set it to the default 0
                statusCode = StatusCodes.Unset;
            }

            // The talkpath type gets the same fallback, so a wire value such as 7 becomes
            // TalkpathType.Unset.
            temp = Trident.ByteShift.GetUint16(ios);
            // Check if the value was defined
            if (Enum.IsDefined(typeof(TalkpathType), temp)) {
                type = (TalkpathType) temp;
            }
            else {
                // Otherwise, ignore the value and set it to the default
                type = TalkpathType.Unset;
            }

            talkpathId = Trident.ByteShift.GetUint24FromBuf(ios);
            regSuId = Trident.ByteShift.GetUint24FromBuf(ios);
            regGroupId = Trident.ByteShift.GetUint24FromBuf(ios);
            udpPortIn = Trident.ByteShift.GetUint16(ios);
            udpPortOut = Trident.ByteShift.GetUint16(ios);
            // The address is the only variable-length field, so the port after it can be read only
            // once the whole string has been consumed.
            ipAddress = StringByteShift.GetString(ios);
            port = Trident.ByteShift.GetUint16(ios);
        }

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override string Title {
            get { return Translator.Lang.GetString("@AdccTalkpathRegistrationEvent_Title"); }
        }
    }
}
