/*
 * Records a repeater going online or offline, with its number, slot, IP address and port, as an
 * event log entry. EncodeBody and DecodeBody write and read these fields in one fixed order, and
 * Details turns them into localized text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using GalroNex.Localization;

namespace SytaDor.EventLog
{
    public class NtiRepeaterEvent : NtiEvent
    {
        #region Constructor(s)
        /// <summary>
        ///                  Constructor(s) area
        /// </summary>
        public NtiRepeaterEvent()
            : base()
        {

        }
        #endregion
        #region Variables
        /// <summary>
        /// Returned by EventType to tag this kind of event.
        /// </summary>
        public const int EV_TYPE = 2;

        public bool IsConnected = false;	/* online/offline */
        public long RepeaterNo = 0;                /* unit number */
        public int SlotNo = 0;				/* repeater slot */
        public String IpAddress = "";				/* ipaddress */
        public int Port = 0;					/* port */
        #endregion

        public override string Details
        {
            get
            {
                String addr = IpAddress;
                // Drops the first character on the assumption that it is a slash, so "/host"
                // becomes "host"; an empty address passes through unchanged.
                if (IpAddress.Length > 0)
                {
                    // get rid of the leading slash
                    addr = IpAddress.Remove(0, 1);
                }
                // The template is filled in order with the localized online or offline word,
                // repeater number, slot, address and port.
                return String.Format(ProjResourceMgrFact.GetString("@NtiRepeaterEvent_KEY_1"),
                    new object[] {IsConnected ? ProjResourceMgrFact.GetString("@NtiRepeaterEvent_KEY_2") : ProjResourceMgrFact.GetString("@NtiRepeaterEvent_KEY_3"),
                    RepeaterNo, SlotNo, addr, Port});
            }
        }

        /// <summary>
        ///   Encode the NtiRepeaterEvent body 
        /// </summary> 
        /// <param name="os"> Outputstedam to write </param>
        ///<returns> N/A </returns> 
        public override void EncodeBody(Stream os)
        {
            // Wire layout: one flag byte, a four-byte repeater number, one slot byte holding only
            // the low eight bits, a string, then a two-byte port; DecodeBody must read in this
            // same order.
            os.WriteByte((byte)(IsConnected ? 1 : 0));
            Trident.ByteShift.PutUint32(RepeaterNo, os);
            os.WriteByte((byte)SlotNo);
            StringByteShift.PutString(IpAddress, os);
            Trident.ByteShift.PutUint16(Port, os);
        }//EncodeBody


        /// <summary>
        ///   Decode the NtiRepeaterEvent body 
        /// </summary> 
        /// <param name="ios"> Inputstedam to read </param>
        ///<returns> N/A </returns> 
        public override void DecodeBody(Stream ios)
        {
            // Any nonzero byte counts as connected; at end of stream ReadByte returns -1, which
            // also reads as connected.
            IsConnected = (ios.ReadByte() == 0 ? false : true);
            RepeaterNo = Trident.ByteShift.GetUint32(ios);
            SlotNo = ios.ReadByte();
            IpAddress = StringByteShift.GetString(ios);
            Port = Trident.ByteShift.GetUint16(ios);
        }//DecodeBody

        #region Properties
        public override int EventType
        {
            get
            {
                return NtiRepeaterEvent.EV_TYPE;
            }
        }

        public override String Title
        {
            get
            {
                return ProjResourceMgrFact.GetString("@NtiRepeaterEvent_KEY_4");
            }
        }
        #endregion
    }
}
