using System;
using System.Collections.Generic;
using System.IO;

using SytaDor.EventLog;
using SytaDor.Util;
using Trident;

namespace GalroNex.EventLogViewer
{
    /// <summary>
    /// Takes multiple DRARIZA or XRT files to create a single ordered list of display items
    /// </summary>
    public class EventLogAdapterDrarizaXrtMultiFile 
        : EventLogAdapterDrarizaXrt
    {
        /// <summary>
        /// Gets the adapter.
        /// </summary>
        /// <param name="multiFile">if set to <c>true</c> [multi file].</param>
        /// <returns>the correct adapter to get event log data</returns>
        public override EventLogAdapter GetAdapter(bool multiFile)
        {
            // When only one file is involved, the plain single-file adapter is used in place of
            // this one.
            return multiFile? this : new EventLogAdapterDrarizaXrt();
        }

        /// <summary>
        /// Does the data conversion.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="isFileError">if set to <c>true</c> there was a file error.</param>
        /// <param name="isTruncated">if set to <c>true</c> the file read is truncated.</param>
        /// <returns></returns>
        protected override List<EventLogDisplayItem> DoDataConversion(string filePath, out bool isFileError, out bool isTruncated)
        {
            isTruncated = false;
            List<EventLogDisplayItem> returnList = new List<EventLogDisplayItem>();
            TempFile tempFile = DoConversion(filePath, out isFileError);
            // The temporary file is parsed only after a conversion with no errors. If the
            // conversion failed, an empty list is returned.
            if (tempFile != null && !isFileError)
            {
                returnList = DoAdapterConversion(tempFile.FilePath, out isFileError, out isTruncated);
            }
            // The temporary file is always disposed, whether or not its contents were read.
            if (tempFile != null)
            {
                tempFile.Dispose();
            }
            return returnList;
        }

        /// <summary>
        /// Does the conversion.
        /// </summary>
        /// <param name="inputFilePath">The input file path.</param>
        /// <param name="isFileError">The is file error flag.</param>
        /// <returns></returns>
        private TempFile DoConversion(string inputFilePath, out bool isFileError)
        {
            TempFile tempFile = new TempFile();
            using (FileStream drarizaFs = new FileStream(inputFilePath, FileMode.Open, FileAccess.Read))
            using (FileStream workFs = new FileStream(tempFile.FilePath, FileMode.Create, FileAccess.ReadWrite))
            {
                Convert(
                    drarizaFs,          //expecting this to be an DRARIZA
                    workFs,         //will receive an XRT
                    out isFileError);
            }
            return tempFile;
        }

        /// <summary>
        /// Converts the specified ips.
        /// </summary>
        /// <param name="ips">The drariza input file.</param>
        /// <param name="os">The xrt output file.</param>
        /// <param name="isFileError">if set to <c>true</c> file error.</param>
        /// <remarks>
        /// This algorithm is essentially taken from the DrarizaToXrt program but
        /// writes back to a file.
        /// </remarks>
        private void Convert(Stream ips, Stream os, out bool isFileError)
        {
            isFileError = false;
            NtiEventFactory factory = null;
            NtiEventFactory outFactory = new NtiEventFactoryVersion1();
            try
            {
                // The header is written before anything is read, so the temporary file starts in
                // the current format even if the input is empty.
                outFactory.EncodeHeader(os);
                // The file opens with a 16-bit count of events, so at most 65535 events are read.
                int eventCount = ByteShift.GetUint16(ips);
                for (int i = 0; i < eventCount; i++)
                {
                    // Each event starts with a 32-bit length that counts the bytes after the
                    // prefix. For example, a prefix at position 2 with length 40 puts the next
                    // event at 6 + 40 = 46.
                    long hdrLen = ByteShift.GetUint32(ips);
                    long nextEventStart = ips.Position + hdrLen;

                    factory = NtiEventFactoryFactory.GetEventParser(ips);
                    if (factory == null)
                    {
                        // An unknown event header marks the whole file as damaged, but reading
                        // carries on to the next event, so the entries recovered so far are still
                        // shown.
                        isFileError = true;
                    }
                    else
                    {
                        if (outFactory.EncoderVersion == factory.EncoderVersion)
                        {
                            // The same encoder version means the event bytes are already in the
                            // output format and are copied raw up to the declared end; end of
                            // stream stops the copy early.
                            while (ips.Position < nextEventStart && isWorking)
                            {
                                int b = ips.ReadByte();
                                if (b == -1)
                                {
                                    break;
                                }
                                os.WriteByte((byte)b);
                            }
                        }
                        else
                        {
                            // Each event block may hold several encoded events, so decoding
                            // repeats until the block end. Null results are dropped rather than
                            // ending the loop.
                            while (ips.Position < nextEventStart && isWorking)
                            {
                                NtiEvent oldEvent = factory.DecodeEvent(ips);
                                if (oldEvent != null)
                                {
                                    outFactory.EncodeEvent(oldEvent, os);
                                }
                            }
                        }
                    }

                    // Resynchronises on the length prefix even when the event was copied, decoded
                    // or skipped only in part, so one bad event cannot shift the reading of the
                    // ones after it.
                    ips.Position = nextEventStart;
                    if (!isWorking)
                    {
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Any read or decode failure is turned into the file-error flag, so the viewer can
                // mark the file and continue.
                isFileError = true;
            }
            finally
            {
                // Only the parser for the last event is stopped here.
                if (factory != null)
                {
                    factory.Stop();
                }

                if (outFactory != null)
                {
                    outFactory.Stop();
                }
            }
        }
    }
}
