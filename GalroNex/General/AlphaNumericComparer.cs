/*
 * Sorts strings so that runs of digits compare by numeric value instead of character by character,
 * putting "a2" before "a10". GetChunks splits each string into alternating digit and non-digit
 * runs. Compare then walks the two chunk lists in pairs and stops at the first unequal pair,
 * falling back to total length on a tie.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalroNex.General
{
    public class AlphaNumericComparer : IComparer<string>
    {
        //
        // --------------------------------------------------------------------------------
        //
        private List<AnChunk> GetChunks(string input)
        {
            List<AnChunk> list = new List<AnChunk>();
            AnChunk chunk = null;
            char[] arr = input.ToCharArray();

            foreach (char c in arr)
            {
                // A new chunk starts only when the run type changes, so "ab12c" yields
                // [ab][12][c].
                if (Char.IsNumber(c))
                {
                    if (chunk == null)
                    {
                        chunk = new NumericChunk();
                    }
                    else if (chunk is StringChunk)
                    {
                        list.Add(chunk);
                        chunk = new NumericChunk();
                    }
                }
                else
                {
                    if (chunk == null)
                    {
                        chunk = new StringChunk();
                    }
                    else if (chunk is NumericChunk)
                    {
                        list.Add(chunk);
                        chunk = new StringChunk();
                    }
                }
                chunk.AddChar(c);
            }

            // The final run is still pending after the loop, and chunk is null only for an empty
            // string, which gives an empty list.
            if ((chunk != null) && !list.Contains(chunk))
            {
                list.Add(chunk);
            }
            return list;
        }
        //
        // --------------------------------------------------------------------------------
        //
        public int Compare(string x, string y)
        {
            int cmp = 0;

            List<AnChunk> xChunks = this.GetChunks(x);
            List<AnChunk> yChunks = this.GetChunks(y);

            // Only the shared prefix of chunks is compared; extra chunks on the longer side are
            // never looked at.
            for (int i = 0; (i < xChunks.Count) && (i < yChunks.Count); ++i)
            {
                cmp = xChunks[i].CompareTo(yChunks[i]);
                if (cmp != 0)
                {
                    break;
                }
            }
            if (cmp == 0)
            {
                // Equal chunks can hide different text: "a01" and "a1" match numerically, so 3 - 2
                // = 1 puts "a01" after; "file" vs "file2" gives -1.
                cmp = x.Length - y.Length;
            }
            return cmp;
        }

    }
}
