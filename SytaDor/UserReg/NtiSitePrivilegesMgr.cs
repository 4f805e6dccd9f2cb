/*
 * Downloads one site's privilege file over a network connection and decodes it into an
 * NtiSitePrivileges object. Each public getter passes its own file type number and the site number
 * to one shared download path. That path reports progress to DownloadProgress subscribers and
 * feeds the file bytes to the single decoder held by this instance.
 */
using System.IO;
using System.Threading;
using SytaDor.Connections;
using SytaDor.FileXfer;
using SytaDor.Util;
using SytaDor.Util.Communication;
using Trident;

namespace SytaDor.UserReg {
	public class NtiSitePrivilegesMgr {
		private FileTransferPacketHandler progress;
		private readonly NtiNetConnection netCon;

		protected NtiSitePrivilegesMgr() {}

		public NtiSitePrivilegesMgr(NtiNetConnection netCon) {
			this.netCon = netCon;
		}

		public event FileTransferPacketHandler DownloadProgress {
			add { this.progress += value; }
			remove {
				this.progress -= value;
			}
		}

		public NtiSitePrivileges GetSuSiteRestrictions(int siteNo, CancellationToken ct) {
			return this.GetSitePrivileges(208, siteNo, ct);
		}

		public NtiSitePrivileges GetGroupRestrictions(int siteNo, CancellationToken ct) {
			return this.GetSitePrivileges(209, siteNo, ct);
		}

		public virtual NtiSitePrivileges GetPermanentGroups(int siteNo, CancellationToken ct) {
			return GetSitePrivileges(210, siteNo, ct);
		}

		private NtiSitePrivileges GetSitePrivileges(int fileType, int siteNo, CancellationToken ct) {
			NtiSitePrivileges privileges = null;
			NnmFileXferReqSitePrivs request = new NnmFileXferReqSitePrivs() { FileType = fileType, SiteNo = siteNo };
			// Taking a copy fixes the set of progress subscribers for this download, even if
			// handlers are added or removed while it runs.
			FileTransferPacketHandler progressCopy = progress;

			using (TempFile fileCopy = NnmCommHelper.DownloadFile(ct, netCon, request, progressCopy)) {
				// A null file, as after cancellation or a failed transfer, leaves the result null;
				// NAK and timeout arrive as exceptions instead.
				if (fileCopy != null) {
					byte[] data = File.ReadAllBytes(fileCopy.FilePath);

					// Populate must load the bytes into the shared decoder before Accept walks the
					// new object through it, so these steps must stay in this order.
					decoder.Populate(data);
					privileges = new NtiSitePrivileges();
					privileges.Accept(decoder);
				}
			}

			return privileges;
		}

		private NtiNetMsgVisitorDecoder decoder = new NtiNetMsgVisitorDecoder(ByteShift.NtiUtf8, ByteShift.NtiUtf8);
	}
}
