/*
 * Message under op code 161 with no payload; its op code alone identifies it, and Accept passes it
 * to the visitor overload for this type.
 */
namespace SytaDor.AlertsAlarms
{
    public class NnmAlertNotificationsRequest : NtiNetMsg
    {
        public const int OP_CODE = 161;
        
        #region NtiMsg Members

        public override int OpCode
        {
            get
            {
                return OP_CODE;
            }
        }

        #endregion

        public NnmAlertNotificationsRequest()
        {
        }

        #region NetMsgElement Members

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }


}
