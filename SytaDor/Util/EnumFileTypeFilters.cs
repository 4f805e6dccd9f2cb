/*
 * Lists file type filters, with all as the last value, 4.
 */
namespace SytaDor.Util
{
    public enum EnumFileTypeFilters
    {
        csv,
        atr,
        bin,
        xml,
        all
    }
}
