namespace SytaDor.EventLog
{
    /// <summary>
    /// Maps the remarks of a codeplug update event to translated text.
    /// </summary>
    public static class OtaEventRemarksEnumExtension
    {
        /// <summary>
        /// None, which only clears the remarks, gives an empty string; a value with no member of
        /// its own gives the Unknown text.
        /// </summary>
        public static string Description(this OtaEventRemarksEnum remarks)
        {
            // Every branch below assigns desc, so this starting value is never what gets returned.
            string desc = string.Empty;
            switch (remarks)
            {
                // None needs its own case here; without it, None would fall to the default branch
                // and show the Unknown text instead of an empty string.
                case OtaEventRemarksEnum.None:
                    desc = string.Empty;
                    break;
                case OtaEventRemarksEnum.FileTransferComplete:
                    // Each key is "@OtaEventRemarksEnum_" followed by the member name, so renaming
                    // a member means renaming its translation key as well.
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_FileTransferComplete");
                    break;
                case OtaEventRemarksEnum.ResourceNotAvailable:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_ResourceNotAvailable");
                    break;
                case OtaEventRemarksEnum.UserNotRegistered:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_UserNotRegistered");
                    break;
                case OtaEventRemarksEnum.CodeplugCrcNotMatched:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_CodeplugCrcNotMatched");
                    break;
                case OtaEventRemarksEnum.FileCrcNotMatched:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_FileCrcNotMatched");
                    break;
                case OtaEventRemarksEnum.FileHeaderCrcNotMatched:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_FileHeaderCrcNotMatched");
                    break;
                case OtaEventRemarksEnum.EmergencyInProgress:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_EmergencyInProgress");
                    break;
                case OtaEventRemarksEnum.FileTransferIncompleteOrNotVerified:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_FileTransferIncompleteOrNotVerified");
                    break;
                case OtaEventRemarksEnum.WrongCodeplugVersion:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_WrongCodeplugVersion");
                    break;
                case OtaEventRemarksEnum.WrongModel:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_WrongModel");
                    break;
                case OtaEventRemarksEnum.LowBattery:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_LowBattery");
                    break;
                case OtaEventRemarksEnum.IncorrectNumberOfPackets:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_IncorrectNumberOfPackets");
                    break;
                // Any value without a case above, including a number cast to the enum or a member
                // added later without a case, lands here and shows the generic Unknown text.
                default:
                    desc = Translator.Lang.GetString("@OtaEventRemarksEnum_Unknown");
                    break;
            }
            return desc;
        }
    }
}
