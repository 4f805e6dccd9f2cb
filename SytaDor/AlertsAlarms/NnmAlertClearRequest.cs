/*
 * Message under op code 157 that names one fault by its integer index; a visitor handles it
 * through Accept.
 */
namespace SytaDor.AlertsAlarms
{
	public class NnmAlertClearRequest : NtiNetMsg
	{
		public const int OP_CODE = 157;
		
		#region NtiMsg Members

		public override int OpCode
		{
			get { return OP_CODE; }
		}

		#endregion

		private int faultIndex;
        public int FaultIndex
        {
            get
            {
                return faultIndex;
            }

            set
            {
                faultIndex = value;
            }
        }

		public NnmAlertClearRequest()
		{
            
		}

		/// <summary>
		/// The parameterless constructor leaves FaultIndex at 0 until it is set, so this overload
		/// sets it at creation.
		/// </summary>
		public NnmAlertClearRequest(int faultIndex)
		{
            this.faultIndex = faultIndex;
		}

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
	}
}
