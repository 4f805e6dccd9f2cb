using System;
namespace SytaDor.Torririx
{
    /// <summary>
    /// Op code values shared over the network; changing one breaks compatibility with its peers.
    /// </summary>
    public static class TorririxNetMsgOpCode
    {
        // Public operation codes: Defined in Component Spec (NTI TORRIRIX Net Msg Spec)
        public const Int32 NnmTorririxCallLogRequest = 32770;
        public const Int32 NnmTorririxConfigReturn = 32785;
        // numbers of above two is shared with kSNMT_NNM_LOG_REQ and kSNMT_NNM_CFG_RET kSNMT_NNM_SAVE_CFG
        public const Int32 NnmTorririxFileTypePromptDelete = 32773;
        // since this is Public operation codes, the above two is not necessary to shared with kSNMT_NNM...
        public const Int32 NnmTorririxFileTypePromptSave = 32772;
        /// <summary>
        /// 32828 equals 0x803C.
        /// </summary>
        public const Int32 NnmTorririxGatewayStatusReq = 32828;  // the New add for site_list send by GWT(0x807c)
        /// <summary>
        /// 32829 equals 0x803D.
        /// </summary>
        public const Int32 NnmTorririxGatewayStatusResp = 32829;  // the New add for site list reply by NM(0x807d)
        public const Int32 NnmTorririxSaveConfig = 32777;
        /// <summary>
        /// Request and response codes are consecutive: 32826 and 32827.
        /// </summary>
        public const Int32 NnmTorririxSiteStatusReq = 32826;  //need same value with TorririxServerClient.java 
        public const Int32 NnmTorririxVoicePromptListReq = 32774;
        public const Int32 NnmTorririxSiteStatusResp = 32827; //need same value with TorririxServerClient.java 
        public const Int32 NnmTorririxVoicePromptListResp = 32775;
        /// <summary>
        /// The key manager and public key pairs run 32786 to 32789.
        /// </summary>
        public const Int32 NnmTorririxKeyManagerDecryptReq = 32786;
        public const Int32 NnmTorririxKeyManagerDecryptResp = 32787; 
        public const Int32 NnmTorririxPublicKeyReq = 32788;
        public const Int32 NnmTorririxPublicKeyResp = 32789;
    }
}
