/*
 * Names a processor byte order, with BigEndian fixed at 0 and LittleEndian at 1.
 */
namespace Trident
{
    public enum ProcType : int
    {
        BigEndian = 0,
        LittleEndian,
    }
}
