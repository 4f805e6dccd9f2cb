/*
 * Builds a failure log event that carries no body data, so only its type identifies it. Title and
 * Details both choose their translated text from the running application type, read from
 * AppIdentifier.Instance each time either property is read.
 */
using System.Text;
using System.IO;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public class NtiSwitchFailEvent : NtiEvent
    {
        #region "abstract implementation"
        //--------- abstract implementation -------------
        public const int EV_TYPE = 19;

        /// <summary>
        /// Type 19 is the only information this event stores, since its body is empty.
        /// </summary>
        public override int EventType
        {
            get
            {
                return EV_TYPE;
            }
        }

        public override string Title
        {
            get
            {
                string tempLanguage = string.Empty;
                // Only the controller (DRARIZA) application uses the switch wording; every other
                // application type uses the gateway wording.
                if (AppIdentifier.Instance.AppType == Util.ComEnum.DeviceTypeEnum.DRARIZA)
                {
                    tempLanguage = Translator.Lang.GetString("@NtiSwitchFailEvent_KEY_1");
                }
                else
                {
                    tempLanguage = Translator.Lang.GetString("@NtiGatewayFailEvent_KEY_1");
                }
                return tempLanguage;
            }
        }

        public override string Details
        {
            get
            {
                string tempLanguage = string.Empty;
                // Makes the same controller-versus-other choice as Title, so both strings come
                // from the same wording set.
                if (AppIdentifier.Instance.AppType == Util.ComEnum.DeviceTypeEnum.DRARIZA)
                {
                    tempLanguage = Translator.Lang.GetString("@NtiSwitchFailEvent_KEY_2");
                }
                else
                {
                    tempLanguage = Translator.Lang.GetString("@NtiGatewayFailEvent_KEY_2");
                }
                return tempLanguage;
            }
        }
        #endregion

        #region "methods"
        //--------- methods ----------------------
        public NtiSwitchFailEvent()
        {
        }
        #endregion

        #region "properties"
        //----------------- properties ---------------------
        #endregion

        #region REMOTE
        #region DETAILS
        #endregion DETAILS
        #region REMOTE

        public override void EncodeBody(Stream os)
        {
        }

        /// <summary>
        /// Neither body method touches the stream, so an encoded event has no body bytes and
        /// decoding consumes none; adding a field would require changing both methods together.
        /// </summary>
        public override void DecodeBody(Stream ios)
        {
        }
        #endregion REMOTE
        #endregion LOCAL

    }
}
