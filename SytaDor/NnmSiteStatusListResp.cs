/*
 * Pairs a site status list request (op code 0xC7), which has no fields, with its response (op code
 * 0xC8), which holds a list of site status entries.
 */
using System.Collections.Generic;

namespace SytaDor
{
    public class NnmSiteStatusListReq : NtiNetMsg
    {
        public const int OP_CODE = 0x000000C7;
        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

    }

    public class NnmSiteStatusListResp : NtiNetMsg
    {
        public const int OP_CODE = 0x000000C8;
        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// This public field starts as an empty list, so a response with no entries gives an empty
        /// list rather than null.
        /// </summary>
        public List<SytaDor.SiteStatus.SiteStatusInfo> ssiList = new List<SiteStatus.SiteStatusInfo>();
    }
}
