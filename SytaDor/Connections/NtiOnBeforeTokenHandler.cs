/*
 * Declares the handler signature for before-token events and their event arguments.
 */
namespace SytaDor.Connections
{
    public delegate void NtiOnBeforeTokenHandler(object sender, NtiOnBeforeTokenEventArgs args);
}
