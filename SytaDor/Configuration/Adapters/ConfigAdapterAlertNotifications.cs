/*
 * Moves alert notification groups between the device, reached through NnmCommHelper transactions,
 * and the AlertNotificationGroups section under globalConfig in an XML document. The groups are
 * kept in NotificationList. The legacy methods fetch or send the whole list in one request.
 * LoadFromXml rebuilds the list from scratch, and SaveToXml replaces the existing XML section with
 * one generated from the list. NotificationList stays null after the parameterless constructor
 * until a load runs.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using System.Collections.Generic;
using System.Threading;
using SytaDor.AlertsAlarms;
using SytaDor.Connections;
using SytaDor.Util.Communication;
 
namespace SytaDor.Configuration.Adapters
{
    /// <summary>
    /// Summary description for ConfigAdapterAlertNotifications
    /// </summary>
    public class ConfigAdapterAlertNotifications : ConfigAdapter
    {
        public List<NtiFaultNotificationGroup> NotificationList { get; private set; }
 
        public ConfigAdapterAlertNotifications()
        {
        }
        public ConfigAdapterAlertNotifications(List<NtiFaultNotificationGroup> notificationList)
        {
            NotificationList = notificationList;
        }
 
        /// <summary>
        /// makes actual message transaction to device and captures data as necessary
        /// </summary>
        public override bool LoadLegacy(CancellationToken ct, NtiConnection connection)
        {
            bool didLoadSuccesfully = false;
 
            NnmAlertNotificationsRequest notsRequest = new NnmAlertNotificationsRequest();
            // The reply is cast with as, so a missing or differently typed reply yields null and
            // leaves NotificationList unchanged.
            AlertFaultNotificationsResponse response = (NnmCommHelper.DoNnmTransaction(ct, connection, notsRequest, 1500, 3) as AlertFaultNotificationsResponse);
            if (response != null)
            {
                NotificationList = response.FaultNotificationList;
                didLoadSuccesfully = true;
            }
 
            return didLoadSuccesfully;
        }
         
        /// <summary>
        /// makes actual message transaction to device to save data
        /// </summary>
        public override bool SaveLegacy(CancellationToken ct, NtiConnection connection)
        {
            bool didSaveSuccesfully = false;
 
            NnmAlertNotificationsStore notsStoreRequest = new NnmAlertNotificationsStore();
            // The current list is sent whole; the reply counts as success only if it is an NnmAck.
            notsStoreRequest.FaultNotificationList = NotificationList;
 
            NnmAck getAck = (NnmCommHelper.DoNnmTransaction(ct, connection, notsStoreRequest, 1500, 3) as NnmAck);
            if (getAck != null)
            {
                didSaveSuccesfully = true;
            }
 
            return didSaveSuccesfully;
        }
 
        /// <summary>
        /// does protocol-less processing to load object from xml
        /// </summary>
        public override bool LoadFromXml(CancellationToken ct, XDocument xDoc)
        {
            // The list is replaced even when globalConfig or AlertNotificationGroups is missing,
            // which leaves it empty; the method returns true in every case that does not throw.
            NotificationList = new List<NtiFaultNotificationGroup>();
            XElement globalConfigElement = xDoc.Element("globalConfig");
            if(globalConfigElement != null)
            {
                XElement alertNotsElement = globalConfigElement.Element("AlertNotificationGroups");
                if(alertNotsElement != null)
                {
                    IEnumerable<XElement> groupElements = alertNotsElement.Elements("NtiAlertNotificationGroup");
                    foreach(XElement ntiGroupElement in groupElements)
                    {
                        // Cancellation stops parsing early but keeps the groups read so far and
                        // still returns true.
                        if (ct.IsCancellationRequested)
                        {
                            break;
                        }
                        NtiFaultNotificationGroup currGroup = new NtiFaultNotificationGroup();
                        // The group is added before its fields are read, so a group with missing
                        // or unparsable child elements still appears with default values.
                        NotificationList.Add(currGroup);
 
                        XElement currGroupElement = ntiGroupElement.Element("title");
                        if(currGroupElement != null)
                        {
                            currGroup.Title = currGroupElement.Value;
                        }
                        currGroupElement = ntiGroupElement.Element("emailFromAddress");
                        if (currGroupElement != null)
                        {
                            currGroup.FromAddress = currGroupElement.Value;
                        }
                        currGroupElement = ntiGroupElement.Element("emailRecipients");
                        if (currGroupElement != null)
                        {
                            currGroup.EmailRecipients = currGroupElement.Value;
                        }
                        currGroupElement = ntiGroupElement.Element("emailSubjectPrefix");
                        if (currGroupElement != null)
                        {
                            currGroup.EmailSubjectPrefix = currGroupElement.Value;
                        }
                        // Triggers falls back to an empty container when the element is absent or
                        // its text is not a valid ulong.
                        currGroup.Triggers = new NtiAlarmsAlertsContainer();
                        currGroupElement = ntiGroupElement.Element("triggers");
                        if (currGroupElement != null)
                        {
                            ulong lhBitPair;
                            // The text is the flag mask that SaveToXml writes from
                            // Triggers.GetFlagsMask().
                            if (ulong.TryParse(currGroupElement.Value, out lhBitPair))
                            {
                                currGroup.Triggers = new NtiAlarmsAlertsContainer(lhBitPair);
                            }
                        }
                        currGroupElement = ntiGroupElement.Element("isEnabled");
                        if (currGroupElement != null)
                        {
                            bool isEnabled;
                            // bool.TryParse accepts "true" or "false" in any case, which matches
                            // the lowercase form SaveToXml writes; any other text leaves IsEnabled
                            // unchanged.
                            if(bool.TryParse(currGroupElement.Value, out isEnabled))
                            {
                                currGroup.IsEnabled = isEnabled;
                            }
                        }
                        currGroup.LocalizedAlertNames = new Dictionary<int, string>();
                        currGroupElement = ntiGroupElement.Element("LocalizedAlertNamesMap");
                        if (currGroupElement != null)
                        {
                            var localizedAlertNameMap = currGroupElement.Elements("entry");
                            foreach (var alertMap in localizedAlertNameMap)
                            {
                                if (ct.IsCancellationRequested)
                                {
                                    break;
                                }
                                var keyElement = alertMap.Element("key");
                                var valueElement = alertMap.Element("value");
                                int key;
                                // Entries missing a key or value, or with a non-integer key, are
                                // skipped; a repeated key makes Dictionary.Add throw, and this
                                // method does not catch it.
                                if (keyElement != null && valueElement != null &&
                                    Int32.TryParse(keyElement.Value, out key))
                                {
                                    currGroup.LocalizedAlertNames.Add(key, valueElement.Value);
                                }
                            }
                        }
                    }
                }
            }
 
            return true;        
        }
 
        /// <summary>
        /// does protocol-less processing to populate xml document with object's data
        /// </summary>
        public override bool SaveToXml(CancellationToken ct, XDocument xDoc)
        {
            XElement globalConfigElement = xDoc.Element("globalConfig");
            if(globalConfigElement != null)
            {
                // The XElement constructor enumerates these queries immediately, so the section
                // reflects NotificationList as it is now. A null list, or a null Title,
                // FromAddress, EmailRecipients, EmailSubjectPrefix or EmailSubjectTemplate, throws
                // here. EmailSubjectTemplate is written, but LoadFromXml does not read it back.
                XElement alertNotsElement = 
                                new XElement("AlertNotificationGroups",
                                from legacyGroup in NotificationList
                                select(
                                    new XElement("NtiAlertNotificationGroup",
                                    new XElement("title", legacyGroup.Title.ToString(CultureInfo.InvariantCulture)),
                                    new XElement("emailFromAddress", legacyGroup.FromAddress.ToString(CultureInfo.InvariantCulture)),
                                    new XElement("emailRecipients", legacyGroup.EmailRecipients.ToString(CultureInfo.InvariantCulture)),
                                    new XElement("emailSubjectPrefix", legacyGroup.EmailSubjectPrefix.ToString(CultureInfo.InvariantCulture)),
                                    new XElement("triggers", legacyGroup.Triggers.GetFlagsMask().ToString(CultureInfo.InvariantCulture)),
                                    new XElement("isEnabled", legacyGroup.IsEnabled.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                                    new XElement("EmailSubjectTemplate", legacyGroup.EmailSubjectTemplate.ToString(CultureInfo.InvariantCulture)),
                                    new XElement("LocalizedAlertNamesMap",
                                        from keyValue in legacyGroup.LocalizedAlertNames
                                        select (new XElement("entry",
                                            new XElement("key", keyValue.Key),
                                            new XElement("value", keyValue.Value))))
                                )));
 
                // The old section is removed and the new one is appended, so it ends up as the
                // last child of globalConfig; without globalConfig the document is left untouched
                // and true is still returned.
                XElement currGroupElement = globalConfigElement.Element("AlertNotificationGroups");
                if (currGroupElement != null)
                {
                    currGroupElement.Remove();
                }
                globalConfigElement.Add(alertNotsElement);
            }
 
            return true;
        }
    }
}
