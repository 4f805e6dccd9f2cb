using System;

namespace SytaDor.AlertsAlarms
{
    /// <summary>
    /// This is the alert class containing properties like Alert Code and AlertName.
    /// </summary>
    public class NamedControllerAlert
    {
        public int AlertCode { get; set; }
        public string AlertCodeStr { get; set; }
        public string AlertName { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public NamedControllerAlert()
        {

        }

        /// <summary>
        /// Constructor that populates all the properties from the alert index and the
        /// ControllerAlert descriptions.
        /// </summary>
        /// <param name="alertIndex">Alert code Index</param>
        public NamedControllerAlert(int alertIndex)
        {
            this.AlertCode = alertIndex;
            this.AlertCodeStr = ControllerAlertExtension.AlertCodeStr(alertIndex);
            this.AlertName = ControllerAlertExtension.Description(alertIndex);
        }
    }
}
