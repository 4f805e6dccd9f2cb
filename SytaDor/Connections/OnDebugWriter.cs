/*
 * Declares a debug-output callback that receives only its event arguments, with no sender.
 */
namespace SytaDor.Connections
{
    public delegate void OnDebugWriter(NtiOnDebugEventArgs args);
}
