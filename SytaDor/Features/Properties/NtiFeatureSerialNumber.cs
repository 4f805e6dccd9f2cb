/*
 * A string feature that holds the device serial number.
 */
namespace SytaDor.Features.Properties
{
    public class NtiFeatureSerialNumber : NtiFeatureStringVal
    {
        public override NtiFeatureKey Key { get { return NtiFeatureKey.DrarizaXrtMoxaSerialNumber; } }
    }
}
