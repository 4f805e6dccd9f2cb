/*
 * Parses a byte stream of air time records into NtiAirTimeRecord objects and holds the fields of
 * each record. One instance acts as the parser: ParseRecords builds a new instance for every
 * record and either hands it to RecordParsed or appends it to atrRecs, then raises ParseComplete
 * once the stream is used up. The parser's own call fields stay at their defaults. The Obsolete
 * members are marked as errors, so any code that still uses them fails to compile.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Trident;

namespace SytaDor
{
    public class NtiAirTimeRecord
    {
        /// <summary>
        /// Receives each record together with the stream position after it and the stream length,
        /// for example 500 and 2000 when a quarter of the bytes have been consumed.
        /// </summary>
        public delegate void RecordParsedDelegate(NtiAirTimeRecord record, ulong totalBytesProcessed, ulong totalBytes);
        public delegate void ParseCompleteDelegate();
        public event RecordParsedDelegate RecordParsed;
        public event ParseCompleteDelegate ParseComplete;

        public Tuuid CallId = new Tuuid();

        public int SourceId;
        public int TargetId;
        public int CallType;

        public int RepeaterId;
        public int RepeaterSlot;

        public long CallStartTime;
        public long CallEndTime;
        public int ShutdownReason;
        public string ErrorDescription = "";

        public class Keyups
        {
            public int UnitId;
            public long KeyTime;
        }

        [Obsolete("This class was moved to SytaDor.FileXfer and is now named NtiArchiveFileInfo so that it could be used for other downloadable file types.", true)]
        public class ArchiveFiles
        {
            public ulong fileSize;
            public string fileName = "";
        }

        public List<Keyups> keyups = new List<Keyups>();

        public List<NtiAirTimeRecord> atrRecs = new List<NtiAirTimeRecord>();

        /// <summary>
        /// Filled only for call types 6 and 7, which carry a one-byte count of 24-bit ids after the
        /// keyups.
        /// </summary>
        public List<int> emergencyDeclarers = new List<int>();

        public NtiAirTimeRecord()
        {

        }

        //Parses file
        public NtiAirTimeRecord(Byte[] recs)
            : this(new MemoryStream(recs))
        {
        }

        /// <summary>
        /// Parses the whole stream at once; handlers cannot subscribe before construction, so
        /// the records are kept in atrRecs.
        /// </summary>
        public NtiAirTimeRecord(Stream s)
        {
            // ParseComplete never fires here either, since no handler can be attached yet.
            ParseRecords(s);
        }

        /// <summary>
        /// Reads records until the stream ends; each record goes to RecordParsed, or to atrRecs
        /// when no handler is attached.
        /// </summary>
        public void ParseRecords(Stream s)
        {
            // The loop relies on Position and Length, so the stream must support seeking; the
            // byte-array constructor wraps its input in a MemoryStream for that.
            while (s.Position < s.Length)
            {
                NtiAirTimeRecord newRec = new NtiAirTimeRecord();
                newRec.CallId.Decode(s);
                newRec.SourceId = (int)ByteShift.GetUint32(s);
                newRec.TargetId = (int)ByteShift.GetUint32(s);
                newRec.CallType = (int)s.ReadByte();
                newRec.RepeaterId = (int)s.ReadByte();
                newRec.RepeaterSlot = (int)s.ReadByte();
                newRec.CallStartTime = (long)ByteShift.GetUint64(s);
                newRec.CallEndTime = (long)ByteShift.GetUint64(s);
                newRec.ShutdownReason = (int)s.ReadByte();
                // The description has a one-byte length prefix, so it can be at most 255 bytes
                // long.
                int descStrSize = s.ReadByte();
                newRec.ErrorDescription = ByteShift.GetStringFromBuf(s, 0, descStrSize, false);
                // A 16-bit keyup count comes next, then that many pairs of a 32-bit unit id and a
                // 64-bit key time; a count of 0 leaves keyups empty.
                int numKeyups = ByteShift.GetUint16(s);

                for (int j = 0; j < numKeyups; j++)
                {
                    Keyups k = new Keyups();
                    k.UnitId = (int)ByteShift.GetUint32(s);
                    k.KeyTime = (long)ByteShift.GetUint64(s);

                    newRec.keyups.Add(k);
                }

                if (newRec.CallType == 6 || newRec.CallType == 7)
                {
                    int numKeyups2 = s.ReadByte();

                    for (int j = 0; j < numKeyups2; j++)
                    {
                        newRec.emergencyDeclarers.Add(ByteShift.GetUint24FromBuf(s));
                    }
                }

                // A handler takes the record in place of the list, so while there is a subscriber
                // atrRecs stays empty.
                if (RecordParsed != null)
                {
                    RecordParsed(newRec, (ulong)s.Position, (ulong)s.Length);
                }
                else
                {
                    atrRecs.Add(newRec);
                }
            }

            if (ParseComplete != null)
            {
                ParseComplete();
            }
        }

        [Obsolete("This method was moved to SytaDor.FileXfer.NtiArchiveHelper so that it could be used for other downloadable file types.", true)]
        public static List<ArchiveFiles> ParseFiles(Byte[] recs)
        {
            MemoryStream s = new MemoryStream(recs);
            return ParseFiles(s);
        }

        [Obsolete("This method was moved to SytaDor.FileXfer.NtiArchiveHelper so that it could be used for other downloadable file types.", true)]
        public static List<ArchiveFiles> ParseFiles(Stream s)
        {
            List<ArchiveFiles> allFiles = new List<ArchiveFiles>();
            // The count read here is only stored in the static noEntriees; the loop below reads
            // name and size pairs until the stream ends.
            noEntriees = ByteShift.GetUint16(s);

            while (s.Position != s.Length)
            {
                ArchiveFiles file = new ArchiveFiles();
                file.fileName = StringByteShift.GetString(s);
                file.fileSize = ByteShift.GetUint64(s);
                allFiles.Add(file);
            }

            return allFiles;
        }

        public static int noEntriees;
    }
}
