/*
 * Lists what a main form exposes: menu enabling, a local IPAddress and an upload/download state
 * handler.
 */
using System.Net;

namespace GalroNex {
  public interface IMainFrm {

    void ToggleMainMenuStatePreserveX(bool isEnabled);
    IPAddress LocalIpAddress { get;set; }
    void HandleUploadDownloadInProgress(object sender, UploadDownloadStateChangedEventArgs e);
  }
}
