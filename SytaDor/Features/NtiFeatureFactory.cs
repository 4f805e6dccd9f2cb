/*
 * Builds NtiFeature objects from three sources: decoded firmware property text, legacy firmware
 * flags and Flex device feature results. Property text goes through GetFeaturesFromNtiPropStr,
 * which resolves each key name and creates the matching feature class through GetFeatureFromKey.
 * Flex results are first merged per key by CombineFlexResults and then turned into quantity
 * features by ConvertToNtiFeatures. DoAudit compares combined Flex results against device features
 * and returns whether they agree. The device type decides which legacy and default keys apply.
 */
namespace SytaDor.Features
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using SytaDor.Features.Flex;
    using SytaDor.Features.Properties;
    using SytaDor.Util;
    using SytaDor.Util.ComEnum;

    /// <summary>
    /// class to help manage raw string object for NnmFeatureResp class
    /// </summary>
    public class NtiFeatureFactory
    {
        /// <summary>
        /// Converts the name key from firmware to known Enum (NnmFeature)
        /// </summary>
        private NtiFeatureKey GetKeyFromNtiName(string keyName)
        {
            // Does a linear search over every NtiFeatureKey, comparing each key's firmware name
            // with the given name using ordinal, case-sensitive Equals.
            var keys = from val in NtiFeatureKeyExt.GetKeys()
                       where val.NtiKeyName().Equals(keyName)
                       select val;

            // An unknown name yields Unsupported. If two keys shared a name, the first value in
            // enum order would win.
            return keys.DefaultIfEmpty(NtiFeatureKey.Unsupported).FirstOrDefault();
        }

        public Dictionary<NtiFeatureKey, NtiFeature> GetFeaturesFromFirmwareFeatures(NtiLegacyFeatures legacy)
        {
            Dictionary<NtiFeatureKey, NtiFeature> rtn = new Dictionary<NtiFeatureKey, NtiFeature>();

            // Reads the running application's device type. Types without a case, such as TORRIRIX,
            // get an empty dictionary.
            switch (AppIdentifier.Instance.AppType)
            {
                case DeviceTypeEnum.DRARIZA:
                    rtn.Add(NtiFeatureKey.DrarizaMultisite, new NtiFeatureDrarizaMultisite() { IsEnabled = legacy.IsNetworkEnabled });
                    // Fast GPS channels have no legacy source, so the feature is entered with a
                    // quantity of 0.
                    rtn.Add(NtiFeatureKey.DrarizaNumOfFgpsChannels, new NtiFeatureDrarizaFgpsChannels() { Quantity = 0 });
                    break;
                case DeviceTypeEnum.XRT:
                    // The talk-path quantity comes straight from the legacy talk-path count.
                    rtn.Add(NtiFeatureKey.XrtMaxNumOfTalkpaths, new NtiFeatureXrtTalkpaths() { Quantity = legacy.NoTalkPaths});
                    break;
            }

            return rtn;
        }

        public NtiFeature GetFeatureFromKey(NtiFeatureKey key)
        {
            // Returns null for Unsupported and for any key without a case, so callers check for
            // null before use.
            NtiFeature rtn = null;

            switch (key)
            {
                case NtiFeatureKey.DrarizaXrtMoxaSerialNumber:
                    rtn = new NtiFeatureSerialNumber();
                    break;
                case NtiFeatureKey.DrarizaMultisite:
                    rtn = new NtiFeatureDrarizaMultisite();
                    break;
                case NtiFeatureKey.XrtMaxNumOfTalkpaths:
                    rtn = new NtiFeatureXrtTalkpaths();
                    break;
                case NtiFeatureKey.DrarizaNumOfFgpsChannels:
                    rtn = new NtiFeatureDrarizaFgpsChannels();
                    break;
                case NtiFeatureKey.TorririxSip:
                    rtn = new TorririxFeatureSip();
                    break;
                case NtiFeatureKey.CpConfigApi:
                    rtn = new NtiFeatureXrtCpConfigurationApi();
                    break;
                case NtiFeatureKey.Unsupported:
                default:
                    break;
            }

            return rtn;
        }

        /// <summary>
        /// Converts the values from firmware to its calling NnmMessage.Feature
        /// </summary>
        public Dictionary<NtiFeatureKey, NtiFeature> GetFeaturesFromNtiPropStr(string data, bool isLegacyActivatedFeature = false)
        {
            Dictionary<NtiFeatureKey, NtiFeature> rtn = new Dictionary<NtiFeatureKey, NtiFeature>();

            using (StringReader reader = new StringReader(data))
            {
                var line = string.Empty;

                // Reading stops at the first empty line as well as at the end of the text, so any
                // rows after a blank line are not read.
                while (!string.IsNullOrEmpty((line = reader.ReadLine())))
                {
                    // Only rows that split into exactly two parts are used. "NumTalkPaths=100"
                    // gives the key NumTalkPaths and the value 100, while a row with no '=' or
                    // with a second '=' is skipped.
                    string[] keyVal = line.Split('=');
                    if (keyVal.Length == 2)
                    {
                        NtiFeatureKey key = GetKeyFromNtiName(keyVal[0]);
                        string val = keyVal[1];
                        NtiFeature item = null;

                        switch (key)
                        {
                            // The serial number and multisite features keep the raw text as Value.
                            // Multisite's IsEnabled later parses "True" or "False" from it.
                            case NtiFeatureKey.DrarizaXrtMoxaSerialNumber:
                                item = new NtiFeatureSerialNumber() {Value = val};
                                break;
                            case NtiFeatureKey.DrarizaMultisite:
                                item = new NtiFeatureDrarizaMultisite() { Value = val };
                                break;
                            // Unrecognised names produce no item and are dropped.
                            case NtiFeatureKey.Unsupported:
                                break;
                            default:
                                // Every other key needs an integer value and a quantity feature
                                // class. For example, "TORRIRIX_SIP=20" becomes a
                                // TorririxFeatureSip with Quantity 20, while "TORRIRIX_SIP=abc" is
                                // dropped.
                                var qty = 0;
                                if (int.TryParse(val, out qty))
                                {
                                    NtiFeatureQuantityVal numVal = GetFeatureFromKey(key) as NtiFeatureQuantityVal;
                                    if (numVal != null)
                                    {
                                        numVal.Quantity = qty;
                                        item = numVal;
                                    }
                                }

                                break;
                        }

                        if (item != null)
                        {
                            item.IsLegacyActivated = isLegacyActivatedFeature;
                            // Dictionary.Add throws ArgumentException if the same key appears on
                            // two rows.
                            rtn.Add(item.Key, item);
                        }
                    }
                }
            } // End of using(){} Reader

            return rtn;
        }
        
        public ICollection<NtiFeature> ConvertToCombinedNtiFeatures(ICollection<FlexDeviceFeature> flexFeatures)
        {
            // Merging first gives one result per key, with the counts summed, before the
            // conversion.
            var combinedFlexFeatures = CombineFlexResults(flexFeatures);

            return ConvertToNtiFeatures(combinedFlexFeatures);
        }

        /// <summary>
        /// Expects results that are already combined, because two results with the same key would
        /// produce two features for one key.
        /// </summary>
        public ICollection<NtiFeature> ConvertToNtiFeatures(ICollection<FlexDeviceFeature> combinedFeatures)
        {
            var converted = new List<NtiFeature>();

            foreach (var flexItem in combinedFeatures)
            {
                NtiFeature newNtiFeature = GetFeatureFromKey(flexItem.Key);

                if (newNtiFeature != null)
                {
                    switch (flexItem.Key)
                    {
                        case NtiFeatureKey.Unsupported:
                        case NtiFeatureKey.DrarizaXrtMoxaSerialNumber:
                            // This continue applies to the foreach, so serial-number and
                            // Unsupported results are skipped.
                            continue;
                        default:
                            break;
                    }

                    // Only quantity features are kept, with FeatureCount becoming Quantity. For a
                    // boolean feature, a count of 2 stores enabled, which reads back as 1.
                    var quantityFeature = newNtiFeature as NtiFeatureQuantityVal;
                    if (quantityFeature != null)
                    {
                        quantityFeature.Quantity = flexItem.FeatureCount;
                        converted.Add(quantityFeature);
                    }
                }

            }

            return converted;
        }

        public List<FlexDeviceFeature> CombineFlexResults(ICollection<FlexDeviceFeature> flexResults)
        {
            // Groups results by feature key and sums their counts. A TorririxSip result of 10 and
            // another of 20 become one TorririxSip result with FeatureCount 30. ActivationId is
            // set to the literal text "null", and Version comes from FlexFeatureVersion.
            var combined = flexResults.GroupBy(flex => flex.Key).Select(g => new FlexDeviceFeature()
                                                                             {
                                                                                 Key = g.Key,
                                                                                 ActivationId = "null",
                                                                                 FeatureCount = g.Sum(flex => flex.FeatureCount),
                                                                                 Version = g.Key.FlexFeatureVersion()
                                                                             }).ToList();

            return combined;
        }

        public bool DoAudit(ICollection<NtiFeature> ntiFeatures, ICollection<FlexDeviceFeature> combinedFlexResults, CancellationToken ct)
        {
            // Cancellation returns false, the same result as a mismatch.
            if (ct.IsCancellationRequested)
            {
                return false;
            }

            // Legacy-activated, serial-number and Unsupported features are left out of the
            // comparison.
            var supportedNtiFeatures = GetFlexSupportedFeatures(ntiFeatures);

            // The audit fails if any Flex key with a positive count has no matching device
            // feature. Flex keys with a count of 0 or less don't need one.
            if (combinedFlexResults.Where(flex => flex.FeatureCount > 0).Any(flex => !supportedNtiFeatures.Any(snf => snf.Key == flex.Key)))
            {
                return false;
            }

            foreach (var snf in supportedNtiFeatures)
            {
                if (ct.IsCancellationRequested)
                {
                    return false;
                }

                // Results are matched by key only, so with uncombined input only the first result
                // per key would be compared.
                var flex = combinedFlexResults.FirstOrDefault(flex1 => flex1.Key == snf.Key);

                if (flex != null)
                {
                    switch (snf.Key)
                    {
                        case NtiFeatureKey.Unsupported:
                        case NtiFeatureKey.DrarizaXrtMoxaSerialNumber:
                            continue;
                        default:
                            break;
                    }

                    var valFeature = snf as NtiFeatureQuantityVal;
                    // Non-quantity features are not compared by value. Quantity features must
                    // match the Flex count exactly, so 100 device talk paths against a Flex count
                    // of 110 fails.
                    if (valFeature != null && valFeature.Quantity != flex.FeatureCount)
                    {
                        return false;
                    }

                    continue;
                }

                // A device feature with no Flex result passes only while its quantity is 0 or
                // less, so an enabled feature with no entitlement fails the audit.
                switch (snf.Key)
                {
                    case NtiFeatureKey.Unsupported:
                    case NtiFeatureKey.DrarizaXrtMoxaSerialNumber:
                        break;
                    default:
                        var valFP = snf as NtiFeatureQuantityVal;
                        if (valFP != null && valFP.Quantity > 0)
                        {
                            return false;    
                        }

                        break;
                }

                
            }

            // Returns true when no check failed, which includes the case where both collections
            // are empty.
            return true;
        }

        public ICollection<NtiFeature> GetFlexSupportedFeatures(ICollection<NtiFeature> allNtiFeatures)
        {
            Collection<NtiFeature> supported = new Collection<NtiFeature>();

            foreach (NtiFeature feature in allNtiFeatures)
            {
                switch (feature.Key)
                {
                    case NtiFeatureKey.Unsupported:
                    case NtiFeatureKey.DrarizaXrtMoxaSerialNumber:
                        break;
                    default:
                        // Only features not activated by legacy firmware are kept, alongside the
                        // exclusion of serial-number and Unsupported keys.
                        if (!feature.IsLegacyActivated)
                        {
                            supported.Add(feature);
                        }
                        break;
                }
            }

            return supported;
        }

        public List<NtiFeatureKey> GetAllowedDeafultFeatureKeysPerDeviceType(DeviceTypeEnum deviceType)
        {
            // Device types without a case get an empty list.
            var rtn = new List<NtiFeatureKey>();
            
            switch (deviceType)
            {
                case DeviceTypeEnum.DRARIZA:
                    rtn.Add(NtiFeatureKey.DrarizaMultisite);
                    rtn.Add(NtiFeatureKey.DrarizaNumOfFgpsChannels);
                    break;
                case DeviceTypeEnum.TORRIRIX:
                    rtn.Add(NtiFeatureKey.TorririxSip);
                    break;
                case DeviceTypeEnum.XRT:
                    rtn.Add(NtiFeatureKey.XrtMaxNumOfTalkpaths);
                    rtn.Add(NtiFeatureKey.CpConfigApi);
                    break;
            }

            return rtn;
        }
    }
}
