using System.Collections.Generic;

namespace SytaDor.Torririx
{
    /// <summary>
    /// The status of each gateway: a 32-bit count, then alias, host, port and connected flag.
    /// </summary>
    public class NnmTorririxGatewayStatusResp : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxGatewayStatusResp;

        public class GatewayStatusInfo
        {
            public string Alias = "";
            public string Host = "";
            public int Port;
            public bool Connected;
        }

        public List<GatewayStatusInfo> GatewayStatusList = new List<GatewayStatusInfo>();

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
