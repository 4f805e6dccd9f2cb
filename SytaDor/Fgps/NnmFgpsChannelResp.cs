/*
 * Network message with opcode 0x0402 that carries a list of superframe headers; nothing here
 * creates the list, so ResponseHeaders is null until it is assigned.
 */
using System.Collections.Generic;

namespace SytaDor.Fgps
{
    public class NnmFgpsChannelResp : NtiNetMsg
    {
        #region Properties
        public override int OpCode { get { return OP_CODE; } }

        public List<NtiFgpsSuperframeHeader> ResponseHeaders { get; set; }
        #endregion Properties

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public const int OP_CODE = 0x0402;
    }
}
