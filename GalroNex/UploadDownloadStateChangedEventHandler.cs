/*
 * Declares the handler for upload/download state events and lists the upload and download
 * operation kinds, numbered from 0 in the order shown.
 */
namespace GalroNex
{
  public delegate void UploadDownloadStateChangedEventHandler(object sender, UploadDownloadStateChangedEventArgs e);
  public enum UploadDownloadType {
    ATLSaveAsOpen = 0,
    ATLExportToOpen,
    BackupOpen,
    RestoreOpen,
    UserRegOpen,
    EventLogOpen,
    OTAFirmwareOpen,
    OTAFrequencyOpen,
    OTACodeplugOpen,
    FirmwareOpen,
    FGPSSaveAsOpen,
    FGPSExportToOpen,
    SiteAccessPermRegOpen,
  }
}
