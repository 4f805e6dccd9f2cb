using System.Linq;
using System.IO;

namespace SytaDor.FileXfer.Ota
{
    /// <summary>
    /// Reads one type byte from the stream and hands the remaining bytes to the matching file
    /// class, so the stream must sit at the file's first byte.
    /// </summary>
    public class ObOtaFileFactory
    {
        /// <summary>
        /// file factory for reading an ota file from a stream.
        /// </summary>
        /// <param name="stream">A Stream object that provides a reference to the ota file data to read in.</param>
        /// <returns>An object encapsulating the data contained within the .ota file in a format that's easier to handle.</returns>
        public ObOtaFile Read(Stream stream)
        {
            // read in the type...
            int type = stream.ReadByte();

            // then, based on the type, let's create the right object with that stream...
            ObOtaFile file = null;
            // ReadByte returns -1 at end of stream, and an unknown type gets no case; both give
            // null rather than an exception, so callers must check the result.
            switch (type)
            {
                case ObFirmwareFileMatrix.FILE_TYPE: file = new ObFirmwareFileMatrix(); break;          // 1
                case ObFirmwareFileMatrixEnhanced.FILE_TYPE: file = new ObFirmwareFileMatrixEnhanced(); break; // 10
                case ObFirmwareFileParadise.FILE_TYPE: file = new ObFirmwareFileParadise(); break;      // 17
                case ObNetFrequencyFile.FILE_TYPE: file = new ObNetFrequencyFile(); break;              // 2
                default: break;
            }

            // decode it...
            if (file != null)
                file.Decode(stream);

            // and return it...
            return file;
        }
    }
}
