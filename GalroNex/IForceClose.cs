/*
 * Declares a single parameterless method, ForceClose, that implementers must provide.
 */
using System.Net.Sockets;
using Trident;

namespace GalroNex
{
  public interface IForceClose
  {
    void ForceClose();
  }
}
