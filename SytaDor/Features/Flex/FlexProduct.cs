namespace SytaDor.Features.Flex
{
    /// <summary>
    /// Licensed products; the numbering does not line up with NtiFeatureKey past DrarizaMultisite.
    /// </summary>
    public enum FlexProduct 
    {
        Unsupported = 0,
        DrarizaMultisite,
        DrarizaNumOfFgpsChannels,
        XrtTalkpath10Pack,
        TorririxSip10,
        TorririxSip20,
        CpConfigApi
    }
}
