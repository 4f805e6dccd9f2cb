/*
 * Builds a time-update log event that records one IP address string. The address is the whole
 * body, written by StringByteShift.PutString and read back by GetString, and Details formats it
 * into a translated message.
 */
using System.Text;
using System.IO;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public class NtiTimeUpdateEvent : NtiEvent
    {
        #region "abstract implementation"
        //--------- abstract implementation -------------
        public const int EV_TYPE = 7;
        public override string Details
        {
            get
            {
                // IpAddress defaults to an empty string, so an event that was never decoded shows
                // the message with a blank address.
                return string.Format(Translator.Lang.GetString("@NtiTimeUpdateEvent_KEY_1"), this.IpAddress);
            }
        }
        #endregion
        #region "methods"
        //--------- methods ----------------------
        public NtiTimeUpdateEvent()
        {
        }
        #endregion

        #region "properties"
        //----------------- properties ---------------------

        public string IpAddress = "";

        #endregion

        #region REMOTE

        public override void EncodeBody(System.IO.Stream os)
        {
            // Encode and decode handle this single string, so the body layout is whatever
            // StringByteShift uses for one string.
            StringByteShift.PutString(this.IpAddress, os);
        }

        public override void DecodeBody(System.IO.Stream ios)
        {
            this.IpAddress = StringByteShift.GetString(ios);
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
            get
            {
                return Translator.Lang.GetString("@NtiTimeUpdateEvent_KEY_2");
            }
        }
    }
}
