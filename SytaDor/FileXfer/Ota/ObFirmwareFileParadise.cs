namespace SytaDor.FileXfer.Ota
{
    /// <summary>
    /// An object representing the firmware used on paradise products.
    /// </summary>
    public class ObFirmwareFileParadise : ObFirmwareFileEnhanced
    {
        /// <summary>
        /// Only the type code differs from the base class; the factory switches on this value to
        /// pick this class.
        /// </summary>
        public const int FILE_TYPE = 17;
        public override int FileType
        {
            get { return FILE_TYPE; }
        }
    }

}
