using System;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using SytaDor.auth;
using SytaDor.Configuration.Adapters;

namespace SiteController
{
    /// <summary>
    /// The login accounts as the site's configuration file holds them (globalConfig/Nti/UserRoles),
    /// written and read through the project's own user-role adapter.
    /// </summary>
    public partial class SiteState
    {
        /// <summary>
        /// Adds the UserRoles section, made from copies of the accounts, to a configuration document.
        /// </summary>
        public void WriteAccounts(XDocument config)
        {
            NtiUserRoleFileI18N file = new NtiUserRoleFileI18N();
            foreach (NtiUserRoleI18N account in Accounts)
            {
                file.UserRoles.AddLast(new NtiUserRoleI18N(account) { ModifiedDate = account.ModifiedDate });
            }
            new ConfigAdapterDrarizaUserRolesI18N(file).SaveToXml(CancellationToken.None, config);
        }

        /// <summary>
        /// Takes the accounts from an uploaded configuration document when it holds a UserRoles
        /// section (a document without one leaves them as they are). The site refuses a file with
        /// an account that has no name or password, or a name twice: false, nothing changed.
        /// </summary>
        public bool ReadAccounts(XDocument config)
        {
            XElement global = config.Element("globalConfig");
            XElement section = global == null ? null : global.Element("Nti");
            if (section == null || section.Element("UserRoles") == null)
            {
                return true;
            }

            ConfigAdapterDrarizaUserRolesI18N adapter = new ConfigAdapterDrarizaUserRolesI18N();
            adapter.LoadFromXml(CancellationToken.None, config);
            var accounts = adapter.UserRoleFile.UserRoles.ToList();
            if (accounts.Any(a => string.IsNullOrWhiteSpace(a.Username) || string.IsNullOrEmpty(a.EncryptedPassword))
                || accounts.Select(a => a.Username.ToLowerInvariant()).Distinct().Count() != accounts.Count)
            {
                return false;
            }

            Accounts = accounts;
            return true;
        }
    }
}
