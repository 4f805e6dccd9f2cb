/*
 * Exception raised while reading a features file. It carries a ParsingErrorType that picks its
 * localized text: the Description extension maps each error type to a translated string, and
 * Message returns that string in place of any base message.
 */
using System;
using System.Text;

namespace SytaDor.Features
{
    public class NtiFeaturesFileParsingException : Exception
    {
        /// <summary>
        /// Names which check failed. MAGIC_NUMBER_PARSING_ERROR, HEADER_CRC_FAILED, FILE_CRC_FAILED
        /// and FILE_LENGTH_WRONG all share one corrupted-file text, so a caller that needs the
        /// exact cause must read ErrorType, not Message.
        /// </summary>
        public enum ParsingErrorType
        {
            MAGIC_NUMBER_PARSING_ERROR,
            HEADER_CRC_FAILED,
            FILE_CRC_FAILED,
            FILE_VERSION_NOT_PARSABLE,
            FILE_LENGTH_WRONG,
            SERIAL_MISMATCH
        }

        public ParsingErrorType ErrorType { get; private set; }

        /// <summary>
        /// Looked up through the translator each time it is read, so the text follows the current
        /// language.
        /// </summary>
        public override string Message
        {
            get
            {
                return ErrorType.Description();
            }
        }

        public NtiFeaturesFileParsingException(ParsingErrorType errorType)
            : base()
        {
            ErrorType = errorType;
        }
    }

    public static class NtiFeaturesFileParsingErrorTypeExt
    {
        public static string Description(this NtiFeaturesFileParsingException.ParsingErrorType errorType)
        {
            // Stays empty for any value that no case below covers.
            string desc = string.Empty;

            switch (errorType)
            {
                case NtiFeaturesFileParsingException.ParsingErrorType.MAGIC_NUMBER_PARSING_ERROR:
                case NtiFeaturesFileParsingException.ParsingErrorType.HEADER_CRC_FAILED:
                case NtiFeaturesFileParsingException.ParsingErrorType.FILE_CRC_FAILED:
                case NtiFeaturesFileParsingException.ParsingErrorType.FILE_LENGTH_WRONG:
                    desc = Translator.Lang.GetString("@NtiFeaturesFile_Corrupted_File");
                    break;
                    
                case NtiFeaturesFileParsingException.ParsingErrorType.SERIAL_MISMATCH:
                    desc = Translator.Lang.GetString("@NtiFeaturesFile_SerialMismatch");
                    break;
                    
                case NtiFeaturesFileParsingException.ParsingErrorType.FILE_VERSION_NOT_PARSABLE:
                    desc = Translator.Lang.GetString("@NtiFeaturesFile_Unsupported_File_Version");
                    break;
                 
            }
            return desc;
        }
    }
}
