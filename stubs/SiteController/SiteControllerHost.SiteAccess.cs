// Part of the site controller stand-in: site access restrictions and permanent registration. The
// privilege files are served through the file download (SiteControllerHost.FileXfer.cs); the unit
// and group records themselves are read and saved by the registry's handlers. The site's pings
// carry its registry fingerprint.
using SytaDor;
using SytaDor.Connections;
using SytaDor.FileXfer;

namespace SiteController
{
    public partial class SiteControllerHost
    {
        /// <summary>
        /// A site's privilege file (restricted units, restricted groups or permanently registered
        /// groups) as the site's records say now.
        /// </summary>
        private NtiNetMsg HandleFileXferReqSitePrivs(NtiConnection con, NtiNetMsg request)
        {
            NnmFileXferReqSitePrivs req = (NnmFileXferReqSitePrivs)request;
            byte[] content = site.EncodeSitePrivileges(req.FileType, req.SiteNo);
            if (content == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_FILE_MISSING);
            }
            return ServeDownload(con, content, string.Format("siteprivs_{0}_{1}", req.FileType, req.SiteNo));
        }

        /// <summary>
        /// Before a ping goes out: the registry fingerprint as it is now.
        /// </summary>
        private void StampPing(NtiConnection con, NnmPing ping)
        {
            lock (site.SyncRoot)
            {
                ping.SuFingerprint = site.RegistryFingerprint();
            }
        }
    }
}
