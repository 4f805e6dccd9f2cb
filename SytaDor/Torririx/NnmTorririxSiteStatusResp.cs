using System.Collections.Generic;

namespace SytaDor.Torririx
{
    /// <summary>
    /// The status of each site: a 32-bit count, then alias, host, site number and connected flag.
    /// </summary>
    public class NnmTorririxSiteStatusResp : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxSiteStatusResp;

        public class SiteStatusInfo
        {
            public string Alias = "";
            public string Host = "";
            public int SiteNo;
            public bool Connected;
        }

        public List<SiteStatusInfo> SiteStatusList = new List<SiteStatusInfo>();

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
