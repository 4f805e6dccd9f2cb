namespace SytaDor.EventLog
{
    /// <summary>
    /// Declares the handler signature raised when log conversion progress changes.
    /// </summary>
    public delegate void NtiEvLgConversionProgressChangedEventHandler(object source,
                                                                      NtiEvLgConversionProgressChangedEventArgs args);
}
