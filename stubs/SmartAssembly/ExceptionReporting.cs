// Stand-in for SmartAssembly's crash-report SDK (a commercial exception-reporting service that ships
// with that obfuscator and cannot be had here). It sends nothing anywhere: it writes the report to
// the error log.
using System;
using System.Diagnostics;
using Trident;

namespace SmartAssembly.ReportException
{
    public static class ExceptionReporting
    {
        public static void Report(Exception ex)
        {
            ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Error, "ExceptionReporting", ex.ToString());
        }
    }
}
