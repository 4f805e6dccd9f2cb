/*
 * Message with opcode 0x72 reporting whether a challenge was accepted, together with the sender's
 * protocol version and build details. The parameterless constructor leaves the version at 0 and
 * the strings empty. The NtiVersion constructor fills the version fields, but both constructors
 * leave ChallengeAccepted false.
 */
using SytaDor;
using SytaDor.Util;
using System;

namespace SytaDor.auth
{
    public class NnmChallengeResponse : NtiNetMsg
    {
        public const int OP_CODE = 0x72;

        public bool ChallengeAccepted = false;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public Int32 ProtocolVersion        = 0;
        public Int32 BuildNumber            = 0;
        public String BuildVersion          = string.Empty;
        public String BuildBranch           = string.Empty;

        public NnmChallengeResponse() { }

        public NnmChallengeResponse ( NtiVersion version )
        {
            // Fixed at 14, matching the connect messages' default, rather than read from the
            // version object.
            ProtocolVersion             = 14;
            BuildVersion                = version.GetVersionString();
            BuildNumber                 = version.buildNumber;
            BuildBranch                 = version.buildBranch;
        }
    }
}
