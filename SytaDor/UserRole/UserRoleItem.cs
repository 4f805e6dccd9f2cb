/*
 * Wraps a role so that list controls display its Description() text.
 */
namespace SytaDor.UserRole
{
    public class UserRoleItem
    {        
        public UserRolesEnum Role{ get; set; }

        public override string ToString()
        {
            return Role.Description();
        }
    }
}
