namespace SytaDor.FileXfer
{
    /// <summary>
    /// Describes how a reboot after an upload is handled.
    /// </summary>
    public enum RebootFlags
    {
        NoReboot,           // do not reboot, don't ask the user
        RebootPending,      // User will be asked to reboot immediately
        RebootNow           // reboot is automatically initiated
    }

    /// <summary>
    /// Progress callback reporting bytes sent so far against the total, both as long.
    /// </summary>
    public delegate void BytesUploadedHandler(long bytesSent, long totalBytes);

    /// <summary>
    /// Signature of event handler delegate for TransferCompleteHandler
    /// </summary>
    public delegate void TransferCompleteHandler(NtiFileUpload sender, bool TransferSuccessful);
}
