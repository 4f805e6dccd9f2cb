/*
 * Lists download states, each tagged with a Description key in the same "@"-prefixed form that
 * Translator.Lang.GetString takes elsewhere in the code.
 */
using System.ComponentModel;

namespace GalroNex.Utilities {

  public enum EnumDownloadState {
    [Description("@NtiDownloader_State_Initializing")]
    Initializing = 0,
    [Description("@NtiDownloader_State_Preparing")]
    Preparing = 1,
    /// <summary>
    /// The values do not follow declaration order, because DownloadingFileList and every ending
    /// state are negative. A numeric comparison such as "greater than Preparing" therefore does not
    /// match the listed sequence.
    /// </summary>
    [Description("@NtiDownloader_State_Downloading_File_List")]
    DownloadingFileList = -1,
    [Description("@NtiDownloader_State_Downloading")]
    Downloading = 2,
    [Description("@NtiDownloader_State_Exporting")]
    Exporting = 3,
    [Description("@NtiDownloader_State_Completed")]
    Completed = -2,
    [Description("@NtiDownloader_State_Cancelled")]
    Cancelled = -3,
    [Description("@NtiDownloader_State_Timed_Out")]
    TimedOut = -4,
    [Description("@NtiDownloader_State_Zero_Length_File_Detected")]
    ZeroLengthFileDetected = -5,
    [Description("@NtiDownloader_State_Error")]
    Error = -6,
    [Description("@NtiDownloader_State_Access_Denied")]
    AccessDenied = -7,
    [Description("@NtiDownloader_State_Copying")]
    Copying = 4,
  }

}
