/*
 * Event log entry of type 3 * 16 + 8 = 56 reporting a newly applied access level and why. Its body
 * is the level via PutUint16 followed by one reason byte; DecodeBody reads the same two fields in
 * that order. The Description extension maps each reason to a localized string used by Details.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Trident;
using static SytaDor.Translator;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    //NtiAccessLevelEvent
    public class NtiAccessLevelEvent : NtiEvent
    {
        /// <summary>
        /// Access level event
        /// The new access level has been applied to the system.
        /// </summary>
        public enum ReasonValues : byte { BOOT_HIGHEST_THRESHOLD = 0, REPEATER_DETECTED_COLLISIONS = 1, REQUESTS_PER_SEC = 2, MASS_REG_EVENT_ENDED = 3 };

        public const int EV_TYPE = (3 * 16 + 8);

        public ushort AccessLevel { get; set; }

        public ReasonValues Reason { get; set; }

        public NtiAccessLevelEvent()
        {
        }

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Lang.GetString("@NtiNtiAccessLevelEvent_KEY_1"); } }

        public override string Details
        {
            get
            {
                return string.Format(Lang.GetString("@NtiNtiAccessLevelEvent_KEY_2"), AccessLevel, Reason.Description());
            }
        }

        #region BinarySerialization
        public override void EncodeBody(System.IO.Stream os)
        {
            ByteShift.PutUint16(AccessLevel, os);
            // The enum is byte-based, so this cast keeps its value unchanged in a single byte.
            os.WriteByte((byte)Reason);
        }

        /// <summary>
        /// Decodes datatype from stream.
        /// </summary>
        public override void DecodeBody(System.IO.Stream ios)
        {
            AccessLevel = (UInt16)ByteShift.GetUint16(ios);
            // The byte is cast without a range check, so a value outside the four declared reasons
            // is kept in Reason as-is.
            Reason = (ReasonValues)ios.ReadByte();
        }
        #endregion
    }    

    public static class NtiAccessLevelReasonValuesExt
    {
        public static string Description(this NtiAccessLevelEvent.ReasonValues val)
        {
            // Starts empty, so a reason outside the four cases yields an empty string rather than
            // an exception.
            string msg = string.Empty;
            switch (val)
            {
                case NtiAccessLevelEvent.ReasonValues.BOOT_HIGHEST_THRESHOLD: msg = Lang.GetString("@NtiAccessLevelEvent_ReasonValues_BOOT_HIGHEST_THRESHOLD"); break;
                case NtiAccessLevelEvent.ReasonValues.REPEATER_DETECTED_COLLISIONS: msg = Lang.GetString("@NtiAccessLevelEvent_ReasonValues_REPEATER_DETECTED_COLLISIONS"); break;
                case NtiAccessLevelEvent.ReasonValues.REQUESTS_PER_SEC: msg = Lang.GetString("@NtiAccessLevelEvent_ReasonValues_REQUESTS_PER_SEC"); break;
                case NtiAccessLevelEvent.ReasonValues  .MASS_REG_EVENT_ENDED: msg = Lang.GetString("@NtiAccessLevelEvent_ReasonValues_MASS_REG_EVENT_ENDED"); break;
            }
            return msg;
        }
    }
}
