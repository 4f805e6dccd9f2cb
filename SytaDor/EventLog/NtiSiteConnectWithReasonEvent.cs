/*
 * Records a site connecting or disconnecting, together with a reason code, and renders it as
 * localized text. The body is the site number as Uint16, a connected flag byte written as 1 or 0,
 * then the reason as one byte. DecodeBody reads the fields back in that same order. The
 * Description extension supplies reason text only for LossOfPing and TcpReset, and any other value
 * yields an empty string.
 */
namespace SytaDor.EventLog
{
    /// <summary>
    /// Represents a site that was connected or disconnected.
    /// </summary>
    public class NtiSiteConnectWithReasonEvent : NtiEvent
    {
        public const int EV_TYPE = 52;

        public int SiteNo;

        public bool IsConnected;

        public SiteConnectReasons Reason;

        public override int EventType
        {
            get { return EV_TYPE; }
        }

        public override string Title
        {
            get { return Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_4"); }
        }

        public override string Details
        {
            get
            {
                // NoReason uses a format that has no reason part; every other reason also
                // fills in its description.
                if (Reason == SiteConnectReasons.NoReason)
                {
                    return string.Format(Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_1"),
                                         IsConnected ? Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_2") : Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_3"),
                                         SiteNo);
                }

                return string.Format(Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_5"),
                                     IsConnected ? Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_2") : Translator.Lang.GetString("@NtiSiteConnectEvent_KEY_3"),
                                     SiteNo, Reason.Description());
            }
        }

        public override void EncodeBody(System.IO.Stream os)
        {
            Trident.ByteShift.PutUint16(SiteNo, os);
            os.WriteByte((byte) (IsConnected ? 1 : 0));
            os.WriteByte((byte)Reason);
        }

        public override void DecodeBody(System.IO.Stream ios)
        {
            SiteNo = Trident.ByteShift.GetUint16(ios);
            // Only a byte of exactly 1 counts as connected. A 0, any other value, and the -1 that
            // ReadByte returns at end of stream all read as disconnected.
            IsConnected = (ios.ReadByte() == 1);
            // The reason byte is cast without checking that it is defined, so at end of stream
            // ReadByte's -1 becomes the reason value -1.
            Reason = (SiteConnectReasons)ios.ReadByte();
        }
    }

    public static class SiteConnectReasonsExtension
    {
        public static string Description(this SiteConnectReasons siteConnectReason)
        {
            // Reasons without a case here, NoReason included, return this empty string.
            string retVal = string.Empty;
            switch (siteConnectReason)
            {
                case SiteConnectReasons.LossOfPing:
                    retVal = Translator.Lang.GetString("@SiteConnectReason_LossOfPing");
                    break;
                case SiteConnectReasons.TcpReset:
                    retVal = Translator.Lang.GetString("@SiteConnectReason_TcpReset");
                    break;
            }

            return retVal;
        }
    }
}
