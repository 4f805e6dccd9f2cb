/*
 * Builds a reboot log event whose body is one byte holding a RebootReason, and turns that reason
 * into translated text through the Description extension declared below. Details wraps the reason
 * text in a translated message, and Title is a fixed translated string.
 */
using System.Text;
using System.IO;
using System;

namespace SytaDor.EventLog
{
    public class NtiRebootEvent : NtiEvent
    {
        #region abstract implementation
        //-------------------- abstract implementation -----------
        public const int EV_TYPE = 23;

        #endregion

        #region methods
        //-------------------------- methods ---------------------
        public NtiRebootEvent()
        {
        }

        #endregion

        #region properties
        //----------------------- properties -----------------

        public override string Details
        {
            get
            {
                return String.Format(Translator.Lang.GetString("@NtiRebootEvent_KEY_3"), reason.Description());
            }
        }
        #endregion

        #region REMOTE

        public override void EncodeBody(Stream os)
        {
            // The enum value is written as a single byte, so DecodeBody must read exactly one byte
            // back.
            os.WriteByte((byte)reason);
        }

        public override void DecodeBody(Stream ios)
        {
            int rebootReasonToRead = ios.ReadByte();

            // ReadByte returns -1 at end of stream and that case becomes Unknown, while any other
            // byte is cast straight to RebootReason without checking that it is a defined member.
            if (rebootReasonToRead > -1)
            {
                this.reason = (RebootReason)rebootReasonToRead;
            }
            else
            {
                this.reason = RebootReason.Unknown;
            }
        }
        #endregion REMOTE

        /// <summary>
        /// Holds the enum's zero value until it is set or decoded.
        /// </summary>
        public RebootReason reason;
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
                return Translator.Lang.GetString("@NtiRebootEvent_KEY_2");
            }
        }
    }

    public static class RebootResasonExtension
    {
        public static string Description(this RebootReason rebootReason)
        {
            // Starts empty so a reason matched by no case, such as an undefined value cast from a
            // byte, yields an empty description and Details shows its message with a blank reason.
            string description = string.Empty;

            switch (rebootReason)
            {
                case (RebootReason.Unknown):
                    description = Translator.Lang.GetString("@RebootReason_KEY_1");
                    break;

                case (RebootReason.UserInitiatedReboot):
                    description = Translator.Lang.GetString("@RebootReason_KEY_2");
                    break;

                case (RebootReason.UserInitiatedShutdown):
                    description = Translator.Lang.GetString("@RebootReason_KEY_3");
                    break;

                case (RebootReason.RequiredReboot):
                    description = Translator.Lang.GetString("@RebootReason_KEY_4");
                    break;

                case (RebootReason.Error):
                    description = Translator.Lang.GetString("@RebootReason_KEY_5");
                    break;
                // DogReboot is the one case whose key does not follow the numbered RebootReason
                // keys.
                case (RebootReason.DogReboot):
                    //Change it to Diagnostic Reboot.
                    description = Translator.Lang.GetString("@RebootReason_Diag_Reboot");
                    break;
            }

            return description;
        }
    }
}
