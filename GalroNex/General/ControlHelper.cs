using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices; // DllImport

namespace GalroNex.General {   
    /// <summary>
    /// Static helpers only; the private constructor blocks instances.
    /// </summary>
    public sealed class ControlHelper {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
        [DllImport("User32.dll")]
        private static extern int SendMessage(IntPtr handle, uint message, int wParam, int lParam);
        [DllImport("User32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("User32.dll")]
        private static extern int EnableMenuItem(IntPtr hMenu, int wIDEnableItem, int wEnable);

        /// <summary>
        /// These values are the standard Win32 message and scroll-bar codes; several alias the same
        /// number because horizontal and vertical scroll commands share codes.
        /// </summary>
        const int WM_SCROLL = 0x0114;
        const int WM_VSCROLL = 0x0115;
        const uint WM_LBUTTONDOWN = 0x0201;
        const uint WM_LBUTTONUP = 0x0202;
        const int SB_LINEUP = 0;
        const int SB_LINELEFT = 0;
        const int SB_LINEDOWN = 1;
        const int SB_LINERIGHT = 1;
        const int SB_PAGEUP = 2;
        const int SB_PAGELEFT = 2;
        const int SB_PAGEDOWN = 3;
        const int SB_PAGERIGTH = 3;
        const int SB_PAGETOP = 6;
        const int SB_LEFT = 6;
        const int SB_PAGEBOTTOM = 7;
        const int SB_RIGHT = 7;
        const int SB_ENDSCROLL = 8;
        const int SC_CLOSE = 0xF060;
        const int MF_GRAYED = 0x0001;

        private ControlHelper() {
        }

        /// <summary>
        /// Sends the bottom command through WM_VSCROLL, so only the vertical scroll bar moves.
        /// </summary>
        public static void ScrollToPageBottom(Control control) {
            SendMessage(control.Handle, WM_VSCROLL, (IntPtr)SB_PAGEBOTTOM, IntPtr.Zero);
        }

        /// <summary>
        /// Raises MouseDown on specified control
        /// </summary>
        /// <param name="receiver">Target control</param>
        public static void MouseDown(Control receiver) {
            if (receiver != null) {
                // Sending the message handles it synchronously on the receiver's window procedure;
                // reading Handle creates the window if it does not exist yet.
                SendMessage(receiver.Handle, WM_LBUTTONDOWN, 0, 0);
            }
        }

        /// <summary>
        /// Raises MouseDown on specified control
        /// </summary>
        /// <param name="receiver">Target control</param>
        public static void MouseDown(Control receiver, Point location) {
            // Point (0, 0) counts as empty, so a press at the control's top-left corner is never
            // sent.
            if (receiver != null && !location.IsEmpty) {
                int x = location.X;
                int y = location.Y;
                // Packs the point as in a mouse message lParam: y in the high word, x in the low
                // word, e.g. (10, 3) gives 3 * 65536 + 10 = 196618. Negative coordinates do not
                // pack correctly this way.
                int lParam = y * 65536 + x;
                SendMessage(receiver.Handle, WM_LBUTTONDOWN, 0, lParam);
            }
        }

        public static void MouseDownParent(Control child, Point childMDPoint) {
            if (child != null && child.Parent != null) {
                // A child point of (0, 0) yields (0, 0) from PointToParent, which MouseDown then
                // skips as empty.
                Point parentPoint = ControlHelper.PointToParent(child, childMDPoint);
                ControlHelper.MouseDown(child.Parent, parentPoint);
            }
        }

        /// <summary>
        /// Raises MouseUp on specified control
        /// </summary>
        /// <param name="receiver">Target control</param>
        public static void MouseUp(Control receiver) {
            if (receiver != null) {
                SendMessage(receiver.Handle, WM_LBUTTONUP, 0, 0);
            }
        }

        /// <summary>
        /// Raises MouseUp on specified control
        /// </summary>
        /// <param name="receiver">Target control</param>
        public static void MouseUp(Control receiver, Point location) {
            if (receiver != null && !location.IsEmpty) {
                int x = location.X;
                int y = location.Y;
                // Same packing as MouseDown: y in the high word, x in the low word.
                int lParam = y * 65536 + x;
                SendMessage(receiver.Handle, WM_LBUTTONUP, 0, lParam);
            }
        }

        public static void MouseUpParent(Control child, Point childMUPoint) {
            if (child != null && child.Parent != null) {
                Point parentPoint = ControlHelper.PointToParent(child, childMUPoint);
                ControlHelper.MouseUp(child.Parent, parentPoint);
            }
        }

        /// <summary>
        /// Performs mouse click on specified control
        /// </summary>
        /// <param name="receiver">The control that receives a click</param>
        public static void Click(Control receiver) {
            if (receiver != null) {
                // Down must precede up so the receiver sees a complete click; both messages carry
                // coordinates (0, 0).
                SendMessage(receiver.Handle, WM_LBUTTONDOWN, 0, 0);
                SendMessage(receiver.Handle, WM_LBUTTONUP, 0, 0);
            }
        }

        /// <summary>
        /// Performs mouse click on asked point
        /// </summary>
        /// <param name="receiver">The control that receives a click</param>
        /// <param name="location">The point where click should be performed</param>
        public static void Click(Control receiver, Point location) {
            if (receiver != null && !location.IsEmpty) {
                int x = location.X;
                int y = location.Y;
                // Same packing as MouseDown; both messages use the same point, so the click has no
                // movement.
                int lParam = y * 65536 + x;
                SendMessage(receiver.Handle, WM_LBUTTONDOWN, 0, lParam);
                SendMessage(receiver.Handle, WM_LBUTTONUP, 0, lParam);
            }
        }
            
        /// <summary>
        /// Conerts a point in control to a point in parent control
        /// </summary>
        /// <param name="control">A child control</param>
        /// <param name="point">A point in child control</param>
        /// <returns>A point of child in parent control</returns>
        public static Point PointToParent(Control control, Point point) {
            Point convPoint = new Point();
            // Returns (0, 0) when the input is null, empty or has no parent, rather than the
            // unchanged point.
            if (control != null && !point.IsEmpty && control.Parent != null) {
                // Offsets by the child's Left/Top, e.g. point (5, 5) in a child at (100, 20) gives
                // (105, 25) in the parent.
                convPoint.X = point.X + control.Left;
                convPoint.Y = point.Y + control.Top;
            }

            return convPoint;
        }

        public static void DisableFormCloseButton(Form form) {
            if (form != null) {
                // Greys the Close item of the system menu, which also disables the title-bar close
                // button; the form can still be closed in code.
                EnableMenuItem(GetSystemMenu(form.Handle, false), SC_CLOSE, MF_GRAYED);
            }
        }
    }
}
