/*
 * Declares the handler signature for events that carry BeforeSelConnChangedEventArgs.
 */
namespace GalroNex
{
  public delegate void BeforeSelConnChangedEventHandler(object sender, BeforeSelConnChangedEventArgs args);
}
