/*
 * Turns a PrivateDatapathRegistrationStatusCode into a localized description. Each named status
 * code maps to its own Translator key through a switch, and any value not named in the switch,
 * such as an out-of-range integer cast to the enum, falls to the default branch. The text comes
 * from Translator.Lang.GetString, so its wording follows the active language rather than anything
 * stored with the code.
 */
using System.Text;

namespace SytaDor.EventLog
{
    public static class PrivateDatapathRegistrationResponseExtension
    {
        /// <summary>
        /// Called as status.Description(); every branch, default included, assigns returnString, so
        /// the empty initial value is never what the switch leaves behind.
        /// </summary>
        public static string Description(this PrivateDatapathRegistrationStatusCode response)
        {
            string returnString = string.Empty;

            switch (response)
            {
                // NoError has its own description, so a successful registration also yields
                // readable text.
                case PrivateDatapathRegistrationStatusCode.NoError:
                    {
                        returnString = Translator.Lang.GetString("@AdccDatapathRegistrationEvent_NoError");
                        break;
                    }
                case PrivateDatapathRegistrationStatusCode.UnknownSuid:
                    {
                        returnString = Translator.Lang.GetString("@AdccDatapathRegistrationEvent_UnknownSuid");
                        break;
                    }
                case PrivateDatapathRegistrationStatusCode.SuidDisabled:
                    {
                        returnString = Translator.Lang.GetString("@AdccDatapathRegistrationEvent_SuidDisabled");
                        break;
                    }
                case PrivateDatapathRegistrationStatusCode.NoResourcesAvailable:
                    {
                        returnString = Translator.Lang.GetString("@AdccDatapathRegistrationEvent_NoResourcesAvailable");
                        break;
                    }
                case PrivateDatapathRegistrationStatusCode.XrtUserNotAuthorized:
                    {
                        returnString = Translator.Lang.GetString("@AdccDatapathRegistrationEvent_XrtUserNotAuthorized");
                        break;
                    }
                case PrivateDatapathRegistrationStatusCode.SuidNotAuthorized:
                    {
                        returnString = Translator.Lang.GetString("@AdccDatapathRegistrationEvent_SuidNotAuthorized");
                        break;
                    }
                case PrivateDatapathRegistrationStatusCode.InsufficientClientPrivileges:
                    {
                        returnString = Translator.Lang.GetString("@AdccDatapathRegistrationEvent_InsufficientClientPrivileges");
                        break;
                    }
                case PrivateDatapathRegistrationStatusCode.ConfigurationError:
                    {
                        returnString = Translator.Lang.GetString("@AdccDatapathRegistrationEvent_ConfigurationError");
                        break;
                    }
                // UnknownError and the default branch share one key, so an unrecognized code reads
                // the same as an explicit unknown error.
                case PrivateDatapathRegistrationStatusCode.UnknownError:
                    {
                        returnString = Translator.Lang.GetString("@AdccDatapathRegistrationEvent_UnknownError");
                        break;
                    }
                default:
                    returnString = Translator.Lang.GetString("@AdccDatapathRegistrationEvent_UnknownError");
                    break;
            }

            return returnString;
        }
    }
}
