/*
 * Parses a list of archive file names from a byte array or a stream: a 16-bit entry count, then
 * one string per file until the stream ends.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;


namespace SytaDor
{
    public class MelderiaFgpsDataLogRecord
    {
        /// <summary>
        /// Static, so each ParseFiles call overwrites the count left by the one before.
        /// </summary>
        public static int noEntries = 0;
        public static List<ArchiveFiles> ParseFiles(byte[] recs)
        {
            MemoryStream str = new MemoryStream(recs);
            return ParseFiles(str);
        }

        public static List<ArchiveFiles> ParseFiles(Stream s)
        {
            List<ArchiveFiles> list=new List<ArchiveFiles>();
            noEntries= Trident.ByteShift.GetUint16(s);
            // The loop stops at the end of the stream, not at noEntries.
            while (s.Position != s.Length)
            {

                ArchiveFiles archive = new ArchiveFiles();
                archive.fileName = StringByteShift.GetString(s);
                list.Add(archive);
            }

            return list;
        }

        public List<ArchiveFiles> af = new List<ArchiveFiles>();

        public class ArchiveFiles
        {
            public string fileName = "";
        }
    }
}
