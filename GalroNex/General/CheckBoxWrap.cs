using System;
using System.Drawing;
using System.Windows.Forms;

namespace GalroNex.General {
    /// <summary>
    /// A check box whose text wraps onto further lines when the width it is offered is narrower
    /// than its text, as in a table cell.
    /// </summary>
    public class CheckBoxWrap : CheckBox {
        public override Size GetPreferredSize(Size proposedSize) {
            Size size = base.GetPreferredSize(proposedSize);

            if (proposedSize.Width > 1 && size.Width > proposedSize.Width) {
                // The box and the gap before the text take what the text does not.
                int textWidth = TextRenderer.MeasureText(Text, Font).Width;
                int boxWidth = Math.Max(0, size.Width - textWidth);
                Size textSize = TextRenderer.MeasureText(Text, Font, new Size(Math.Max(1, proposedSize.Width - boxWidth), int.MaxValue),
                                                         TextFormatFlags.WordBreak);
                size = new Size(proposedSize.Width, Math.Max(size.Height, textSize.Height + Padding.Vertical));
            }

            return size;
        }
    }
}
