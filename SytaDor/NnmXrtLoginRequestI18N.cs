/*
 * Network message with op code 57348 carrying Username, EncryptedPasswordLegacy and
 * EncryptedPassword as strings, all null until set; Accept dispatches it to the visitor.
 */
namespace SytaDor
{
    public class NnmXrtLoginRequestI18N : NtiNetMsg
    {
        public const int OP_CODE = 57348;

        public string Username { get; set; }
        public string EncryptedPasswordLegacy { get; set; }
        public string EncryptedPassword { get; set; }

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
