/*
 * Extension method that turns a FailoverState value into a localized display string through
 * translator keys.
 */
using System.Text;

namespace SytaDor.Failover
{
    public static class FailoverStateExtension
    {
        /// <summary>
        /// Returns a descriptive string representing a FailoverState
        /// </summary>
        /// <param name="failoverState"></param>
        /// <returns></returns>
        public static string Description(this FailoverState failoverState)
        {
            string desc = string.Empty;
            // Active and Inactive have their own keys. Every other value, including an undefined
            // cast, falls back to the Unknown text.
            switch (failoverState)
            {
                case FailoverState.Active:
                    desc = Translator.Lang.GetString("@FailoverStateExtension_Active");
                    break;
                case FailoverState.Inactive:
                    desc = Translator.Lang.GetString("@FailoverStateExtension_Inactive");
                    break;
                default:
                    desc = Translator.Lang.GetString("@FailoverStateExtension_Unknown");
                    break;
            }
            return desc;
        }
    }
}
