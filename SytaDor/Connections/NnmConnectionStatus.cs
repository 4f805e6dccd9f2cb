/*
 * Declares a connection-status callback that passes only its sender, with no event data.
 */
namespace SytaDor.Connections
{
    public delegate void NnmConnectionStatus(object sender);
}
