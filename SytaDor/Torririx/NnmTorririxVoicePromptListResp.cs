using System.Collections.Generic;

namespace SytaDor.Torririx
{
    /// <summary>
    /// The voice prompt file names: a 32-bit count, then one small string each.
    /// </summary>
    public class NnmTorririxVoicePromptListResp : NtiNetMsg
    {
        public const int OP_CODE = TorririxNetMsgOpCode.NnmTorririxVoicePromptListResp;

        public List<string> VoicePromptList = new List<string>();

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
