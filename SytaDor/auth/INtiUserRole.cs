/*
 * Declares role text encodings, SmallAscii (0) and Utf8 (1), and a user entry with a name, an
 * encrypted password and a role.
 */
using SytaDor.UserRole;

namespace SytaDor.auth
{
    public enum RoleEncodingType
    {
        SmallAscii = 0,
        Utf8
    }

    public interface INtiUserRole
    {
        string Username { get; set; }
        string EncryptedPassword { get; set; }
        UserRolesEnum UserType { get; set; }
    }
}
