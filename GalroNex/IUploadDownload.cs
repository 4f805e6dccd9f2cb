/*
 * Exposes one event that is raised when an upload or download state changes.
 */
namespace GalroNex
{
  public interface IUploadDownload {
    event UploadDownloadStateChangedEventHandler UploadDownloadStateChange;
  }
}
