/*
 * Carries the same email-failure record as the event with type 14, but uses type 29 and a
 * different title encoding. ByteShift.NtiUtf8 encodes the notification title to bytes on write and
 * decodes it from the stream on read. The failure type and trigger index still follow as one byte
 * each, and Details and Title use the same translation keys as the older event.
 */
using System.IO;
using Trident;
using SytaDor.AlertsAlarms;
using SytaDor.smtp;
using SytaDor.Util;

namespace SytaDor.EventLog {
    public class NtiAlertNotificationEmailFailedEventUtf8 : NtiEvent {
        public const int EV_TYPE = 29;

        public NtiSmtpFailureTypes failureType;
        public int controllerFaultTriggerIndex;
        /// <summary>
        /// This shares the title key with the older email-failure event, so both show the same
        /// title.
        /// </summary>
        private string EVENT_TITLE = Translator.Lang.GetString("@NtiAlertNotificationEmailFailedEvent_KEY_1");
        public string notificationTitle = "";

        public NtiAlertNotificationEmailFailedEventUtf8() { }

        public override string Details {
            get {
                return string.Format(Translator.Lang.GetString("@NtiAlertNotificationEmailFailedEvent_KEY_2"),
                    notificationTitle, failureType,
                    ControllerAlertExtension.Description(controllerFaultTriggerIndex));
            }
        }

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override void EncodeBody(Stream os) {
            // The encoded title comes first, so the decoder must consume exactly these bytes
            // before the two trailing bytes can be read.
            os.Write(ByteShift.NtiUtf8.Encode(notificationTitle));
            os.WriteByte((byte) failureType);
            os.WriteByte((byte) controllerFaultTriggerIndex);
        }

        public override void DecodeBody(Stream ios) {
            notificationTitle = ByteShift.NtiUtf8.Decode(ios);
            var temp = ios.ReadByte();
            failureType = (NtiSmtpFailureTypes) temp;
            controllerFaultTriggerIndex = ios.ReadByte();
        }

        public override string Title {
            get { return EVENT_TITLE; }
        }
    }
}
