/*
 * Site upgrade fingerprint request (op code 0xc1), which has no fields, paired with its response
 * (op code 0xc2), which carries a site number and a raw byte array of records.
 */
namespace SytaDor
{
    /// <summary>
    /// This implements the site upgrade fingerprint request message.
    /// </summary>
    public class NnmSiteUrFingerprintReq : NtiNetMsg
    {
        public const int OP_CODE = 0xc1;
        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    /// <summary> Site upgrade fingerprint response structure. </summary>
    public class NnmSiteUrFingerprintResp : NtiNetMsg
    {
        public const int OP_CODE = 0xc2;
        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public int SiteNo
        {
            get;
            set;
        }

        /// <summary>
        /// This array has no initializer, unlike the response's list-style fields elsewhere, so it
        /// is null until it is assigned.
        /// </summary>
        public byte[] recs;
    }
}
