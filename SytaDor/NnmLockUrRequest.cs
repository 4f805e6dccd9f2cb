/*
 * Network message, op code 0xe006, carrying a LockIt flag, false by default, and a LockHolder
 * Tuuid; Accept dispatches it to the visitor.
 */
namespace SytaDor {
   public class NnmLockUrRequest:NtiNetMsg {
      public const int OP_CODE = 0xe006;
      public bool LockIt = false;
      public Tuuid LockHolder = new Tuuid();

      public override int OpCode {
         get { return NnmLockUrRequest.OP_CODE; }
      }

      public override void Accept( INtiNetMsgElementVisitor visitor ) {
         visitor.Visit( this );
      }
   }
}
