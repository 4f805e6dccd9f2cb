/*
 * Declares the callback signature that receives an NnmTrans and its current NnmTransState.
 */
using System.Net.Sockets;

namespace GalroNex
{
  public delegate void TransStateHandler( NnmTrans sender, NnmTransState state );

}
