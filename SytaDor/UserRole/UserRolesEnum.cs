/*
 * Lists user roles with fixed values 0 to 3, where Admin is 0.
 */
namespace SytaDor.UserRole
{
    public enum UserRolesEnum
    {
        Admin = 0,
        Manager = 1,
        Accountant = 2,
        Monitor = 3
    }
}
