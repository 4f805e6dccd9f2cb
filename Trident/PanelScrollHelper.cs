namespace Trident
{
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// While alive, routes mouse-wheel messages in this application to the window under the pointer
    /// instead of the focused one; Dispose must be called to unhook the filter.
    /// </summary>
    public class PanelScrollHelper : IDisposable
    {
        class MessageFilter : IMessageFilter
        {
            const int WM_MOUSEWHEEL = 0x20A;
            const int WM_MOUSEHWHEEL = 0x20E;

            [DllImportAttribute("user32.dll", EntryPoint = "WindowFromPoint")]
            private static extern IntPtr WindowFromPoint(Point p);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

            public bool PreFilterMessage(ref Message m)
            {
                try
                {
                    switch (m.Msg)
                    {
                        case WM_MOUSEWHEEL:
                        case WM_MOUSEHWHEEL:
                            // LParam packs the screen coordinates of the pointer; the Point(int)
                            // constructor splits them into x and y.
                            IntPtr hWndAtPoint = WindowFromPoint(new Point((int)m.LParam));
                            if (hWndAtPoint == m.HWnd)
                                return false; // No need to do anything, strolling directly over the original control
                            else
                            {
                                Control c = Control.FromHandle(hWndAtPoint);
                                // The message is still swallowed for a ComboBox, so a combo under
                                // the pointer neither scrolls nor receives the wheel.
                                if (!(c is ComboBox)) // Let ComboBox change its value to maintain the original behaviour
                                    SendMessage(hWndAtPoint, (uint)m.Msg, m.WParam, m.LParam);
                                return true; // Discard the original message, do not pass it to control on which it was produced. The control will reveice it from WM_MOUSEWHEEL message sent above.
                            }
                        default:
                            return false; // Process all other messages as usual
                    }
                }
                catch (Exception)
                {
                    // Ignore error
                }

                // Reached only when an exception was caught; the message then proceeds normally.
                return false;
            }
        }

        private readonly MessageFilter filter;

        public PanelScrollHelper()
        {
            filter = new MessageFilter();
            Application.AddMessageFilter(filter);
        }

        public void Dispose()
        {
            Application.RemoveMessageFilter(filter);
        }
    }
}
