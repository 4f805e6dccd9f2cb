/*
 * Sets a control's non-public DoubleBuffered property through reflection, because that property is
 * protected and cannot be assigned from outside the control's class.
 */
using System.Windows.Forms;
using System.Reflection;

namespace GalroNex.General {
  public static class MelderiaControlExt {
    public static void SetDoubleBuffering(this Control c, bool isOn) {
      var pi = c.GetType().GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
      pi.SetValue(c, isOn, null);
    }
  }
}
