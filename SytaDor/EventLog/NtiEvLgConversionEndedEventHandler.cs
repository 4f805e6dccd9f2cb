namespace SytaDor.EventLog
{
    /// <summary>
    /// Declares the handler signature raised when a log conversion ends.
    /// </summary>
    public delegate void NtiEvLgConversionEndedEventHandler(object source,
                                                            NtiEvLgConversionEndedEventArgs args);
}
