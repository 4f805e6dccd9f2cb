/*
 * Event log entry of type 44 recording a subscriber id and an allocation failure reason. The body
 * puts the reason byte first and the id after it via PutUint24InBuf; DecodeBody reads them back in
 * that order. The Description extension turns the reason into localized text for Details.
 */
using System.Linq;
using System.Text;
using System.IO;
using Trident;
using static SytaDor.Translator;

namespace SytaDor.EventLog
{
    public class NtiFgpsAllocationFailureEvent : NtiEvent
    {
        public const int EV_TYPE = 44;

        public int SuId { get; set; }
        public FgpsAllocationFailureReason reason;

        public NtiFgpsAllocationFailureEvent() { }

        public override string Details
        {
            get
            {
                return string.Format(Lang.GetString("@NtiFgpsAllocationFailureEvent_Reason"),
                    this.SuId.ToString(), this.reason.Description());
            }
        }
        #region BinarySerialization
        public override void EncodeBody(System.IO.Stream os)
        {
            os.WriteByte((byte)this.reason);            
            ByteShift.PutUint24InBuf(this.SuId, os);
        }

        /// <summary>
        /// Decodes datatype from stream.
        /// </summary>
        public override void DecodeBody(System.IO.Stream ios)
        {
            int reason = ios.ReadByte();
            // Only the end-of-stream value -1 maps to Unknown; any other byte is cast directly,
            // even when it is not a declared reason.
            if (reason > -1)
            {
                this.reason = (FgpsAllocationFailureReason)reason;
            }
            else
            {
                this.reason = FgpsAllocationFailureReason.Unknown;
            }
            this.SuId = ByteShift.GetUint24FromBuf(ios);
        }
        #endregion

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Lang.GetString("@NtiFgpsAllocationFailureEvent_Title"); } }
    }

    public static class FgpsAllocationFailureReasonExtension
    {
        public static string Description(this FgpsAllocationFailureReason fgpsAllocationFailureReason)
        {
            string msg = string.Empty;
            switch (fgpsAllocationFailureReason)
            {

                case FgpsAllocationFailureReason.ReportIntervalNotSupported: msg = Lang.GetString("@NtiFgpsAllocationFailureReason_ReportIntervalNotSupported"); break;
                // Every reason other than ReportIntervalNotSupported, including undeclared values,
                // shows the Unknown text.
                default: msg = Lang.GetString("@NtiFgpsAllocationFailureReason_Unknown"); break;

            }

            return msg;
        }
    }
}
