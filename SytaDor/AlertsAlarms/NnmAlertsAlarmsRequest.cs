namespace SytaDor.AlertsAlarms
{
    /// <summary>
    /// NNM -> NTI   Notifies the NTI that the NNM is requesting Faults and Alight and Repeater Alarm information
    /// </summary>
    public class NnmAlertsAlarmsRequest : NtiNetMsg
    {
        /// <summary>
        /// Has no fields, so op code 155 is the entire request. Its summary pairs it with
        /// NnmAlertsAlarmsResponse (op code 156).
        /// </summary>
        public const int OP_CODE = 155;
        #region NtiMsg Members

        public override int OpCode
        {
            get
            {
                return OP_CODE;
            }
        }

        #endregion



        public NnmAlertsAlarmsRequest()
        {
        }

        #region ISerializable Members

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }

}
