/*
 * Says whether a transfer moves one file (0) or several files (1).
 */
namespace GalroNex.Utilities {
  public enum EnumFileTransferType {
    SingleFileDownload = 0,
    MultiFileDownload = 1
  }
}
