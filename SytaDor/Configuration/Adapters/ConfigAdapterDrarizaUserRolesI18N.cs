/*
 * Moves the internationalised user-role file between three places: a device reached over an NNM
 * connection, the UserRoleFile property, and the globalConfig/Nti/UserRoles section of an XML
 * document. LoadLegacy and LoadFromXml each replace UserRoleFile, and SaveLegacy and SaveToXml
 * read it, so a save writes whatever the last load or the constructor left there. Each role is one
 * UserRole element with Username, EncryptedPassword, UserType, EncodeType and ModifiedDate
 * children. Load and save use the same names and the same UTC date mode, so a saved document reads
 * back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SytaDor.auth;
using SytaDor.UserRole;
using SytaDor.Util.Communication;
using System.Threading;
namespace SytaDor.Configuration.Adapters
{
    public class ConfigAdapterDrarizaUserRolesI18N : SytaDor.Configuration.Adapters.ConfigAdapter
    {
        #region Properties
        /// <summary>
        /// SaveToXml enumerates its UserRoles, so it must be set before that call.
        /// </summary>
        public SytaDor.auth.NtiUserRoleFileI18N UserRoleFile { get; private set; }
        #endregion // Properties

        #region Constructors
        /// <summary>
        /// Leaves UserRoleFile null until a load runs.
        /// </summary>
        public ConfigAdapterDrarizaUserRolesI18N() { }

        public ConfigAdapterDrarizaUserRolesI18N(SytaDor.auth.NtiUserRoleFileI18N userRoleFile)
        {
            this.UserRoleFile = userRoleFile;
        }
        #endregion // Constructors

        #region From legacy NNM
        /// <summary>
        /// Keeps the file from the reply. The helper gets 5000 and 3, where the non-I18N adapter
        /// passes 1500. The as cast turns a missing reply, or a reply of another type, into false
        /// and leaves UserRoleFile unchanged.
        /// </summary>
        public override bool LoadLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            bool success = false;
            NnmUserRolesReqI18N req = new NnmUserRolesReqI18N();

            var obj = NnmCommHelper.DoNnmTransaction(ct, connection, req, 5000, 3) as NnmUserRolesRespI18N;
            if (obj != null)
            {
                this.UserRoleFile = obj.UserRoleFile;
                success = true;
            }
            return success;
        }

        public override bool SaveLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            NnmUserRolesSaveI18N assignReq = new NnmUserRolesSaveI18N();
            assignReq.UserRoleFile = this.UserRoleFile;

            // Only an NnmAck reply counts as success.
            return (NnmCommHelper.DoNnmTransaction(ct, connection, assignReq, 5000, 3) as NnmAck != null);
        }
        #endregion

        #region From XDocument

        public override bool LoadFromXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            // A fresh empty file replaces the old one first. A document without the globalConfig,
            // Nti or UserRoles element still returns true, but with no roles.
            this.UserRoleFile = new SytaDor.auth.NtiUserRoleFileI18N();
            var globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                var ntiConfig = globalConfig.Element("Nti");
                if (ntiConfig != null)
                {
                    var urEles = ntiConfig.Element("UserRoles");
                    if (urEles != null)
                    {
                        var urEle = urEles.Elements("UserRole");
                        foreach (var ele in urEle)
                        {
                            SytaDor.auth.NtiUserRoleI18N ur = new SytaDor.auth.NtiUserRoleI18N();
                            // Each UserRole element yields one entry in document order, even when
                            // none of its children are present.
                            this.UserRoleFile.UserRoles.AddLast(ur);

                            {
                                var userEle = ele.Element("Username");
                                if (userEle != null)
                                {
                                    ur.Username = userEle.Value;
                                }
                            }
                            {
                                var pwdEle = ele.Element("EncryptedPassword");
                                if (pwdEle != null)
                                {
                                    ur.EncryptedPassword = pwdEle.Value;
                                }
                            }
                            {
                                var uTypeEle = ele.Element("UserType");
                                UserRolesEnum uTypeEnm;
                                // An unknown enum name is skipped rather than rejected, so the
                                // role keeps its default UserType.
                                if (uTypeEle != null && Enum.TryParse<UserRolesEnum>(uTypeEle.Value, out uTypeEnm))
                                {
                                    ur.UserType = uTypeEnm;
                                }
                            }
                            {
                                var eTypeEle = ele.Element("EncodeType");
                                RoleEncodingType eTypeEnm;
                                if (eTypeEle != null && Enum.TryParse<RoleEncodingType>(eTypeEle.Value, out eTypeEnm))
                                {
                                    ur.EncodeType = eTypeEnm;
                                }
                            }
                            {
                                var mdEle = ele.Element("ModifiedDate");
                                if (mdEle != null)
                                {
                                    // Unlike the other fields this one is not guarded: a value
                                    // XmlConvert cannot read throws FormatException and ends the
                                    // whole load.
                                    ur.ModifiedDate = System.Xml.XmlConvert.ToDateTime(mdEle.Value, System.Xml.XmlDateTimeSerializationMode.Utc);
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        public override bool SaveToXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            // Without a globalConfig root nothing is written, yet true is still returned.
            var globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                var ntiConfig = globalConfig.Element("Nti");
                if (ntiConfig == null)
                {
                    // A missing Nti section is created so the user roles have a parent.
                    ntiConfig = new System.Xml.Linq.XElement("Nti");
                    globalConfig.Add(ntiConfig);
                }

                // ToString is called on Username and EncryptedPassword, so each role needs both
                // non-null. Enums are written by name, the form LoadFromXml parses back.
                var urEle = new System.Xml.Linq.XElement("UserRoles",
                    from ur in this.UserRoleFile.UserRoles
                    select new System.Xml.Linq.XElement("UserRole",
                        new System.Xml.Linq.XElement("Username", ur.Username.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("EncryptedPassword", ur.EncryptedPassword.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("UserType", ur.UserType.ToString()),
                        new System.Xml.Linq.XElement("EncodeType", ur.EncodeType.ToString()),
                        new System.Xml.Linq.XElement("ModifiedDate", System.Xml.XmlConvert.ToString(ur.ModifiedDate, System.Xml.XmlDateTimeSerializationMode.Utc))
                    ) // overall element end
                );

                // remove if exist already and add new one at the end
                var currUrEle = ntiConfig.Element("UserRoles");
                if (currUrEle != null)
                {
                    // The old section is dropped so Nti holds a single UserRoles child after the
                    // save.
                    currUrEle.Remove();
                }

                ntiConfig.Add(urEle);
            }
            return true;
        }
        #endregion
    }
}
