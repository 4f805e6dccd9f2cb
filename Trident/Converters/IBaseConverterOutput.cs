/*
 * Covariant interface, so an implementer returning a derived OUTPUT from Convert can be used where
 * a base OUTPUT type is expected.
 */
namespace Trident.Converters
{
    public interface IBaseConverterOutput<out OUTPUT>
    {
        OUTPUT Convert();
    }
}
