namespace SytaDor.smtp
{
    /// <summary>
    /// Categories of SMTP notification failure; NONE means no failure.
    /// </summary>
    public enum NtiSmtpFailureTypes
    {
        NONE,
        UNKNOWN,            // error not listed below, no further details available
        NO_CONFIGURATION,   // notifier not initialized or instantiated
        AUTHENTICATION_FAILED, // user name or password not configured or incorrect

        ADDRESS_FAILED,     // source or target address not configured or incorrect
        PARSING_FAILED,     // System.Net.Mail could not parse what was typed into an address
        SEND_TIMEOUT,       // SMTP server did not respond in the amount of time allotted

        /// <summary>
        /// General category for errors raised during the SMTP send.
        /// </summary>
        SEND_FAILED,        // catch-all for an error that happened within SMTP
        SSL_CONN_FAILED,    // if no cert, if wrong cert, etc. 

        // Reported failures the test dialog (FrmAlertNotificationTester) names that none of the
        // values above covers.
        MailboxBusy,
        MailboxUnavailable,
        PickupFolderCorrupt,
        RecipientNotSet,
    }
}
