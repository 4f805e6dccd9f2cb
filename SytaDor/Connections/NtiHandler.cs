/*
 * Declares NnmHandler, a callback that receives a sender and one NtiNetMsg.
 */
namespace SytaDor.Connections
{
    public delegate void NnmHandler(object sender, NtiNetMsg msg);
}
