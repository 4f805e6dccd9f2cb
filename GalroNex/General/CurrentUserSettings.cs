using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

using GalroNex.Language;

namespace GalroNex.General {
    /// <summary>
    /// Class for managing current user settins data
    /// </summary>
    public abstract class CurrentUserSettings {
        #region Static members
        // Language selection settings name
        private const string LanguageSettingsName = "Language";
        #endregion

        #region Abstract members
        /// <summary>
        /// Path to current user settings file
        /// </summary>
        abstract public string CurrentUserSettingsPath { get; }
        #endregion

        #region Public members
        /// <summary>
        /// Code of language that is selected by user
        /// </summary>
        public string SelectedLanguageCode { get; set; }
        /// <summary>
        /// Language selection manager
        /// </summary>
        public LanguageSelectionMgr LangSelMgr { get; private set; }
        #endregion

        #region Construction
        /// <summary>
        /// A constructor of current user settings manager
        /// </summary>
        public CurrentUserSettings() {

            // Check does a directory of current user settings file exist
            if (!string.IsNullOrEmpty(this.CurrentUserSettingsPath)) {
                // Path.GetDirectoryName returns null or empty for a bare file name or a root path,
                // so no directory is created in that case and the file is resolved against the
                // working directory.
                string dirName = Path.GetDirectoryName(this.CurrentUserSettingsPath);
                if (!string.IsNullOrEmpty(dirName) && !Directory.Exists(dirName)) {
                    // Create path
                    Directory.CreateDirectory(dirName);
                }
            }
        }
        #endregion

        /// <summary>
        /// Loads current user settings
        /// </summary>
        public void Load() {
            // Load all user's settings
            try {
                // Map an assigned configuration file
                ExeConfigurationFileMap configFileMap = new ExeConfigurationFileMap();
                // Mapping the file path with ConfigurationUserLevel.None makes this file the only
                // configuration source, so the application's own config is neither read nor
                // written here.
                configFileMap.ExeConfigFilename = this.CurrentUserSettingsPath;
                // Any failure here, such as a malformed file or an unreadable path, is swallowed
                // so the language manager is still created below with whatever code was already
                // set.
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(
                                                                        configFileMap,
                                                                        ConfigurationUserLevel.None);


                // A missing key leaves SelectedLanguageCode unchanged, so a value set before Load
                // survives a first run with no settings file.
                KeyValueConfigurationElement langItem = config.AppSettings.Settings[LanguageSettingsName];
                if (langItem != null) {
                    // The same entry is looked up twice; both lookups read the same key.
                    this.SelectedLanguageCode = config.AppSettings.Settings[LanguageSettingsName].Value;
                }
            }
            catch (Exception) {
            }

            // Create language selection manager
            this.LangSelMgr = new LanguageSelectionMgr(this);
        }

        /// <summary>
        /// Saves current user settings
        /// </summary>
        public void Save() {
            try {
                // Store the new settings
                ExeConfigurationFileMap configFileMap = new ExeConfigurationFileMap();
                configFileMap.ExeConfigFilename = this.CurrentUserSettingsPath;
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(
                                                                        configFileMap,
                                                                        ConfigurationUserLevel.None);

                // Store Language setting
                if (config.AppSettings.Settings[LanguageSettingsName] != null)
                    config.AppSettings.Settings.Remove(LanguageSettingsName);
                // The key is removed before it is added because Add on an existing key appends to
                // its value instead of replacing it.
                config.AppSettings.Settings.Add(LanguageSettingsName,
                                                this.SelectedLanguageCode);
                
                // Writes the file even if it did not exist yet; errors such as a read-only
                // location are swallowed, so a failed save is silent.
                config.Save();
            }
            catch (Exception) {
            }
        }
    }
}
