/*
 * Declares the callback shape for reporting message progress as a type, a length and a received
 * count.
 */
namespace SytaDor
{
	public delegate void MsgProgressHandler(int msgType, int msgLen, int received);
}
