/*
 * Declares the handler signature for events that carry CSVExportErrorEventArgs.
 */
using SytaDor.Util;

namespace GalroNex.EventLogViewer
{
    public delegate void CSVExportEventHandler(object sender, CSVExportErrorEventArgs e);
}
