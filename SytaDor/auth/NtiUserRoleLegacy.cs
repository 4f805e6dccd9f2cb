/*
 * One user record of the legacy role file, holding a name, an encrypted password and a role that
 * defaults to Admin; ToString shows the name.
 */
namespace SytaDor.auth
{
    public class NtiUserRoleLegacy : INtiNetMsgElement, INtiUserRole
    {
        public string Username { get; set; }
        public string EncryptedPassword { get; set; }
        public UserRole.UserRolesEnum UserType { get; set; }

        public NtiUserRoleLegacy()
        {
            UserType = UserRole.UserRolesEnum.Admin;
        }

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public override string ToString()
        {
            return Username;
        }

        /// <summary>
        /// Records are equal only when name, encrypted password and role all match, with two null
        /// strings counting as equal; null or an object of another type is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            NtiUserRoleLegacy cOTypeLegacy = obj as NtiUserRoleLegacy;
            if (cOTypeLegacy == null)
            {
                return false;
            }
            bool res = true;
            res &= Username == cOTypeLegacy.Username;
            res &= EncryptedPassword == cOTypeLegacy.EncryptedPassword;
            res &= UserType == cOTypeLegacy.UserType;
            return res;
        }
    }
}
