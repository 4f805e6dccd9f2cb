namespace SytaDor.Configuration.Adapters
{
    using System.Threading;
    using System.Xml.Linq;

    using SytaDor.auth;
    using SytaDor.Connections;
    using SytaDor.Util.Communication;

    /// <summary>
    /// &lt; 2.100 Legacy User Role file adapter
    /// </summary>
    public class ConfigAdapterXrtUserRolesLegacy : ConfigAdapter
    {
        /// <summary>
        /// Gets the new legacy XRT login credentials (username, encrypted password) entered by the user.
        /// </summary>
        public UserArgs LoginCredentials { get; private set; }

        #region Constructors
        /// <summary>
        /// Default constructor for the ConfigAdapterXrtUserRolesLegacy
        /// </summary>
        public ConfigAdapterXrtUserRolesLegacy()
        {
        }

        /// <summary>
        /// Instantiates a new instance of ConfigAdapterXrtUserRolesLegacy with the supplied new login credentials
        /// </summary>
        /// <param name="loginCreds">New legacy XRT login credentials (username, encrypted password) entered by the user.</param>
        public ConfigAdapterXrtUserRolesLegacy(UserArgs loginCreds)
        {
            this.LoginCredentials = loginCreds;
        }
        #endregion Constructors

        public override bool LoadLegacy(CancellationToken ct, NtiConnection connection)
        {
            throw new ConfigAdapterOperationNotSupportedException();
        }

        /// <summary>
        /// For devices before 2.100: sends the new username and legacy-encoded password as the
        /// replacement credentials. Requires the constructor taking loginCreds; returns true only
        /// on a SUCCESS reply.
        /// </summary>
        public override bool SaveLegacy(CancellationToken ct, NtiConnection connection)
        {
            bool saved = false;

            // Change the Admin password
            var passReq = new NnmChangePasswordRequest
            {
                LoginCredentials = new EchoConnectorLoginCredentials
                {
                    Username = this.LoginCredentials.Username,
                    Password = this.LoginCredentials.EncryptedPasswordLegacy
                }
            };

            var passResp = NnmCommHelper.DoNnmTransaction(ct, connection, passReq) as NnmChangePasswordResponse;
            if ((passResp != null) && (passResp.Response == NnmChangePasswordResponse.NnmChangePasswordResponseTypes.RESP_OK_SUCCESS))
            {
                saved = true;
            }

            return saved;
        }

        /// <summary>
        /// This format has no XML representation; both XML directions throw so callers cannot
        /// mistake it for a stored file.
        /// </summary>
        public override bool LoadFromXml(CancellationToken ct, XDocument xDoc)
        {
            throw new ConfigAdapterOperationNotSupportedException();
        }

        public override bool SaveToXml(CancellationToken ct, XDocument xDoc)
        {
            throw new ConfigAdapterOperationNotSupportedException();
        }
    }
}
