/*
 * Describes one site's status: network and site numbers, alias, traffic slots, and connection and
 * IP-mismatch flags.
 */
namespace SytaDor.SiteStatus
{
    public interface ISiteStatusInfo
    {
        int NetworkId { get; set; }
        int SiteNo { get; set; }
        string SiteAlias { get; set; }

        int TrafficSlots { get; set; }

        bool IsConnected { get; set; }
        bool IsIpMismatch { get; set; }
    }
}
