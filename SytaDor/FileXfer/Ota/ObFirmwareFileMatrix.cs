using System.IO;

namespace SytaDor.FileXfer.Ota
{
    /// <summary>
    /// An object representing a Trident format .ota file.
    /// This type of ota file is used on Matrix platforms.
    /// </summary>
    public class ObFirmwareFileMatrix : ObFirmwareFile
    {
        /// <summary>
        /// This value must match the type byte that ObOtaFileFactory reads, or the factory never
        /// builds this class.
        /// </summary>
        public const int FILE_TYPE = 1;
        public override int FileType
        {
            get { return FILE_TYPE; }
        }

        private TridentFileHeader fileHeader = new TridentFileHeader();
        public override TridentFileHeader FileHeader
        {
            get { return fileHeader; }
        }

        /// <summary>
        /// The header decode takes the file type so one TridentFileHeader class can parse the
        /// layout for each firmware variant.
        /// </summary>
        protected override void DecodeFileHeader(System.IO.Stream stream)
        {
            fileHeader.Decode(FileType, stream);
        }


        public override void Decode(System.IO.Stream stream)
        {
            base.Decode(stream);
        }
    }
}
