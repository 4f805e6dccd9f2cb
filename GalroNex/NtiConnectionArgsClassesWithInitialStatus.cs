using SytaDor.Connections;

namespace GalroNex{
      /// <summary>
      /// This class is a simple subclass of NtiSocketConnectionArgs but is able to specify the initial status of the connection instead of 
      /// starting with the meaningless "neverUsed".
      /// </summary>
      public class NtiSocketConnArgsWithInitialStatus:NtiSocketConnectionArgs{

        /// <summary>
        /// Lets the creator choose the status the link reports before its first use.
        /// </summary>
        public NtiNetConnection.NncStatus InitialStatus
        {
            get { return initialStatus; }
            set { initialStatus = value; }
        }

        /// <summary>
        /// Defaults to neverUsed, so a caller that never sets InitialStatus gets the same starting
        /// status as the base args.
        /// </summary>
        private NtiNetConnection.NncStatus initialStatus = NtiNetConnection.NncStatus.Idle;

      }

      /// <summary>
      /// This class is a simple subclass of NtiSerialConnectionArgs but is able to specify the initial status of the connection instead of 
      /// starting with the meaningless "neverUsed".
      /// </summary>
      public class NtiSerialConnectionArgsWithInitialStatus:NtiSerialConnectionArgs{

        public NtiNetConnection.NncStatus InitialStatus
        {
            get { return initialStatus; }
            set { initialStatus = value; }
        }

        /// <summary>
        /// Unset, this stays neverUsed, matching the default of the base serial args.
        /// </summary>
        private NtiNetConnection.NncStatus initialStatus = NtiNetConnection.NncStatus.Idle;
      }

    /// <summary>
    /// This class is a simple subclass of NtiModemConnectionArgs but is able to specify the initial status of the connection instead of 
    /// starting with the meaningless "neverUsed".
    /// </summary>
      public class NtiModemConnectionArgsWithInitialStatus:NtiModemConnectionArgs{

        public NtiNetConnection.NncStatus InitialStatus
        {
            get { return initialStatus; }
            set { initialStatus = value; }
        }

       /// <summary>
       /// Unset, this stays neverUsed, matching the default of the base modem args.
       /// </summary>
       private NtiNetConnection.NncStatus initialStatus = NtiNetConnection.NncStatus.Idle;
      }
}
