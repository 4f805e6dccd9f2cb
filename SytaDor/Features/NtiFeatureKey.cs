/*
 * Lists feature keys numbered 0 to 6 by position, with Unsupported as the zero default.
 */
namespace SytaDor.Features
{
    public enum NtiFeatureKey
    {
        Unsupported = 0,
        DrarizaXrtMoxaSerialNumber,
        DrarizaMultisite,
        XrtMaxNumOfTalkpaths,
        DrarizaNumOfFgpsChannels,
        TorririxSip,
        CpConfigApi
    }
}
