namespace SytaDor.Features.Flex
{
    using System;

    /// <summary>
    /// Common base for license-server results, holding the device feature key and its name in both
    /// key formats.
    /// </summary>
    public abstract class FlexResult
    {
        /// <summary>
        /// Feature Key
        /// </summary>
        public NtiFeatureKey Key { get; set; }

        /// <summary>
        /// Flex Format Key Name
        /// </summary>
        public string FeatureFlexKey { get { return NtiFeatureKeyExt.FlexFeatureKeyName(Key); } }

        /// <summary>
        /// NTI Format Key Name
        /// </summary>
        public string FeatureNtiKey { get { return NtiFeatureKeyExt.NtiKeyName(Key); } }

        /// <summary>
        /// Flex Format Key Version
        /// </summary>
        public string Version { get; set; }
    }

    /// <summary>
    /// One license-server entitlement, keyed by its activation id.
    /// </summary>
    public class FlexEntitlementAid : FlexResult
    {
        public FlexProduct Product { get; set; }

        public string ActivationId { get; set; }

        public int TotalCount { get; set; }

        public int QuantityAvailable { get; set; }
    }

    /// <summary>
    /// A feature count granted to a device under one activation.
    /// </summary>
    public class FlexDeviceFeature : FlexResult
    {
        public int FeatureCount { get; set; }

        public string ActivationId { get; set; }
    }
}
