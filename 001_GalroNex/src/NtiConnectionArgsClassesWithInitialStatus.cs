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
        public new NtiNetConnection.NncStatus InitialStatus
        {
            get { return base.InitialStatus; }
            set { base.InitialStatus = value; }
        }

      }

      /// <summary>
      /// This class is a simple subclass of NtiSerialConnectionArgs but is able to specify the initial status of the connection instead of 
      /// starting with the meaningless "neverUsed".
      /// </summary>
      public class NtiSerialConnectionArgsWithInitialStatus:NtiSerialConnectionArgs{

        public new NtiNetConnection.NncStatus InitialStatus
        {
            get { return base.InitialStatus; }
            set { base.InitialStatus = value; }
        }
      }

    /// <summary>
    /// This class is a simple subclass of NtiModemConnectionArgs but is able to specify the initial status of the connection instead of 
    /// starting with the meaningless "neverUsed".
    /// </summary>
      public class NtiModemConnectionArgsWithInitialStatus:NtiModemConnectionArgs{

        public new NtiNetConnection.NncStatus InitialStatus
        {
            get { return base.InitialStatus; }
            set { base.InitialStatus = value; }
        }
      }
}
