/*
 * Extension method that turns a FailoverRole value into a localized display string by looking up a
 * translator key for that role.
 */
using System.Text;

namespace SytaDor.Failover
{
    public static class FailoverRoleExtension
    {
        /// <summary>
        /// Returns a descriptive string representing a FailoverRole
        /// </summary>
        /// <param name="failoverRole"></param>
        /// <returns></returns>
        public static string Description(this FailoverRole failoverRole) 
        {
            string desc = string.Empty;
            // StandAlone, Primary and Secondary each have their own key. Any other value,
            // including an integer cast to the enum that has no named member, gets the Unknown
            // text.
            switch (failoverRole)
            {
                case FailoverRole.StandAlone:
                    desc = Translator.Lang.GetString("@FailoverRoleExtension_Stand-alone");
                    break;
                case FailoverRole.Primary:
                    desc = Translator.Lang.GetString("@FailoverRoleExtension_Primary");
                    break;
                case FailoverRole.Secondary:
                    desc = Translator.Lang.GetString("@FailoverRoleExtension_Secondary");
                    break;
                default:
                    desc = Translator.Lang.GetString("@FailoverRoleExtension_Unknown");
                    break;
            }
            return desc;
        }
    }
}
