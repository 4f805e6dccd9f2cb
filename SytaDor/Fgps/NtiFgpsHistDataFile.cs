/*
 * Reads an FGPS historical data file into a list of superframes. Decode feeds the stream one byte
 * at a time through a state machine. The machine looks for a four-byte start word, then collects a
 * length, a header CRC, the payload and a payload CRC, and checks both CRC-16-CCITT values. Each
 * record that passes is decoded into a NtiFgpsSuperframe by a shared visitor decoder and appended
 * to Superframes. On a mismatch the code seeks back and resumes the search, so the stream must be
 * seekable and must report its Length. A timer raises DecodeProgress once a second while decoding
 * runs, and one final event reports completion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Trident;

namespace SytaDor.Fgps
{
    /// <summary>
    /// The FGPS Historical file format is as follows. <Start WORD (0-3)> <Length WORD (4-7)> <Header_Crc (8-9)> <Payload (N Bytes)> <Body_Crc(10+(N-1))16>
    /// 
    /// The <Length WORD>  bits (31:0) indicate the length in bytes of the Payload. Data length is the only thing being described by the <Length WORD>
    /// The <Start WORD>  bits (31:0) = 0xcabed00d.
    /// The <Payload> is a binary represenation of the SytaDor .Net object Superframe.
    /// <crc> calculated using CRC-16-CCITT on the the payload (syntax is also known as CCITT-FALSE and CRC 16 AUTO)
    /// </summary>
    public class NtiFgpsHistDataFile
    {
        public const byte START_WORD1 = 0xCA;   // The four byte magic byte, 0xCABED00D.
        public const byte START_WORD2 = 0xBE;
        public const byte START_WORD3 = 0xD0;
        public const byte START_WORD4 = 0x0D;

        /// <summary>
        /// There is one state for each byte of the fixed fields, plus Body for the whole payload.
        /// The code advances with currDecodeState++, so the members must stay in stream order.
        /// </summary>
        private enum DecodeState
        {
           StartWord1,
           StartWord2,
           StartWord3,
           StartWord4,
           Length1,
           Length2,
           Length3,
           Length4,
           HeaderCrc1,
           HeaderCrc2,
           Body,
           BodyCrc1,
           BodyCrc2
        }

        public event EventHandler<HistoricalDataFileProgressEventArgs> DecodeProgress;

        /// <summary>
        /// Decode never clears this list, so decoding a second stream into the same object appends
        /// to the superframes it already holds.
        /// </summary>
        public List<NtiFgpsSuperframe> Superframes = new List<NtiFgpsSuperframe>();

        /// <summary>
        /// Reused for every record: Populate loads the payload bytes, and the superframe's Accept
        /// reads its fields from them.
        /// </summary>
        private readonly NtiNetMsgVisitorDecoder decoder = new NtiNetMsgVisitorDecoder(ByteShift.NtiUtf8, ByteShift.NtiUtf8);
        /// <summary>
        /// Replaced on each Decode call and disposed when that call ends.
        /// </summary>
        private Timer progressUpdateTimer;

        #region Constructors
        public NtiFgpsHistDataFile()
        {
        }
        #endregion 
        
        #region Methods
        /// <summary>
        /// Called both from the timer's thread-pool thread and from Decode's own thread, so
        /// handlers can run on either.
        /// </summary>
        private void UpdateProgress(long progress, long max)
        {
            EventHandler<HistoricalDataFileProgressEventArgs> copy = DecodeProgress;

            if (copy != null)
            {
                copy(this, new HistoricalDataFileProgressEventArgs { Progress = progress, Max = max});
            }
        }

        /// <summary>
        /// Decode an incoming binary file into this object
        /// </summary>
        /// <param name="iStream">File data</param>
        /// <returns>true when decoding has finished</returns>
        public bool Decode(Stream iStream, CancellationToken token)
        {
            DecodeState currDecodeState = DecodeState.StartWord1;
            int c = -1;
            MemoryStream headerStream = new MemoryStream();
            MemoryStream payloadStream = new MemoryStream();
            // Stream position just after the start word. A failed header CRC resumes the search
            // from here, so the start word itself is not scanned again.
            long canary = 0;
            long payloadStartPosition = 0;
            int size = 0;
            int payloadIdx = 0;
            int inHeaderCrc = 0;
            int inPayloadCrc = 0;
            long progress = 0;
            // Progress is measured in bytes, as the stream position against the stream's total
            // length.
            long maxProgress = iStream.Length;
            // Fires first after one second and then every second after that, reading the progress
            // local that the loop keeps updating through the lambda's capture.
            progressUpdateTimer = new Timer(
                                    (state) =>
                                        {
                                            UpdateProgress(progress, maxProgress);         
                                        }, null, 1000, 1000);
            
            // Stops at end of stream or on cancellation; either way the method returns true and
            // keeps any superframes already added.
            while (!token.IsCancellationRequested && (c = iStream.ReadByte()) != -1)
            {
                switch (currDecodeState)
                {
                    case DecodeState.StartWord1:
                        // Matching the first start byte resets all per-record state, so leftovers
                        // from an abandoned record never mix into the next one.
                        if (c.Equals(START_WORD1))
                        {
                            size = 0;
                            payloadIdx = 0;
                            inHeaderCrc = 0;
                            inPayloadCrc = 0;
                            headerStream = new MemoryStream();
                            payloadStream = new MemoryStream();
                            headerStream.WriteByte((byte)c);
                            currDecodeState++;
                        }
                        break;

                    case DecodeState.StartWord2:
                        if (c.Equals(START_WORD2))
                        {
                            headerStream.WriteByte((byte)c);
                            currDecodeState++;
                        }
                        else
                        {
                            currDecodeState = DecodeState.StartWord1;
                            // Steps back one byte so the byte that broke the match is tried again
                            // as a first start byte. For example, in CA CA BE D0 0D the second CA
                            // fails here, is read again, and the record starting at it is found.
                            iStream.Seek(-1, SeekOrigin.Current);
                        }
                        break;

                    case DecodeState.StartWord3:
                        if (c.Equals(START_WORD3))
                        {
                            headerStream.WriteByte((byte)c);
                            currDecodeState++;
                        }
                        else
                        {
                            currDecodeState = DecodeState.StartWord1;
                            iStream.Seek(-1, SeekOrigin.Current);
                        }
                        break;

                    case DecodeState.StartWord4:
                        if (c.Equals(START_WORD4))
                        {
                            canary = iStream.Position;  // If a header CRC fails, back up to here
                            headerStream.WriteByte((byte)c);
                            currDecodeState++;
                        }
                        else
                        {
                            currDecodeState = DecodeState.StartWord1;
                            iStream.Seek(-1, SeekOrigin.Current);
                        }
                        break;

                    case DecodeState.Length1:
                        // Each length byte is merged into size and also kept in headerStream, so
                        // the header CRC covers the start word and the length, eight bytes in all.
                        size |= c;
                        headerStream.WriteByte((byte)c);
                        currDecodeState++;
                        break;

                    case DecodeState.Length2:
                        size |= c << 16;
                        headerStream.WriteByte((byte)c);
                        currDecodeState++;
                        break;

                    case DecodeState.Length3:
                        size |= c << 8;
                        headerStream.WriteByte((byte)c);
                        currDecodeState++;
                        break;

                    case DecodeState.Length4:
                        size |= c;
                        headerStream.WriteByte((byte)c);
                        currDecodeState++;
                        break;

                    case DecodeState.HeaderCrc1:
                        // The CRC bytes come high byte first. They are not added to headerStream,
                        // because they are compared against that stream's CRC.
                        inHeaderCrc |= c << 8;
                        currDecodeState++;
                        break;

                    case DecodeState.HeaderCrc2:
                        inHeaderCrc |= c;
                        // Computed over the start word and length bytes only.
                        int headerCrc = ByteShift.GetCrc16CCITT(headerStream.ToArray());
                        if (inHeaderCrc.Equals(headerCrc))
                        {
                            // Remembered so that a failed payload CRC can resume the search at the
                            // first payload byte.
                            payloadStartPosition = iStream.Position;
                            currDecodeState++;
                        }
                        else
                        {
                            currDecodeState = DecodeState.StartWord1;
                            iStream.Seek(canary, SeekOrigin.Begin);
                        }                      
                        break;

                    case DecodeState.Body:
                        ++payloadIdx;
                        payloadStream.WriteByte((byte)c);
                        // Leaves Body once size payload bytes have been stored.
                        if (payloadIdx.Equals(size))
                        {
                            currDecodeState = DecodeState.BodyCrc1;
                        }
                        break;

                    case DecodeState.BodyCrc1:
                        // The payload CRC is also read high byte first.
                        inPayloadCrc |= c << 8;
                        currDecodeState++;
                        break;

                    case DecodeState.BodyCrc2:
                        inPayloadCrc |= c;
                        // Unlike the header CRC, this one covers only the payload bytes.
                        int payloadCrc = ByteShift.GetCrc16CCITT(payloadStream.ToArray());
                        if (inPayloadCrc.Equals(payloadCrc))
                        {
                            // A superframe is built only after the payload CRC passes; a failed
                            // CRC adds nothing to the list.
                            decoder.Populate(payloadStream.ToArray());

                            NtiFgpsSuperframe sf = new NtiFgpsSuperframe();

                            sf.Accept(decoder);

                            Superframes.Add(sf);
                            currDecodeState = DecodeState.StartWord1;
                        }
                        else
                        {
                            currDecodeState = DecodeState.StartWord1;
                            // Rewinds to the first payload byte, so a start word inside a damaged
                            // payload can still be found.
                            iStream.Seek(payloadStartPosition, SeekOrigin.Begin);
                        }

                        break;
                }

                // Read by the timer callback; it holds the position after the byte just handled,
                // or after a seek.
                progress = iStream.Position;
            }

            // The timer is stopped before the final report, and that last event always gives
            // Progress equal to Max, even after cancellation.
            progressUpdateTimer.Dispose();
            UpdateProgress(maxProgress, maxProgress);
            return true;
        }
        #endregion Methods

    }

    /// <summary>
    /// Progress and Max share a unit chosen by the sender: stream bytes when decoding a file,
    /// superframes when exporting.
    /// </summary>
    public class HistoricalDataFileProgressEventArgs : EventArgs
    {
        public long Progress { get; set; }
        public long Max { get; set; }
    }
}
