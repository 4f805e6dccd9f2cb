/*
 * Lists the CLL response codes 0 to 12. Only CLL_SUCCESS at 0 reports success, and every other
 * value names a failure.
 */
namespace SytaDor.Features.Cll
{
    public enum CllResponseCode
    {
        CLL_SUCCESS = 0, // (cllErrorNoError), 
        CLL_SERVER_ERROR = 1, // ( cllErrorResServer ), 
        CLL_SERVER_DOWN = 2, // ( cllErrorResDeviceIDServer ), 
        CLL_NO_LICENSE_AVAILABLE = 3, // ( cllErrorResLic ), 
        CLL_ERROR = 4, // ( cllErrorClient ), 
        CLL_DEVICEID_MISMATCH = 5, // ( cllErrorDeviceIdMismatch), 
        CLL_HOSTID_LENGTH_EROR = 6, // ( cllErrorHostIDLengthError)
        /// <summary>
        /// Codes 7 to 11 cover SSL certificate and connection failures.
        /// </summary>
        CLL_SSL_CERTIFICATE_FILE_NOT_FOUND = 7, // ( CLL_SSL_CERTIFICATE_NOT_FOUND )
        CLL_SSL_CACERT_ERROR = 8, // ( CLL_SSL_CA_CERT_ERROR )
        CLL_SSL_LOCALCERT_ERROR = 9,	// ( CLL_SSL_LOCAL_CERT_ERROR )
        CLL_SSL_CERTLOAD_ERROR = 10, // ( CLL_SSL_CERT_LOAD_ERROR )
        CLL_SSL_CONNECT_ERROR = 11, // ( CLL_SSL_CONNECT_ERROR )
        /// <summary>
        /// 12 is the highest code, so a received value above 12 has no named member.
        /// </summary>
        CLL_HOSTID_FORBIDDEN_CHARS_ERROR = 12 // ( CLL_HOST_ID_CONTAINS_FORBIDDEN_CHARACTERS )
    }
}
