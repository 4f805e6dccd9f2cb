/*
 * Network message with op code 125 that carries one NtiLegacyFeatures instance. The field is
 * created up front, so it is never null before it is filled.
 */
using Trident;

namespace SytaDor.Features
{
    public class NnmFeaturesResp: NtiNetMsg 
    {
        public const int OP_CODE = 125;

        public override int OpCode { get { return OP_CODE;} }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

         public NtiLegacyFeatures LegacyFeatures = new NtiLegacyFeatures();
    }
}
