/*
 * Network message with op code 57349, one above the login request's 57348, carrying Username,
 * OldEncryptedPasswordLegacy, OldEncryptedPassword and NewEncryptedPassword as strings, all null
 * until set; Accept dispatches it to the visitor.
 */
namespace SytaDor
{
    public class NnmXrtChangePasswordRequestI18N : NtiNetMsg
    {
        public const int OP_CODE = 57349;

        public string Username { get; set; }
        public string OldEncryptedPasswordLegacy { get; set; }
        public string OldEncryptedPassword { get; set; }
        public string NewEncryptedPassword { get; set; }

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
