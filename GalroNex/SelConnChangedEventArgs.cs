/*
 * Declares the handler signature for events that carry SelConnChangedEventArgs.
 */
namespace GalroNex
{
  public delegate void SelConnChangedHandler(object sender, SelConnChangedEventArgs args);

}
