/*
 * Turns a user role value into display text by asking the shared translator for one key per role.
 * A single extension method does this, so any role value can be shown to users without its own
 * lookup code.
 */
using System.Text;

namespace SytaDor.UserRole
{
    public static class UserRoleExtension
    {
        /// <summary>
        /// Values not listed get the KEY_5 text. GetRoleFromString never returns such a value,
        /// because it only loops over defined members.
        /// </summary>
        public static string Description(this UserRolesEnum uRole)
        {
            // Every switch branch, including default, overwrites this value, so the starting empty
            // string is never what gets returned.
            string result = string.Empty;

            switch (uRole)
            {
                // The text is fetched from the translator on every call. Nothing is cached in this
                // method.
                case UserRolesEnum.Admin:
                    result = SytaDor.Translator.Lang.GetString("@UserRoleExtension_KEY_1");
                    break;
                case UserRolesEnum.Manager:
                    result = SytaDor.Translator.Lang.GetString("@UserRoleExtension_KEY_2");
                    break;
                case UserRolesEnum.Monitor:
                    result = SytaDor.Translator.Lang.GetString("@UserRoleExtension_KEY_3");
                    break;
                case UserRolesEnum.Accountant:
                    result = SytaDor.Translator.Lang.GetString("@UserRoleExtension_KEY_4");
                    break;
                default:
                    result = SytaDor.Translator.Lang.GetString("@UserRoleExtension_KEY_5");
                    break;
            }

            return result;
        }        
    }
}
