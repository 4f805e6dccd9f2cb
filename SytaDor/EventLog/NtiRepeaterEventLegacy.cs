/*
 * Decodes and displays an older repeater connection event: connected flag, repeater number, slot,
 * IP address and port. EncodeBody and DecodeBody walk the fields in the same order, and Details
 * formats them into one translated message with a state word chosen by IsConnected.
 */
using System;
using System.Text;
using System.IO;
using Trident;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Marked obsolete, so code that still references this type gets a build warning pointing to
    /// NtiRepeaterEvent.
    /// </summary>
    [Obsolete("This event is obsolete. Please use the NtiRepeaterEvent.")]
    public class NtiRepeaterEventLegacy : NtiEvent
    {
        #region "abstract implementation"
        //--------- abstract implementation -------------
        public const int EV_TYPE = 2;
        #endregion

        #region "methods"

        //--------- methods ----------------------
        public NtiRepeaterEventLegacy()
        {
        }
        #endregion

        #region "properties"
        //----------------- properties ---------------------
        public bool IsConnected;

        public long RepeaterNo = 0;

        public int SlotNo = 0;

        public string IpAddress = "";

        public int Port = 0;

        public override string Details
        {
            get
            {
                string ip = this.IpAddress;

                if (this.IpAddress.Length > 0)
                {
                    ip = this.IpAddress.Remove(0, 1);
                }

                return string.Format(Translator.Lang.GetString("@NtiRepeaterEvent_KEY_1"),
                    this.IsConnected ?
                        Translator.Lang.GetString("@NtiRepeaterEvent_KEY_2") :
                        Translator.Lang.GetString("@NtiRepeaterEvent_KEY_3"),
                    this.RepeaterNo,
                    this.SlotNo,
                    ip,
                    this.Port);
            }
        }
        #endregion

        #region REMOTE

        public override void EncodeBody(Stream os)
        {
            os.WriteByte((byte)(this.IsConnected ? 1 : 0));
            ByteShift.PutUint32(this.RepeaterNo, os);
            // SlotNo goes out as one byte, so only slots 0 to 255 round-trip.
            os.WriteByte((byte)(this.SlotNo));
            StringByteShift.PutString(this.IpAddress, os);
            ByteShift.PutUint16(this.Port, os);

        }

        public override void DecodeBody(Stream ios)
        {
            // Any non-zero byte counts as connected, including the -1 that ReadByte returns at end
            // of stream.
            this.IsConnected = (ios.ReadByte() == 0) ? false : true;
            this.RepeaterNo = ByteShift.GetUint32(ios);
            this.SlotNo = ios.ReadByte();
            this.IpAddress = StringByteShift.GetString(ios);
            this.Port = ByteShift.GetUint16(ios);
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
                return Translator.Lang.GetString("@NtiRepeaterEvent_KEY_4");
            }
        }
    }
}
