/*
 * A boolean feature class for the Drariza multisite key.
 */
namespace SytaDor.Features.Properties
{
    public class NtiFeatureDrarizaMultisite : NtiFeatureBoolVal
    {
        public override NtiFeatureKey Key { get { return NtiFeatureKey.DrarizaMultisite; } }
    }
}
