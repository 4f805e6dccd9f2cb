using System.Collections.Generic;
using System.Linq;
using SytaDor.Localization;

namespace SytaDor.Util
{
    /// <summary>
    /// Helper class that defines and controls the file type extensions and corresponding filter strings
    /// </summary>
    public class FileTypeFilters
    {
        private static Dictionary<EnumFileTypeFilters, string> fileTypeFilterStrings = new Dictionary<EnumFileTypeFilters, string>
        {
            {EnumFileTypeFilters.csv, "csv"},
            {EnumFileTypeFilters.atr, "atr"},
            {EnumFileTypeFilters.bin, "bin"},
            {EnumFileTypeFilters.xml, "xml"},
            {EnumFileTypeFilters.all, "*"}
        };

        /// <summary>
        /// Keys without an @ prefix are passed to the resource manager exactly as written.
        /// </summary>
        private static Dictionary<EnumFileTypeFilters, string> fileTypeFilterLanguageKeys = new Dictionary<EnumFileTypeFilters, string>
        {
            {EnumFileTypeFilters.csv, "@CommaDelimitedFile"},
            {EnumFileTypeFilters.atr, "@Air_Time_Logger_Files"},
            {EnumFileTypeFilters.bin, "Binary File"},
            {EnumFileTypeFilters.xml, "Call Log Files"},
            {EnumFileTypeFilters.all, "@AllFiles"}
        };

        /// <summary>
        /// Return a single filter extension based on the file type parameter
        /// </summary>
        public static string GetFileNameFilterExtension(EnumFileTypeFilters fileTypeFilter)
        {
            return fileTypeFilterStrings[fileTypeFilter];
        }

        /// <summary>
        /// Return a filter string that contains the given extension types
        /// </summary>
        public static string GetFileNameFilter(List<EnumFileTypeFilters> fileTypeFilters, ProjResourceMgr projResourceMgr)
        {
            // Builds a dialog filter such as "Label (*.csv)|*.csv", with one pair for each entry
            // joined by "|", in list order. An empty list gives an empty string, and an unknown
            // enum value throws KeyNotFoundException.
            return string.Join("|", fileTypeFilters.Select(item => string.Format("{1} (*.{0})|*.{0}", fileTypeFilterStrings[item], projResourceMgr.GetString(fileTypeFilterLanguageKeys[item]))));
        }
    }
}
