/*
 * A quantity feature for the TorririxSip key, which both SIP products share.
 */
namespace SytaDor.Features.Properties
{
    public class TorririxFeatureSip : NtiFeatureQuantityVal
    {
        public override NtiFeatureKey Key { get { return NtiFeatureKey.TorririxSip; } }
    }
}
