/*
 * Turns each NtiMultiSiteColumn value into its translated header text through Translator.Lang, and
 * keeps the enum's values in a cached array. The multi-site grid uses these texts as column names
 * and in range messages, so they follow the current language.
 */
namespace GalroNex.MultiSite
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    ///     Column name extensions
    /// </summary>
    public static class NtiMultiSiteColumnExt
    {
        /// <summary>
        /// Cached column values
        /// </summary>
        private static NtiMultiSiteColumn[] MsColCache;

        /// <summary>
        /// Provides a list of columns
        /// </summary>
        public static IEnumerable<NtiMultiSiteColumn> GetCols()
        {
            // The first call fills the cache from Enum.GetValues; later calls return that same
            // array.
            return MsColCache ?? (MsColCache = (NtiMultiSiteColumn[])Enum.GetValues(typeof(NtiMultiSiteColumn)));
        }

        /// <summary>
        /// Returns a description from the NtiMultiSiteColumn Enum type
        /// </summary>
        /// <param name="col">ntiMultiSiteColumn</param>
        /// <returns>Description</returns>
        public static string Description(this NtiMultiSiteColumn col)
        {
            string build = string.Empty;

            // Each defined column maps to one resource key. A value outside the enum, such as a
            // cast integer, reaches the default branch and throws ArgumentOutOfRangeException
            // rather than returning an empty string.
            switch (col)
            {
                case NtiMultiSiteColumn.NetworkId:
                    build = Translator.Lang.GetString("@NtiMultiSite_ColTitle_Network ID");
                    break;
                case NtiMultiSiteColumn.SiteId:
                    build = Translator.Lang.GetString("@NtiMultiSite_ColTitle_SiteId");
                    break;
                case NtiMultiSiteColumn.Alias:
                    build = Translator.Lang.GetString("@NtiMultiSite_ColTitle_SiteAlias");
                    break;
                case NtiMultiSiteColumn.GlobalIp:
                    build = Translator.Lang.GetString("@NtiMultiSite_ColTitle_GlobalIPAddress");
                    break;
                case NtiMultiSiteColumn.GlobalPort:
                    build = Translator.Lang.GetString("@NtiMultiSite_ColTitle_GlobalPort");
                    break;
                case NtiMultiSiteColumn.Notes:
                    build = Translator.Lang.GetString("@NtiMultiSite_ColTitle_Notes");
                    break;
                default:
                    throw new ArgumentOutOfRangeException("col");
            }

            return build;
        }
    }
}
