using System;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Names the event log file that has finished converting.
    /// </summary>
    public class NtiEvLgFileConvertedEventArgs : EventArgs
    {
        #region properties
        //----------------- properties ---------------------
        public string FilePath { get; set; }
        #endregion

        #region methods
        //--------- methods ----------------------
        public NtiEvLgFileConvertedEventArgs(string filePath)
        {
            FilePath = filePath;
        }
        #endregion
    }
}
