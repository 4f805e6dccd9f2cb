/*
 * Handles the i18n user-role list. LoadFromXml fills a NtiUserRoleFileI18N from the UserRole
 * entries under globalConfig/XrtSettings/UserRoles, and SaveToXml writes the list back to the same
 * place. SaveLegacy pushes the first role's password to the XRT through a change-password
 * transaction, with OldLegacyCredentials as the current password, while LoadLegacy throws.
 * OldLegacyCredentials is set only by the two-argument constructor, so SaveLegacy needs that
 * constructor, and SaveToXml needs UserRoleFile from it or from LoadFromXml.
 */
namespace SytaDor.Configuration.Adapters
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;

    using SytaDor.auth;
    using SytaDor.Connections;
    using SytaDor.Util.Communication;

    /// <summary>
    /// >= 2.100 (i18n-friendly) User Role file adapter
    /// </summary>
    public class ConfigAdapterXrtUserRolesI18N : ConfigAdapter
    {
        /// <summary>
        /// Gets the XRT user role file
        /// </summary>
        public NtiUserRoleFileI18N UserRoleFile { get; private set; }
        
        /// <summary>
        /// Gets previous legacy login credentials for XRT user role migration
        /// </summary>
        public UserArgs OldLegacyCredentials { get; private set; }
        
        #region Constructors
        /// <summary>
        /// Default constructor creates instance of ConfigAdapterXrtUserRolesI18N.<remarks>This inherently does NOT support LoadLegacy</remarks>
        /// </summary>
        public ConfigAdapterXrtUserRolesI18N()
        {
        }
        
        /// <summary>
        /// Creates a new instance of ConfigAdapterXrtUserRolesI18N which can call SaveLegacy with the <paramref name="oldLegacyCredentials"/>
        /// </summary>
        /// <param name="urFile">New <see cref="NtiUserRoleFileI18N"/></param>
        /// <param name="oldLegacyCredentials">Previous legacy login credentials for XRT user role migration</param>
        public ConfigAdapterXrtUserRolesI18N(NtiUserRoleFileI18N urFile, UserArgs oldLegacyCredentials)
        {
            this.UserRoleFile = urFile;
            this.OldLegacyCredentials = oldLegacyCredentials;
        }
        #endregion Constructors

        public override bool LoadLegacy(CancellationToken ct, NtiConnection connection)
        {
            // Always throws; roles cannot be read back from the device through this adapter.
            throw new ConfigAdapterOperationNotSupportedException();
        }

        public override bool SaveLegacy(CancellationToken ct, NtiConnection connection)
        {
            bool saved = false;

            // The first role is treated as the admin account; only its password is sent, and the
            // other roles are not transmitted here. An empty list returns false without any
            // transaction.
            NtiUserRoleI18N adminUserRole = this.UserRoleFile.UserRoles.FirstOrDefault();
            if(adminUserRole!=null)
            {
                // Change the Admin password
                var passReq = new NnmXrtChangePasswordRequestI18N
                          {
                              Username = adminUserRole.Username,
                              OldEncryptedPasswordLegacy = this.OldLegacyCredentials.EncryptedPasswordLegacy,
                              OldEncryptedPassword = this.OldLegacyCredentials.EncryptedPassword,
                              NewEncryptedPassword = adminUserRole.EncryptedPassword
                          };

                // Both the legacy and the current encrypted forms of the old password are sent.
                // Only RESP_OK_SUCCESS sets saved; a null reply, another reply type or any other
                // response code gives false.
                var passResp = NnmCommHelper.DoNnmTransaction(ct, connection, passReq) as NnmChangePasswordResponse;
                if ((passResp != null) && (passResp.Response == NnmChangePasswordResponse.NnmChangePasswordResponseTypes.RESP_OK_SUCCESS))
                {
                    saved = true;
                }
            }

            return saved;
        }

        public override bool LoadFromXml(CancellationToken ct, XDocument xDoc)
        {
            // The role file is replaced before any checks, so a document without the UserRoles
            // path yields an empty role list rather than earlier data, and true is still returned.
            UserRoleFile = new NtiUserRoleFileI18N();

            XElement globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                var xrtSettings = globalConfig.Element("XrtSettings");
                if (xrtSettings != null)
                {
                    var userRolesEntry = xrtSettings.Element("UserRoles");
                    if (userRolesEntry != null)
                    {
                        IEnumerable<XElement> userRolesList = userRolesEntry.Elements("UserRole");
                        foreach (var userRole in userRolesList)
                        {
                            NtiUserRoleI18N ur = new NtiUserRoleI18N();
                            // The role is added before its fields are read, so an entry with
                            // missing or unparsable children still appears with default values.
                            UserRoleFile.UserRoles.AddLast(ur);
                            XElement urFieldEntry;

                            urFieldEntry = userRole.Element("Username");
                            if (urFieldEntry != null)
                            {
                                ur.Username = urFieldEntry.Value;
                            }

                            urFieldEntry = userRole.Element("EncryptedPassword");
                            if (urFieldEntry != null)
                            {
                                ur.EncryptedPassword = urFieldEntry.Value;
                            }

                            urFieldEntry = userRole.Element("UserType");
                            SytaDor.UserRole.UserRolesEnum userRoleEnum;
                            // This Enum.TryParse overload is case-sensitive and also accepts
                            // numeric text; an unknown name leaves UserType at its default.
                            if (urFieldEntry != null && Enum.TryParse<SytaDor.UserRole.UserRolesEnum>(urFieldEntry.Value, out userRoleEnum))
                            {
                                ur.UserType = userRoleEnum;
                            }

                            urFieldEntry = userRole.Element("EncodeType");
                            RoleEncodingType roleEncodingType;
                            if (urFieldEntry != null && Enum.TryParse<RoleEncodingType>(urFieldEntry.Value, out roleEncodingType))
                            {
                                ur.EncodeType = roleEncodingType;
                            }

                            urFieldEntry = userRole.Element("ModifiedDate");
                            if (urFieldEntry != null)
                            {
                                // XmlConvert.ToDateTime throws FormatException on malformed text,
                                // which aborts the whole load. Utc mode converts the parsed time
                                // to UTC, matching how SaveToXml writes it.
                                ur.ModifiedDate = XmlConvert.ToDateTime(urFieldEntry.Value, XmlDateTimeSerializationMode.Utc);
                            }
                        }
                    }
                }
            }

            return true;
        }

        public override bool SaveToXml(CancellationToken ct, XDocument xDoc)
        {
            // Nothing is written when globalConfig is missing; XrtSettings is created if absent,
            // so roles can be stored without a prior settings save.
            var globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                XElement xrtSettings = globalConfig.Element("XrtSettings");
                if (xrtSettings==null)
                {
                    xrtSettings = new XElement("XrtSettings");
                    globalConfig.Add(xrtSettings);
                }


                // Enum values are written by name, which the Enum.TryParse calls in LoadFromXml
                // read back; a null Username or EncryptedPassword throws NullReferenceException at
                // the ToString call.
                XElement userRoles = new XElement("UserRoles",
                      this.UserRoleFile.UserRoles.Select(ur =>
                      new XElement("UserRole",
                          new XElement("Username", ur.Username.ToString(CultureInfo.InvariantCulture)),
                          new XElement("EncryptedPassword", ur.EncryptedPassword.ToString(CultureInfo.InvariantCulture)),
                          new XElement("UserType", ur.UserType.ToString()),
                          new XElement("EncodeType", ur.EncodeType.ToString()),
                          new XElement("ModifiedDate", XmlConvert.ToString(ur.ModifiedDate, XmlDateTimeSerializationMode.Utc)))));

                // Replace what's currently there
                var userRolesEntry = xrtSettings.Element("UserRoles");
                if (userRolesEntry != null)
                {
                    // Only the UserRoles child is replaced, so the other XrtSettings values stay;
                    // the new list is appended after them.
                    userRolesEntry.Remove();
                }
                xrtSettings.Add(userRoles);
            }

            return true;
        }
    }
}
