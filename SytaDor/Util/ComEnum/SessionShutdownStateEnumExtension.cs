/*
 * Turns a SessionShutdownEnum value into display text by looking up a translated string through
 * Translator.Lang for each listed member. Each resource key is the prefix @SessionShutdownEnum_
 * followed by the member name spelled exactly as declared, so mixed-case names such as
 * Busy_Q_Kickout keep their case in the key. Unset is the one exception and uses UNSET. Values
 * without a case reuse the Unset text.
 */
using System.Text;

namespace SytaDor.Util.ComEnum {
    public static class SessionShutdownStateEnumExtension {

        /// <summary>
        /// The lookup runs on every call and nothing is cached here, so a caller that stores the
        /// returned string keeps the text as it was at the time of the lookup.
        /// </summary>
        public static string Description(this SessionShutdownEnum shutdownState) {
            // Every branch, the default included, overwrites this empty value, so the initial
            // empty string is never what the method returns.
            string desc = string.Empty;
            switch (shutdownState) {
                // Unset uses the upper-case key UNSET rather than the member's own spelling, and
                // the default branch relies on the same key.
                case SessionShutdownEnum.Unset:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_UNSET");
                    break;
                // The order of the cases carries no meaning because each label is a separate
                // constant, so cases can be reordered or regrouped without changing any result.
                case SessionShutdownEnum.Normal_Shutdown:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_Normal_Shutdown");
                    break;
                case SessionShutdownEnum.Error_Shutdown:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_Error_Shutdown");
                    break;
                case SessionShutdownEnum.Error_No_Reply_From_Radio:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_Error_No_Reply_From_Radio");
                    break;
                case SessionShutdownEnum.Error_No_Stored_Request:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_Error_No_Stored_Request");
                    break;
                // The Busy_Q members use mixed case while BUSY_Q_NO_PHONECALLS is in capitals, and
                // each key copies its member's spelling exactly, so renaming a member means
                // renaming its resource key to match.
                case SessionShutdownEnum.Busy_Q_Tgt_Already_In_Q:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_Busy_Q_Tgt_Already_In_Q");
                    break;
                case SessionShutdownEnum.Busy_Q_Kickout:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_Busy_Q_Kickout");
                    break;
                // From here on the member names are upper case, and each key repeats the name
                // unchanged after the prefix.
                case SessionShutdownEnum.SUB_NO_ANSWER:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_SUB_NO_ANSWER");
                    break;
                case SessionShutdownEnum.SUB_NO_LRRP:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_SUB_NO_LRRP");
                    break;
                case SessionShutdownEnum.BUSY_Q_NO_PHONECALLS:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_BUSY_Q_NO_PHONECALLS");
                    break;
                case SessionShutdownEnum.CRC_NOT_MATCHED:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_CRC_NOT_MATCHED");
                    break;
                case SessionShutdownEnum.INCOMPLETE_OR_NOT_VERIFIED:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_INCOMPLETE_OR_NOT_VERIFIED");
                    break;
                case SessionShutdownEnum.INCORRECT_NUMBER_OF_PACKETS:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_INCORRECT_NUMBER_OF_PACKETS");
                    break;
                case SessionShutdownEnum.INVALID_ESN:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_INVALID_ESN");
                    break;
                case SessionShutdownEnum.INVALID_GID:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_INVALID_GID");
                    break;
                case SessionShutdownEnum.INVALID_SUID:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_INVALID_SUID");
                    break;
                case SessionShutdownEnum.LOW_BATTERY:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_LOW_BATTERY");
                    break;
                case SessionShutdownEnum.NO_RESOURCE_FOUND:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_NO_RESOURCE_FOUND");
                    break;
                case SessionShutdownEnum.RADIO_INCAPABLE_OF_RECEIVING_DATA:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_RADIO_INCAPABLE_OF_RECEIVING_DATA");
                    break;
                case SessionShutdownEnum.NO_DATA_TO_SEND:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_NO_DATA_TO_SEND");
                    break;
                case SessionShutdownEnum.SITE_RESTRICT:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_SITE_RESTRICT");
                    break;
                case SessionShutdownEnum.TARGET_RADIO_NAK:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_TARGET_RADIO_NAK");
                    break;
                case SessionShutdownEnum.UNIT_DEREGISTERED:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_UNIT_DEREGISTERED");
                    break;
                case SessionShutdownEnum.UNKNOWN_SUID:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_UNKNOWN_SUID");
                    break;
                case SessionShutdownEnum.USER_INIT_CALL_CANCELLED_LRRP:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_USER_INIT_CALL_CANCELLED_LRRP");
                    break;
                case SessionShutdownEnum.VALID_REGISTRATION:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_VALID_REGISTRATION");
                    break;
                case SessionShutdownEnum.WRONG_CODEPLUG_VERSION:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_WRONG_CODEPLUG_VERSION");
                    break;
                case SessionShutdownEnum.WRONG_MODEL:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_WRONG_MODEL");
                    break;
                case SessionShutdownEnum.UNKNOWN_GID:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_UNKNOWN_GID");
                    break;
                case SessionShutdownEnum.PSN_REG_EXPECTED:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_PSN_REG_EXPECTED");
                    break;
                case SessionShutdownEnum.PSN_REG_INVALID:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_PSN_REG_INVALID");
                    break;
                // To add a member, add a case here and a resource key in the same prefix-plus-name
                // form; without the case the member falls to the default and shows the Unset text.
                case SessionShutdownEnum.SITE_GROUP_RESTRICT:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_SITE_GROUP_RESTRICT");
                    break;
                // Covers members that have no case and integers cast to the enum outside its
                // defined values; both show the Unset text, so on screen they look the same as a
                // real Unset state.
                default:
                    desc = Translator.Lang.GetString("@SessionShutdownEnum_UNSET");
                    break;
            }
            return desc;
        }
    }
}
