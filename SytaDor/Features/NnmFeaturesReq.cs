/*
 * Network message with op code 124 that carries no fields. Visitors handle it through Accept,
 * which dispatches on its concrete type.
 */
namespace SytaDor.Features
{
    public class NnmFeaturesReq: NtiNetMsg 
    {
        public const int OP_CODE = 124;

        public override int OpCode { get { return OP_CODE;} }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
