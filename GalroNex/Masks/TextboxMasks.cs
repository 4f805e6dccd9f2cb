/*
 * Keeps a WinForms TextBox in the shape of a dotted IPv4 address by acting on KeyDown, before the
 * typed character reaches the box. IpMask sorts keys into caret moves, digits, the period key,
 * deletions and the rest. It edits Text directly so that a digit fills or overwrites a segment,
 * and suppresses keys that would break the four-segment layout. RemoveSelection handles Back and
 * Delete away from the end, deleting digits but never periods, and returns the caret that IpMask
 * writes back. An emptied box becomes three bare periods, and an underscore is a filler that a
 * typed digit replaces.
 */
using System.Windows.Forms;

namespace GalroNex.Masks
{
    public class TextboxMasks
    {
        public static void IpMask(TextBox obj, KeyEventArgs e)
        {
            // sel and len are read before any Text assignment below changes the box's selection;
            // sel is the working caret, written back at the end.
            int sel = obj.SelectionStart;
            int len = obj.SelectionLength;
            // Caret-movement keys pass untouched; Space is caught by the else branch and
            // suppressed.
            if (e.KeyCode != Keys.Left && e.KeyCode != Keys.Right && e.KeyCode != Keys.Home && e.KeyCode != Keys.End && e.KeyCode != Keys.Space)
            {
                // Keys pressed with Shift produce symbols rather than digits or periods, so they are
                // suppressed by the else branch.
                if (!e.Shift || e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
                {
                    // Caret inside the text: digits may overwrite, and deletions go through
                    // RemoveSelection. The else branch handles the caret at the very end, where
                    // only appending happens.
                    if (sel < obj.TextLength)
                    {
                        if (e.KeyCode != Keys.Back && e.KeyCode != Keys.Delete)
                        {
                            // Key codes 48-57 are the top-row digits and 96-105 the keypad digits.
                            if (((int)e.KeyCode >= 48 && (int)e.KeyCode <= 57) || ((int)e.KeyCode >= 96 && (int)e.KeyCode <= 105))
                            {
                                //masking logic 
                                //input mask logic
                                //get index of the next period and of the nearest previous period.
                                int currIndex, nearestPrevIndex = 0, i = 0;
                                //remove selected characters except periods
                                if (len == obj.TextLength)
                                {
                                    // Everything selected: the box is cleared to its empty layout
                                    // of three periods before the digit goes in.
                                    obj.Text = "...";
                                }
                                else if (len >= 1)
                                {
                                    for (int temp = sel; temp < sel + len; temp++)
                                    {
                                        if (obj.Text.Substring(temp, 1) != ".")
                                        {
                                            obj.Text = obj.Text.Remove(temp, 1);
                                            temp--;
                                            len--;
                                        }
                                    }
                                }
                                // currIndex is the period that closes the caret's segment, or -1
                                // in the last segment.
                                currIndex = obj.Text.IndexOf(".", sel);
                                while (i != currIndex)
                                {
                                    i = obj.Text.IndexOf(".", nearestPrevIndex + 1);
                                    if (i != currIndex)
                                    {
                                        nearestPrevIndex = i;
                                    }
                                }

                                string[] tempSplit = obj.Text.Split('.');

                                //if the nearest previous period index is 0, this is our first segment

                                if (nearestPrevIndex == 0)
                                {
                                    // The first segment has no leading period, so a period at
                                    // index 3 means it holds three characters; a full segment is
                                    // in overwrite mode.
                                    if ((currIndex - nearestPrevIndex) == 3)
                                    {
                                        // Caret just before the closing period: the digit moves on
                                        // into the next segment, replacing an underscore there,
                                        // going in before a period, and dropped if a digit is
                                        // already there.
                                        if (obj.Text.Substring(sel, 1).Equals("."))
                                        {
                                            sel++;
                                            if (sel < obj.TextLength)
                                            {
                                                if (obj.Text.Substring(sel, 1).Equals("_"))
                                                {
                                                    obj.Text = obj.Text.Remove(sel, 1);
                                                }
                                                else if (obj.Text.Substring(sel, 1) != ".")
                                                {
                                                    e.SuppressKeyPress = true;
                                                }
                                            }
                                        }
                                        else if (obj.Text.Substring(sel, 1).Equals("_"))
                                        {
                                            obj.Text = obj.Text.Remove(sel, 1);
                                        }
                                        else
                                        {
                                            // Removing the character at the caret lets the typed
                                            // digit take its place.
                                            obj.Text = obj.Text.Remove(sel, 1);
                                        }
                                    }
                                    else
                                    {
                                        if (obj.Text.Substring(sel, 1).Equals("_"))
                                        {
                                            obj.Text = obj.Text.Remove(sel, 1);
                                        }
                                    }

                                }
                                else if (currIndex == -1)
                                {
                                    // Last segment with three characters: the character at the
                                    // caret is removed whatever it is, so the digit overwrites it.
                                    if (tempSplit[tempSplit.Length - 1].ToString().Length == 3)
                                    {
                                        if (obj.Text.Substring(sel, 1).Equals("_"))
                                        {
                                            obj.Text = obj.Text.Remove(sel, 1);
                                        }
                                        else
                                        {
                                            obj.Text = obj.Text.Remove(sel, 1);
                                        }
                                    }
                                    else if ((sel < obj.TextLength))
                                    {
                                        if (obj.Text.Substring(sel, 1).Equals("_"))
                                        {
                                            obj.Text = obj.Text.Remove(sel, 1);
                                        }
                                    }
                                }
                                else if ((currIndex - nearestPrevIndex) == 4)
                                {
                                    // Middle segment: a gap of 4 between its periods means three
                                    // characters, handled like the full first segment.
                                    if (obj.Text.Substring(sel, 1).Equals("."))
                                    {
                                        sel++;
                                        if (sel < obj.TextLength)
                                        {
                                            if (obj.Text.Substring(sel, 1).Equals("_"))
                                            {
                                                obj.Text = obj.Text.Remove(sel, 1);
                                            }
                                            else if (obj.Text.Substring(sel, 1) != ".")
                                            {
                                                e.SuppressKeyPress = true;
                                            }
                                        }
                                    }
                                    else if (obj.Text.Substring(sel, 1).Equals("_"))
                                    {
                                        obj.Text = obj.Text.Remove(sel, 1);
                                    }
                                    else
                                    {
                                        obj.Text = obj.Text.Remove(sel, 1);
                                    }
                                }
                                else if (obj.Text.Substring(sel, 1).Equals("_"))
                                {
                                    obj.Text = obj.Text.Remove(sel, 1);
                                }
                            }
                            else if (e.KeyCode == Keys.OemPeriod || e.KeyValue == 110)
                            {
                                // The period key never inserts a period; it only moves the caret
                                // one place right, over a closing period when the caret sits
                                // before it.
                                sel++;
                                e.SuppressKeyPress = true;
                            }
                            else
                            {
                                e.SuppressKeyPress = true;
                            }
                        }
                        else
                        {
                            if (e.KeyCode == Keys.Back)
                            {
                                // RemoveSelection decides whether the default deletion runs; its
                                // result is the caret written back below.
                                sel = RemoveSelection(obj, e, sel, len);
                            }
                            else if (e.KeyCode == Keys.Delete)
                            {
                                sel = RemoveSelection(obj, e, sel, len);
                            }
                        }
                    }
                    else
                    {
                        if (e.KeyCode != Keys.Back && e.KeyCode != Keys.Delete)
                        {
                            if (((int)e.KeyCode >= 48 && (int)e.KeyCode <= 57) || ((int)e.KeyCode >= 96 && (int)e.KeyCode <= 105))
                            {
                                int perIndex = 0;
                                perIndex = obj.Text.LastIndexOf(".");
                                if ((obj.TextLength - perIndex) > 3)
                                {
                                    e.SuppressKeyPress = true;
                                }
                            }
                            else
                            {
                                // Other keys at the end, the period included, pass only while
                                // fewer than four segments exist.
                                string[] tempSplit = obj.Text.Split(new string[] { "." }, System.StringSplitOptions.None);
                                if (tempSplit.Length == 4)
                                {
                                    e.SuppressKeyPress = true;
                                }
                            }
                        }
                        else
                        {
                            if (e.KeyCode == Keys.Back)
                            {
                                if (len == obj.TextLength)
                                {
                                    obj.Text = "...";
                                    e.SuppressKeyPress = true;
                                }
                                else
                                {
                                    // A period before the caret is not deleted; the caret steps
                                    // back over it.
                                    if (obj.Text.Substring(sel - 1, 1).Equals("."))
                                    {
                                        sel--;
                                        e.SuppressKeyPress = true;
                                    }
                                }
                            }
                            else if (e.KeyCode == Keys.Delete)
                            {
                                if (len == obj.TextLength)
                                {
                                    obj.Text = "...";
                                    e.SuppressKeyPress = true;
                                }
                                else
                                {
                                    if (obj.TextLength > sel && obj.Text.Substring(sel, 1).Equals("."))
                                    {
                                        sel++;
                                        e.SuppressKeyPress = true;
                                    }
                                }
                            }
                        }
                    }
                    // Puts the caret back after the Text edits, so an unsuppressed key is inserted
                    // here.
                    obj.SelectionStart = sel;
                }
                else
                {
                    e.SuppressKeyPress = true;
                }
            }
            else
            {
                if (e.KeyCode == Keys.Space)
                {
                    e.SuppressKeyPress = true;
                }
            }
        }
        /// <summary>
        /// Returns the caret to use afterwards; each branch either lets the default deletion run or
        /// does the work itself and suppresses the key.
        /// </summary>
        public static int RemoveSelection(TextBox obj, KeyEventArgs e, int curStart, int curLength)
        {
            if (curLength == obj.TextLength)
            { /* if all is selceted */
                obj.Text = "...";
                e.SuppressKeyPress = true;
            }
            else if (!obj.Text.Substring(curStart, curLength).Contains(".") && curLength > 1)
            {
                // Two or more characters with no period are left to the default deletion.
                obj.SelectionLength = curLength;

            }
            else if (curLength >= 1)
            { /* basically removes selected section except for periods */
                for (int temp = curStart; temp < curStart + curLength; temp++)
                {
                    if (obj.Text.Substring(temp, 1) != ".")
                    {
                        obj.Text = obj.Text.Remove(temp, 1);
                        temp--;
                        curLength--;
                    }
                }
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Back && curStart > 0 && obj.Text.Substring(curStart - 1, 1).Equals("."))
            {
                // With nothing selected, Backspace after a period and Delete before one move the
                // caret over it rather than removing it; any other single character is deleted
                // normally.
                curStart--;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Delete && curStart < obj.TextLength && obj.Text.Substring(curStart, 1).Equals("."))
            {
                curStart++;
                e.SuppressKeyPress = true;
            }
            return curStart;
        }
    }
}
