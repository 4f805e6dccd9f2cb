/*
 * Records a failed alert-notification email as an event-log entry, with the notification title,
 * the SMTP failure type and a controller fault trigger index. EncodeBody and DecodeBody carry
 * these as a string followed by two single bytes, in the same order. Details formats them through
 * a translated template.
 */
using System.IO;
using SytaDor.AlertsAlarms;
using SytaDor.smtp;
namespace SytaDor.EventLog {
    public class NtiAlertNotificationEmailFailedEvent : NtiEvent {
        public const int EV_TYPE = 14;

        public NtiSmtpFailureTypes failureType;
        public int controllerFaultTriggerIndex;
        /// <summary>
        /// As a field initializer, this lookup runs once per instance at construction, not on each
        /// Title read.
        /// </summary>
        private string EVENT_TITLE = Translator.Lang.GetString("@NtiAlertNotificationEmailFailedEvent_KEY_1");
        public string notificationTitle = "";

        public NtiAlertNotificationEmailFailedEvent() { }

        public override string Details {
            get {
                // Slot {0} is the title, {1} the failure type's enum name, and {2} the description
                // looked up from the trigger index.
                return string.Format(Translator.Lang.GetString("@NtiAlertNotificationEmailFailedEvent_KEY_2"),
                    notificationTitle, failureType,
                    ControllerAlertExtension.Description(controllerFaultTriggerIndex));
            }
        }

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override void EncodeBody(Stream os) {
            StringByteShift.PutString(notificationTitle, os);
            // Both values are cast to one byte, so only 0 to 255 round-trip. For example, a
            // trigger index of 256 is written as 0.
            os.WriteByte((byte) failureType);
            os.WriteByte((byte) controllerFaultTriggerIndex);
        }

        public override void DecodeBody(Stream ios) {
            notificationTitle = StringByteShift.GetString(ios);
            var temp = ios.ReadByte();
            // No defined-value check is made here, so a number with no named member shows in
            // Details as that number.
            failureType = (NtiSmtpFailureTypes) temp;
            controllerFaultTriggerIndex = ios.ReadByte();
        }

        public override string Title {
            get { return EVENT_TITLE; }
        }
    }
}
