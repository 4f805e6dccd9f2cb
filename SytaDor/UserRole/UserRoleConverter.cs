/*
 * Maps between role names and UserRolesEnum values. GetRoleFromString matches a name against each
 * role's Description() text, and GetRoleFromUsEngString matches four fixed English names. Both
 * ignore letter case and fall back to Monitor when nothing matches. GetAllDescriptions lists the
 * Description() text of every role, which are the same strings GetRoleFromString compares against,
 * so any entry picked from that list converts back to its role.
 */
using System;
using System.Collections.Generic;

namespace SytaDor.UserRole
{
    public static class UserRoleConverter
    {
        public static UserRolesEnum GetRoleFromString(string roleName)
        {
            UserRolesEnum outputRole = UserRolesEnum.Monitor;
            // Enum.GetValues yields the values sorted by their underlying number, and the break
            // keeps the first role whose description matches.
            foreach (UserRolesEnum role in Enum.GetValues(typeof(UserRolesEnum)))
            {
                if (roleName.ToLower().Equals(role.Description().ToLower()))
                {
                    outputRole = role;
                    break;
                }
            }
            return outputRole;
        }

        public static UserRolesEnum GetRoleFromUsEngString(string roleName)
        {
            UserRolesEnum outputRole = UserRolesEnum.Monitor;
            string upperCaseRoleName = roleName.ToUpper();
            if (upperCaseRoleName.Equals("ADMIN")) {
                outputRole = UserRolesEnum.Admin;
            }
            else if (upperCaseRoleName.Equals("MANAGER"))
            {
                outputRole = UserRolesEnum.Manager;
            }
            else if (upperCaseRoleName.Equals("ACCOUNTANT"))
            {
                outputRole = UserRolesEnum.Accountant;
            }
            else if (upperCaseRoleName.Equals("MONITOR"))
            {
                outputRole = UserRolesEnum.Monitor;
            }
            return outputRole;
        }
        
        public static List<string> GetAllDescriptions()
        {
            List<string> descriptions = new List<string>();            
            foreach (UserRolesEnum role in Enum.GetValues(typeof(UserRolesEnum)))
            {                                
                descriptions.Add(role.Description());
            }
            return descriptions;
        }


    }
}
