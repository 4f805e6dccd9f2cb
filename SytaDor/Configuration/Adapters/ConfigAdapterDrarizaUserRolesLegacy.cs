/*
 * Moves the legacy user-role file between a device reached over an NNM connection and the
 * UserRoleFile property. The XML load and save both throw
 * ConfigAdapterOperationNotSupportedException, so this format has no document form.
 */
using SytaDor.auth;
using SytaDor.Util.Communication;
using System.Threading;
namespace SytaDor.Configuration.Adapters
{
    public class ConfigAdapterDrarizaUserRolesLegacy : SytaDor.Configuration.Adapters.ConfigAdapter
    {
        #region Properties
        public SytaDor.auth.NtiUserRoleFileLegacy UserRoleFile { get; private set; }
        #endregion // Properties

        #region Constructors
        public ConfigAdapterDrarizaUserRolesLegacy() { }

        public ConfigAdapterDrarizaUserRolesLegacy(SytaDor.auth.NtiUserRoleFileLegacy legacyUrFile)
        {
            this.UserRoleFile = legacyUrFile;
        }
        #endregion // Constructors


        #region From legacy NNM
        /// <summary>
        /// Keeps the file from an NnmUserRolesResp reply. A missing reply, or one of another type,
        /// gives false and leaves UserRoleFile as it was. It passes 1500 where the I18N adapter
        /// passes 5000.
        /// </summary>
        public override bool LoadLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            bool success = false;
            NnmUserRolesReq req = new NnmUserRolesReq();

            var obj = NnmCommHelper.DoNnmTransaction(ct, connection, req, 1500, 3) as NnmUserRolesResp;
            if (obj != null)
            {
                this.UserRoleFile = obj.UserRoleFile;
                success = true;
            }
            return success;
        }

        public override bool SaveLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            NnmUserRolesSave assignReq = new NnmUserRolesSave();
            assignReq.UserRoleFile = this.UserRoleFile;

            // Only an NnmAck reply counts as success.
            return (NnmCommHelper.DoNnmTransaction(ct, connection, assignReq, 1500, 3) as NnmAck != null);
        }
        #endregion

        #region From XDocument

        public override bool LoadFromXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            // Callers must expect this exception rather than a false result.
            throw new ConfigAdapterOperationNotSupportedException();
        }

        public override bool SaveToXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            throw new ConfigAdapterOperationNotSupportedException();
        }
        #endregion
    }
}
