/*
 * Turns an EmergencyConfigErrorEnum value into display text by looking up a translated string
 * through Translator.Lang. Each listed error has its own numbered resource key, and the numbers
 * follow the order of the cases, not the enum member names.
 */
using System.Text;

namespace SytaDor.Util.ComEnum
{
    public static class EmergencyConfigErrorEnumExtension
    {
        public static string Description(this EmergencyConfigErrorEnum error)
        {
            string errorMsg = string.Empty;
            // Adding an enum member needs both a new case and a new resource key; without them the
            // member shows the generic default text.
            switch (error)
            {
                case EmergencyConfigErrorEnum.ERR_UNKNOWN_SOURCE:
                    errorMsg = Translator.Lang.GetString("@EmergencyConfigErrorEnumExtension_KEY_1");
                    break;

                case EmergencyConfigErrorEnum.ERR_UNKNOWN_TARGET:
                    errorMsg = Translator.Lang.GetString("@EmergencyConfigErrorEnumExtension_KEY_2");
                    break;

                case EmergencyConfigErrorEnum.ERR_SOURCE_DISABLED:
                    errorMsg = Translator.Lang.GetString("@EmergencyConfigErrorEnumExtension_KEY_3");
                    break;

                case EmergencyConfigErrorEnum.ERR_TARGET_DISABLED:
                    errorMsg = Translator.Lang.GetString("@EmergencyConfigErrorEnumExtension_KEY_4");
                    break;

                case EmergencyConfigErrorEnum.ERR_SOURCE_NOT_AUTHORIZED:
                    errorMsg = Translator.Lang.GetString("@EmergencyConfigErrorEnumExtension_KEY_5");
                    break;

                case EmergencyConfigErrorEnum.ERR_EMER_ALERT_TARGET_NOT_DEFAULT_EMER_ALERT_GROUP:
                    errorMsg = Translator.Lang.GetString("@EmergencyConfigErrorEnumExtension_KEY_6");
                    break;

                case EmergencyConfigErrorEnum.ERR_SOURCE_NOT_REGISTERED_ON_TARGET_GROUP:
                    errorMsg = Translator.Lang.GetString("@EmergencyConfigErrorEnumExtension_KEY_7");
                    break;

                // Any value without a case gets the KEY_8 text, and this includes an integer cast
                // to the enum outside its defined members.
                default:
                    errorMsg = Translator.Lang.GetString("@EmergencyConfigErrorEnumExtension_KEY_8");
                    break;
            }
            return errorMsg;
        }
    }
}
