/*
 * Declares the handler signature for reboot status request events and their arguments.
 */
namespace SytaDor.Connections
{
    public delegate void NtiRebootStatusRequestHandler(object sender, NtiRebootStatusRequestEventArg args);
}
