/*
 * Event log entry of type 2048 * 16 + 4 = 32772 whose body is a single version string encoded with
 * NtiUtf8 and shown in a localized template.
 */
using System;
using System.Text;
using System.IO;
using Trident;
using static SytaDor.Translator;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public class NtiBootbEvent : NtiEvent
    {
        public const int EV_TYPE = (2048 * 16 + 4);

        /// <summary>
        /// Filled from NtiVersion.CurrentVersion() when the event is created, so a new event
        /// carries the running version until DecodeBody replaces it with the stored one.
        /// </summary>
        public String Version = NtiVersion.CurrentVersion().GetVersionString();

        public NtiBootbEvent()
        {
        }

        public override int EventType {get { return EV_TYPE;}}

        public override string Title { get { return Lang.GetString("@NtiBootEvent_KEY_2"); } }

        public override string Details
        {
            get
            {
                return string.Format(Lang.GetString("@NtiBootbEvent_KEY_1"), Version);
            }
        }

        public override void EncodeBody(System.IO.Stream os)
        {
            os.Write(ByteShift.NtiUtf8.Encode(Version));
        }

        public override void DecodeBody(System.IO.Stream ios)
        {
            Version = ByteShift.NtiUtf8.Decode(ios);
        }
    }
}
