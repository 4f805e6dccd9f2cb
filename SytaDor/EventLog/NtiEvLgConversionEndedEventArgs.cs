/*
 * Carries the result of an event-log conversion to its handlers: the final conversion state, an
 * error state and the temporary output file. The constructor stores its three arguments as given,
 * and all three stay settable afterwards.
 */
using System;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public class NtiEvLgConversionEndedEventArgs : EventArgs
    {
        #region properties
        //----------------- properties ---------------------
        public EvLgConversionStates ConversionState { get; set; }

        public EvLgConversionErrorStates ConversionErrorState { get; set; }

        public TempFile OutputTempFile { get; set; }
        #endregion

        #region methods
        //--------- methods ----------------------
        public NtiEvLgConversionEndedEventArgs(EvLgConversionStates conversionState, EvLgConversionErrorStates errorState, TempFile outputTempFile)
        {
            ConversionState = conversionState;
            ConversionErrorState = errorState;
            OutputTempFile = outputTempFile;
        }
        #endregion
    }
}
