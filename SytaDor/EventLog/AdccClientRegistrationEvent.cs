/*
 * Event-log entry of type 0x1000 recording a client connecting or disconnecting, with its address,
 * port, user name, talk-path count and billing flag. The body is written and read field by field
 * in one fixed order, and Details builds localized text that depends on the status.
 */
using System;
using System.Text;
using System.IO;
using Trident;

namespace SytaDor.EventLog
{
    public class AdccClientRegistrationEvent : NtiEvent
    {
        public const int EV_TYPE = 0x1000;
        public const int CLIENT_CONNECTED = 0x0000;
        public const int CLIENT_DISCONNECTED = 0x0001;

        /// <summary>
        /// Defaults to CLIENT_DISCONNECTED, so an event whose status is never set or decoded
        /// describes a disconnect.
        /// </summary>
        public int status = CLIENT_DISCONNECTED;
        public string userName = "";
        public string ipAddress = "";
        public int numOfTalkpaths = 0;
        public bool billingEnabled = false;
        public int port = 0;

        public override string Details
        {
            get
            {
                string tmp = "";
                if (this.status == CLIENT_CONNECTED)
                {
                    tmp = String.Format(Translator.Lang.GetString("@AdccClientRegistrationEvent_KEY_1"), ipAddress, port);

                    // The user, talk-path and billing line is added only for a non-empty user
                    // name; the billing flag selects one of two localized words.
                    if (userName.Length > 0)
                    {
                        tmp += String.Format(Translator.Lang.GetString("@AdccClientRegistrationEvent_KEY_2"),
                                userName, numOfTalkpaths,
                                (this.billingEnabled ? Translator.Lang.GetString("@AdccClientRegistrationEvent_KEY_3") : Translator.Lang.GetString("@AdccClientRegistrationEvent_KEY_4")));
                    }
                }
                else if (this.status == CLIENT_DISCONNECTED)
                {
                    tmp = String.Format(Translator.Lang.GetString("@AdccClientRegistrationEvent_KEY_5"), ipAddress, port);
                }

                // Any status other than the two constants yields an empty string.
                return tmp;
            }
        }

        /// <summary>
        /// Order defines the body layout and must match DecodeBody: status, talk paths, billing
        /// byte, user, address, port.
        /// </summary>
        public override void EncodeBody(Stream os)
        {
            ByteShift.PutUint16(status, os);
            ByteShift.PutUint16(numOfTalkpaths, os);
            os.WriteByte((byte)(this.billingEnabled ? 1 : 0));
            StringByteShift.PutString(userName, os);
            StringByteShift.PutString(ipAddress, os);
            ByteShift.PutUint16(port, os);
        }



        public override void DecodeBody(Stream ios)
        {
            status = ByteShift.GetUint16(ios);
            numOfTalkpaths = ByteShift.GetUint16(ios);
            // Only a byte of 1 decodes as true; any other value, including the -1 ReadByte returns
            // at end of stream, gives false.
            this.billingEnabled = (ios.ReadByte() == 1 ? true : false);
            userName = StringByteShift.GetString(ios);
            ipAddress = StringByteShift.GetString(ios);
            port = ByteShift.GetUint16(ios);
        }

        public override int EventType
        {
            get { return EV_TYPE; }
        }

        public override string Title
        {
            get
            {
                return Translator.Lang.GetString("@AdccClientRegistrationEvent_KEY_6");
            }
        }
    }
}
