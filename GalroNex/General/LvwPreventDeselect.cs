/*
 * A ListView whose selection cannot be cleared or changed by clicks on empty space or by right or
 * middle clicks, and which lets subscribers veto left clicks on items. WndProc hit-tests each
 * mouse-button message. It swallows those that miss an item. It swallows right and middle clicks
 * on an item and reports only the right-button release through RightClickPrevented. It passes left
 * clicks on an item on only if no ValidateItemSelection handler cancels them. OnKeyDown turns
 * arrow keys into the SelectValid* events, so subscribers choose which item becomes selected next.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GalroNex.General {
    /// <summary>
    /// ClickedItem is the item under the pointer, or null when the swallowed right click landed
    /// outside any item.
    /// </summary>
    public class RightClickPreventedArgs : MouseEventArgs {
        public ListViewItem ClickedItem { get; set; }
       
        public RightClickPreventedArgs(MouseButtons button, int clicks, int x, int y, int delta) :
                                      base(button, clicks, x, y, delta) {
        }

        public RightClickPreventedArgs(MouseButtons button, int clicks, int x, int y, int delta, ListViewItem clickedItem) :
                                      base(button, clicks, x, y, delta) {
            this.ClickedItem = clickedItem;
        }
    }

    /// <summary>
    /// Handlers set Cancel to true to stop the left-button message for ClickedItem from reaching
    /// the list, which leaves its selection unchanged.
    /// </summary>
    public class ValidateItemSelectionCancelArgs: CancelEventArgs {
        public ListViewItem ClickedItem { get; set; }
    }

    public class LvwPreventDeselect : ListView {
        #region Constants
        const int WM_KEYDOWN = 0x0100;
        const int WM_KEYUP = 0x0101;

        /// <summary>
        /// These values run contiguously from 0x0201 to 0x0209: left, then right, then middle
        /// button. The range tests in WndProc depend on that order.
        /// </summary>
        private int WM_LBUTTONDOWN = 0x0201;
        private int WM_LBUTTONUP = 0x0202;
        private int WM_LBUTTONDBLCLK = 0x0203;
        private int WM_RBUTTONDOWN = 0x0204;
        private int WM_RBUTTONUP = 0x0205;
        private int WM_RBUTTONDBLCLK = 0x0206;
        private int WM_MBUTTONDOWN = 0x0207;
        private int WM_MBUTTONUP = 0x0208;
        private int WM_MBUTTONDBLCLK = 0x0209;

        private int VK_LEFT = 0x0025;
        private int VK_UP = 0x0026;
        private int VK_RIGHT = 0x0027;
        private int VK_DOWN = 0x0028;
        private int VK_TAB = 0x0009;
        #endregion
        public event EventHandler<RightClickPreventedArgs> RightClickPrevented;
        public event EventHandler<ValidateItemSelectionCancelArgs> ValidateItemSelection;

        /// <summary>
        /// These are raised in place of the list's own arrow-key movement. The Vert pair answers Up
        /// and Down in SmallIcon view. The other pair answers Left and Right in SmallIcon view and
        /// Up and Down in Details view.
        /// </summary>
        public event EventHandler SelectValidPrevItem;
        public event EventHandler SelectValidPrevItemVert;
        public event EventHandler SelectValidNextItem;
        public event EventHandler SelectValidNextItemVert;

        protected virtual void OnRightClickPrevented(RightClickPreventedArgs e) {
            if (RightClickPrevented != null) {
                RightClickPrevented(this, e);
            }
        }

        protected virtual void OnValidateItemSelection(ValidateItemSelectionCancelArgs e) {
            if (ValidateItemSelection != null) {
                ValidateItemSelection(this, e);
            }
        }

        /// <summary>
        /// Setting Handled keeps the list from moving the selection itself. Keys and views that are
        /// not listed keep the default behaviour. base.OnKeyDown still runs in every case, so
        /// KeyDown subscribers see every key.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e) {
            switch (e.KeyCode) {
                case Keys.Left:
                    switch (this.View) {
                        case View.SmallIcon:
                            e.Handled = true;
                            if (SelectValidPrevItem != null)
                                SelectValidPrevItem(this, EventArgs.Empty);
                            break;
                    }
                    break;
                case Keys.Right:
                    switch (this.View) {
                        case View.SmallIcon:
                            e.Handled = true;
                            if (SelectValidNextItem != null)
                                SelectValidNextItem(this, EventArgs.Empty);
                            break;
                    }
                    break;
                case Keys.Up:
                    switch (this.View) {
                        case View.Details:
                            e.Handled = true;
                            if (SelectValidPrevItem != null)
                                SelectValidPrevItem(this, EventArgs.Empty);
                            break;
                        case View.SmallIcon:
                            e.Handled = true;
                            if (SelectValidPrevItemVert != null)
                                SelectValidPrevItemVert(this, EventArgs.Empty);
                            break;
                    }
                    break;
                case Keys.Down:
                    switch (this.View) {
                        case View.Details:
                            e.Handled = true;
                            if (SelectValidNextItem != null)
                                SelectValidNextItem(this, EventArgs.Empty);
                            break;
                        case View.SmallIcon:
                            e.Handled = true;
                            if (SelectValidNextItemVert != null)
                                SelectValidNextItemVert(this, EventArgs.Empty);
                            break;
                        // Down in any other view is marked handled without raising an event, so it
                        // does nothing there, while Up in those views keeps the default behaviour.
                        default:
                            e.Handled = true;
                            break;
                    }
                    break;
            }
            base.OnKeyDown(e);
        }
    
        protected override void WndProc(ref Message m) {
            if (m.Msg >= WM_LBUTTONDOWN && m.Msg <= WM_MBUTTONDBLCLK) {
                // LParam packs the client point with x in the low 16 bits and y in the high bits.
                // For example, 0x00320014 gives x 20 and y 50.
                int x = m.LParam.ToInt32() & 0xFFFF;
                int y = m.LParam.ToInt32() >> 16;
                Point p = new Point(x, y);
                ListViewHitTestInfo info = this.HitTest(p);
                switch (info.Location) {
                    // Clicks that hit no item never reach the base list, so they cannot clear the
                    // current selection.
                    case ListViewHitTestLocations.None:
                    case ListViewHitTestLocations.BelowClientArea:
                    case ListViewHitTestLocations.RightOfClientArea:
                    case ListViewHitTestLocations.LeftOfClientArea:
                    case ListViewHitTestLocations.AboveClientArea:
                        // Only the right button release is reported, so each right click raises
                        // the event once.
                        if (m.Msg == WM_RBUTTONUP) {
                            this.OnRightClickPrevented(
                                new RightClickPreventedArgs(MouseButtons.Right, 1, x, y, 0));
                        }
                        return;
                    case ListViewHitTestLocations.Image:
                    case ListViewHitTestLocations.Label:
                    case ListViewHitTestLocations.StateImage:
                        ListViewItem item = this.GetItemAt(x, y);
                        // Right and middle clicks on an item are always consumed, so they never
                        // change the selection; only the event reports right clicks.
                        if (m.Msg >= WM_RBUTTONDOWN) {
                            if (m.Msg == WM_RBUTTONUP)
                                this.OnRightClickPrevented(
                                    new RightClickPreventedArgs(MouseButtons.Right, 1, x, y, 0, item));
                            return;
                        }
                        else if(item!=null) {
                            // Down, up and double-click messages of the left button each raise
                            // this validation separately. Any of them that is cancelled is dropped
                            // before the base handling.
                            ValidateItemSelectionCancelArgs args = new ValidateItemSelectionCancelArgs();
                            args.ClickedItem = item;
                            this.OnValidateItemSelection(args);
                            if (args.Cancel)
                                return;
                        }
                        break;
                }

            }
                // Any message not returned above goes to the standard ListView handling. This
                // includes non-mouse messages and left clicks that pass validation.
                base.WndProc(ref m);
            }

    }
}
