/*
 * One user record of the I18N role file: name, encrypted password, role, text encoding and
 * modification time. It does not override Equals, so two instances compare by reference.
 */
using System;

namespace SytaDor.auth
{
    public class NtiUserRoleI18N : INtiNetMsgElement, INtiUserRole
    {
        public const int REC_VERSION = 1;

        public string Username { get; set; }
        public string EncryptedPassword { get; set; }
        public UserRole.UserRolesEnum UserType { get; set; }
        public RoleEncodingType EncodeType { get; set; }
        public DateTime ModifiedDate { get; set; }

        public NtiUserRoleI18N()
        {
            // New records default to the Admin role and UTF-8 encoding.
            UserType = UserRole.UserRolesEnum.Admin;
            EncodeType = RoleEncodingType.Utf8;
        }

        /// <summary>
        /// Copies every property except ModifiedDate, which stays at its default value.
        /// </summary>
        public NtiUserRoleI18N(NtiUserRoleI18N ur)
        {
            Username = ur.Username;
            EncryptedPassword = ur.EncryptedPassword;
            UserType = ur.UserType;
            EncodeType = ur.EncodeType;
        }

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Returns the name, so a list of records displays usernames.
        /// </summary>
        public override string ToString()
        {
            return Username;
        }
    }
}
