/*
 * Numbers call and data request types. Values 0 to 46 and 50 to 52 are explicit, and each other
 * member takes the value after the member before it.
 */
namespace SytaDor.Util.ComEnum
{
    public enum CallRequestTypeEnum
    {
        RadioEnable = 0,
        RadioDisable = 1,
        GroupCall = 2,
        PrivateCall = 3,
        CallAlert = 4,
        RadioCheck = 5,
        EmergencyCall = 6,
        EmergencyCallUpdate = 7,
        RemoteMonitor = 8,
        /// <summary>
        /// Location request types take 9 to 21, with the Fgps variants at 14 and 21.
        /// </summary>
        LrrpStoreReq = 9,
        LrrpOneTimeReq = 10,
        LrrpUseStoredReq = 11,
        LrrpDefaultAttr = 12,
        LrrpProtoVerReq = 13,
        LrrpStoreUnconfirmedFgps = 14,
        EmergencyLocationUpdate = 15,
        LrrpStoreUnconfirmed = 16,
        LrrpOneTimeReqUnconfirmed = 17,
        LrrpUseStoredReqUnconfirmed = 18,
        LrrpProtolVerReqUnconfirmed = 19,
        LrrpEmergencyLocationUpdateUnconfirmed = 20,
        LrrpFgpsReportCh = 21,
        FileTransferDeliveryUID = 22,
        FileTransferR2 = 23,
        CodeplugDeliveryUID = 24,
        FileTransferAllGroup = 25,
        FileTransferR5 = 26,
        SiteAllCall = 27,
        MultigroupCall = 28,
        TextInitUID = 29,
        TextInitGID = 30,
        TextInitMGID = 31,
        TextInitSACID = 32,
        TextInitDispatchID = 33,
        TextR1 = 34,
        TextDeliveryUID = 35,
        TextDeliveryGID = 36,
        TextDeliveryMGID = 37,
        TextDeliverySACID = 38,
        TextR2 = 39,
        TextR3 = 40,
        Registration = 41,
        Deregistration = 42,
        NetworkWideAllCall = 43,
        EmergencyAlert = 44,
        EmergencyAlertUpdate = 45,
        PrivatePhoneCall = 46,
        /// <summary>
        /// PhoneReserved, Reserved3 and Reserved4 take 47, 48 and 49 implicitly, which keeps the
        /// explicit 50 that follows them continuous.
        /// </summary>
        PhoneReserved,
        Reserved3,
        Reserved4,
        PacketData_SuIsTarget_PacketDataCall = 50,
        PacketData_SuIsTarget_UnconfirmedGDC = 51,
        PacketData_SuIsTarget_ConfirmedGDC = 52,
        /// <summary>
        /// The implicit members after 52 follow the pattern PacketDataN = 49 + N, so PacketData4 is
        /// 53 and PacketData9 is 58. The source-side GDC entries take 56 and 57.
        /// </summary>
        PacketData4,
        PacketData5,
        PacketData6,
        PacketData_SuIsSource_UnconfirmedGDC,
        PacketData_SuIsSource_ConfirmedGDC,
        PacketData9,
        PacketData10,
        PacketData11,
        PacketData12,
        DataReserved1,
        DataReserved2,
        /// <summary>
        /// GroupAnnouncement ends up at 64, and inserting any member above it shifts its value.
        /// </summary>
        GroupAnnouncement
    }
}
