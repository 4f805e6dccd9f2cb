/*
 * Maps each CllResponseCode to a localized message through the Description extension. Several
 * server and certificate codes share one message, and any code not listed gets the unknown text.
 */
namespace SytaDor.Features.Cll
{
    public static class CllCodeExt
    {
        /// <summary>
        /// Return a Translated description of the CllResponseCode
        /// </summary>
        /// <param name="code">CllResponseCode</param>
        /// <returns>a Translated description of the CllResponseCode</returns>
        public static string Description(this CllResponseCode code)
        {
            // The unknown text is set first, so any code the switch does not name returns it
            // unchanged.
            string descr = Translator.Lang.GetString("@CllInterface_CLL_UNKNOWN"); // default return guess
            switch (code)
            {
                // These nine codes fall through to one shared server error message, so a caller
                // cannot tell them apart from the returned text alone.
                case CllResponseCode.CLL_SERVER_ERROR:
                case CllResponseCode.CLL_SERVER_DOWN:
                case CllResponseCode.CLL_HOSTID_LENGTH_EROR:
                case CllResponseCode.CLL_SSL_CERTIFICATE_FILE_NOT_FOUND:
                case CllResponseCode.CLL_SSL_CACERT_ERROR:
                case CllResponseCode.CLL_SSL_LOCALCERT_ERROR:
                case CllResponseCode.CLL_SSL_CERTLOAD_ERROR:
                case CllResponseCode.CLL_SSL_CONNECT_ERROR:
                case CllResponseCode.CLL_HOSTID_FORBIDDEN_CHARS_ERROR:
                    descr = Translator.Lang.GetString("@CllInterface_CLL_SERVER_ERROR"); // Back End Server Error
                    break;

                case CllResponseCode.CLL_DEVICEID_MISMATCH:
                    descr = Translator.Lang.GetString("@CllInterface_CLL_DEVICEID_MISMATCH"); // DeviceIds do not match
                    break;

                case CllResponseCode.CLL_ERROR:
                    descr = Translator.Lang.GetString("@CllInterface_CLL_ERROR"); 
                    break;

                case CllResponseCode.CLL_NO_LICENSE_AVAILABLE:
                    descr = Translator.Lang.GetString("@CllInterface_CLL_NO_LICENSE_AVAILABLE"); // No license available for activation id
                    break;

                case CllResponseCode.CLL_SUCCESS:
                    descr = Translator.Lang.GetString("@CllInterface_CLL_SUCCESS");
                    break;
            }
            return descr;
        }
    }
}
