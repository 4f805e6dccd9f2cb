using System;
using System.IO;
using System.Threading;
using System.Timers;
using SytaDor.Connections;
using SytaDor.Failover;
using SytaDor.Util;

namespace SytaDor.FileXfer
{
    /// <summary>
    /// FileUpload handles a file upload.  It does best effort on making sure the file is uploaded.
    /// </summary>
    public class NtiFileUpload
    {
        public string fileName = "";
        /// <summary>
        /// Starts at the all-ones value so that adding one wraps to block 0, which makes the first
        /// accepted request block 0.
        /// </summary>
        public ulong lastBlock = 0xffffffffffffffff;
        /// <summary>
        /// One inactivity window in milliseconds; every accepted or rejected request for this file
        /// restarts it, and when it expires the upload is stopped as failed.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(FILE_XFER_TIMEOUT);
        private NtiNetConnection remoteHost;
        public Tuuid tmpId;
        public string origFilePath;
        public long fileSize;
        public int blockRead;

        /// <summary>
        /// Each header request attempt waits 20 seconds, and there are at most 3 attempts, so a
        /// request can take about 60 seconds before it gives up.
        /// </summary>
        public static int FILE_XFER_REQUEST_TIMEOUT_MS = 20 * 1000;
        public static int FILE_XFER_REQUEST_MAX_RETRIES = 3;
        public static int FILE_XFER_TIMEOUT = 60 * 1000;

        //File type that is sent without a file name in the header.
        private const int FILE_TYPE_WITHOUT_NAME = 0x8004;

        public Stream fileStream;

        public event BytesUploadedHandler BytesUploaded;

        public event TransferCompleteHandler TransferComplete;

        private bool TransferSuccessful = false;

        private volatile bool running;
        public bool IsRunning
        {
            get
            {
                return running;
            }
        }
        private int FileType;
        public NnmFileXferComplete.ResultEnum PostTransferResult = NnmFileXferComplete.ResultEnum.Success;

        /// <summary>
        /// For use only by IS5000! This overload creates a memory stream to be uploaded to a PC.
        /// The PC decides what to do with the file based on the fileType and doesn't
        /// necessarily save the file with the name of the fileStream.Name.
        /// </summary>
        /// <param name="origFilePath"></param>
        /// <param name="fileType"></param>
        public NtiFileUpload(NtiNetConnection con, string origFilePath, int fileType) : this(con, origFilePath, fileType, CreateStream(origFilePath))
        {
        }

        /// <summary>
        /// For use only by IS5000! This overload passes the memory stream to be uploaded to a PC.
        /// The PC decides what to do with the file based on the fileType and doesn't
        /// necessarily save the file with the name of the fileStream.Name.
        /// </summary>
        /// <param name="fileType"></param>
        public NtiFileUpload(NtiNetConnection con, int fileType, Stream stream) : this(con, string.Empty, fileType, stream)
        {}

        /// <summary>
        /// The stream may be null, for example when the file path does not exist. In that case
        /// fileSize stays 0.
        /// </summary>
        public NtiFileUpload(NtiNetConnection con, string origFilePath, int fileType, Stream stream)
        {
            remoteHost = con;
            this.origFilePath = origFilePath;
            fileStream = stream;
            FileType = fileType;
            tmpId = new Tuuid();

            if (fileStream != null)
            {
                this.fileSize = fileStream.Length;

                if (fileStream.CanSeek)
                {
                    fileStream.Seek(0, SeekOrigin.Begin);
                }
            }
            // No handler can be attached while the constructor is still running, so this initial
            // progress report never fires.
            if (BytesUploaded != null)
                this.BytesUploaded(0, this.fileSize);            

            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            // The handler stays subscribed to the connection until HandleFileComplete removes it.
            // An upload that never completes keeps this object reachable through the connection.
            con.Con.NnmReceived += new SytaDor.Connections.NnmHandler(con_NnmReceived);
        }

        /// <summary>
        /// Reads the whole file into memory so the file handle is released before the transfer
        /// starts. Returns null when the file does not exist.
        /// </summary>
        private static Stream CreateStream(string origFilePath)
        {
            MemoryStream fileStream = null;
            if (File.Exists(origFilePath))
            {
                FileStream fs = new FileStream(origFilePath, FileMode.Open);
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                fs.Flush();
                fs.Close();
                fileStream = new MemoryStream(bytes);
            }
            return fileStream;
        }

        private void con_NnmReceived(object sender, NtiNetMsg msg)
        {
            if (msg.OpCode == NtiNetMsg.MsgCodes.MSG_COM_FILE_BLOCK_REQ_NUM)
            {
                this.HandleBlockRequest((NnmFileBlockReq)msg);
            }
            else if (msg.OpCode == NtiNetMsg.MsgCodes.MSG_COM_FILE_XFER_COMPLETE_NUM)
            {
                NnmFileXferComplete fileXferComplete = msg as NnmFileXferComplete;
                if (fileXferComplete != null)
                {
                    // Several uploads can share one connection, so a completion is only acted on
                    // when it carries this upload's id.
                    if (fileXferComplete.fileId.Equals(this.tmpId))
                    {
                        this.PostTransferResult = fileXferComplete.PostTransferResult;
                        TransferSuccessful = true;
                        HandleFileComplete();
                    }
                }
            }
        }
        

        /// <summary>
        /// Sends a request for the desired file from the remote radio.  First sends the Request and
        /// waits for a response.  If successful, it then sends the header. This version
        /// does not allow a reboot.  It is encapsulated for backwards compability only.
        /// </summary>
        /// <returns></returns>
        public bool SendFileHeader()
        {
            // Any reply other than an ack counts as failure, including null when all attempts time
            // out.
            NtiNetMsg rcvMsg = SendFileHeader(RebootFlags.NoReboot, CancellationToken.None);
            return (rcvMsg as NnmAck) != null;
        }

        /// <summary>
        /// Sends a request for the desired file from the remote radio.  First sends the Request and
        /// waits for a response.  If successful, it then sends the header. The rebootFlag specified
        /// in the header.
        /// </summary>
        /// <returns></returns>
        /// <param name="rebootFlag">True if upload request should have the automatic reboot flag.</param>
        public NtiNetMsg SendFileHeader(RebootFlags rebootFlag, CancellationToken ct)
        {
            NtiNetMsg ret = null;
            //Send the file Open message with the header id.
            NnmFileXferReq req = new NnmFileXferReq
            {
                FileType = FileType,
                RebootFlag = rebootFlag
            };
            NnmTrans trans = new NnmTrans(remoteHost.Con);
            trans.SetTimeout(FILE_XFER_REQUEST_TIMEOUT_MS);
            trans.MaxAttempts = FILE_XFER_REQUEST_MAX_RETRIES;
            ret = trans.DoTask(ct, req);

            if (ret != null && ret.OpCode == NtiNetMsg.MsgCodes.OP_CODE_ACK)
            {
                // For this file type the header carries the initial empty name. For all other
                // types it carries only the part of the path after the last backslash, for example
                // "C:\\a\\b.bin" becomes "b.bin".
                if (req.FileType != FILE_TYPE_WITHOUT_NAME)
                {
                    this.fileName = this.origFilePath.Remove(0, this.origFilePath.LastIndexOf("\\") + 1);
                }

                //Send the header to Current File
                NnmFileXferHdr fileHdr = new NnmFileXferHdr(this.tmpId, this.fileName, this.fileSize);
                // The timer and the running flag are set before the header is sent, so the
                // first block request, which may come at once, is answered.
                timer.Start();
                running = true;
                remoteHost.Con.Send(fileHdr);
            }

            return ret;
        }

        //Called when either complete or error
        private void HandleFileComplete()
        {
            // Order matters here. Clearing running first makes later block requests and StopUpload
            // do nothing. Unsubscribing stops further messages from reaching this instance.
            running = false;
            remoteHost.Con.NnmReceived -= new NnmHandler(con_NnmReceived);

            // Close releases the timer, so this instance cannot be restarted after completion or
            // failure.
            timer.Close();
            this.fileSize = 0;
            if (this.fileStream != null)
            {
                this.fileStream.Close();
                this.fileStream.Dispose();
            }
            if (this.TransferComplete != null)
                this.TransferComplete(this, this.TransferSuccessful);
        }

        /// <summary>
        /// Handle a file block request to send.
        /// </summary>
        /// <param name="req">File Block Request Message</param>
        public void HandleBlockRequest(NnmFileBlockReq req)
        {
            if (this.running)
            {
                if (req.FileId.Equals(this.tmpId))
                {
                    //Send the block.
                    NnmFileBlockResp fileResp = new NnmFileBlockResp();
                    // Only the next block in sequence is served. A repeated or skipped request
                    // sends nothing, but it still restarts the timeout.
                    ulong blockReq = this.lastBlock + 1;
                    if (req.BlockNo == blockReq)
                    {
                        //Get the block and update locallastblock.
                        this.lastBlock++;
                        byte[] tmpbytes = new byte[remoteHost.Con.FileBlockSize];
                        // The last block may be shorter than FileBlockSize. Block and BlockLen
                        // carry only the bytes actually read, for example 300 bytes left with a
                        // block size of 1024 gives a length of 300.
                        this.blockRead = this.fileStream != null ? this.fileStream.Read(tmpbytes, 0, tmpbytes.Length) : 0;
                        fileResp.FileID = this.tmpId.Clone();
                        fileResp.BlockNo = this.lastBlock;
                        fileResp.BlockLen = this.blockRead;
                        fileResp.Block = new byte[blockRead];
                        Array.Copy(tmpbytes, fileResp.Block, blockRead);
                        remoteHost.Con.Send(fileResp);

                        if (this.BytesUploaded != null)
                            this.BytesUploaded(this.fileStream != null ? this.fileStream.Position : 0, this.fileSize);
                    }
                    else
                    {
                        Console.WriteLine("Incorrect block number requested.{0}/{1}", req.BlockNo, blockReq);
                    }
                    BumpTimeout();
                }
                else
                {
                    Console.WriteLine("Not the right file id.");
                }
            }
            else
            {
                Console.WriteLine("Received Request for Bock while not running.");
            }

        }

        private void BumpTimeout()
        {
            // Stopping and then starting resets the full interval, so the timeout is measured from
            // the last activity rather than from the start.
            this.timer.Stop();
            this.timer.Start();
        }

        /// <summary>
        /// Tells this FileUpload object to stop uploading, by calling
        /// HandleFileComplete and setting Successful to false.
        /// </summary>
        public void StopUpload()
        {
            // Nothing happens unless the upload is running, so a second stop, or a stop after a
            // normal completion, sends no extra completion message.
            if (running)
            {
                NnmFileXferComplete fileComplete = new NnmFileXferComplete();
                fileComplete.fileId = this.tmpId.Clone();
                // Tells the remote side to abandon the transfer, using this upload's id.
                remoteHost.Con.Send(fileComplete);
                TransferSuccessful = false;
                HandleFileComplete();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it can race with message handling on the connection's
        /// thread.
        /// </summary>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            StopUpload();
        }
    }
}
