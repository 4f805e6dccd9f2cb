/*
 * Builds a log event about one peer, identified by PeerId, and serialises it through ByteShift's
 * 16-bit helpers. Details formats the peer id into a translated message, and Title is a fixed
 * translated string.
 */
using System.Text;
using System.IO;
using Trident;

using SytaDor.Util;

namespace SytaDor.EventLog
{
    public class NtiNoHangTimeEvent : NtiEvent
    {
        #region "abstract implementation"
        //--------- abstract implementation -------------
        public const int EV_TYPE = 21;
        #endregion

        #region "methods"
        //--------- methods ----------------------
        public NtiNoHangTimeEvent()
        {
        }

        public NtiNoHangTimeEvent(long remotePeerId)
        {
            // The long id is cast to int here, and EncodeBody later hands that int to PutUint16.
            PeerId = (int)remotePeerId;
        }
        #endregion

        #region "properties"
        //----------------- properties ---------------------
        public int PeerId;

        public override string Details
        {
            get { return string.Format(Translator.Lang.GetString("@NtiNoHangTimeEvent_KEY_1"), PeerId); }
        }
        #endregion

        #region REMOTE
        #region DETAILS
        #endregion DETAILS

        #region REMOTE

        public override void EncodeBody(Stream os)
        {
            // Encode and decode each touch only PeerId, so the body holds that single value and
            // both sides must keep using the matching PutUint16 and GetUint16 pair.
            ByteShift.PutUint16(this.PeerId, os);
        }

        public override void DecodeBody(Stream ios)
        {
            this.PeerId = ByteShift.GetUint16(ios);
        }
        #endregion REMOTE

        public override int EventType
        {
            get
            {
                return EV_TYPE;
            }
        }

        public override string Title
        {
            get { return Translator.Lang.GetString("@NtiNoHangTimeEvent_KEY_2"); }
        }
        #endregion LOCAL
    }
}
