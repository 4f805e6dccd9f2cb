/*
 * Logs that a controller with a given failover role is absent, storing the role as one byte. The
 * title and details both depend on the running application type. The constructor picks the title
 * key for DRARIZA or XRT, and Details picks the matching template with the role's description. For
 * any other application type, both title and details are empty strings.
 */
using System.IO;
using SytaDor.Failover;
using SytaDor.Util;
using SytaDor.Util.ComEnum;

namespace SytaDor.EventLog {
    public class NtiControllerAbsentEvent : NtiEvent {
        public const int EV_TYPE = 18;
        private FailoverRole absentRole;
        private string EVENT_TITLE = string.Empty;

        /// <summary>
        /// The title is fixed when the object is created, whereas Details checks the application
        /// type on every read.
        /// </summary>
        public NtiControllerAbsentEvent() {
            if (AppIdentifier.Instance.AppType == DeviceTypeEnum.DRARIZA) {
                EVENT_TITLE = Translator.Lang.GetString("@NtiControllerAbsentEvent_KEY_1");
            }
            else if (AppIdentifier.Instance.AppType == DeviceTypeEnum.XRT) {
                EVENT_TITLE = Translator.Lang.GetString("@NtiControllerAbsentEvent_KEY_3");
            }
        }

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override string Title {
            get { return EVENT_TITLE; }
        }

        public override string Details {
            get {
                var details = string.Empty;
                if (AppIdentifier.Instance.AppType == DeviceTypeEnum.DRARIZA) {
                    details = string.Format(
                        Translator.Lang.GetString("@NtiControllerAbsentEvent_KEY_2"),
                        absentRole.Description());
                }
                else if (AppIdentifier.Instance.AppType == DeviceTypeEnum.XRT) {
                    details = string.Format(
                        Translator.Lang.GetString("@NtiControllerAbsentEvent_KEY_4"),
                        absentRole.Description());
                }
                return details;
            }
        }

        public FailoverRole AbsentRole {
            get { return absentRole; }
            set { absentRole = value; }
        }

        public override void EncodeBody(Stream os) {
            // The role is cast to one byte and cast straight back on decode, with no defined-value
            // check.
            os.WriteByte((byte) absentRole);
        }

        public override void DecodeBody(Stream ios) {
            absentRole = (FailoverRole) ios.ReadByte();
        }
    }
}
