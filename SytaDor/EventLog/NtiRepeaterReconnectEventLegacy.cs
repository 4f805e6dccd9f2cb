/*
 * Builds an older log event recording that a repeater, identified by PeerId, reconnected for a
 * given reason. The body is one reason byte followed by the peer id through ByteShift's 32-bit
 * helpers, and decoding maps out-of-range reason bytes to Unknown. Details joins the peer id with
 * the reason text from the Description extension declared below.
 */
using System;
using System.IO;
using System.Text;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Marked obsolete, so remaining references produce a build warning pointing to
    /// NtiRepeaterReconnectEvent.
    /// </summary>
    [Obsolete("This event is obsolete. Please use the NtiRepeaterReconnectEvent.")]
    public class NtiRepeaterReconnectEventLegacy : NtiEvent
    {
        #region "abstract implementation"
        //--------- abstract implementation -------------
        public const int EV_TYPE = 26;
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
                return String.Format(Translator.Lang.GetString("@NtiRepeaterReconnectEvent_KEY_2"), this.PeerId, Reason.Description());
            }
        }
        #endregion

        #region Public Members

        public long PeerId {get;set;}
        public NtiRepeaterReconnectReason Reason{get;set;}

        #endregion


        #region Private Members

        /// <summary>
        /// Translated when the instance is constructed, so the title stays in the language active
        /// at that moment.
        /// </summary>
        public String EV_TITLE = Translator.Lang.GetString("@NtiRepeaterReconnectEvent_KEY_1");
       
        #endregion


        #region Construction and Initialization
        public NtiRepeaterReconnectEventLegacy()
        {
        }
        #endregion

        #region DETAILS
        #endregion DETAILS
        #region REMOTE

        public override void EncodeBody(Stream os)
        {
            // Reason is written first as one byte, and DecodeBody reads it back before PeerId.
            os.WriteByte((byte)Reason);
            Trident.ByteShift.PutUint32(PeerId, os);
        }

        public override void DecodeBody(Stream ios)
        {
            int reason = ios.ReadByte();
            // Keeps a reason only if it is above 0 and below the count of defined members, so with
            // four members only 1 to 3 pass; 0, -1 at end of stream and larger values become
            // Unknown.
            if(reason > 0 && reason < Enum.GetValues(typeof(NtiRepeaterReconnectReason)).Length)
            {
                Reason = (NtiRepeaterReconnectReason)reason;
            }
            else
            {
                Reason = NtiRepeaterReconnectReason.Unknown;
            }
            PeerId = Trident.ByteShift.GetUint32(ios);
        }
        #endregion REMOTE
    }

    public static class NtiRepeaterReconnectReasonExtension
    {
        public static string Description(this NtiRepeaterReconnectReason reason)
        {
            // Values matched by no case return an empty string.
            string description = string.Empty;

            switch (reason)
            {
                case (NtiRepeaterReconnectReason.Disabled):
                    description = Translator.Lang.GetString("@ReconnectReason_Disabled");
                    break;

                case (NtiRepeaterReconnectReason.Enabled):
                    description = Translator.Lang.GetString("@ReconnectReason_Enabled");
                    break;

                case (NtiRepeaterReconnectReason.SignalingModeChange):
                    description = Translator.Lang.GetString("@ReconnectReason_SignalingModeChange");
                    break;

                case (NtiRepeaterReconnectReason.Unknown):
                    description = Translator.Lang.GetString("@ReconnectReason_Unknown");
                    break;
            }
            return description;
        }

    }
}
