using System.Collections.Generic;

namespace SytaDor.Torririx
{
    /// <summary>
    /// The key manager's answer: the CM type and a list of IP addresses.
    /// </summary>
    public class NnmTorririxKeyManagerDecryptResp : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxKeyManagerDecryptResp;

        public int CmType;
        public List<string> IpAddrList = new List<string>();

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
