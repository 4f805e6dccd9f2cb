/*
 * Decodes over-the-air update files from a stream, a fixed header first and then type-specific
 * content. ObOtaFile.Decode calls the subclass's DecodeFileHeader, and overrides call base.Decode
 * before reading further, so the header is consumed first. Enhanced firmware files read a
 * TridentFileHeaderEnhanced, then read the rest of the stream into memory and compute a CRC over
 * it for IsValidFileCrc, while IsValidFileHeaderCrc rebuilds the header bytes and checks their
 * CRC. Network frequency files read one 16-bit value after the header and keep it shifted right by
 * four bits. The CRC checks only mean something after Decode has run.
 */
using System.Linq;
using System.IO;
using SytaDor.Util;

namespace SytaDor.FileXfer.Ota
{
    public abstract class ObOtaFile
    {
        #region methods
        //------ methods ---------------

        public virtual void Decode(Stream stream)
        {
            DecodeFileHeader(stream);
        }

        protected abstract void DecodeFileHeader(Stream stream);
        #endregion

        #region properties
        //------ properties ------------
        public abstract TridentFileHeader FileHeader { get; }

        /// <summary>
        /// Passed into the header's Decode, so the header records the type the subclass reports
        /// rather than one read from the stream.
        /// </summary>
        public abstract int FileType { get; }
        #endregion
    }
    public abstract class ObFirmwareFile : ObOtaFile
    {

    }

    public abstract class ObFirmwareFileEnhanced : ObFirmwareFile
    {
        #region fields
        //------------ fields ----------------
        TridentFileHeaderEnhanced enhFileHeader = new TridentFileHeaderEnhanced();
        /// <summary>
        /// Stays 0 until Decode runs, so on a fresh object IsValidFileCrc compares the header's
        /// initial 0 with 0 and returns true.
        /// </summary>
        long calculatedFileCrc = 0X00;
        #endregion

        #region properties
        //------------- properties -------------
        public override TridentFileHeader FileHeader { get { return enhFileHeader; } }
        #endregion

        #region methods
        //------- methods -----------

        public bool IsAllCrcValid()
        {
            // Short-circuits, so the file CRC is not compared when the header CRC already fails.
            return IsValidFileHeaderCrc() && IsValidFileCrc();
        }
        public bool IsValidFileHeaderCrc()
        {
            // Recomputed from the decoded fields, so it matches only if those fields were read
            // exactly as written.
            int calculatedHeaderCrc = enhFileHeader.CalculateFileHeaderCrc();
            return (enhFileHeader.FileHeaderCrc == calculatedHeaderCrc);
        }
        public bool IsValidFileCrc()
        {
            return (enhFileHeader.FileCrc == calculatedFileCrc);
        }
        #endregion

        #region override implementations
        //-------------- override implementations -------------

        protected override void DecodeFileHeader(Stream stream)
        {
            enhFileHeader.Decode(FileType, stream);
        }

        public override void Decode(Stream stream)
        {
            base.Decode(stream);
            // Reads everything after the header in 32 KB chunks until Read returns 0, holding the
            // whole remaining body in memory before its CRC is taken.
            MemoryStream tmpStream = new MemoryStream();
            int bytesCopied = 0;
            byte[] bytes = new byte[32768];
            while ((bytesCopied = stream.Read(bytes, 0, bytes.Length)) > 0)
            {
                tmpStream.Write(bytes, 0, bytesCopied);
            }
            // The CRC covers only bytes after the header, because base.Decode has already consumed
            // the header.
            calculatedFileCrc = Trident.ByteShift.GetCrc32(tmpStream.ToArray());
        }

        #endregion
    }

    public class ObNetFrequencyFile : ObOtaFile
    {
        #region abstract implementation
        //------ abstract implementation -------
        #endregion
        public const int FILE_TYPE = 2;
        TridentFileHeader fileHeader = new TridentFileHeader();
        int fileNetworkId = 0;

        #region override implementations
        //--------- override implementations --------------
        public override TridentFileHeader FileHeader { get { return fileHeader; } }

        public override int FileType { get { return FILE_TYPE; } }
        #endregion

        #region properties
        //--------------- properties -----------------
        public int FileNetworkId { get { return fileNetworkId; } }
        #endregion

        protected override void DecodeFileHeader(Stream stream)
        {
            fileHeader.Decode(this.FileType, stream);
        }

        public override void Decode(Stream stream)
        {
            base.Decode(stream);
            // Read right after the header; shifting right by four drops the low four bits, so
            // 0x1234 gives a network id of 0x123.
            fileNetworkId = (Trident.ByteShift.GetUint16(stream) >> 4);

        }
    }

    /// <summary>
    /// Reads a major version byte, a minor version byte, a build number and a file size, in that
    /// order.
    /// </summary>
    public class TridentFileHeader
    {
        #region F
        const int TRIDENT_FILE_HEADER_LEN = 9;
        #endregion

        #region fields
        //--------------------- fields ---------------------
        protected int fileType = 0;
        protected int majorVersion = 0;
        protected int minorVersion = 0;
        protected int buildVersion = 0;
        protected long fileSize = 0X00L;
        #endregion

        #region properties
        //--------------------- properties --------------------
        public long FileSize { get { return fileSize; } }
        /// <summary>
        /// Reports a fixed constant that Decode does not use, so changing the read sequence does
        /// not change it.
        /// </summary>
        public virtual int Length { get { return TRIDENT_FILE_HEADER_LEN; } }
        #endregion

        #region methods
        //--------------------------- methods -------------------
        public virtual void Decode(int fileType, Stream stream)
        {
            // The file type comes from the caller, not from the stream.
            this.fileType = fileType;
            majorVersion = stream.ReadByte();
            minorVersion = stream.ReadByte();
            buildVersion = Trident.ByteShift.GetUint16(stream);
            fileSize = Trident.ByteShift.GetUint32(stream);
        }

        #endregion
    }

    /// <summary>
    /// Extends the basic header with an OTA type byte, a file CRC and a header CRC, read in that
    /// order after the base fields.
    /// </summary>
    public class TridentFileHeaderEnhanced : TridentFileHeader
    {
        #region F
        const int ENHANCED_TRIDENT_FILE_HEADER_LEN = 16;
        #endregion
        #region Fields
        //------------------------ Fields --------------------
        int otaFileType = 0;
        long fileCrc = 0x00;
        int fileHeaderCrc = 0;
        #endregion

        #region Properties
        //------------------------- Properties ----------------
        public int FileHeaderCrc { get { return fileHeaderCrc; } }

        public long FileCrc { get { return fileCrc; } }

        public override int Length { get { return ENHANCED_TRIDENT_FILE_HEADER_LEN; } }
        #endregion

        #region Methods
        //----------------------------- Methods --------------
        public int CalculateFileHeaderCrc()
        {
            // Re-serialises the fields in decode order, with the caller-supplied file type as the
            // first byte and the stored header CRC left out, then takes ByteShift.GetCrc16CCITT of
            // those bytes, so the file type a subclass reports takes part in the check even though
            // Decode never reads it.
            MemoryStream stream = new MemoryStream();
            stream.WriteByte((byte)this.fileType);
            stream.WriteByte((byte)this.majorVersion);
            stream.WriteByte((byte)this.minorVersion);
            Trident.ByteShift.PutUint16(this.buildVersion, stream);
            Trident.ByteShift.PutUint32(this.fileSize, stream);
            stream.WriteByte((byte)this.otaFileType);
            Trident.ByteShift.PutUint32(this.fileCrc, stream);
            return Trident.ByteShift.GetCrc16CCITT(stream.ToArray());
        }
        #endregion

        #region Overrides
        //----------------------------- Overrides --------------
        public override void Decode(int fileType, Stream stream)
        {
            base.Decode(fileType, stream);
            otaFileType = stream.ReadByte();
            fileCrc = Trident.ByteShift.GetUint32(stream);
            // The header CRC is the last field read and is not part of the bytes it protects.
            fileHeaderCrc = Trident.ByteShift.GetUint16(stream);
        }
        #endregion
    }

    /// <summary>
    /// Enhanced firmware file whose FileType is 0x0a (10); that value feeds the header decode and
    /// therefore the header CRC.
    /// </summary>
    public class ObFirmwareFileMatrixEnhanced : ObFirmwareFileEnhanced
    {
        #region abstract implementation
        //------------------ abstract implementation -----------------------
        public const int FILE_TYPE = 0x0a;
        #endregion

        #region override implementations
        //------------------ override implementations ---------
        public override int FileType
        {
            get { return FILE_TYPE; }
        }
        #endregion
    }
}
