/*
 * Moves the legacy client list, an EchoUserFileLegacy, between a device reached over an NNM
 * connection and the ClientFile property. The class has no access modifier, so it is internal to
 * its assembly. Its XML load and save both throw ConfigAdapterOperationNotSupportedException.
 */
using SytaDor.Util.Communication;
using SytaDor.Adcc;
using System.Threading;
namespace SytaDor.Configuration.Adapters
{
    class ConfigAdapterXrtClientsLegacy : SytaDor.Configuration.Adapters.ConfigAdapter
    {
        #region Properties
        public SytaDor.Adcc.EchoUserFileLegacy ClientFile { get; private set; }
        #endregion // Properties

        #region Constructors
        public ConfigAdapterXrtClientsLegacy() { }

        public ConfigAdapterXrtClientsLegacy(SytaDor.Adcc.EchoUserFileLegacy legacyClientFile)
        {
            this.ClientFile = legacyClientFile;
        }
        #endregion // Constructors

        #region From legacy NNM
        public override bool LoadLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            bool success = false;
            NnmUserListReq req = new NnmUserListReq();

            // The EchoUserFile of an NnmUserListResponse replaces ClientFile. A missing reply, or
            // another reply type, returns false and keeps the previous file.
            var obj = NnmCommHelper.DoNnmTransaction(ct, connection, req, 1500, 3) as NnmUserListResponse;
            if (obj != null)
            {
                this.ClientFile = obj.EchoUserFile;
                success = true;
            }
            return success;
        }

        public override bool SaveLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            NnmUserListSave assignReq = new NnmUserListSave();
            assignReq.EchoUserFile = this.ClientFile;

            // Only an NnmAck reply counts as a successful save.
            return (NnmCommHelper.DoNnmTransaction(ct, connection, assignReq, 1500, 3) as NnmAck != null);
        }
        #endregion

        #region From XDocument

        public override bool LoadFromXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            // Callers must handle this exception, since this list has no document form.
            throw new ConfigAdapterOperationNotSupportedException();
        }

        public override bool SaveToXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            throw new ConfigAdapterOperationNotSupportedException();
        }
        #endregion

    }
}
