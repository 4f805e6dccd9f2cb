/*
 * Event log entry of type 40 with the same layout as NtiFgpsAllocationFailureEvent: one reason
 * byte followed by a subscriber id via PutUint24InBuf, decoded in that order. Its reason comes
 * from FgpsEventReason, and the Description extension maps it to localized text for Details.
 */
using System.Linq;
using System.Text;
using System.IO;
using Trident;
using static SytaDor.Translator;

namespace SytaDor.EventLog
{
    public class NtiFgpsEvent : NtiEvent
    {
        public const int EV_TYPE = 40;

        public int SuId { get; set; }
        public FgpsEventReason reason;

        public NtiFgpsEvent() { }

        public override string Details
        {
            get
            {
                return string.Format(Lang.GetString("@NtiFgpsEvent_Reason"),
                    this.SuId.ToString(), this.reason.Description());
            }
        }
        #region BinarySerialization
        public override void EncodeBody(System.IO.Stream os)
        {
            // The reason byte must come before the id, matching the read order in DecodeBody.
            os.WriteByte((byte)this.reason);
            ByteShift.PutUint24InBuf(this.SuId, os);
        }

        /// <summary>
        /// Decodes datatype from stream.
        /// </summary>
        public override void DecodeBody(System.IO.Stream ios)
        {
            int reason = ios.ReadByte();
            // End of stream (-1) becomes Unknown; other bytes are cast directly, without checking
            // that they are declared reasons.
            if (reason > -1)
            {
                this.reason = (FgpsEventReason)reason;
            }
            else
            {
                this.reason = FgpsEventReason.Unknown;
            }
            this.SuId = ByteShift.GetUint24FromBuf(ios);
        }
        #endregion

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Lang.GetString("@NtiFgpsEvent_Title"); } }
    }

    public static class FgpsReasonExtension
    {
        public static string Description(this FgpsEventReason fgpsEventReason)
        {
            string msg = string.Empty;
            switch (fgpsEventReason)
            {
                case FgpsEventReason.Unknown: msg = Lang.GetString("@NtiFgpsReason_Unknown"); break;
                case FgpsEventReason.LargerThanExpectedReportSize: msg = Lang.GetString("@NtiFgpsReason_ReportSize"); break;
                case FgpsEventReason.Overflow: msg = Lang.GetString("@NtiFgpsReason_Overflow"); break;
                case FgpsEventReason.InvalidFeatureSupportVersion: msg = Lang.GetString("@NtiFgpsReason_InvalidVersion"); break;
                // Undeclared values get the same Unknown text as the Unknown case.
                default: msg = Lang.GetString("@NtiFgpsReason_Unknown"); break;

            }

            return msg;
        }
    }
}
