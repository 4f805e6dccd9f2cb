/*
 * Lists FGPS frame types. The only member starts at 1, so 0 has no name.
 */
namespace SytaDor.Fgps
{
    public enum FgpsFrameType
    {
        Thirty_Sec = 1,
    }
}
