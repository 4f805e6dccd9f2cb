/*
 * Defines a backup file that holds unit records, site configuration, site list and failover
 * configuration, and saves to or loads from a path.
 */
using SytaDor.Failover;


namespace SytaDor.Backup
{
    public interface IBackupFile
    {
        NtiUnitRecordList UrList { get; }
        NtiConfig SiteConfig { get; }
        NtiSiteList SiteList { get; }
        FailoverConfig FailoverConfig { get; }

        bool Save(string outputPath);
        bool Load(string inputPath);

        string LastError { get; set; }        
    }
}
