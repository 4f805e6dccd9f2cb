/*
 * Event log entry of type 4 * 16 + 3 = 67 listing group ids and how many repeaters checked in. The
 * body is a one-byte group count, each group through PutUint24InBuf, then the repeater byte.
 * DecodeBody rebuilds the list from that count, and Details joins the groups with commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SytaDor.Util;
using System.IO;
using Trident;
using static SytaDor.Translator;

namespace SytaDor.EventLog
{
    public class NtiAtbAndNoRadioRegisteredEvent : NtiEvent
    {
        public const int EV_TYPE = (4 * 16 + 3);

        public List<int> Groups = new List<int>();

        public byte RepeatersCheckedIn;

        public NtiAtbAndNoRadioRegisteredEvent() { }

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Lang.GetString("@NtiAtbAndNoRadioRegisteredEvent_Title"); } }

        public override string Details
        {
            get
            {               
                return string.Format(Lang.GetString("@NtiAtbAndNoRadioRegisteredEvent_Body"), StrBuilderHelper.GetIntegerListAsCommaSeparatedString(Groups.ToArray()), RepeatersCheckedIn);
            }
        }
        #region BinarySerialization
        /// <summary>
        /// The group count is stored in one byte, so only lists of up to 255 groups decode back in
        /// full.
        /// </summary>
        public override void EncodeBody(System.IO.Stream os)
        {
            //Number of groups.
            os.WriteByte((byte)this.Groups.Count);
            foreach (int groupId in this.Groups)
            {
                ByteShift.PutUint24InBuf(groupId, os);
            }
            //Number of repeaters
            os.WriteByte(this.RepeatersCheckedIn);
        }

        /// <summary>
        /// Decodes datatype from stream.
        /// </summary>
        public override void DecodeBody(System.IO.Stream ios)
        {
            // A new list replaces any groups left from before, so decoding into the same object
            // does not append.
            this.Groups = new List<int>();
            // At end of stream, ReadByte returns -1, so the loop runs zero times and the list
            // stays empty.
            int totalGroups = ios.ReadByte();
            for (int i = 0; i < totalGroups; i++)
            {
                this.Groups.Add(ByteShift.GetUint24FromBuf(ios));
            }
            this.RepeatersCheckedIn = (byte)ios.ReadByte();
        }
        #endregion
    }    
}
