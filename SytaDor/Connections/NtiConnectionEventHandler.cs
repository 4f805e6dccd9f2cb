/*
 * Declares the handler signature for connection events that carry NtiConnectionEventArgs.
 */
namespace SytaDor.Connections
{
    public delegate void NtiConnectionEventHandler(object sender, NtiConnectionEventArgs args);
}
