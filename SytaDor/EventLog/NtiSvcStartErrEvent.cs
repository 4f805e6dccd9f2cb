/*
 * Builds a log event for a service that failed to start, holding a service code and a port. Both
 * are written and read through ByteShift's 16-bit helpers, service first. Details turns the code
 * into a translated service name and appends a translated port message.
 */
using System.Text;
using System.IO;

namespace SytaDor.EventLog
{
    public class NtiSvcStartErrEvent : NtiEvent
    {
        /// <summary>
        /// Maps the numeric Service code to the text Details shows; ERROR (0) has no text of its
        /// own.
        /// </summary>
        public enum ServiceStringValues : int
        {
            RDAC = 1,
            REMOTE_REPEATER_PROGRAMMING = 2,
            REPEATER = 3,
            ERROR = 0
        }

        public const int EV_TYPE = 33;

        public override int EventType
        {
            get
            {
                return EV_TYPE;
            }
        }

        public override string Title
        {
            get
            {
                return Translator.Lang.GetString("@NtiSvcStartErrEvent_Title");
            }
        }

        public override string Details
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Service is cast to the enum without checking, so 0 or any undefined code adds no
                // name and Details holds only the port part; for example Service 3 gives the
                // REPEATER text followed by the port text.
                switch ((ServiceStringValues)this.Service)
                {
                    case ServiceStringValues.RDAC:
                        sb.Append(Translator.Lang.GetString("@NtiSvcSatartErrEvent_RDAC"));
                        break;

                    case ServiceStringValues.REMOTE_REPEATER_PROGRAMMING:
                        sb.Append(Translator.Lang.GetString("@NtiSvcSatartErrEvent_REMOTE_REPEATER_PROGRAMMING"));
                        break;

                    case ServiceStringValues.REPEATER:
                        sb.Append(Translator.Lang.GetString("@NtiSvcSatartErrEvent_REPEATER"));
                        break;
                }
                sb.Append(string.Format(Translator.Lang.GetString("@NtiSvcSatartErrEvent_Port"), this.Port));
                return sb.ToString();
            }
        }

        public int Service;
        public int Port;

        public override void EncodeBody(Stream os)
        {
            Trident.ByteShift.PutUint16(this.Service, os);
            Trident.ByteShift.PutUint16(this.Port, os);
        }

        public override void DecodeBody(Stream ios)
        {
            this.Service = Trident.ByteShift.GetUint16(ios);
            this.Port = Trident.ByteShift.GetUint16(ios);
        }

        public NtiSvcStartErrEvent()
        {
        }
    }
}
