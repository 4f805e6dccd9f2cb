/*
 * Serves a file or stream to the remote side of an NtiNetConnection on demand. Start sends a
 * header with the transfer id, name and stream length; the peer then asks for blocks by number,
 * and each request is answered with the bytes at that block's offset or with a NAK if reading
 * fails. A completion message from the peer, or any move to Done, closes the file the path
 * constructor opened.
 */
using System;
using SytaDor;
using SytaDor.Util;
using SytaDor.Connections;
using System.IO;
namespace SytaDor.FileXfer
{
    public class NtiServerFileUpload : NtiServerFileTransfer
    {
        public const int DEFAULT_UPLOAD_TIMEOUT_SEC = 15;

        private FileStream nmlFileStream;

        public NtiServerFileUpload(NtiNetConnection connection, string filePath)
            : base(connection)
        {
            FileName = filePath;
            // OverAll timeout
            FileTransferTimeoutMs = (int)((new TimeSpan(0, 0, 0, DEFAULT_UPLOAD_TIMEOUT_SEC)).TotalMilliseconds);

            // OpenOrCreate creates an empty file when the path does not exist, so its header then
            // reports size 0.
            nmlFileStream = new FileStream(filePath, FileMode.OpenOrCreate);
            buffer = new BufferedStream(nmlFileStream);
        }
        public NtiServerFileUpload(NtiNetConnection connection, Stream buffer, string fileName)
            : base(connection)
        {
            FileName = fileName;
            FileTransferTimeoutMs = (int)((new TimeSpan(0, 0, 0, DEFAULT_UPLOAD_TIMEOUT_SEC)).TotalMilliseconds);
            // The caller's stream is not closed here; only nmlFileStream, set by the path
            // constructor, is closed on Done.
            this.buffer = buffer;
        }
        public string FileName { get; private set; }

        public override void Start()
        {
            base.Start();
            NnmFileXferHdr hdrMsg = new NnmFileXferHdr();
            hdrMsg.FileId = new Tuuid(FileTransferId);
            hdrMsg.FileName = FileName;
            hdrMsg.FileSize = (ulong)buffer.Length;
            // The header reuses the originating request's message id when there is one; otherwise
            // it keeps its default message id.
            if (OrigReq != null)
            {
                hdrMsg.MessageId = OrigReq.MessageId;
            }

            connection.Con.Send(hdrMsg);
            lock (LastRequestTimer)
            {
                LastRequestTimer.Restart();
            }
        }

        public override FileTransferState TransferState
        {
            get
            {
                return base.TransferState;
            }
            set
            {
                if (value == FileTransferState.Done)
                {
                    if (nmlFileStream != null)
                    {
                        nmlFileStream.Close();
                    }
                }
                base.TransferState = value;
            }
        }

        protected override void OnNnmReceived(object sender, NtiNetMsg msg)
        {


            // Requests are handled before the base class sees the message, unlike the download
            // side, which calls the base first.
            switch (msg.OpCode)
            {
                case NnmFileBlockReq.OP_CODE:
                    {
                        HandleBlockRequest((NnmFileBlockReq)msg);
                    }
                    break;
                case NnmFileXferComplete.OP_CODE:
                    {
                        HandleTransferComplete((NnmFileXferComplete)msg);
                    }
                    break;

            }
            base.OnNnmReceived(sender, msg);
        }

        private void HandleBlockRequest(NnmFileBlockReq req)
        {

            if (!req.FileId.Equals(FileTransferId))
            {
                return;
            }
            byte[] tempBytes = new byte[BlockSize];
            // Block offset is BlockNo times BlockSize; with a BlockSize of 1024, block 3 starts at
            // byte 3072.
            long pos = (long)(req.BlockNo) * BlockSize;
            try
            {
                buffer.Position = pos;
                int bytesRead = buffer.Read(tempBytes, 0, (int)BlockSize);

                NnmFileBlockResp resp = new NnmFileBlockResp();
                // The response carries exactly the bytes read, so the last block may be shorter
                // than BlockSize and a block past the end has length 0.
                resp.Block = new byte[bytesRead];
                Array.Copy(tempBytes, resp.Block, bytesRead);
                resp.BlockLen = bytesRead;
                resp.BlockNo = req.BlockNo;
                resp.FileID = this.FileTransferId;
                resp.MessageId = req.MessageId;
                connection.Con.Send(resp);
            }
            catch (Exception)
            {
                // Any failure while seeking, reading or sending is answered with a NAK carrying
                // reason code 7 and the request's message id.
                NnmNak nak = new NnmNak();
                nak.MessageId = req.MessageId;
                nak.NakReasonCode = 7;
                connection.Con.Send(nak);
            }

        }
        private void HandleTransferComplete(NnmFileXferComplete nnmFileXferComplete)
        {
            TransferState = FileTransferState.Done;
        }
    }
}
