namespace SytaDor.EventLog
{
    /// <summary>
    /// Declares the handler signature raised when a log file is converted.
    /// </summary>
    public delegate void NtiEvLgFileConvertedEventHandler(object source,
                                                          NtiEvLgFileConvertedEventArgs args);
}
