using System;
using System.Reflection;
using System.Runtime.CompilerServices;
namespace GalroNex.Localization
{
    using System.Globalization;
    using SytaDor.Localization;

    // Factory giving access to a common resource manager: projResourceMgr
    public sealed class ProjResourceMgrFact
    {

        /// <summary>
        /// One manager is built per process from this assembly and shared by every call through the
        /// static methods.
        /// </summary>
        private static ProjResourceMgr projResourceMgr = new ProjResourceMgr(Assembly.GetAssembly(typeof(ProjResourceMgrFact)));
        private static readonly object SyncRoot = new object();

        private ProjResourceMgrFact()
        {
        }

        /// <summary>
        /// This static method has a simple and straightforward implementation
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string key)
        {
            return projResourceMgr.GetString(key);
        }


        /// <summary>
        /// Another version of GetString: This method attempts to retrieve the ResourceString for a 
        /// key with .NET generated ResourceManager.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDotNetGeneratedString(string key)
        {
            string theString = null;
            try
            {
                theString = projResourceMgr.GetDotNetGeneratedString(key);
            }
            catch (System.Exception)
            {
                // On any failure the key itself is returned, so callers always get a non-null
                // string to show when the key is non-null.
                theString = key;
            }
            return theString;
        }


        /// <summary>
        /// This static method is not part of the original implementation of the factory pattern
        /// It is used only for internaitonalization of garphs.  Please do not use it for any
        /// other purposes.
        /// </summary>
        public static void SetDefaultCulture(CultureInfo culture)
        {
            // Sets private static fields of CultureInfo by reflection; the field names differ
            // between runtime versions, so both naming styles are tried.
            Type tCulture = typeof(CultureInfo);
            try
            {
                // Both the culture and the UI culture are set, so formatting and translated text
                // switch together.
                tCulture.InvokeMember("s_userDefaultCulture", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.SetField, null, culture, new object[] { culture });
                tCulture.InvokeMember("s_userDefaultUICulture", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.SetField, null, culture, new object[] { culture });
            }
            catch // ignore, unlikely to happen
            {
            }
            // The second attempt runs even if the first throws, and each failure is ignored, so a
            // missing field leaves the default culture unchanged.
            try
            {
                tCulture.InvokeMember("m_userDefaultCulture", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.SetField, null, culture, new object[] { culture });
                tCulture.InvokeMember("m_userDefaultUICulture", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.SetField, null, culture, new object[] { culture });
            }
            catch // ignore, unlikely to happen
            {
            }
        }
    }
}
