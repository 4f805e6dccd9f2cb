/*
 * Turns controller alert values into display text and lists which alerts apply to the running
 * application. Every path keys on AppIdentifier.Instance.AppType: DRARIZA and XRT each get their
 * own switch and alert list. Any other type gets an empty description or an empty list. Text comes
 * from Translator.Lang by resource key. Any value without its own case falls back to the formatted
 * unknown-alert text, which shows the value in hex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SytaDor.Util;
using ComEnum = SytaDor.Util.ComEnum;
namespace SytaDor.AlertsAlarms
{
    /// <summary>
    /// This contains the extension methods for ControllerAlert.cs that are exported to reduce resources clutter.
    /// </summary>
    public static class ControllerAlertExtension
    {
        /// <summary>
        /// This is a generic method to get the two digit hexa decimal string value of alert code
        /// </summary>
        /// <param name="alertCode"></param>
        /// <returns>The value in "0x{val}" format</returns>
        public static string AlertCodeStr(int alertCode)
        {
            // X2 pads the value to at least two upper-case hex digits. For example, 10 gives
            // "0x0A" and 300 gives "0x12C".
            StringBuilder sb = new StringBuilder();
            sb.Append("0x");
            sb.Append(string.Format("{0:X2}",alertCode));
            return sb.ToString();
        }

        /// <summary>
        /// This method is to get the description of a alert from integer value. 
        /// If the ControllerAlert class doesn't contain a specific value, this method returns
        /// an unknown value message.
        /// </summary>
        /// <returns>Description of the ControllerAlert</returns>
        public static string Description(int val)
        {
            string description = string.Empty;
            // Values 11 to 15 are defined, so they take this branch, and then reach the default
            // case in both switches.
            if (Enum.IsDefined(typeof(ControllerAlert), val))
            {
                description = Description((ControllerAlert)val);
            }
            else
            {
                // An undefined value, such as 20, is shown as hex "14" inside the unknown-alert
                // text.
                description = string.Format(Translator.Lang.GetString("@AlertAlarmNameManager_KEY_1"), val.ToString("X2"));    // Unknown (Value = 0x{0})
            }

            return description;
        }

        /// <summary>
        /// Get the allowed values for the Alert messages based on the Device Type
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<ControllerAlert> GetValues()
        {
            List<ControllerAlert> returnList = new List<ControllerAlert>();
            // A new list is built on each call. DRARIZA gets alerts 1 through 10.
            if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.DRARIZA)
            {
                returnList.Add(ControllerAlert.ControlChannelLost);
                returnList.Add(ControllerAlert.RepeaterAlarmDetected);
                returnList.Add(ControllerAlert.RemoteSiteConnectionLost);
                returnList.Add(ControllerAlert.SecondaryControllerActive);
                returnList.Add(ControllerAlert.SecondaryControllerMissing);
                returnList.Add(ControllerAlert.EmergencyConfigError);
                returnList.Add(ControllerAlert.SystemHealthWarning);
                returnList.Add(ControllerAlert.SystemHealthIssue);
                returnList.Add(ControllerAlert.RepeaterConnectPlusModeError);
                returnList.Add(ControllerAlert.NtpServerConflict);
            }
            else if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT)
            {
                // XRT gets six alerts. It leaves out ControlChannelLost, RepeaterAlarmDetected,
                // EmergencyConfigError and RepeaterConnectPlusModeError.
                returnList.Add(ControllerAlert.RemoteSiteConnectionLost);
                returnList.Add(ControllerAlert.SecondaryControllerActive);
                returnList.Add(ControllerAlert.SecondaryControllerMissing);
                returnList.Add(ControllerAlert.SystemHealthWarning);
                returnList.Add(ControllerAlert.SystemHealthIssue);
                returnList.Add(ControllerAlert.NtpServerConflict);
            }

            // For any other application type the list is empty.
            return returnList;
        }

        public static string Description(this ControllerAlert alert)
        {
            string description = string.Empty;
            // If the application type is neither DRARIZA nor XRT, the result stays an empty
            // string.
            if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.DRARIZA)
            {
                description = GetDrarizaDescription(alert);
            }
            else if (AppIdentifier.Instance.AppType == ComEnum.DeviceTypeEnum.XRT)
            {
                description = GetXrtDescription(alert);
            }

            return description;
        }

        public static string GetDrarizaDescription(this ControllerAlert alert)
        {
            string description = string.Empty;
            switch (alert)
            {
                case ControllerAlert.ControlChannelLost:
                    description = Translator.Lang.GetString("@ControlChannelLost");
                    break;
                case ControllerAlert.RepeaterAlarmDetected:
                    description = Translator.Lang.GetString("@RepeaterAlarmDetected");
                    break;
                case ControllerAlert.RemoteSiteConnectionLost:
                    description = Translator.Lang.GetString("@RemoteSiteConnectionLost");
                    break;
                case ControllerAlert.SecondaryControllerActive:
                    description = Translator.Lang.GetString("@SecondaryControllerActive");
                    break;
                case ControllerAlert.SecondaryControllerMissing:
                    description = Translator.Lang.GetString("@SecondaryControllerMissing");
                    break;
                case ControllerAlert.EmergencyConfigError:
                    description = Translator.Lang.GetString("@EmergencyConfigError");
                    break;
                case ControllerAlert.SystemHealthWarning:
                    description = Translator.Lang.GetString("@SystemHealthWarning");
                    break;
                case ControllerAlert.SystemHealthIssue:
                    // The resource text holds a placeholder, which is filled with an empty string
                    // here.
                    description = string.Format(Translator.Lang.GetString("@SystemHealthIssue"), string.Empty);
                    break;
                case ControllerAlert.RepeaterConnectPlusModeError:
                    description = Translator.Lang.GetString("@RepeaterConnectPlusModeError");
                    break;
                case ControllerAlert.NtpServerConflict:
                    description = Translator.Lang.GetString("@NtpServerConflictAlert");
                    break;
                default:
                    description = string.Format(Translator.Lang.GetString("@AlertAlarmNameManager_KEY_1"), ((int)alert).ToString("X2"));    // Unknown (Value = 0x{0})
                    break;
            }

            return description;
        }

        /// <summary>
        /// ControlChannelLost, RepeaterAlarmDetected and RepeaterConnectPlusModeError have no case
        /// here, so under XRT they are shown as unknown. EmergencyConfigError does have text, even
        /// though GetValues does not offer it for XRT.
        /// </summary>
        public static string GetXrtDescription(this ControllerAlert alert)
        {
            string description = string.Empty;
            switch (alert)
            {
                case ControllerAlert.RemoteSiteConnectionLost:
                    description = Translator.Lang.GetString("@RemoteSiteConnectionLost");
                    break;
                case ControllerAlert.SecondaryControllerActive:
                    // Under XRT the two secondary-controller alerts use the gateway wording keys.
                    description = Translator.Lang.GetString("@SecondaryGatewayActive");
                    break;
                case ControllerAlert.SecondaryControllerMissing:
                    description = Translator.Lang.GetString("@SecondaryGatewayMissing");
                    break;
                case ControllerAlert.EmergencyConfigError:
                    description = Translator.Lang.GetString("@EmergencyConfigError");
                    break;
                case ControllerAlert.SystemHealthWarning:
                    description = Translator.Lang.GetString("@SystemHealthWarning");
                    break;
                case ControllerAlert.SystemHealthIssue:
                    description = string.Format(Translator.Lang.GetString("@SystemHealthIssue"), string.Empty);
                    break;
                case ControllerAlert.NtpServerConflict:
                    description = Translator.Lang.GetString("@NtpServerConflictAlert");
                    break;
                default:
                    description = string.Format(Translator.Lang.GetString("@AlertAlarmNameManager_KEY_1"), ((int)alert).ToString("X2"));    // Unknown (Value = 0x{0})
                    break;
            }

            return description;
        }
        
    }
}
