namespace SytaDor.Util
{
    /// <summary>
    /// Limits and well-known ids shared by the screens and the configuration adapters.
    /// </summary>
    public static class CommonConfig
    {
        /// <summary>
        /// Highest id a unit, group or multigroup record may take (NtiUnitRecord.MAX_ID).
        /// </summary>
        public const int MAX_UR_ID = NtiUnitRecord.MAX_ID;

        /// <summary>
        /// Reserved group id of the site all-call voice group (NtiSiteAllCallGroup.SITE_ALL_CALL_ID).
        /// </summary>
        public const int SITE_ALL_CALL_VOICE_ID = NtiSiteAllCallGroup.SITE_ALL_CALL_ID;

        /// <summary>
        /// Reserved group id of the all-call text (data) group, the site configuration's default
        /// DMRII_DATA_ALL_CALL_ID.
        /// </summary>
        public const int SITE_ALL_CALL_TEXT_ID = 0xFFFCDF;

        /// <summary>
        /// Most groups that may be permanently registered at one site.
        /// </summary>
        public const int MAX_PERM_REG_GROUPS = 20;

        /// <summary>
        /// Time allowed for a save that makes the controller store its configuration, and possibly
        /// reboot, before it acknowledges.
        /// </summary>
        public const int REBOOT_TIMEOUT_MS = 30000;

        /// <summary>
        /// DRARIZA firmware from 1.6 on takes the whole DRARIZA site id range (1 to 250) in its
        /// multisite table; older firmware keeps the site configuration's default of 70 sites.
        /// </summary>
        public static int GetMaxMultiSitesPerDrarizaFirmwareVersion(ulong ntiVersion)
        {
            return ntiVersion >= NtiVersion.NTI_1_6_MIN_VERSION ? 250 : 70;
        }
    }
}
