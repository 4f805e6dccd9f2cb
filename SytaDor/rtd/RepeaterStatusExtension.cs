/*
 * Turns a RepeaterStatus value into translated display text, giving each of the four listed
 * statuses its own numbered resource key.
 */
using System.Text;

namespace SytaDor.rtd
{
    public static class RepeaterStatusExtension {

        public static string Description(this RepeaterStatus status) {
            string desc = string.Empty;
            // The switch has no default branch, so any other value, including an integer cast
            // outside the enum, returns the empty string set before the switch.
            switch (status) {
                case rtd.RepeaterStatus.PM_PS_DISABLED:
                    desc = SytaDor.Translator.Lang.GetString("@RepeaterStatusExtension_KEY_1");
                    break;
                case rtd.RepeaterStatus.PM_PS_ENABLED:
                    desc = SytaDor.Translator.Lang.GetString("@RepeaterStatusExtension_KEY_2");
                    break;
                case rtd.RepeaterStatus.PM_PS_KNOCKED_DOWN:
                    desc = SytaDor.Translator.Lang.GetString("@RepeaterStatusExtension_KEY_3");
                    break;
                case rtd.RepeaterStatus.PM_PS_LOCKED:
                    desc = SytaDor.Translator.Lang.GetString("@RepeaterStatusExtension_KEY_4");
                    break;
            }
            return desc;
        }
    }

}
