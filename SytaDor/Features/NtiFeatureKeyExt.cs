/*
 * Maps NtiFeatureKey to its names and limits: the firmware property name used in key=value rows,
 * the translated UI text, the Flex feature name and version, and the maximum value per hardware
 * platform. NtiFeatureFactory relies on NtiKeyName to parse firmware text and on
 * FlexFeatureVersion when combining Flex results. NtiFeature uses these mappings for ToKvp and for
 * display. Keys not listed in a switch get an empty string or 0.
 */
namespace SytaDor.Features
{
    using System.Collections.Generic;

    public static class NtiFeatureKeyExt
    {
        /// <summary>
        /// A cache of all NtiFeatureKey values, filled on first use and reused by every name lookup
        /// in NtiFeatureFactory.
        /// </summary>
        private static NtiFeatureKey[] CachedKeys;

        public static IEnumerable<NtiFeatureKey> GetKeys()
        {
            return CachedKeys ?? (CachedKeys = (NtiFeatureKey[])NtiFeatureKey.GetValues(typeof(NtiFeatureKey)));
        }

        public static string NtiKeyName(this NtiFeatureKey key)
        {
            // Firmware names must match the property text exactly, because GetKeyFromNtiName
            // compares them case-sensitively. Unsupported and unlisted keys give an empty string.
            var rtn = string.Empty;

            switch (key)
            {
                case NtiFeatureKey.DrarizaXrtMoxaSerialNumber:
                    rtn = "SerialNo";
                    break;
                case NtiFeatureKey.DrarizaMultisite:
                    rtn = "NetworkEnabled";
                    break;
                case NtiFeatureKey.XrtMaxNumOfTalkpaths:
                    rtn = "NumTalkPaths";
                    break;
                case NtiFeatureKey.DrarizaNumOfFgpsChannels:
                    rtn = "NumFastGpsChannels";
                    break;
                case NtiFeatureKey.TorririxSip:
                    rtn = "TORRIRIX_SIP";
                    break;
                case NtiFeatureKey.CpConfigApi:
                    rtn = "XrtCpConfigApiEnabled";
                    break;
            }

            return rtn;
        }

        /// <summary>
        /// UI display friendly name
        /// </summary>
        public static string DisplayDescription(this NtiFeatureKey key)
        {
            // DrarizaXrtMoxaSerialNumber has no case here, so it gets an empty string.
            var displayName = string.Empty;

            switch (key)
            {
                case NtiFeatureKey.DrarizaMultisite:
                    displayName = Translator.Lang.GetString("@NtiFeaturePropertyKey_NetworkingEnabled");
                    break;
                case NtiFeatureKey.XrtMaxNumOfTalkpaths:
                    displayName = Translator.Lang.GetString("@NtiFeaturePropertyKey_NumTalkPathsEnabled");
                    break;
                case NtiFeatureKey.DrarizaNumOfFgpsChannels:
                    displayName = Translator.Lang.GetString("@NtiFeaturePropertyKey_NumFastGpsChannels");
                    break;
                case NtiFeatureKey.TorririxSip:
                    displayName = Translator.Lang.GetString("@NtiFeaturePropertyKey_TorririxSip");
                    break;
                case NtiFeatureKey.CpConfigApi:
                    displayName = Translator.Lang.GetString("@NtiFeaturePropertyKey_CpConfigApi");
                    break;
                case NtiFeatureKey.Unsupported:
                    // NtiKeyName has no case for Unsupported either, so this also yields an empty
                    // string.
                    displayName = key.NtiKeyName();
                    break;
                default:
                    break;
            }

            return displayName;
        }

        public static string FlexFeatureKeyName(this NtiFeatureKey key)
        {
            // Serial number and Unsupported have no Flex name, so they return an empty string.
            var displayName = string.Empty;

            switch (key)
            {
                case NtiFeatureKey.DrarizaMultisite:
                    displayName = "pcr_drariza_multisite_upg_license";
                    break;
                case NtiFeatureKey.XrtMaxNumOfTalkpaths:
                    displayName = "pcr_xrt_talkpaths";
                    break;
                case NtiFeatureKey.DrarizaNumOfFgpsChannels:
                    displayName = "pcr_drariza_fastgps";
                    break;
                case NtiFeatureKey.TorririxSip:
                    displayName = "pcr_torririx_sip";
                    break;
                case NtiFeatureKey.CpConfigApi:
                    displayName = "pcr_xrt_config_api";
                    break;
                case NtiFeatureKey.Unsupported:
                case NtiFeatureKey.DrarizaXrtMoxaSerialNumber:
                default:
                    break;
            }

            return displayName;
        }

        public static string FlexFeatureVersion(this NtiFeatureKey key)
        {
            // Every Flex-backed key shares version "1.0", and CombineFlexResults stamps it onto
            // each merged result.
            var version = string.Empty;

            switch (key)
            {
                case NtiFeatureKey.DrarizaMultisite:
                case NtiFeatureKey.XrtMaxNumOfTalkpaths:
                case NtiFeatureKey.DrarizaNumOfFgpsChannels:
                case NtiFeatureKey.TorririxSip:
                case NtiFeatureKey.CpConfigApi:
                    version = "1.0";
                    break;
                case NtiFeatureKey.Unsupported:
                case NtiFeatureKey.DrarizaXrtMoxaSerialNumber:
                default:
                    break;
            }

            return version;
        }

        public static int GetFeatureMaxVal(this NtiFeatureKey key, NnmNtiInfoResp.HwPlatformType hwPlatform)
        {
            // Returns 0 for keys and platforms not listed, including talk paths on any platform
            // other than DA_682 or DA_685.
            var maxVal = 0;

            switch (key)
            {
                case NtiFeatureKey.DrarizaMultisite:
                    maxVal = 1;
                    break;
                case NtiFeatureKey.XrtMaxNumOfTalkpaths:
                    // The talk-path limit depends on the hardware: 100 on DA_682 and 750 on
                    // DA_685.
                    switch (hwPlatform)
                    {
                        case NnmNtiInfoResp.HwPlatformType.DA_682:
                            maxVal = 100;
                            break;
                        case NnmNtiInfoResp.HwPlatformType.DA_685:
                            maxVal = 750;
                            break;
                        default:
                            break;
                    }

                    break;
                case NtiFeatureKey.DrarizaNumOfFgpsChannels:
                    maxVal = 28;
                    break;
                case NtiFeatureKey.TorririxSip:
                    // TorririxSip is capped at 20 units, the size of one TorririxSip20 bundle.
                    maxVal = 20;
                    break;
                case NtiFeatureKey.CpConfigApi:
                    maxVal = 1;
                    break;
                default:
                    break;
            }

            return maxVal;
        }
    }
}
