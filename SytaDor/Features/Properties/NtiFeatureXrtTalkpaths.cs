/*
 * Feature entry bound to the XrtMaxNumOfTalkpaths key; all value handling comes from
 * NtiFeatureQuantityVal.
 */
namespace SytaDor.Features.Properties
{
    public class NtiFeatureXrtTalkpaths : NtiFeatureQuantityVal
    {
        #region Properties
        public override NtiFeatureKey Key { get { return NtiFeatureKey.XrtMaxNumOfTalkpaths; } }
        #endregion Properties

        public NtiFeatureXrtTalkpaths() : base() { }
    }
}
