/*
 * Generic interface whose implementers expose a value of type K through GetKey.
 */
namespace Trident.TypeRegistration
{
    public interface AutoInstantiable<K>
    {
        K GetKey();
    }
}
