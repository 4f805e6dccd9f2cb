/*
 * Holds the settings of one fault notification group: a title, a sender address, a
 * semicolon-separated recipient string, a subject prefix, the alert triggers, an enabled flag and
 * localized alert names. Equality and the hash code are built from the title, the two address
 * fields, the prefix and the triggers. IsEnabled and the localized names take part in neither. The
 * subject template text is looked up through the translator and depends on the running application
 * type.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SytaDor.AlertsAlarms
{
    /// <summary>
    /// Represents an NNM Fault Notification Group
    /// </summary>
    public class NtiFaultNotificationGroup
    {
        public const int FAULT_NOTIFICATION_VERSION = 4;
        /// <summary>
        /// Separator that EmailRecipientsArr uses to split the stored recipient string.
        /// </summary>
        public const Char EMAIL_ADDR_SEPARATION_CHAR = ';';
        protected string title = "";
        protected string emailFromAddress = "";
        protected string emailRecipients = "";
        protected string emailSubjectPrefix = "";
        /// <summary>
        /// Starts as an empty container, so a new group has no trigger alerts set.
        /// </summary>
        protected NtiAlarmsAlertsContainer triggers = new NtiAlarmsAlertsContainer();
        protected Dictionary<int, string> LocalizedAlertNamesDict = new Dictionary<int, string>();
        protected bool isEnabled;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string FromAddress
        {
            get { return emailFromAddress; }
            set { emailFromAddress = value; }
        }

        /// <summary>
        /// Splits the stored string again on every read. For example, "a;b" gives two entries,
        /// while an empty string gives an array holding a single empty entry.
        /// </summary>
        public string[] EmailRecipientsArr
        {
            get { return emailRecipients.Split(EMAIL_ADDR_SEPARATION_CHAR); }
        }

        public string EmailRecipients
        {
            get { return emailRecipients; }
            set { emailRecipients = value; }
        }

        public string EmailSubjectPrefix
        {
            get { return emailSubjectPrefix; }
            set { emailSubjectPrefix = value; }
        }

        public NtiAlarmsAlertsContainer Triggers
        {
            get { return triggers; }
            set { triggers = value; }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        public Dictionary<int, string> LocalizedAlertNames
        {
            get { return LocalizedAlertNamesDict; }
            set { LocalizedAlertNamesDict = value; }
        }


        /// <summary>
        /// The template text is chosen by the running application type; any type other than DRARIZA gets
        /// the XRT template.
        /// </summary>
        public string EmailSubjectTemplate
        {
            get
            {
                string retVal = String.Empty;
                if (Util.AppIdentifier.Instance.AppType == Util.ComEnum.DeviceTypeEnum.DRARIZA)
                    retVal = Translator.Lang.GetString("@NtiAlertNotificationGroup_DRARIZATemplate");
                else
                    retVal = Translator.Lang.GetString("@NtiAlertNotificationGroup_XRTTemplate");

                return retVal;
            }
        }

        public NtiFaultNotificationGroup()
        {
        }

        public override string ToString()
        {
            return this.title;
        }

        public override bool Equals(object obj)
        {
            bool isEqual = false;
            NtiFaultNotificationGroup ntifault = obj as NtiFaultNotificationGroup;

            // Delegates to the typed overload. An object that is not a group arrives there as
            // null, and that overload returns false for null.
            isEqual = Equals(ntifault);

            return isEqual;
        }

        public bool Equals(NtiFaultNotificationGroup notification)
        {
            bool isEqual = false;

            // Each string is compared with Equals on this instance's property. These are expected
            // to be non-null, since the fields start as empty strings. The triggers are compared
            // with the container's order-independent equality.
            if (notification != null &&
                    this.Title.Equals(notification.Title) &&
                    this.FromAddress.Equals(notification.FromAddress) &&
                    this.EmailRecipients.Equals(notification.EmailRecipients) &&
                    this.EmailSubjectPrefix.Equals(notification.EmailSubjectPrefix) &&
                    this.Triggers.Equals(notification.Triggers) )
            {
                isEqual = true;
            }

            return isEqual;
        }

        /// <summary>
        /// Concatenates the same fields that Equals checks and hashes the resulting string, so
        /// groups that compare equal produce the same hash code.
        /// </summary>
        public override int GetHashCode()
        {
            StringBuilder tmp = new StringBuilder();
            tmp.Append(this.title);
            tmp.Append(this.emailFromAddress);
            tmp.Append(this.emailRecipients);
            tmp.Append(this.emailSubjectPrefix);
            tmp.Append(this.triggers);
            return tmp.ToString().GetHashCode();
        }
    }
}
