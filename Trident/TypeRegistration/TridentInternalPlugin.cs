/*
 * Interface declaring a single method, ExpectedFile, that returns a string.
 */
namespace Trident.TypeRegistration
{
    public interface TridentInternalPlugIn
    {
        string ExpectedFile();
    }
}
