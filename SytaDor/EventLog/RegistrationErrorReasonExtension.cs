/*
 * Turns an ErrorType registration error code into its localized description for display. Each
 * listed code maps to one resource key. ErrorType.Unknown and the default branch share the same
 * unknown key, so any unlisted code reads the same as Unknown.
 */
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public static class RegistrationErrorReasonExtension
    {
        public static string Description(this ErrorType errorType)
        {
            // Overwritten on every path because the switch has a default branch, so the empty
            // string is never returned.
            string retVal = string.Empty;
            switch (errorType)
            {
                case ErrorType.Unknown:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_Unknown");
                    break;
                case ErrorType.EsnRegistrationExpected:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_EsnRegExpected");
                    break;
                case ErrorType.PsnRegistrationExpected:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_PsnRegExpected");
                    break;
                case ErrorType.InvalidEsnRegistration:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_InvalidEsnReg");
                    break;
                case ErrorType.InvalidPsnRegistration:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_InvalidPsnReg");
                    break;
                case ErrorType.InvalidSuId:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_InvalidSuId");
                    break;
                case ErrorType.InvalidTgId:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_InvalidTgId");
                    break;
                case ErrorType.SuIdNotFound:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_SuIdNotFound");
                    break;
                case ErrorType.TgIdNotFound:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_TgIdNotFound");
                    break;
                case ErrorType.PsnNotFound:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_PsnNotFound");
                    break;
                case ErrorType.GroupSiteRestricted:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_GroupSiteRestricted");
                    break;
                // Catches any value outside the listed cases, such as an integer cast to ErrorType
                // that names no member.
                default:
                    retVal = Translator.Lang.GetString("@NtiRegistrationErrorEvent_Unknown");
                    break;
            }

            return retVal;
        }
    }
}
