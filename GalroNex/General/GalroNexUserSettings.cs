using System;
using System.IO;

namespace GalroNex.General {
    /// <summary>
    /// The current user's settings file, kept under the user's application data folder.
    /// </summary>
    public class GalroNexUserSettings : CurrentUserSettings {
        public override string CurrentUserSettingsPath {
            get {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                    "GalroNex", "UserSettings.config");
            }
        }
    }
}
