/*
 * Lists four states, numbered 0 to 3, that are passed to TransStateHandler with an NnmTrans.
 */
namespace GalroNex
{
  public enum NnmTransState {
    IDLE = 0,
    WAITING = 1,
    TIMEOUT = 2,
    RECEIVED = 3,
  }
}
