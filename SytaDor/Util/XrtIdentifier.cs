namespace SytaDor.Util
{
    public class XrtIdentifier
    {
        private static XrtIdentifier instance = null;
        private XrtIdentifier()
        {
        }

        /// <summary>
        /// Creates the one shared instance on first read; every later read returns that same
        /// object.
        /// </summary>
        public static XrtIdentifier Instance
        {
            get
            {
                if (instance == null)
                    instance = new XrtIdentifier();
                return instance;
            }
        }
        /// <summary>
        /// Callers share this flag through Instance, so a value set once is seen everywhere.
        /// </summary>
        public bool IsXrtApplication { get; set; }
    }
}
