using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GalroNex.General {
    /// <summary>
    /// Shows whether a unit record is enabled: green with the enabled text, or coral with the
    /// disabled text. Setting RecordStatus changes Text, so TextChanged follows every change.
    /// </summary>
    public class RecordStatusLabel : Label {
        private bool recordStatus;

        /// <summary>
        /// True when the record is enabled.
        /// </summary>
        [DefaultValue(false)]
        public bool RecordStatus {
            get {
                return recordStatus;
            }
            set {
                recordStatus = value;
                BackColor = value ? Color.LightGreen : Color.LightCoral;
                Text = GetStatusText(value);
            }
        }

        /// <summary>
        /// The text shown for an enabled or a disabled record.
        /// </summary>
        public static string GetStatusText(bool isEnabled) {
            return Translator.Lang.GetString(isEnabled ? "@RecordStatusLabel_Enabled" : "@RecordStatusLabel_Disabled");
        }
    }
}
