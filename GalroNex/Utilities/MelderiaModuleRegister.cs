using SytaDor.FileXfer;

namespace GalroNex.Utilities
{
    /// <summary>
    /// File types a site hands out through the file transfer, by the module that logs them; the
    /// value is the file type sent in the NnmFileXferReq.
    /// </summary>
    public static class MelderiaModuleRegister
    {
        /// <summary>
        /// The air time logger file (one record per call, registration, BSI or interference).
        /// </summary>
        public const int MonRel_ADR_Log_Entry = NnmFileXferReq.FT_ATR_FILE;
    }
}
