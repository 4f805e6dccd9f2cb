/*
 * Declares bit flags for an FGPS header, in which bit 0 marks reallocation.
 */
using System;

namespace SytaDor.Fgps
{
    [Flags]
    public enum FgpsHeaderFlag
    {
        None = 0,
        Reallocating = (1 << 0) // 1
    }

    
}
