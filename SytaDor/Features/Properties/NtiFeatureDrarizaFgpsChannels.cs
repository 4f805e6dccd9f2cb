namespace SytaDor.Features.Properties
{
    /// <summary>
    /// Feature entry under DrarizaNumOfFgpsChannels; the value handling comes from
    /// NtiFeatureQuantityVal.
    /// </summary>
    public class NtiFeatureDrarizaFgpsChannels : NtiFeatureQuantityVal
    {
        #region Properties
        public override NtiFeatureKey Key { get { return NtiFeatureKey.DrarizaNumOfFgpsChannels; } }
        #endregion Properties

        public NtiFeatureDrarizaFgpsChannels(): base() {}
    }
}
