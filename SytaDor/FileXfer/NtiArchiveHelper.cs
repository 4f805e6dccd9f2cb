/*
 * Parses a list of archive file entries from a byte array or a stream. The data starts with a
 * count read by GetUint16, and each entry holds a name plus, for protocol versions above 4, a size
 * read by GetUint64.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Mime;
using System.IO;
using Trident;
using SytaDor.Util;

namespace SytaDor.FileXfer
{
    public class NtiArchiveFileInfo
    {
        public string FileName { get; private set; }
        public ulong FileSize { get; private set; }

        public NtiArchiveFileInfo(string fileName, ulong fileSize)
        {
            this.FileName = fileName;
            this.FileSize = fileSize;
        }

        public NtiArchiveFileInfo(System.IO.Stream inputStream, int protocolVersion)
        {
            this.FileName = StringByteShift.GetString(inputStream);
            // Version 5 and above read a size field; version 4 and below have none, so FileSize is
            // 0.
            if (protocolVersion > 4)
                this.FileSize = ByteShift.GetUint64(inputStream);
            else
                this.FileSize = 0;
        }
    }

    public static class NtiArchiveHelper
    {
        public static List<NtiArchiveFileInfo> ParseFiles(byte[] recs, int protocolVersion)
        {
            MemoryStream inputStream = new MemoryStream(recs);
            return ParseFiles(inputStream, protocolVersion);
        }

        public static List<NtiArchiveFileInfo> ParseFiles(Stream s, int protocolVersion)
        {
            List<NtiArchiveFileInfo> fileList = new List<NtiArchiveFileInfo>();

            int fileCount = ByteShift.GetUint16(s);

            // Stops at whichever comes first, the end of the stream or the count; a count of 3
            // with data for only two entries yields a list of two.
            while (s.Position != s.Length && fileList.Count < fileCount)
            {
                NtiArchiveFileInfo fileInfo = new NtiArchiveFileInfo(s, protocolVersion);
                fileList.Add(fileInfo);
            }

            return fileList;
        }

    }

}
