using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Resources;

namespace SytaDor.Localization
{
    /// <summary> This class manages getting resources from dlls with labels and messages and such. </summary>
    public class ProjResourceMgr
    {

        /// <summary>
        /// For referencing a C# defined localized resource...use the '@' char before the csharp id.
        /// </summary>
        private const string KEY_START_CHAR = "@";
        /// <summary>
        /// All C# generated properties are prefixed with this text.
        /// </summary>
        private const string CSHARP_GENERATED_PREFIX = "CSharpGenerated_";
        /// <summary>
        /// This is the path to the localization resources class which holds all the localized strings.
        /// </summary>
        private const string LOCALIZATION_RESOURCES_PATH = ".Properties.LocalizationResources";
        /// <summary>
        /// The file extension for all .NET compiled resources.
        /// </summary>
        private const string COMPILED_RESOURCES_EXTENSION = ".resources";
        /// <summary>
        /// This is the message for the I/O exception thrown when we can't find the localized
        /// resources.
        /// </summary>
        private const string COULD_NOT_FIND_LOCALIZED_RESOURCES_ERROR = "Could not find localized resources for the assembly {0} " +
                                                                        "Please ensure the application is installed properly and " +
                                                                        "try again.";

        // holds the assembly to get the string from.
        private Assembly localAssembly;
        // holds the resource manager
        private ResourceManager resourceManager;

        /// <summary> Creates a resource manager with the specified local assembly.
        /// </summary>
        public ProjResourceMgr(Assembly assembly)
        {
            // The constructor needs exactly one manifest resource whose name contains
            // LOCALIZATION_RESOURCES_PATH; Single throws when there are none or several, and that
            // exception comes out of the constructor before the try block below.
            localAssembly = assembly;

            // get all the manesfest names
            string[] manifestNames = assembly.GetManifestResourceNames();
            // get the manifest text name
            string name = assembly.GetManifestResourceNames().Single(p => p.Contains(LOCALIZATION_RESOURCES_PATH));
            // Any failure while building the ResourceManager is rethrown as an IOException with
            // the assembly name, and the original exception is dropped.
            try
            {
                // make sure we don't have an empty string
                if (!name.Equals(string.Empty))
                {
                    // remove the compile extension
                    if (name.EndsWith(COMPILED_RESOURCES_EXTENSION))
                        name = name.Replace(COMPILED_RESOURCES_EXTENSION, string.Empty);
                    // init the resource manage, thus grabbing all the resources in the assembly
                    resourceManager = new ResourceManager(name, localAssembly);
                }
                else
                {
                    // throw...
                    throw new IOException(string.Format(COULD_NOT_FIND_LOCALIZED_RESOURCES_ERROR, assembly.GetName()));
                }
            }
            catch (Exception)
            {
                // Setting up the ResourceManager does not throw on a bad base name; a wrong name
                // only shows up later as a failed lookup.
                throw new IOException(string.Format(COULD_NOT_FIND_LOCALIZED_RESOURCES_ERROR, assembly.GetName()));
            }
        }

        public string AssemblyName
        {
            get { return localAssembly.GetName().Name; }
        }

        /// <summary> Gets the requested string from the local assembly or C# Generated resources.
        /// </summary>
        /// <param name="key"> A key description of the string to retrieve. </param>
        /// <returns> The requested string. </returns>
        public string GetString(string key)
        {
            // Lookups never throw to the caller: a missing key or any lookup error returns the key
            // itself, so screens show the key text instead of failing.
            string result = string.Empty;
            try
            {
                // get the string from the resource manager
                result = resourceManager.GetString(key);
                // ResourceManager.GetString returns null for a key it cannot find, and an
                // exception when the resource set itself is missing; both paths return the key.
                if (result == null)
                    // default to the key if it can't be found
                    result = key;
            }
            catch (Exception)
            {
                // default to the key if an error occurred
                result = key;
            }

            return result;
        }

        /// <summary>C# requires a '@' to be put in front of keys when searching the resources.
        /// </summary>
        /// <param name="key">A key description of the string to retrieve.</param>
        /// <returns>The requested string.</returns>
        public string GetDotNetGeneratedString(string key)
        {
            // Looks up "@CSharpGenerated_" plus the key; for key "Save" the lookup name is
            // "@CSharpGenerated_Save". A missing entry returns the bare key.
            string result = string.Empty;
            // create our csharp key...
            StringBuilder csharpKey = new StringBuilder();
            csharpKey.Append(KEY_START_CHAR);
            csharpKey.Append(CSHARP_GENERATED_PREFIX);
            csharpKey.Append(key);

            // get the string from the resource manager
            if (resourceManager.GetString(csharpKey.ToString()) == null)
                result = key;
            else
                result = resourceManager.GetString(csharpKey.ToString());
            // Unlike GetString, this method has no try/catch, so a lookup failure throws to the
            // caller.
            return result;
        }

        /// <summary>
        /// Sets private static CultureInfo fields by reflection so the default culture and UI
        /// culture change for the whole process. Runtimes name these fields differently, so both
        /// the s_ and m_ spellings are tried and a failed attempt is ignored.
        /// </summary>
        public void SetDefaultCulture(CultureInfo culture)
        {
            Type type = typeof(CultureInfo);
            // Each pair has its own try so that a failure with one spelling does not stop the
            // attempt with the other.
            try
            {
                type.InvokeMember("s_userDefaultCulture",
                    BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static, null, culture,
                    new object[] { culture });
                type.InvokeMember("s_userDefaultUICulture",
                    BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static, null, culture,
                    new object[] { culture });
            }
            catch
            {
            }
            try
            {
                type.InvokeMember("m_userDefaultCulture",
                    BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static, null, culture,
                    new object[] { culture });
                type.InvokeMember("m_userDefaultUICulture",
                    BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static, null, culture,
                    new object[] { culture });
            }
            catch
            {
            }
        }

    }
}
