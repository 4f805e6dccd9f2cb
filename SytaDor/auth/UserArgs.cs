/*
 * Plain holder for a username and current and legacy encrypted passwords, all empty by default.
 */
namespace SytaDor.auth
{
    public class UserArgs
    {
        public string Username = "";
        public string EncryptedPassword = "";
        public string EncryptedPasswordLegacy = "";

        public UserArgs() { }
    }
}
