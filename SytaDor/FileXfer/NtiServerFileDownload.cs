/*
 * Receives a file from the remote side of an NtiNetConnection into a stream, one block per
 * request. Start moves DownloadState to WaitingForHeader; the incoming header records the file id
 * and size, switches to Transfering and asks for block 0. Each matching block response is appended
 * to the stream and followed by a request for the next block until the byte total equals the
 * header's size, when a completion message is sent and the transfer is marked Done and Successful.
 * OnTimer ends the transfer with ErrorTimeout if no header arrives in time.
 */
using System;
using SytaDor;
using SytaDor.Util;
using SytaDor.Connections;
using SytaDor.FileXfer;
using System.IO;
namespace SytaDor.FileXfer
{
    public class NtiServerFileDownload : NtiServerFileTransfer
    {
        public const int DEFAULT_DOWNLOAD_TIMEOUT_SEC = 15;
        /// <summary>
        /// Limit for the WaitingForHeader state, checked in OnTimer; separate from the overall
        /// FileTransferTimeoutMs.
        /// </summary>
        private const int HEADER_TIMEOUT_MS = 5000;
        public StateStopwatch<FileDownloadState> DownloadState = new StateStopwatch<FileDownloadState>(FileDownloadState.Idle);
        private ulong totalTransfered = 0;
        private ulong currentBlockNo = 0;

        public NtiServerFileDownload(NtiNetConnection connection, Stream buffer)
            : base(connection, buffer)
        {
             // 15 seconds as a TimeSpan gives 15000 ms.
             FileTransferTimeoutMs = (int)((new TimeSpan(0, 0, 0, DEFAULT_DOWNLOAD_TIMEOUT_SEC)).TotalMilliseconds);
        }

        public NtiServerFileDownload(NtiNetConnection connection)
            : base(connection)
        {
            FileTransferTimeoutMs = (int)((new TimeSpan(0, 0, 0, DEFAULT_DOWNLOAD_TIMEOUT_SEC)).TotalMilliseconds);
        }

        public NnmFileXferHdr FileHeader { get; set; }

        protected override void OnNnmReceived(object sender, NtiNetMsg msg)
        {
            // The base class sees every message first; headers are handled only while waiting for
            // one and block responses only while Transfering, so stray or late messages are
            // dropped.
            base.OnNnmReceived(sender, msg);
            switch (msg.OpCode)
            {
                case NnmFileXferHdr.OP_CODE:
                    {
                        if (DownloadState == FileDownloadState.WaitingForHeader)
                        {
                            HandleFileHeader((NtiConnection)sender, (NnmFileXferHdr)msg);
                        }
                    }
                    break;

                case NnmFileBlockResp.OP_CODE:
                    {
                        if (DownloadState == FileDownloadState.Transfering)
                        {
                            HandleFileBlockResp((NtiConnection)sender, (NnmFileBlockResp)msg);
                        }
                    }
                    break;

            }
        }

        private void HandleFileHeader(NtiConnection ntiConnection, NnmFileXferHdr nnmFileXferHdr)
        {
            // A download built without a stream collects the file in memory.
            if (buffer == null)
            {
                buffer = new MemoryStream();
            }
            FileHeader = nnmFileXferHdr;
            FileTransferId = nnmFileXferHdr.FileId;
            currentBlockNo = 0;
            DownloadState.Value = FileDownloadState.Transfering;
            // A zero-length file has no blocks to request, so the transfer completes right away.
            if (nnmFileXferHdr.FileSize == 0)
            {
                buffer.Flush();
                connection.Con.Send(new NnmFileXferComplete() { fileId = this.FileTransferId });
                DownloadState.Value = FileDownloadState.Done;
                TransferResult = FileTransferResult.Successful;
                TransferState = FileTransferState.Done;
                return;
            }
            RequestNextBlock();
        }

        private void RequestNextBlock()
        {
            NnmFileBlockReq blockReq = new NnmFileBlockReq()
            {
                BlockNo = currentBlockNo,
                FileId = FileTransferId
            };
            connection.Con.Send(blockReq);
        }


        private void HandleFileBlockResp(NtiConnection ntiConnection, NnmFileBlockResp resp)
        {
            // if matches currentBlock && FileId
            if (resp.FileID.Equals(FileTransferId) && resp.BlockNo == currentBlockNo && resp.BlockLen > 0)
            {
                buffer.Write(resp.Block, 0, resp.BlockLen);
                totalTransfered += (ulong)resp.BlockLen;
                if (totalTransfered == FileHeader.FileSize)
                {
                    buffer.Flush();
                    NnmFileXferComplete req = new NnmFileXferComplete()
                    {
                        fileId = this.FileTransferId
                    };
                    connection.Con.Send(req);
                    DownloadState.Value = FileDownloadState.Done;
                    TransferResult = FileTransferResult.Successful;
                    TransferState = FileTransferState.Done;
                }
                else
                {
                    currentBlockNo++;
                    RequestNextBlock();
                }
            }
        }


        public override void Start()
        {
            DownloadState.Value = FileDownloadState.WaitingForHeader;
            base.Start();
        }

        public override void OnTimer()
        {
            base.OnTimer();
            if (DownloadState == FileDownloadState.WaitingForHeader)
            {
                // Once the state's stopwatch reads 5000 ms or more with no header, the transfer
                // ends as ErrorTimeout.
                if (DownloadState.Milliseconds >= HEADER_TIMEOUT_MS)
                {
                    TransferResult = FileTransferResult.ErrorTimeout;
                    TransferState = FileTransferState.Done;
                }
            }
        }
    }
}
