/*
 * Holds a run of non-digit characters and orders it against another text run with the
 * culture-sensitive String.Compare. Against a numeric chunk it returns 1, which places text after
 * numbers at the same position.
 */
using System;

namespace GalroNex.General
{
    public class StringChunk : AnChunk
    {
        //
        // --------------------------------------------------------------------------------
        //
        public override int CompareTo(AnChunk other)
        {
            int value = 1;
            StringChunk i = other as StringChunk;
            if (i != null)
            {
                value = String.Compare(ToString(), i.ToString());
            }
            return value;
        }
        //
        // --------------------------------------------------------------------------------
        //
        public override string ToString()
        {
            return builder.ToString();
        }
    }
}
