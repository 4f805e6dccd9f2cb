namespace SytaDor.EventLog
{
    public enum RebootReason
    {
        /// <summary>
        /// Members after Unknown are numbered implicitly 1 to 5 in the order declared.
        /// </summary>
        Unknown = 0,
        UserInitiatedReboot,        // requested via SNM Reboot command
        UserInitiatedShutdown,      // requested via SNM Shutdown command
        RequiredReboot,             // auto-reboot to recover from error state
        Error,                      // error attempting to reboot
        DogReboot,                  // watchdog script reboot
    }
}
