/*
 * Loads controller alert names and repeater alarm names from two CSV files beside the entry
 * assembly and answers code-to-name lookups, with a localized hexadecimal fallback for codes it
 * does not know. GetInstance builds one shared instance lazily; the private constructor sets both
 * file paths and fills the dictionaries through UpdateNameDictionaries, which callers can invoke
 * again to reload. Each dictionary is also its own lock object, taken for every clear, add, lookup
 * and copy. A reader clears its dictionary before reading, and any exception while reading empties
 * that dictionary, so lookups then fall back to the default text.
 */
using System;
using SytaDor.AlertsAlarms;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using GalroNex.Localization;
using System.Globalization;

namespace SytaDor.AlertsAlarms
{
    public class AlertAlarmNameManager
    {
        /// <summary>
        /// Holds the shared instance created by GetInstance; null until the first call.
        /// </summary>
        public static AlertAlarmNameManager instance;

        /// <summary>
        /// Both CSV paths are built from this directory, so the files must sit next to the entry
        /// executable, not in the working directory.
        /// </summary>
        private string applicationPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        private string controllerAlertNamesCSVPath = "";
        private string repeaterAlarmsNamesCSVPath = "";

        private Dictionary<int, NamedControllerAlert> controllerAlertNamesDict = new Dictionary<int, NamedControllerAlert>();
        /// <summary>
        /// Returns a copy made under the lock, so callers can enumerate it while a reload clears or
        /// refills the original; changes to the copy do not reach the manager.
        /// </summary>
        public Dictionary<int, NamedControllerAlert> ControllerAlertNamesDict
        {
            get
            {
                Dictionary<int, NamedControllerAlert> ret = null;
                lock (controllerAlertNamesDict)
                {
                    ret = new Dictionary<int, NamedControllerAlert>(controllerAlertNamesDict);
                }
                return ret;
            }
        }

        private Dictionary<int, NamedRepeaterAlarm> repeaterAlarmsNamesDict = new Dictionary<int, NamedRepeaterAlarm>();
        /// <summary>
        /// Same copy-under-lock behaviour as ControllerAlertNamesDict, for repeater alarm names.
        /// </summary>
        public Dictionary<int, NamedRepeaterAlarm> RepeaterAlarmNamesDict
        {
            get
            {
                Dictionary<int, NamedRepeaterAlarm> ret = null;
                lock (repeaterAlarmsNamesDict)
                {
                    ret = new Dictionary<int, NamedRepeaterAlarm>(repeaterAlarmsNamesDict);
                }
                return ret;
            }
        }

       private AlertAlarmNameManager()
        {
            this.controllerAlertNamesCSVPath = Path.Combine(this.applicationPath, "ControllerAlertNames.csv");
            this.repeaterAlarmsNamesCSVPath = Path.Combine(this.applicationPath, "RepeaterAlarmNames.csv");

            // The first GetInstance call therefore reads both files before it returns.
            UpdateNameDictionaries();
        }

        /// <summary>
        /// Reloads both files in turn; a failure in the controller file does not stop the repeater
        /// file from loading, because each reader catches its own exceptions.
        /// </summary>
        public void UpdateNameDictionaries()
        {
            readControllerAlertNames();
            readRepeaterAlarmNames();
        }
       
       /*! 
       *      @brief Returns the name of a controller alert, or a default text if the name is not found
       *      @param alertIndex alert code
       *      @return The Alert Name
       */
       public string GetControllerAlertName(int alertIndex)
        {
            StringBuilder alertName = new StringBuilder();
            lock (controllerAlertNamesDict)
            {
                if (this.controllerAlertNamesDict.ContainsKey(alertIndex))
                {
                    alertName.Append(this.controllerAlertNamesDict[alertIndex].AlertName);
                }
                else
                {
                    // On a miss the resource template receives the code as uppercase hex with at
                    // least two digits, so 10 becomes "0A" and 300 becomes "12C".
                    alertName.AppendFormat(ProjResourceMgrFact.GetString("@AlertAlarmNameManager_KEY_1"), (alertIndex.ToString("X2")));
                }
            }
            return alertName.ToString();
        }

       /*! 
       *      @brief Returns the name of a repeater alarm, or a default text if the name is not found
       *      @param alarmIndex alarm code
       *      @return The Alarm Name
       */
       public string GetRepeaterAlarmName(int alarmIndex)
        {
            StringBuilder alarmName = new StringBuilder();
            lock (repeaterAlarmsNamesDict)
            {
                if (this.repeaterAlarmsNamesDict.ContainsKey(alarmIndex))
                {
                    alarmName.Append(this.repeaterAlarmsNamesDict[alarmIndex].AlarmName);
                }
                else
                {
                    alarmName.AppendFormat(ProjResourceMgrFact.GetString("@AlertAlarmNameManager_KEY_2"), alarmIndex.ToString("X2"));
                }
            }
            return alarmName.ToString();
        }

       //return a AlertAlarmNameManager object
       public static AlertAlarmNameManager GetInstance()
        {
            AlertAlarmNameManager ret = null;

            // Locking on the type object makes the null check and construction one step, so racing
            // first callers still get a single instance and one load of the files.
            lock (typeof(AlertAlarmNameManager))
            {
                if (AlertAlarmNameManager.instance == null)
                {
                    AlertAlarmNameManager.instance = new AlertAlarmNameManager();
                }
            }
            ret = AlertAlarmNameManager.instance;
            return ret;
        }

       //read the name of the controller alert names
       private void readControllerAlertNames()
        {
            try
            {
                lock (controllerAlertNamesDict)
                {
                    // Clearing first makes a reload replace the old contents; if the file is
                    // absent the dictionary stays empty and every lookup uses the fallback text.
                    this.controllerAlertNamesDict.Clear();
                }

                if (File.Exists(this.controllerAlertNamesCSVPath))
                {
                    using (StreamReader sr = new StreamReader(this.controllerAlertNamesCSVPath))
                    {
                        string line = "";
                        int i = 0;

                        while ((line = sr.ReadLine()) != null)
                        {
                            // The counter skips the first line as a header row; rows with fewer
                            // than two comma-separated fields are ignored, and fields after the
                            // second are unused.
                            if (i > 0)
                            {
                                string[] str = line.Split(',');
                                if (str.Length >= 2)
                                {
                                    NamedControllerAlert alertName = new NamedControllerAlert();
                                    int result = 0;
                                    // The code column must carry a two-character prefix before the
                                    // hex digits: "0x1F" gives "1F", parsed as 31. Rows whose
                                    // digits do not parse are skipped; a field shorter than two
                                    // characters makes Substring throw, which reaches the catch
                                    // and empties the whole dictionary.
                                    if (int.TryParse(str[0].Substring(2, str[0].Length - 2), NumberStyles.AllowHexSpecifier,
                                                     CultureInfo.CurrentCulture, out result))
                                    {
                                        alertName.AlertCode = result;
                                        // The second column is a resource key, not display text;
                                        // the stored name is whatever the localization lookup
                                        // returns for that key.
                                        alertName.AlertName = ProjResourceMgrFact.GetString(str[1]);

                                        lock (controllerAlertNamesDict)
                                        {
                                            // Add throws on a duplicate code, so a repeated code
                                            // in the file also ends in the catch with an empty
                                            // dictionary.
                                            controllerAlertNamesDict.Add(alertName.AlertCode, alertName);
                                        }
                                    }
                                  }
                            }
                                i++;
                        }
                    }
                }
            }
            catch (Exception)
            {
                lock (controllerAlertNamesDict)
                {
                    // Emptying on any failure also discards rows already added, so a failed read
                    // leaves no partial table behind.
                    this.controllerAlertNamesDict.Clear();
                }
            }
        }

       //read the name of repeater alarms
       private void readRepeaterAlarmNames()
        {
            try
            {
                lock (repeaterAlarmsNamesDict)
                {
                    this.repeaterAlarmsNamesDict.Clear();
                }

                // Mirrors readControllerAlertNames for the repeater file: same header skip,
                // two-character prefix and hex parse, resource-key names, and clear-on-failure
                // rule.
                if (File.Exists(this.repeaterAlarmsNamesCSVPath))
                {
                    using (StreamReader sr = new StreamReader(this.repeaterAlarmsNamesCSVPath))
                    {
                        string line = "";
                        int i = 0;

                        while ((line = sr.ReadLine()) != null)
                        {
                            if (i > 0)
                            {
                                string[] str = line.Split(',');
                                if (str.Length >= 2)
                                {
                                    NamedRepeaterAlarm alarmName = new NamedRepeaterAlarm();
                                    int result = 0;
                                    if (int.TryParse(str[0].Substring(2, str[0].Length - 2), NumberStyles.AllowHexSpecifier,
                                                     CultureInfo.CurrentCulture, out result))
                                    {
                                        alarmName.AlarmCode = result;
                                        alarmName.AlarmName = ProjResourceMgrFact.GetString(str[1]);

                                        lock (repeaterAlarmsNamesDict)
                                        {
                                            repeaterAlarmsNamesDict.Add(alarmName.AlarmCode, alarmName);
                                        }
                                    }
                                }
                            }
                            i++;
                        }
                    }
                }
            }
            catch (Exception)
            {
                lock (repeaterAlarmsNamesDict)
                {
                    this.repeaterAlarmsNamesDict.Clear();
                }
            }
        }
    }
}
