/*
 * Event data carrying an UploadDownloadType and a flag for whether that transfer is running; the
 * parameterless constructor leaves both at their default values.
 */
using System;

namespace GalroNex {
  /// <summary>
  /// Use this class to manage upload / download state
  /// </summary>
  public class UploadDownloadStateChangedEventArgs : EventArgs {
    public UploadDownloadType UdType { get; set; }
    public bool IsUploadingDownloading { get; set; }

    public UploadDownloadStateChangedEventArgs() {
    }

    public UploadDownloadStateChangedEventArgs(UploadDownloadType udType, bool isUploadingDownloading) {
      this.UdType = udType;
      this.IsUploadingDownloading = isUploadingDownloading;
    }

  }
}
