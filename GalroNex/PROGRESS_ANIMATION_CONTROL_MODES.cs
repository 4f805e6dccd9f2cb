/*
 * Lists four display modes, numbered from 0, for a progress animation control.
 */
using System.Windows.Forms;

namespace GalroNex
{
  public enum PROGRESS_ANIMATION_CONTROL_MODES
  {
    FILL_AND_REMOVE = 0,
    BLINK,
    SCAN,
    ALTERNATE
  }
}
