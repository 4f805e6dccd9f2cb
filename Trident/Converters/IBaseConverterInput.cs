/*
 * Contravariant interface, so an implementer taking a base INPUT type also accepts derived types
 * through SetSource.
 */
namespace Trident.Converters
{
    public interface IBaseConverterInput<in INPUT>
    {
        void SetSource(INPUT input);
    }
}
