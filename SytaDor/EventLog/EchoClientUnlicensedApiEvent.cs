/*
 * Event log entry of type 0x1008 (4104) carrying a user name, IP address and port, shown through
 * localized title and detail templates. EncodeBody writes the two strings with NtiUtf8 and then
 * the port with PutUint16. DecodeBody reads them back in the same order, so the two must stay in
 * step.
 */
using System.Linq;
using System.Text;
using System.IO;
using Trident;
using static SytaDor.Translator;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public class EchoClientUnlicensedApiEvent : NtiEvent
    {
        public const int EV_TYPE = 0x1008;
        public override int EventType { get { return EV_TYPE; } }
        public override string Title { get { return Lang.GetString("@EchoClientUnlicensedApiEvent_Title"); } }
        public override string Details
        {
            get
            {
                // The template's {0}, {1} and {2} receive UserName, IpAddress and Port in that
                // order.
                return string.Format(Lang.GetString("@EchoClientUnlicensedApiEvent_Details"), UserName, IpAddress, Port);
            }
        }

        public string UserName { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }

        #region Binary serialization methods

        public override void EncodeBody(System.IO.Stream os)
        {
            os.Write(ByteShift.NtiUtf8.Encode(UserName));
            os.Write(ByteShift.NtiUtf8.Encode(IpAddress));
            ByteShift.PutUint16(Port, os);
        }

        /// <summary>
        /// Decodes datatype from stream.
        /// </summary>
        public override void DecodeBody(System.IO.Stream ios)
        {
            UserName = ByteShift.NtiUtf8.Decode(ios);
            IpAddress = ByteShift.NtiUtf8.Decode(ios);
            Port = ByteShift.GetUint16(ios);
        }
        #endregion
    }
}
