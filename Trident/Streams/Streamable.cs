namespace Trident.Streams
{
    /// <summary>
    /// Implemented by types that can both read themselves from and write themselves to a DataStream.
    /// </summary>
    public interface Streamable : Readable, Writable
    {
    }
}
