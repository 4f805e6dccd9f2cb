using System;
using System.Text;

namespace GalroNex.General
{
    /// <summary>
    /// A run of characters of one kind (letters or digits) taken from a value that
    /// AlphaNumericComparer orders.
    /// </summary>
    public abstract class AnChunk
    {
        protected StringBuilder builder = new StringBuilder();
        //
        // --------------------------------------------------------------------------------
        //
        public void AddChar(char c)
        {
            builder.Append(c);
        }
        //
        // --------------------------------------------------------------------------------
        //
        public abstract int CompareTo(AnChunk other);
    }
}
