using SytaDor.Util.ComEnum;

namespace SytaDor.Util
{
    /// <summary>
    /// Identify the current device type with instant variable AppType.
    /// 
    /// Singleton class
    /// </summary>
    public class AppIdentifier 
    {
        private static AppIdentifier instance;

        private AppIdentifier() { }

        /// <summary>
        /// Created on first access and kept for the process lifetime. AppType holds the enum
        /// default until it is assigned.
        /// </summary>
        public static AppIdentifier Instance 
        {
            get {
                if (instance == null) 
                {
                    instance = new AppIdentifier();
                }
                return instance;        
            }
        }
        public DeviceTypeEnum AppType;
    }
}
