/*
 * Holds a run of digits and compares it with another digit run by Int32 value, so "007" equals
 * "7". Against a text chunk it returns -1, which sorts numbers first.
 */
using System;

namespace GalroNex.General
{
    public class NumericChunk : AnChunk
    {
        //
        // --------------------------------------------------------------------------------
        //
        public override int CompareTo(AnChunk other)
        {
            int value = -1;
            NumericChunk i = other as NumericChunk;
            if (i != null)
            {
                value = ToNumeric().CompareTo(i.ToNumeric());
            }
            return value;
        }
        //
        // --------------------------------------------------------------------------------
        //
        public int ToNumeric()
        {
            int n = -1;
            // TryParse sets n to 0 on failure, so a digit run too long for Int32 counts as 0.
            Int32.TryParse(builder.ToString(), out n);
            return n;
        }
    }
}
