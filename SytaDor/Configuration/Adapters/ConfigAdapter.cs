using System.Xml.Linq;
using System.Threading;
using SytaDor.Connections;
 
namespace SytaDor.Configuration.Adapters
{
    /// <summary>
    /// Summary description for ConfigAdapter
    /// </summary>
    public abstract class ConfigAdapter
    {
        /// <summary>
        /// makes actual message transaction to device and captures data as necessary
        /// </summary>
        public abstract bool LoadLegacy(CancellationToken ct, NtiConnection connection);
 
        /// <summary>
        /// makes actual message transaction to device to save data
        /// </summary>
        public abstract bool SaveLegacy(CancellationToken ct, NtiConnection connection);
 
        /// <summary>
        /// does protocol-less processing to load object from xml
        /// </summary>
        public abstract bool LoadFromXml(CancellationToken ct, XDocument xDoc);
 
        /// <summary>
        /// does protocol-less processing to populate xml document with object's data
        /// </summary>
        public abstract bool SaveToXml(CancellationToken ct, XDocument xDoc);
    }
}
