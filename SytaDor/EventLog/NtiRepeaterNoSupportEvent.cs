/*
 * Builds a log event reporting that a repeater, identified by PeerId, does not support a function
 * named by SupportType. The body is one byte for the type followed by the peer id through
 * ByteShift's 32-bit helpers, and decoding falls back to Unknown for out-of-range type bytes.
 * Details combines the peer id with the translated type text from the Description extension below.
 */
using System.IO;
using System.Text;
using System;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    /// <summary>
    /// This class represents an event of no support from repeaters.
    /// </summary>
    public class NtiRepeaterNoSupportEvent : NtiEvent
    {
        #region Public Members

        /// <summary>
        /// The event type id of no support from repeaters
        /// </summary>
        public const int EV_TYPE = 28;

        /// <summary>
        /// The type of no supported function (auto fallback or connect plus) from repeaters.
        /// </summary>
        public NtiRepeaterNoSupportType SupportType { get; set; }

        /// <summary>
        /// The ID of the repeater.
        /// </summary>
        public long PeerId { get; set; }

        #endregion

        #region Private Members

        /// <summary>
        /// Translated once per instance when the object is built, so Title keeps the language that
        /// was active at construction even if the language changes later.
        /// </summary>
        public String EV_TITLE = Translator.Lang.GetString("@NtiRepeaterNoSupportEvent_Title");
       
        #endregion

        #region Construction and Initialization
        public NtiRepeaterNoSupportEvent()
        {
        }

        public NtiRepeaterNoSupportEvent(NtiRepeaterNoSupportType supportType, long peerId)
        {
            this.SupportType = supportType;
            this.PeerId = peerId;
        }
        #endregion

        #region Base Class Overrides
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
                return EV_TITLE;
            }
        }

        public override string Details
        {
            get
            {
                return string.Format(Translator.Lang.GetString("@NtiRepeaterNoSupportEvent_Details"), this.PeerId, this.SupportType.Description());
            }
        }

        public override void EncodeBody(Stream os)
        {
            os.WriteByte((byte)SupportType);
            Trident.ByteShift.PutUint32(PeerId, os);
        }

        public override void DecodeBody(Stream ios)
        {
            int type = ios.ReadByte();
            // Accepts only values from 1 up to one less than the number of defined members; with
            // three members only 1 and 2 pass, while 0, the -1 of an exhausted stream and anything
            // larger all become Unknown.
            if (type > 0 && type < Enum.GetValues(typeof(NtiRepeaterNoSupportType)).Length)
            {
                SupportType = (NtiRepeaterNoSupportType)type;
            }
            else
            {
                SupportType = NtiRepeaterNoSupportType.Unknown;
            }
            // The peer id is read after the type byte, matching the order EncodeBody writes them.
            PeerId = Trident.ByteShift.GetUint32(ios);
        }
        #endregion Base Class Overrides
    }

    public static class NtiRepeaterNoSupportTypeExtension
    {
        public static string Description(this NtiRepeaterNoSupportType supportType)
        {
            // Any value not matched below yields an empty string, which Details then shows as a
            // blank type.
            string description = string.Empty;

            switch (supportType)
            {
                case (NtiRepeaterNoSupportType.Unknown):
                    description = Translator.Lang.GetString("@NtiRepeaterNoSupportType_Unknown");
                    break;

                case (NtiRepeaterNoSupportType.AutoFallback):
                    description = Translator.Lang.GetString("@NtiRepeaterNoSupportType_AutoFallback");
                    break;

                case (NtiRepeaterNoSupportType.ConnectPlus):
                    description = Translator.Lang.GetString("@NtiRepeaterNoSupportType_ConnectPlus");
                    break;
            }

            return description;
        }
    }
}
