/*
 * Declares a callback that reports an NnmTrans sender together with an NnmTransState value.
 */
namespace SytaDor.Connections
{
    public delegate void TransStateHandler(NnmTrans sender, NnmTransState state);
}
