using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace SytaDor.Util
{
    /// <summary>
    /// The NtiVersion class provides access to the version build properties for a running application.
    /// </summary>
    public class NtiVersion
    {
        #region Private Members
        /// <summary>
        /// Flag that states if the application is a customer build type.
        /// </summary>
        private bool? isCustomerBuild = null;

        /// <summary>
        /// The build version of the running application.
        /// </summary>
        private static NtiVersion currentVersion;
        #endregion Private Members

        #region Public Members
        /// <summary>
        /// Flag that states if the application is a customer build type.
        /// </summary>
        public bool IsCustomerBuild
        {
            // The result is cached after the first read. versionType is readonly, so the cached
            // value never goes stale.
            get { return (isCustomerBuild == null ? (bool)(isCustomerBuild = customerBuildTypes.Contains(versionType)) : (bool)isCustomerBuild); }
        }
        /// <summary>
        /// Checks if the specified Tvt enumeration is a Trident Customer build type.
        /// </summary>
        /// <param name="type">The Trident build type to be checked.</param>
        /// <returns>True if the Tvt enumeration is a customer type, otherwise false</returns>
        public static bool CheckIsCustomerBuild(Tvt type)
        {
            return customerBuildTypes.Contains(type);
        }
        /// <summary>
        /// Gets an NtiVersion class that represents the build version of the running application.
        /// </summary>
        /// <returns>An NtiVersion class that represents the build version of the running application.</returns>
        public static NtiVersion CurrentVersion()
        {
            if (currentVersion == null)
            {
                AssemblyInformationalVersionAttribute attr = System.Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyInformationalVersionAttribute)) as AssemblyInformationalVersionAttribute;
                // This throws if the executing assembly has no
                // AssemblyInformationalVersionAttribute. The lazy init is not locked, so two
                // threads may each create an instance, both built from the same string.
                currentVersion = new NtiVersion(attr.InformationalVersion);
            }

            return currentVersion;
        }
        #endregion Public Members
        
        #region Constructors
        /// <summary>
        /// Constructor for the NtiVersion class.
        /// </summary>
        /// <param name="fromVersionString">The Version string to be interperted.</param>
        public NtiVersion(String fromVersionString)
        {
            buildRaw = fromVersionString;
            List<string> parts = new List<string>();
            // A leading non-digit is taken as the one-letter type, for example "R_1.6_42_main". An
            // empty string throws here.
            if (fromVersionString[0] < '0' || fromVersionString[0] > '9')
            {
                parts.Add(fromVersionString.Substring(0, 1));
                fromVersionString = fromVersionString.Substring(1, fromVersionString.Length - 1);
                if (fromVersionString.StartsWith("_"))
                    fromVersionString = fromVersionString.Substring(1);
            }
            else
            {
                // A string that starts with a digit takes the current build's type. If that
                // current string itself starts with a digit, the parse recurses back into
                // CurrentVersion before currentVersion is set.
                parts.Add(CurrentVersion().GetVersionType().ToString());
            }
            parts.AddRange(fromVersionString.Split('_'));

            string[] buildInfo = parts.ToArray();
            // When there is no underscore layout, this falls back to space-separated fields. The
            // fallback splits the remainder, which no longer has the leading type letter.
            if (buildInfo.Length == 1 || buildInfo[0].Length != 1)
                buildInfo = fromVersionString.Split(' ');
            versionType = EnumExtensions.ConvertToEnum<Tvt>(buildInfo[0], false);
            buildType = EnumExtensions.DescriptionForGuiAttr(versionType);
            // buildInfo must have at least two entries, or this throws.
            buildVersion = buildInfo[1];
            version = ConvertPrintVersionToLong(buildVersion);
            if (buildInfo.Length > 2)
            {
                // The third field must be an integer, or Int32.Parse throws FormatException.
                buildNumber = Int32.Parse(buildInfo[2]);
                if (buildInfo.Length > 3)
                {
                    StringBuilder builder = new StringBuilder();
                    for (int i = 3; i < (int)buildInfo.Length; i++)
                    {
                        if (i > 3)
                            builder.Append('_');
                        builder.Append(buildInfo[i]);
                    }
                    buildBranch = builder.ToString();
                }
                else
                    buildBranch = "";
                // The low byte of the build number fills the lowest 8 bits, which
                // ConvertPrintVersionToLong leaves clear.
                version |= (Int32)(buildNumber & 0xff);
            }
            else
            {
                buildBranch = "";
                buildNumber = 0;
            }
        }

        /// <summary>
        /// This method converts the build version string to a long value.
        /// </summary>
        /// <param name="printVersion">The build version string to converted.</param>
        /// <returns>A long value that represents the version description string.</returns>
        private static long ConvertPrintVersionToLong(string printVersion)
        {
            long versionVal;
            string[] numbers = printVersion.Split('.');
            // The layout is major and minor 8 bits each, patch 8 bits, the fourth field 16 bits,
            // then 8 low bits for the build number. For example, "1.6" gives ((1<<8|6)<<8<<16)<<8,
            // which is 1125281431552, equal to NTI_1_6_MIN_VERSION.
            versionVal = (Int32)Int32.Parse(numbers[0]);
            versionVal <<= 8;
            versionVal |= (long)(Int64.Parse(numbers[1]) & 0xff);
            versionVal <<= 8;
            if (numbers.Length > 2)
                versionVal |= (long)(Int64.Parse(numbers[2]) & 0xff);
            // This 16-bit shift makes room for the fourth field.
            versionVal <<= 16;

            if (numbers.Length > 3)
                versionVal |= (long)(Int64.Parse(numbers[3]) & 0xffff);
            versionVal <<= 8; //insert type bits, set in operator overload

            return versionVal;
        }

        #endregion Constructors
        
        #region Accessors

        /// <summary>
        /// Gets the Trident Version type.
        /// </summary>
        /// <returns>A Trident version type.</returns>
        public Tvt GetVersionType()
        {
            return versionType;
        }

        /// <summary>
        /// Gets the version value.
        /// </summary>
        /// <returns>A long value that represents the version build value.</returns>
        public Int64 GetVersion()
        {
            return version;
        }
        
        /// <summary>
        /// Gets the version string.
        /// </summary>
        /// <returns>A string that represents the version build value.</returns>
        public string GetVersionString()
        {
            return EnumExtensions.DescriptionAttr(versionType) + buildVersion;
        }
        #endregion Accessors

        #region Constructor Members
        /// <summary>
        /// The version value parsed from the build version string.
        /// </summary>
        public readonly Int64 version;

        /// <summary>
        /// The Trident build version type.
        /// </summary>
        public readonly Tvt versionType;
        
        /// <summary>
        /// The Build version string.
        /// </summary>
        public readonly string buildVersion;
        
        /// <summary>
        /// The Build branch.
        /// </summary>
        public readonly string buildBranch;

        /// <summary>
        /// The Build number.
        /// </summary>
        public readonly Int32 buildNumber;

        /// <summary>
        /// The Build description string.
        /// </summary>
        public readonly string buildRaw;
        
        /// <summary>
        /// Gets the build type description string.
        /// </summary>
        public readonly string buildType;
        
        #endregion Constructor Members

        #region Overrides
        /// <summary>
        /// Converts this NtiVersion class to a string that represents the build version.
        /// </summary>
        /// <returns>The version string for customer builds, otherwise the raw build string.</returns>
        public override string ToString()
        {
            return IsCustomerBuild ? GetVersionString() : buildRaw;
        }
        #endregion  Overrides

        /// <summary>
        /// Protocol number used for NsStrippedLoc message with locId = GET_UNIT_LOCK
        /// </summary>
        public const int PROTOCOL_VERSION_FOR_UR_LOCK_REQUEST = 12;
        public const int PROTOCOL_VERSION_FOR_UR_NO_CIRC = 14;

        /// <summary>
        /// This is the current Protocol number that defines the protocol that was used to communicate from the NmManager to the Device.
        /// Currently the NmManager and the operating device MUST use the exact same protocol.
        /// </summary>
        public const int PROTOCOL_VERSION = 14;


        /// <summary>
        /// This is the current Version number that defines the Auhtentication Version that was used to communicate from the NmManager to the Device.
        /// Currently NmManager and the operating device MUST use the exact same version of the Auhtentication. Any other version is rejected.
        /// </summary>
        public const int AUHU_VERSION = 12;

        /// <summary>
        /// This constant defines TRIDENT 1, 6 MIN version
        /// </summary>
        public const ulong NTI_1_6_MIN_VERSION = 1125281431552;

        /// <summary>
        /// This constant defines TRIDENT 1, 7 MIN version
        /// </summary>
        public const ulong NTI_POST_1_6_VERSION = 1129576398847;

        /// <summary>
        /// Only types B and R count as customer builds. ToString shows the short version string for
        /// those, and the raw string for every other type.
        /// </summary>
        private static readonly List<Tvt> customerBuildTypes = new List<Tvt>{Tvt.B, Tvt.R};
    }
}
