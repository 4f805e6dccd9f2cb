using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SytaDor.Connections;
using SytaDor.Util;

namespace SytaDor.FileXfer
{
    /// <summary>
    /// Streams a device file block by block. A worker thread requests blocks and the receive
    /// handler stores them. Blocks are written in arrival order, so this relies on one block being
    /// in flight at a time.
    /// </summary>
    public class FileTransfer : IDisposable
    {
        public enum FILE_DEST_TYPES { MEMORY, TEMP_FILE };

        TempFile downloadTempFile;

        /// <summary>
        /// A value of 1 keeps writes in file order, because each block is written as it arrives
        /// without seeking.
        /// </summary>
        const int MAX_BLOCKS_TO_REQUEST = 1;
        /// <summary>
        /// Milliseconds to wait for a block before it is dropped and requested again.
        /// </summary>
        const int BLOCK_TIMEOUT = 2000;
        /// <summary>
        /// Consecutive timeouts tolerated while running. Any valid block resets the count.
        /// </summary>
        const int MAX_TIMEOUTS_ALLOWED = 5;
        const int MAX_ITERATIONS_BEFORE_SLEEP = 5000;

        // The value of the resulting file stream (which is stored in memory)
        Stream file;

        // Has the transfer been successful?
        public bool TransferSuccessful = false;

        NtiNetConnection con;
        Tuuid fileId;
        string fileName;
        ulong fileSize;

        // Hold the block retrieved true/false indicator
        List<ulong> blocksRequested = new List<ulong>();
        bool[] blockStatus;

        Thread t;
        bool running;

        int numTimeouts = 0;

        Timer timerBlockTimeout;

        FILE_DEST_TYPES destType;

        public event FileTransferHandler TransferCompleted; // Called after the complete file has been received
        public event FileTransferPacketHandler PacketReceived;

        public bool IsFileTransferCompleted { get; set; }

        /// <summary>
        /// For temp-file transfers this reads the whole file into memory, so it is meant for use
        /// after completion.
        /// </summary>
        public MemoryStream GetFileAsMS()
        {
            MemoryStream ms = null;
            if (this.file is MemoryStream)
            {
                ms = this.file as MemoryStream;
            }
            else
            {
                ms = new MemoryStream(File.ReadAllBytes(this.downloadTempFile.FilePath));
            }
            return ms;
        }

        /// <summary>
        /// Gives the caller a separate copy, so it survives this object's Dispose. Returns null if
        /// the copy fails.
        /// </summary>
        public TempFile DownloadTempFileCopy
        {
            get
            {
                TempFile tempFile = null;
                try
                {
                    tempFile = new TempFile();
                    File.Copy(downloadTempFile.FilePath, tempFile.FilePath, true);
                }
                catch (Exception ex)
                {
                    tempFile = null;
                }

                return tempFile;
            }
        }

        /// <summary>
        /// Store data in a temporary file that is deleted when the object is disposed.
        /// </summary>
        /// <param name="con">NtiNetConnection</param>
        /// <param name="fileHeader">NnmFileXferHdr</param>
        public FileTransfer(NtiNetConnection con, NnmFileXferHdr fileHeader)
        {
            SetupTransfer(con, fileHeader, FILE_DEST_TYPES.TEMP_FILE);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="con">NtiNetConnection</param>
        /// <param name="fileHeader">NnmFileXferHdr</param>
        /// <param name="destType">FILE_DEST_TYPES; Specifies whether to store the file in memory or a temporary file</param>
        public FileTransfer(NtiNetConnection con, NnmFileXferHdr fileHeader, FILE_DEST_TYPES destType)
        {
            SetupTransfer(con, fileHeader, destType);
        }

        private void SetupTransfer(NtiNetConnection con, NnmFileXferHdr fileHeader, FILE_DEST_TYPES destType)
        {
            this.destType = destType;

            this.con = con;

            this.fileId = fileHeader.FileId;
            this.fileName = fileHeader.FileName;
            this.fileSize = fileHeader.FileSize;

            if (destType == FILE_DEST_TYPES.MEMORY)
            {
                file = new MemoryStream();
            }
            else
            {
                // Only a new instance reaches here through the constructors, so this normally
                // finds null.
                if (downloadTempFile != null)
                    downloadTempFile.Dispose();
                downloadTempFile = new TempFile();
                file = new FileStream(downloadTempFile.FilePath, FileMode.Create);
            }

            running = true;
            // The thread is only created here; Start subscribes to messages and launches it.
            t = new Thread(new ThreadStart(run));
        }

        private string getTempFileName()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Can be reached from the worker thread, the receive handler, the timeout timer or Stop.
        /// Later calls resend the completion message and raise the event again.
        /// </summary>
        private void TransferComplete()
        {
            if (file.CanWrite)
            {
                // Rewinds a memory stream so callers read from the start. A file stream is closed
                // below instead.
                file.Position = 0;
            }

            NnmFileXferComplete fileTransferComplete = new NnmFileXferComplete();
            fileTransferComplete.fileId = (Tuuid)fileId.Clone();

            // Send NnmFileXferComplete to the board so it knows
            // the transfer is complete.
            con.Con.Send(fileTransferComplete);


            // Success needs every block marked received. The block count is unknown until the
            // first response, so a transfer with no blocks succeeds only for a zero-size file.
            if (blockStatus != null)
            {
                lock (blockStatus)
                {
                    TransferSuccessful = true;
                    foreach (bool blockStat in blockStatus) TransferSuccessful &= blockStat;
                }
            }
            // handle transfer zero size file
            else if (fileSize == 0) TransferSuccessful = true;

            // Have to close this only if it was a file stream and written to
            if (file is FileStream)
            {
                // Flush may cause error "Error writing to file"
                if (file.CanWrite)
                {
                    file.Flush(); // Make sure the file is commited
                }
                // Close the file
                file.Close();
                // Use dispose to close the stream and free resources
                file.Dispose();
            }

            // Raised before IsFileTransferCompleted is set, so handlers still see it false.
            if (TransferCompleted != null)
                TransferCompleted();
            IsFileTransferCompleted = true;

        }

        private void con_NnmReceived(object sender, NtiNetMsg msg)
        {
            if (msg.OpCode == NnmFileBlockResp.OP_CODE)
            {
                ProcessReturnedBlock((NnmFileBlockResp)msg);
            }
        }

        private void ProcessReturnedBlock(NnmFileBlockResp nnmFileBlockResp)
        {
            // Rejects a negative length, or a length the payload cannot supply, before anything is
            // written.
            if (nnmFileBlockResp.BlockLen < 0 ||
                (nnmFileBlockResp.BlockLen > 0 &&
                 (nnmFileBlockResp.Block == null || nnmFileBlockResp.BlockLen > nnmFileBlockResp.Block.Length)))
            {
                return;
            }

            if (!nnmFileBlockResp.FileID.Equals(fileId))
            {
                return;
            }

            if (blockStatus == null)
            {
                // An empty first block means there is no content, so the transfer finishes without
                // sizing.
                if (nnmFileBlockResp.BlockLen == 0)
                {
                    // The file transfer content has no data.  Existing
                    // logic was never going to request it.
                    lock (blocksRequested)
                    {
                        // Only the outstanding request for block 0 ends the transfer, and only once.
                        if (!blocksRequested.Remove(0))
                        {
                            return;
                        }
                        running = false;
                    }
                    TransferComplete();
                    return;
                }
                else
                {
                    // The first block's length sets the block size for the whole file, e.g. 10000
                    // bytes in 4096-byte blocks gives 3 blocks.
                    double blockCount = Math.Ceiling(fileSize / (double)nnmFileBlockResp.BlockLen);
                    // The array index must fit an int.
                    if (blockCount > int.MaxValue)
                    {
                        return;
                    }
                    blockStatus = new bool[(int)blockCount];
                }
            }

            //IMPORTANT - DO NOT CHANGE ORDER OF LOCKS!!!!
            if (nnmFileBlockResp.FileID.Equals(fileId))
            {
                // Block numbers past the sized range are ignored rather than indexed.
                if (nnmFileBlockResp.BlockNo >= (ulong)blockStatus.Length)
                {
                    return;
                }

                // got a valid block back so reset timeouts
                numTimeouts = 0;

                lock (blocksRequested)
                {
                    // A block that already timed out, or a duplicate, is no longer listed and is
                    // not written.
                    if (blocksRequested.Contains(nnmFileBlockResp.BlockNo))
                    {
                        blocksRequested.Remove(nnmFileBlockResp.BlockNo);

                        lock (blockStatus)
                        {
                            blockStatus[nnmFileBlockResp.BlockNo] = true;
                        }

                        if (file.CanWrite)
                        {
                            file.Write(nnmFileBlockResp.Block, 0, nnmFileBlockResp.BlockLen);
                        }
                        
                        // Completion here happens only after the worker has found nothing left to
                        // request.
                        if (!this.running && blocksRequested.Count == 0)
                        {
                            this.running = false;
                            TransferComplete();
                        }
                        else
                        {
                            if (PacketReceived != null)
                            {
                                PacketReceived(nnmFileBlockResp.BlockLen, this.fileSize);
                            }
                            // Wakes the worker waiting in run so it can request the next block.
                            Monitor.PulseAll(blocksRequested);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Worker loop: keeps up to MAX_BLOCKS_TO_REQUEST outstanding, and otherwise waits up to
        /// one second for a pulse.
        /// </summary>
        private void run()
        {
            while (running)
            {
                lock (blocksRequested)
                {
                    if (blocksRequested.Count < FileTransfer.MAX_BLOCKS_TO_REQUEST)
                    {
                        // Once nothing is left to request, completion is left to the last response
                        // or timeout unless nothing is outstanding.
                        if (fileSize == 0 || !RequestNextBlock())
                        {// no more blocks to request
                            running = false;
                            if (blocksRequested.Count == 0)
                            {
                                TransferComplete();
                            }
                        }
                    }
                    else
                    {
                        Monitor.Wait(blocksRequested, 1000);
                    }
                }

                // Don't starve the received handler thread
                // by making sure we give it time every
                //5000 iterations
                if (interationCounter++ > FileTransfer.MAX_ITERATIONS_BEFORE_SLEEP)
                {
                    interationCounter = 0;
                    Thread.Sleep(1);
                }
            }
        }

        // return false if there are no more blocks to request
        private bool RequestNextBlock()
        {
            bool blockRequested = false;

            // Request next block
            NnmFileBlockReq nnmFileBlockReq = new NnmFileBlockReq();
            // ulong.MaxValue is the marker for no missing block.
            nnmFileBlockReq.BlockNo = FindNextMissingBlockNo();

            if (nnmFileBlockReq.BlockNo != ulong.MaxValue)
            {
                // Set the file id of the file to be retrieved
                nnmFileBlockReq.FileId = (Tuuid)this.fileId.Clone();
                // This seems to be the size of block we need
                nnmFileBlockReq.BlockSize = con.Con.FileBlockSize;

                // Send the request
                con.Con.Send(nnmFileBlockReq);

                lock (blocksRequested)
                {
                    blocksRequested.Add(nnmFileBlockReq.BlockNo);
                }
                // One timer per request; the field keeps only the latest, so Stop can dispose only
                // that one.
                timerBlockTimeout = new Timer(new TimerCallback(this.BlockTimeout), nnmFileBlockReq.BlockNo, FileTransfer.BLOCK_TIMEOUT, Timeout.Infinite);

                blockRequested = true;
            }

            return blockRequested;
        }

        private int interationCounter = 0;


        // If a requested block timed out, drop it so it is requested again;
        // abort the transfer once the max allowed timeouts is exceeded
        private void BlockTimeout(object obj)
        {
            // A block that already arrived is no longer listed, so a late timer does nothing.
            ulong blockNo = (ulong)obj;

            //IMPORTANT - DO NOT CHANGE ORDER OF LOCKS!!!!
            lock (blocksRequested)
            {
                if (blocksRequested.Contains(blockNo))
                {
                    blocksRequested.Remove(blockNo);
                    Monitor.PulseAll(blocksRequested);  // so another retransmit can occur

                    // Ends the transfer when the last outstanding block is dropped after
                    // requesting stopped, or when timeouts exceed the limit while running.
                    if ((!running && blocksRequested.Count == 0) || (running && ++numTimeouts > FileTransfer.MAX_TIMEOUTS_ALLOWED))
                    {
                        running = false;
                        TransferComplete();
                    }
                }//else block retrieved
            }
        }

        //IMPORTANT - DO NOT CHANGE ORDER OF LOCKS!!!!
        private ulong FindNextMissingBlockNo()
        {
            ulong nextBlock = ulong.MaxValue;

            if (blockStatus == null)
            {
                // Before sizing, only block 0 can be requested, because the block count comes from
                // its response.
                if (!blocksRequested.Contains(0))
                {
                    nextBlock = 0;
                }
            }
            else
            {
                lock (blockStatus)
                {
                    // iterate over blockStatus looking for the next block 
                    // that has not been retreived yet.
                    for (ulong blockNo = 0; blockNo < (ulong)blockStatus.Length; blockNo++)
                    {
                        // find next block that hasn't been retrieved
                        if (blockStatus[blockNo] == false)
                        {
                            lock (blocksRequested)
                            {
                                if (!blocksRequested.Contains(blockNo))
                                {
                                    nextBlock = blockNo;
                                    break;
                                }
                            }
                        }
                    }
                }

            }
            return nextBlock;
        }

        /// <summary>
        /// Unsubscribes first so no late block is written while the transfer is torn down. Always
        /// finishes with TransferComplete, whatever state the transfer is in.
        /// </summary>
        public void Stop()
        {
            con.Con.NnmReceived -= new NnmHandler(this.con_NnmReceived);
            running = false;

            if (this.timerBlockTimeout != null)
            {
                this.timerBlockTimeout.Dispose();
                System.Threading.Thread.MemoryBarrier();                
            }

            try
            {
                // Thread.Abort throws if the thread was never started; that exception is
                // swallowed.
                t.Abort();
            }
            catch
            {
            }

            TransferComplete();
        }

        public void Start()
        {
            this.IsFileTransferCompleted = false;

            // Subscribes before the thread starts, so the first response cannot be missed.
            con.Con.NnmReceived += new NnmHandler(this.con_NnmReceived);
            t.Start();
        }

        /// <summary>
        /// Closes the stream only for temp-file transfers; a memory stream stays usable through
        /// GetFileAsMS.
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Have to close this only if it was a file stream and written to
                if (file != null && file is FileStream)
                {
                    // Close the file
                    file.Close();
                    // Use dispose to close the stream and free resources
                    file.Dispose();
                }

                if (this.downloadTempFile != null)
                {
                    this.downloadTempFile.Dispose();
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
