/*
 * Moves SMTP settings between a device reached over NNM, the SmtpSettings property and the
 * globalConfig/SmtpSettings section of an XML document. The XML section carries the host, port,
 * authentication flag, user name, password, and the SSL and TLS flags. SaveToXml also writes a
 * SmtpSendTimeoutMs element fixed at 10000, which LoadFromXml never reads. Booleans are written in
 * lowercase, which Boolean.TryParse accepts on the way back in.
 */
using SytaDor.smtp;
using SytaDor;
using SytaDor.Util.Communication;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace SytaDor.Configuration.Adapters
{
    public class ConfigAdapterSmtp : SytaDor.Configuration.Adapters.ConfigAdapter
    {
        #region Properties
        public SytaDor.smtp.NtiSmtpSettings SmtpSettings { get; private set; }
        #endregion // Properties

        #region Constructors
        /// <summary>
        /// Leaves SmtpSettings null until a load runs.
        /// </summary>
        public ConfigAdapterSmtp() { }

        public ConfigAdapterSmtp(SytaDor.smtp.NtiSmtpSettings smtpSettings)
        {
            this.SmtpSettings = smtpSettings;
        }
        #endregion // Constructors

        #region From legacy NNM
        public override bool LoadLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            bool success = false;
            NnmSmtpSettingsRequest req = new NnmSmtpSettingsRequest();

            // The settings from an NnmSmtpSettingsResponse replace the property. No reply, or
            // another reply type, returns false and keeps the old settings.
            var obj = NnmCommHelper.DoNnmTransaction(ct, connection, req, 1500, 3) as NnmSmtpSettingsResponse;
            if (obj != null)
            {
                this.SmtpSettings = obj.SmtpSettings;
                success = true;
            }
            return success;
        }

        public override bool SaveLegacy(CancellationToken ct, SytaDor.Connections.NtiConnection connection)
        {
            bool success = false;
            NnmSmtpSettingsStore assignReq = new NnmSmtpSettingsStore();
            assignReq.SmtpSettings = this.SmtpSettings;

            // The store passes 10000 where the request passes 1500, and only an NnmAck reply
            // counts as success.
            var obj = NnmCommHelper.DoNnmTransaction(ct, connection, assignReq, 10000, 3) as NnmAck;
            if (obj != null)
            {
                success = true;
            }
            return success;
        }
        #endregion

        #region From XDocument

        public override bool LoadFromXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            // When globalConfig is missing the old settings are kept and the method still returns
            // true.
            var globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                // Fresh settings are created even if the SmtpSettings element is absent, so fields
                // not in the document take the object's defaults.
                this.SmtpSettings = new SytaDor.smtp.NtiSmtpSettings();

                var smtpConfigEle = globalConfig.Element("SmtpSettings");
                if (smtpConfigEle != null)
                {
                    {
                        var smtpEle = smtpConfigEle.Element("SmtpHostName");
                        if (smtpEle != null)
                        {
                            this.SmtpSettings.SmtpHostName = smtpEle.Value;
                        }
                    }
                    {
                        var smtpEle = smtpConfigEle.Element("SmtpPort");
                        int smtpInt32;
                        // A port that is not a whole number is skipped, and the default port
                        // stays.
                        if (smtpEle != null && Int32.TryParse(smtpEle.Value, out smtpInt32))
                        {
                            this.SmtpSettings.SmtpPort = smtpInt32;
                        }
                    }
                    {
                        var smtpEle = smtpConfigEle.Element("SmtpAuthRequired");
                        Boolean smtpBool;
                        // Boolean.TryParse ignores case, so True and true both parse, but 1 and 0
                        // do not and are skipped.
                        if (smtpEle != null && Boolean.TryParse(smtpEle.Value, out smtpBool))
                        {
                            this.SmtpSettings.SmtpAuthRequired = smtpBool;
                        }
                    }
                    {
                        var smtpEle = smtpConfigEle.Element("SmtpAuthUsername");
                        if (smtpEle != null)
                        {
                            this.SmtpSettings.SmtpAuthUsername = smtpEle.Value;
                        }
                    }
                    {
                        var smtpEle = smtpConfigEle.Element("SmtpAuthPassword");
                        if (smtpEle != null)
                        {
                            // The element text is copied as it stands, with no conversion.
                            this.SmtpSettings.SmtpAuthPassword = smtpEle.Value;
                        }
                    }
                    {
                        var smtpEle = smtpConfigEle.Element("IsSslConnection");
                        Boolean smtpBool;
                        if (smtpEle != null && Boolean.TryParse(smtpEle.Value, out smtpBool))
                        {
                            this.SmtpSettings.IsSslConnection = smtpBool;
                        }
                    }
                    {
                        var smtpEle = smtpConfigEle.Element("IsTlsConnection");
                        Boolean smtpBool;
                        if (smtpEle != null && Boolean.TryParse(smtpEle.Value, out smtpBool))
                        {
                            this.SmtpSettings.IsTlsConnection = smtpBool;
                        }
                    }
                }
            }
            return true;
        }

        public override bool SaveToXml(CancellationToken ct, System.Xml.Linq.XDocument xDoc)
        {
            // With no globalConfig nothing is written, yet true is returned.
            var globalConfig = xDoc.Element("globalConfig");
            if (globalConfig != null)
            {
                // ToString is called on the host, user name and password, so all three must be
                // non-null. bool.ToString yields True or False, and ToLowerInvariant turns that
                // into true or false.
                var smtpConfigEle = new System.Xml.Linq.XElement("SmtpSettings",
                        new System.Xml.Linq.XElement("SmtpHostName", this.SmtpSettings.SmtpHostName.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("SmtpPort", this.SmtpSettings.SmtpPort.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("SmtpAuthRequired", this.SmtpSettings.SmtpAuthRequired.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                        new System.Xml.Linq.XElement("SmtpAuthUsername", this.SmtpSettings.SmtpAuthUsername.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("SmtpAuthPassword", this.SmtpSettings.SmtpAuthPassword.ToString(CultureInfo.InvariantCulture)),
                        new System.Xml.Linq.XElement("IsSslConnection", this.SmtpSettings.IsSslConnection.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                        new System.Xml.Linq.XElement("IsTlsConnection", this.SmtpSettings.IsTlsConnection.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()),
                        new System.Xml.Linq.XElement("SmtpSendTimeoutMs", 10000.ToString(CultureInfo.InvariantCulture))
                 );

                // remove if exist already and add new one at the end
                var currSmtpEle = globalConfig.Element("SmtpSettings");
                // The old section is removed, so only the new one remains, appended at the end of
                // globalConfig.
                if (currSmtpEle != null)
                {
                    currSmtpEle.Remove();
                }
                globalConfig.Add(smtpConfigEle);
            }
            return true;
        }
        #endregion
    }
}
