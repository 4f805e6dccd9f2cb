/*
 * SMTP server settings with usable defaults: port 25, no authentication, no SSL or TLS, an empty
 * host and empty credentials, and a send timeout of 10000 ms, which is 10 seconds.
 */
namespace SytaDor.smtp
{
    public class NtiSmtpSettings
    {
        public const int ENCODE_VERSION = 2;
        public const int DEFAULT_SMTP_PORT = 25;
        public const int SmtpSendTimeoutMs = 10000;

        public string SmtpHostName = "";
        public int SmtpPort = DEFAULT_SMTP_PORT;
        public bool SmtpAuthRequired;
        public string SmtpAuthUsername = "";
        public string SmtpAuthPassword = "";

        public bool IsSslConnection = false;
        public bool IsTlsConnection = false;

        public NtiSmtpSettings() {}
    }
}
