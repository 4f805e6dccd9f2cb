/*
 * Lists private data path registration status codes. NoError is 0, and every failure code is
 * explicit.
 */
using System.IO;
using System.Xml.Serialization;
using SytaDor.Util;


namespace SytaDor.EventLog
{
    /// <summary>
    /// Description:        Private Data Path Registration Status
    /// </summary>
    public enum PrivateDatapathRegistrationStatusCode
    {
		NoError = 0,
        UnknownSuid = 0x0001,
        SuidDisabled = 0x0002,
        NoResourcesAvailable = 0x0003,
        XrtUserNotAuthorized = 0x0004,
        SuidNotAuthorized = 0x0005,
		/// <summary>
		/// No code from 6 to 14 is named, so InsufficientClientPrivileges jumps to 0x000F.
		/// </summary>
		InsufficientClientPrivileges = 0x000F,
        ConfigurationError = 0x0010,
        /// <summary>
        /// UnknownError lies far outside the 0x0000 to 0x0010 range that the other codes use.
        /// </summary>
        UnknownError = 0x9999,
    }
}
