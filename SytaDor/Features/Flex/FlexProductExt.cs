/*
 * Maps each FlexProduct entitlement to the text, device feature key and unit count that the rest
 * of the features code needs. GetKeys lists every enum value once and reuses that array on later
 * calls. DisplayDescriptrion gives a translated UI string and FlexProductName a fixed English
 * name. FeatureKey gives the NtiFeatureKey whose count the product adds to, and GetBundleSize
 * gives how many units one entitlement counts for. Products without a case get empty strings,
 * NtiFeatureKey.Unsupported or a size of 1.
 */
namespace SytaDor.Features.Flex
{
    using System.Collections.Generic;

    public static class FlexProductExt
    {
        /// <summary>
        /// Filled on the first GetKeys call and returned on every later call. It holds every
        /// FlexProduct value in the order Enum.GetValues returns them.
        /// </summary>
        private static FlexProduct[] CachedKeys;

        public static IEnumerable<FlexProduct> GetKeys()
        {
            // The ?? assignment runs the reflection-based GetValues only while the cache is still
            // null. The cast to FlexProduct[] holds because GetValues returns an array of the
            // enum's own type.
            return CachedKeys ?? (CachedKeys = (FlexProduct[])FlexProduct.GetValues(typeof(FlexProduct)));
        }

        public static string DisplayDescriptrion(this FlexProduct product)
        {
            // Stays empty for any product not listed in the switch, so callers get an empty string
            // rather than null.
            var display = string.Empty;

            switch (product)
            {
                case FlexProduct.Unsupported:
                    // Text comes from Translator.Lang resource keys. Several reuse the
                    // NtiFeaturePropertyKey keys, so a product and its device feature share one UI
                    // text: DrarizaMultisite here and NtiFeatureKey.DrarizaMultisite both use the
                    // NetworkingEnabled string.
                    display = Translator.Lang.GetString("@NtiFeaturePropertyKey_Unsupported");
                    break;
                case FlexProduct.DrarizaMultisite:
                    display = Translator.Lang.GetString("@NtiFeaturePropertyKey_NetworkingEnabled");
                    break;
                case FlexProduct.XrtTalkpath10Pack:
                    display = Translator.Lang.GetString("@NtiFeaturePropertyKey_TalkPath10Pack");
                    break;
                case FlexProduct.DrarizaNumOfFgpsChannels:
                    display = Translator.Lang.GetString("@NtiFeaturePropertyKey_NumFastGpsChannels");
                    break;
                case FlexProduct.TorririxSip10:
                    display = Translator.Lang.GetString("@FlexProdExt_DisplayNames_Sip10");
                    break;
                case FlexProduct.TorririxSip20:
                    display = Translator.Lang.GetString("@FlexProdExt_DisplayNames_Sip20");
                    break;
                case FlexProduct.CpConfigApi:
                    display = Translator.Lang.GetString("@NtiFeaturePropertyKey_CpConfigApi");
                    break;
                default:
                    break;
            }

            return display;
        }

        public static string FlexProductName(this FlexProduct product)
        {
            // These names are fixed English text and are not translated. Unsupported and unlisted
            // products give an empty string.
            var displayName = string.Empty;

            switch (product)
            {
                case FlexProduct.DrarizaMultisite:
                    displayName = "Single to Multisite Upgrade";
                    break;
                case FlexProduct.XrtTalkpath10Pack:
                    displayName = "Talk Path 10-pack";
                    break;
                case FlexProduct.TorririxSip10:
                    displayName = "Connect Plus SIP-10 Telephony";
                    break;
                case FlexProduct.TorririxSip20:
                    displayName = "Connect Plus SIP-20 Telephony";
                    break;
                case FlexProduct.CpConfigApi:
                    displayName = "Connect Plus Configuration API";
                    break;
                case FlexProduct.DrarizaNumOfFgpsChannels:
                    displayName = "Fast GPS Channel";
                    break;
                case FlexProduct.Unsupported:
                default:
                    break;
            }

            return displayName;
        }

        /// <summary>
        /// TorririxSip10 and TorririxSip20 both map to TorririxSip, so their counts add up under one device
        /// feature key.
        /// </summary>
        public static NtiFeatureKey FeatureKey(this FlexProduct product)
        {
            // Starts as Unsupported, so any product with no case falls back to it.
            var key = NtiFeatureKey.Unsupported;

            switch (product)
            {
                case FlexProduct.Unsupported:
                    key = NtiFeatureKey.Unsupported;
                    break;
                case FlexProduct.DrarizaMultisite:
                    key = NtiFeatureKey.DrarizaMultisite;
                    break;
                case FlexProduct.XrtTalkpath10Pack:
                    // A talk-path pack maps onto the device's maximum talk-path count key, so a
                    // pack raises that count rather than adding a separate feature.
                    key = NtiFeatureKey.XrtMaxNumOfTalkpaths;
                    break;
                case FlexProduct.TorririxSip10:
                    key = NtiFeatureKey.TorririxSip;
                    break;
                case FlexProduct.TorririxSip20:
                    key = NtiFeatureKey.TorririxSip;
                    break;
                case FlexProduct.CpConfigApi:
                    key = NtiFeatureKey.CpConfigApi;
                    break;
                case FlexProduct.DrarizaNumOfFgpsChannels:
                    key = NtiFeatureKey.DrarizaNumOfFgpsChannels;
                    break;
                default:
                    break;
            }

            return key;
        }

        /// <summary>
        /// Gives how many units one entitlement of this product grants, for example one TorririxSip20
        /// gives 20 SIP units. Products without a case count as 1.
        /// </summary>
        public static int GetBundleSize(this FlexProduct product)
        {
            // The default of 1 covers unlisted products as well as the single-unit ones listed
            // below. Because both SIP products share the TorririxSip key, one TorririxSip10 plus
            // one TorririxSip20 gives 10 + 20 = 30 SIP units.
            var size = 1;

            switch (product)
            {
                case FlexProduct.Unsupported:
                case FlexProduct.DrarizaMultisite:
                case FlexProduct.DrarizaNumOfFgpsChannels:
                case FlexProduct.CpConfigApi:
                    size = 1;
                    break;
                case FlexProduct.XrtTalkpath10Pack:
                    size = 10;
                    break;
                case FlexProduct.TorririxSip10:
                    size = 10;
                    break;
                case FlexProduct.TorririxSip20:
                    size = 20;
                    break;
                default:
                    break;
            }

            return size;
        }
    }
}
