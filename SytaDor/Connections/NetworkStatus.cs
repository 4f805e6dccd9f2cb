/*
 * Declares the handler signatures for connection-status and dial events, and the outcomes a dial
 * attempt can report.
 */
using System.Net.Sockets;

namespace SytaDor.Connections
{
    public delegate void NetConStatusChangedHandler(object sender, NetConStatusChangedEventArgs args);
    public delegate void DialEventHandler(object sender, DialEventArgs args);

    public enum DialEventStatus
    {
        Dialing,
        NoModem,
        Error,
        NoCarrier,
        Busy,
        Connect
    }
}
