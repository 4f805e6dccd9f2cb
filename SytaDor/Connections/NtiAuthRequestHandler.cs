/*
 * Declares the handler signature for authentication request events and their arguments.
 */
namespace SytaDor.Connections
{
    public delegate void NtiAuthRequestHandler(object sender, NtiAuthRequestEventArgs args);
}
