/*
 * Defines two event argument classes: one carries a pause Label together with a boolean tag value,
 * and the other carries a flag saying whether scrolling is on.
 */
using System;
using System.Windows.Forms;

namespace GalroNex.RealTimeDisplay
{
    public class TagEventArgs : EventArgs
    {
        public Label PauseLabel;
        public bool TagValue;

        public TagEventArgs(Label pauseLabel, Boolean tagValue)
        {
            PauseLabel = pauseLabel;
            TagValue = tagValue;
        }
    }

    public class ScrollEventArgs : EventArgs
    {
        public bool IsScrolling;

        public ScrollEventArgs(bool isScrolling)
        {
            this.IsScrolling = isScrolling;
        }
    }
}
