/*
 * Builds an interference log event for one repeater and moves it to and from a byte stream as two
 * single bytes, repeater id then interference type. Details picks one translated message by Type
 * and fills in the repeater id, and Title is a fixed translated string.
 */
using System.Text;
using System.IO;
using Trident;
using SytaDor.Util;
using System;

namespace SytaDor.EventLog
{
    public class NtiNewIntDetEvent : NtiEvent
    {
        #region "abstract implementation"
        //--------- abstract implementation -------------
        public const int EV_TYPE = 20;
        #endregion

        #region "methods"
        //--------- methods ----------------------
        public NtiNewIntDetEvent()
        {
        }
        #endregion

        #region "properties"
        //----------------- properties ---------------------
        public int RepeaterId;
        /// <summary>
        /// Holds one of the CCR_* codes below; Details only recognises those three values.
        /// </summary>
        public int Type;
       
        public const int CCR_L1_INTERFERENCE = 5;
        public const int CCR_L2_INTERFERENCE = 6;
        public const int CCR_NO_INTERFERENCE = 7;
        public override string Details
        {
            get
            {
                string temporaryLanguage = "";

                // Any Type other than 5, 6 or 7 matches no case, so Details returns an empty
                // string.
                switch (this.Type)
                {
                    case CCR_L1_INTERFERENCE:
                        temporaryLanguage = string.Format(Translator.Lang.GetString("@NtiNewIntDetEvent_KEY_1"), RepeaterId);
                        break;

                    case CCR_L2_INTERFERENCE:
                        temporaryLanguage = string.Format(Translator.Lang.GetString("@NtiNewIntDetEvent_KEY_2"), RepeaterId);
                        break;

                    case CCR_NO_INTERFERENCE:
                        temporaryLanguage = string.Format(Translator.Lang.GetString("@NtiNewIntDetEvent_KEY_3"), RepeaterId);
                        break;
                    
                }
                return temporaryLanguage;
            }
        }
        public override int EventType
        {
            get
            {
                return EV_TYPE;
            }
        }

        #endregion

        #region DETAILS

        #endregion DETAILS

        #region REMOTE

        public override void EncodeBody(Stream os)
        {
            // Only the low 8 bits are written, so ids 0 to 255 survive a round trip; 300, for
            // example, is written as 44.
            os.WriteByte((byte)this.RepeaterId);

            os.WriteByte((byte)this.Type);

        }

        public override void DecodeBody(Stream ios)
        {
            // ReadByte returns -1 at end of stream, so a truncated body leaves RepeaterId or Type
            // at -1; with Type at -1 Details is empty.
            this.RepeaterId = ios.ReadByte();

            this.Type = ios.ReadByte();
        }
        #endregion REMOTE

        #region LOCAL
        public override string Title
        {
            get
            {
                return Translator.Lang.GetString("@NtiNewIntDetEvent_KEY_4");
            }
        }
        #endregion LOCAL
    }
}
