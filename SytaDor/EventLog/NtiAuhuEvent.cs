/*
 * Event log entry of type 2 * 16 + 6 = 38 for a transfer between a source and a target site, with
 * its result. The body is three PutUint16 values: source site, target site and the result's
 * numeric value. DecodeBody maps an undeclared result to NotSet. The Description extension turns
 * the result into localized text for Details.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Trident;
using static SytaDor.Translator;

namespace SytaDor.EventLog
{
    public class NtiAuhuEvent : NtiEvent
    {
        public const int EV_TYPE = (2 * 16 + 6);

        public NtiAuhuEvent() { }

        public override int EventType { get { return EV_TYPE; } }

        public override string Title { get { return Lang.GetString("@NtiAuhuEvent.Title"); } }
        
        public override string Details
        {
            get
            {
                return string.Format(Lang.GetString("@NtiAuhuEvent.Details"), SrcSiteId, TgtSiteId, Result.Description());
            }
        }

        public int SrcSiteId { get; set; }

        public int TgtSiteId { get; set; }

        public AuhuEventTransferResult Result { get; set; }

        #region BinarySerialization

        public override void EncodeBody(Stream os)
        {
            ByteShift.PutUint16(SrcSiteId, os);
            ByteShift.PutUint16(TgtSiteId, os);
            ByteShift.PutUint16((int)Result, os);
        }

        /// <summary>
        /// Decodes datatype from stream.
        /// </summary>
        public override void DecodeBody(Stream ios)
        {
            SrcSiteId = ByteShift.GetUint16(ios);
            TgtSiteId = ByteShift.GetUint16(ios);
            int result = ByteShift.GetUint16(ios);

            // A decoded value not declared in AuhuEventTransferResult falls back to NotSet, so
            // Result always ends up a declared member.
            if(Enum.IsDefined(typeof(AuhuEventTransferResult), result))
            {
                  Result = (AuhuEventTransferResult)result;
            }
            else
            {
                Result = AuhuEventTransferResult.NotSet;
                
            }
        }
        #endregion
    }    

    public static class AuhuEventTranserResultExt
    {
        public static string Description(this AuhuEventTransferResult result)
        {
            // Any value not matched below leaves this empty string as the description.
            string msg = string.Empty;
            switch (result)
            {
                case AuhuEventTransferResult.NotSet: msg = Lang.GetString("@AuhuEventTransferResult.Unset");break;
                case AuhuEventTransferResult.ComletedNormally: msg = Lang.GetString("@AuhuEventTransferResult.CompletedNormally");break;
                case AuhuEventTransferResult.ErrorTimeout: msg = Lang.GetString("@AuhuEventTransferResult.ErrorTimeout");break;
            }
            return msg;
        }
    }
}
