using System;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Carries how far an event log conversion has got, in percent.
    /// </summary>
    public class NtiEvLgConversionProgressChangedEventArgs : EventArgs
    {
        #region properties
        //----------------- properties ---------------------
        public int ProgressPercentage { get; set; }
        #endregion

        #region methods
        //--------- methods ----------------------
        public NtiEvLgConversionProgressChangedEventArgs(int progressPercentage)
        {
            ProgressPercentage = progressPercentage;
        }
        #endregion
    }
}
