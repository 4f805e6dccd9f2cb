/*
 * Packs a folder tree into one file and unpacks it again. The file starts with a length byte and
 * the ASCII version string, followed by a single Deflate stream holding every file as a
 * name-length byte, the ASCII relative name, an 8-byte size written through Trident.ByteShift, and
 * the raw contents. CompressFolder walks the tree breadth-first and takes the version from the
 * first .exe it meets. DecompressFile reads entries until the Deflate stream ends, skips any whose
 * name resolves outside the output folder, and records the last .exe name it unpacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.IO.Compression;
 
namespace SytaDor.Compression
{
    public class NmDeflateCompressor
    {
        /// <summary>
        /// Set by DecompressFile to the bare file name of each entry ending in ".exe", so after a
        /// run it holds the last such entry; it is left unchanged when there is none.
        /// </summary>
        public string NmExeDecompressFileName { get; set; }
 
        /// <summary>
        /// Attempts to compress the given folder and write the contents to the outputPath
        /// </summary>
        public void CompressFolder(string version, string folderToCompress, string outputPath)
        {
            // A missing source folder makes this a no-op: no output file is created and nothing is
            // reported.
            if (Directory.Exists(folderToCompress))
            {
                using (FileStream outputStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
                {
                    // write the version number string
                    byte[] versionStringBytes = Encoding.ASCII.GetBytes(version);
                    // The version length is stored in one byte, and DecompressFile uses that byte
                    // to know how many version bytes come before the compressed data.
                    outputStream.WriteByte((byte)versionStringBytes.Length);
                    outputStream.Write(versionStringBytes, 0, versionStringBytes.Length);
                    
                    CompressPathToStream(folderToCompress, outputStream);
                }
            }
        }
        public void CompressFolder(string folderToCompress, string outputDir)
        {
            // Full paths are needed because CompressPathToStream strips this exact string from
            // each file's FullName to build the stored relative names.
            folderToCompress = new DirectoryInfo(folderToCompress).FullName;
            outputDir = new DirectoryInfo(outputDir).FullName;
            if (!Directory.Exists(outputDir))
            {
                Directory.CreateDirectory(outputDir);
            }
 
            // The archive is always written as a file named "nml" inside outputDir.
            string outputFile = Path.Combine(outputDir, "nml");
            string versionInfo = GetExeVersionInfo(folderToCompress);
 
            // If no .exe is found, or its FileVersion is null or empty, nothing is written, though
            // outputDir has already been created.
            if (!String.IsNullOrEmpty(versionInfo))
            {
                CompressFolder(versionInfo, folderToCompress, outputFile);
            }
        }
 
        /// <summary>
        /// Breadth-first search: the root's files are checked before any subfolder's, and the first
        /// file whose extension equals ".exe" (ordinal, case-sensitive) supplies the version; the
        /// loop then stops without visiting the rest of the queue.
        /// </summary>
        private string GetExeVersionInfo(string sourceFolder)
        {
            string versionInfo = string.Empty;
            Queue<DirectoryInfo> operations = new Queue<DirectoryInfo>();
            operations.Enqueue(new DirectoryInfo(sourceFolder));
            bool foundExe = false;
            while (operations.Count > 0 && !foundExe)
            {
                DirectoryInfo op = operations.Dequeue();
 
                foreach (DirectoryInfo subPath in op.GetDirectories())
                {
                    operations.Enqueue(subPath);
                }
 
                foreach (FileInfo file in op.GetFiles())
                {
                    if (file.Extension.Equals(".exe"))
                    {
                        var myFileVersionInfo = FileVersionInfo.GetVersionInfo(file.FullName);
                        versionInfo = myFileVersionInfo.FileVersion;
                        foundExe = true;
                        break;
                    }
                }
            }
            return versionInfo;
        }
 
        private void CompressPathToStream(string folderToCompress, Stream outputStream)
        {
            // operations are performed in queue order
            Queue<DirectoryInfo> operations = new Queue<DirectoryInfo>();
            operations.Enqueue(new DirectoryInfo(folderToCompress));
            // compress all subfolders in a single DeflateStream 
            using (DeflateStream compressionStream = new DeflateStream(outputStream, CompressionMode.Compress, true))
            {
                while (operations.Count > 0)
                {
                    // Dequeue DirectoryInfo
                    DirectoryInfo op = operations.Dequeue();
 
                    // Enqueue subfolders
                    foreach (DirectoryInfo subfolder in op.GetDirectories())
                    {
                        operations.Enqueue(subfolder);
                    }
 
                    foreach (FileInfo file in op.GetFiles())
                    {
                        // Example: with folderToCompress "C:\src" and file "C:\src\bin\a.dll",
                        // this yields "\bin\a.dll", and the trim then gives "bin\a.dll".
                        string filenameToCompress = file.FullName.Replace(folderToCompress, "");
                        filenameToCompress = filenameToCompress.Trim(Path.DirectorySeparatorChar);
                        byte[] fileNameBytes = Encoding.ASCII.GetBytes(filenameToCompress);
                        compressionStream.WriteByte((byte)fileNameBytes.Length);
                        compressionStream.Write(fileNameBytes, 0, fileNameBytes.Length);
 
                        // The size goes before the contents so the reader can take exactly that
                        // many bytes and then find the next entry's header.
                        Trident.ByteShift.PutUint64((ulong)file.Length, compressionStream);
 
                        using (var fileStream = new FileStream(file.FullName, FileMode.Open, FileAccess.Read))
                        {
                            fileStream.CopyTo(compressionStream);
                        }
                    }
                }
            }
        }
 
        /// <summary>
        /// Decompresses the given file from the inputPath and writes the related contents to the outputFolder
        /// </summary>
        public void DecompressFile(string inputPath, string outputFolder)
        {
            // A missing input file is silently ignored, and the bool result of the stream overload
            // is discarded.
            if (File.Exists(inputPath))
            {
                //open the main compressed file
                using (FileStream outputStream = new FileStream(inputPath, FileMode.Open, FileAccess.Read))
                {
                    DecompressFile(outputStream, outputFolder);
                }
            }
        }
        /// <summary>
        /// The caller owns inputStream, and the DeflateStream is opened with leaveOpen so it does
        /// not close it. Any exception is caught and turns into false. This includes an empty
        /// stream, where ReadByte returns -1 and the negative array size throws.
        /// </summary>
        public bool DecompressFile(Stream inputStream, string outputFolder)
        {
            bool decompressedSuccessfully = true;
            try
            {
                // get embedded version number to read
                int versionByteCount = inputStream.ReadByte();
                byte[] byteBuffer = new byte[versionByteCount];
                inputStream.Read(byteBuffer, 0, versionByteCount);
 
                using (DeflateStream sourceStream = new DeflateStream(inputStream, CompressionMode.Decompress, true))
                {
                    // read the next byte from the compressed nml
                    int filenameLength = -1;
                    // ReadByte returns -1 at the end of the compressed data, which is the only
                    // normal exit from this loop.
                    while ((filenameLength = sourceStream.ReadByte()) > -1)
                    {
                        // next byte -> filename length
                        // sequence of chars (filename) 
                        // next 8 byte uint -> size of next file
 
                        // get next filenameSize bytes, this is the filename
                        byte[] filenameBytes = new byte[filenameLength];
                        Trident.ByteShift.ReadFully(sourceStream, filenameBytes);
                        string currentFilename = Encoding.ASCII.GetString(filenameBytes);
                        currentFilename.Trim(Path.DirectorySeparatorChar);
 
                        // prepare output stream
                        string outputFileName = Path.Combine(outputFolder, currentFilename);
                        // Rejects names such as "..\x.txt" or absolute paths that would land
                        // outside outputFolder. The entry's bytes are still consumed so the next
                        // header lines up. The overall result becomes false, and later entries are
                        // still processed.
                        if (!IsWithinFolder(outputFolder, outputFileName))
                        {
                            // entry lies outside the output folder, skip its contents
                            ulong skippedFileSize = Trident.ByteShift.GetUint64(sourceStream);
                            for (ulong i = 0; i < skippedFileSize; i++)
                            {
                                if (sourceStream.ReadByte() < 0)
                                {
                                    break;
                                }
                            }
                            decompressedSuccessfully = false;
                            continue;
                        }
                        if (!Directory.Exists(Path.GetDirectoryName(outputFileName)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(outputFileName));
                        }
 
                        if (outputFileName.EndsWith(".exe"))
                        {
                            NmExeDecompressFileName = Path.GetFileName(outputFileName);
                        }
 
                        // read next ulong to get size of next file
                        ulong nextFileSize = Trident.ByteShift.GetUint64(sourceStream);
                        if (!WriteFileToPath(sourceStream, nextFileSize, outputFileName))
                        {
                            decompressedSuccessfully = false;
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                decompressedSuccessfully = false;
            }
            return decompressedSuccessfully;
        }
        /// <summary>
        /// Both paths are made absolute before comparing, and a null or empty folder counts as the
        /// current directory. Example: folder "C:\out" gives root "C:\out\"; "C:\out\..\x.txt"
        /// resolves to "C:\x.txt" and fails, and the added separator keeps "C:\outside\y" from
        /// matching. Case is ignored.
        /// </summary>
        private static bool IsWithinFolder(string folder, string path)
        {
            string root = Path.GetFullPath(String.IsNullOrEmpty(folder) ? "." : folder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Reads fileLength bytes one at a time into memory before creating the output file, so the
        /// whole file is held in memory; any exception while reading or writing is caught and
        /// reported as false.
        /// </summary>
        private bool WriteFileToPath(Stream sourceStream, ulong fileLength, string outputPath)
        {
            bool wrotefileSuccessfullly = true;
            try
            {
                MemoryStream memStream = new MemoryStream();
                for (ulong i = 0; i < fileLength; i++)
                {
                    memStream.WriteByte((byte)(sourceStream.ReadByte()));
                }
                memStream.Position = 0; // back to start
                using (FileStream outputStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
                {
                    int readBytes = 0;
                    byte[] bytesToWrite = new byte[32768];
                    while ((readBytes = memStream.Read(bytesToWrite, 0, bytesToWrite.Length)) > 0)
                    {
                        outputStream.Write(bytesToWrite, 0, readBytes);
                    }
                    // Flush(true) also asks the operating system to write its buffers to disk
                    // before the file is closed.
                    outputStream.Flush(true);
                }
            }
            catch (System.Exception)
            {
                wrotefileSuccessfullly = false;
            }
            return wrotefileSuccessfullly;
        }
    }
}
