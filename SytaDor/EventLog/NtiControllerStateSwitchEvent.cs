/*
 * Records a failover role and state change as a log event and turns it into localized display text
 * and a two-byte body. Role and State are either set through their properties before EncodeBody or
 * filled from a stream by DecodeBody. Title and Details check the app's device type on every read,
 * so the text follows whichever device type is running then, not the one at construction.
 */
using System.IO;
using SytaDor.Failover;
using SytaDor.Util;
using SytaDor.Util.ComEnum;

namespace SytaDor.EventLog {
    /// <summary>
    /// Logs a failover role and state change; the text keys used depend on whether the app runs as
    /// XPR or XRT.
    /// </summary>
    public class NtiControllerStateSwitchEvent : NtiEvent {
        public const int EV_TYPE = 15;
        private FailoverRole role;
        private FailoverState state;

        public override int EventType {
            get { return EV_TYPE; }
        }

        public override string Title {
            get {
                // Other device types get an empty title.
                var title = string.Empty;
                if (AppIdentifier.Instance.AppType == DeviceTypeEnum.DRARIZA) {
                    title = Translator.Lang.GetString("@NtiControllerStateSwitchEvent_KEY_1");
                }
                else if (AppIdentifier.Instance.AppType == DeviceTypeEnum.XRT) {
                    // On XRT the title and details come from the gateway state switch keys, not
                    // the controller ones.
                    title = Translator.Lang.GetString("@NtiGatewayStateSwitchEvent_KEY_1");
                }
                return title;
            }
        }

        public override string Details {
            get {
                // As with the title, device types other than DRARIZA and XRT get empty details.
                var details = string.Empty;
                if (AppIdentifier.Instance.AppType == DeviceTypeEnum.DRARIZA) {
                    // The format string gets the role description as argument 0 and the state
                    // description as argument 1.
                    details = string.Format(
                        Translator.Lang.GetString("@NtiControllerStateSwitchEvent_KEY_2"),
                        role.Description(),
                        state.Description());
                }
                else if (AppIdentifier.Instance.AppType == DeviceTypeEnum.XRT) {
                    details = string.Format(
                        Translator.Lang.GetString("@NtiGatewayStateSwitchEvent_KEY_2"),
                        role.Description(),
                        state.Description());
                }
                return details;
            }
        }

        public FailoverRole Role {
            get { return role; }
            set { role = value; }
        }

        public FailoverState State {
            get { return state; }
            set { state = value; }
        }

        public NtiControllerStateSwitchEvent() { }

        /// <summary>
        /// Role then state, one byte each; DecodeBody reads them in the same order.
        /// </summary>
        public override void EncodeBody(Stream os) {
            os.WriteByte((byte) role);
            os.WriteByte((byte) state);
        }

        public override void DecodeBody(Stream ios) {
            // Each byte is cast without a range check, so an undefined value is kept as it is.
            role = (FailoverRole) ios.ReadByte();
            state = (FailoverState) ios.ReadByte();
        }
    }
}
