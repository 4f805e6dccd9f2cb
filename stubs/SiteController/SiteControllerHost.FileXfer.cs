// Part of the site controller stand-in: the site's side of a file download through the file
// transfer (NnmFileXferReq -> NnmFileXferHdr, then NnmFileBlockReq/NnmFileBlockResp until the
// client sends NnmFileXferComplete), as SytaDor's FileXfer/FileTransfer asks for it.
using System;
using System.Collections.Generic;
using System.Linq;
using SytaDor;
using SytaDor.Connections;
using SytaDor.FileXfer;

namespace SiteController
{
    public partial class SiteControllerHost
    {
        /// <summary>
        /// Block size used when the request names none (protocol version 4 and older).
        /// </summary>
        private const int DEFAULT_BLOCK_SIZE = 1024;

        /// <summary>
        /// A block's length goes on the wire in 16 bits.
        /// </summary>
        private const int MAX_BLOCK_SIZE = ushort.MaxValue;

        /// <summary>
        /// One file being handed to a client: its content as it was when the client asked.
        /// </summary>
        private class Download
        {
            public NtiConnection Con;
            public byte[] Content;
        }

        /// <summary>
        /// Downloads in progress by file id (hex). Only touched by handlers, so under site.SyncRoot.
        /// </summary>
        private readonly Dictionary<string, Download> downloads = new Dictionary<string, Download>();

        /// <summary>
        /// A file type the site hands out: the file's content is served. Add one case a file type.
        /// </summary>
        private NtiNetMsg HandleFileXferReq(NtiConnection con, NtiNetMsg request)
        {
            NnmFileXferReq req = (NnmFileXferReq)request;
            switch (req.FileType)
            {
                case CONFIG_WRITE_FILE_TYPE:
                    return StartConfigUpload(con, req);
                case NnmFileXferReq.FT_ATR_FILE:
                    return ServeDownload(con, site.EncodeAirLog(), "airtime.atr");
                case CONFIG_FILE_TYPE:
                    return ServeConfig(con);
                default:
                    return new NnmNak(NnmNak.NAK_REASONS.NR_FILE_MISSING);
            }
        }

        /// <summary>
        /// Starts handing content to the client on con and returns the header that answers the
        /// client's request (the caller returns it as the reply). A header of a derived type (e.g.
        /// NnmFileXferConfigHdr with its reboot state) may be passed in; its id, name and size are
        /// set here. The content is copied, so later changes to the site don't reach this download.
        /// </summary>
        public NnmFileXferHdr ServeDownload(NtiConnection con, byte[] content, string fileName, NnmFileXferHdr header = null)
        {
            // Clients that went away without completing their downloads leave them behind.
            foreach (string stale in downloads.Where(d => !d.Value.Con.IsConnected).Select(d => d.Key).ToList())
            {
                downloads.Remove(stale);
            }

            Tuuid fileId = new Tuuid();
            downloads[fileId.ToString()] = new Download { Con = con, Content = (byte[])content.Clone() };

            header = header ?? new NnmFileXferHdr();
            header.FileId = fileId;
            header.FileName = fileName ?? "";
            header.FileSize = (ulong)content.Length;
            return header;
        }

        /// <summary>
        /// Answers a block of a download in progress: BlockNo times the block size the client asked
        /// for is where it starts; the last block is short.
        /// </summary>
        private NtiNetMsg HandleFileBlockReq(NtiConnection con, NtiNetMsg request)
        {
            NnmFileBlockReq req = (NnmFileBlockReq)request;
            Download download;
            if (!downloads.TryGetValue(req.FileId.ToString(), out download) || download.Con != con)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_FILE_MISSING);
            }

            int blockSize = req.BlockSize > 0 ? (int)Math.Min(req.BlockSize, MAX_BLOCK_SIZE) : DEFAULT_BLOCK_SIZE;
            // A block past the end is empty.
            ulong start = Math.Min(req.BlockNo, (ulong)download.Content.Length) * (ulong)blockSize;
            int offset = (int)Math.Min(start, (ulong)download.Content.Length);
            int length = Math.Min(blockSize, download.Content.Length - offset);

            byte[] block = new byte[length];
            Array.Copy(download.Content, offset, block, 0, length);
            return new NnmFileBlockResp
            {
                FileID = new Tuuid((byte[])req.FileId.val.Clone()),
                BlockNo = req.BlockNo,
                BlockLen = length,
                Block = block
            };
        }

        /// <summary>
        /// The client has all it wanted (or gave up): the download ends. Nothing is answered.
        /// </summary>
        private NtiNetMsg HandleFileXferComplete(NtiConnection con, NtiNetMsg request)
        {
            NnmFileXferComplete complete = (NnmFileXferComplete)request;
            Download download;
            if (complete.fileId != null && downloads.TryGetValue(complete.fileId.ToString(), out download) && download.Con == con)
            {
                downloads.Remove(complete.fileId.ToString());
            }
            return null;
        }
    }
}
