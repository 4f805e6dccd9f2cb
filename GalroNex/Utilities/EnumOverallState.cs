/*
 * Lists the overall job states, numbered from 0 in the order shown.
 */
namespace GalroNex.Utilities {

  public enum EnumOverallState {
    WaitingToStart,
    Running,
    Completed,
    Paused,
    Cancelled,
    Error
  }

}
