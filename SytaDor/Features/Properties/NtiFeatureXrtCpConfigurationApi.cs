/*
 * A quantity feature for the configuration API key.
 */
namespace SytaDor.Features.Properties
{
    public class NtiFeatureXrtCpConfigurationApi : NtiFeatureQuantityVal
    {
        public override NtiFeatureKey Key { get { return NtiFeatureKey.CpConfigApi; } }
    }
}
