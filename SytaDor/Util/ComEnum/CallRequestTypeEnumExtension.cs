namespace SytaDor.Util.ComEnum {
    /// <summary>
    /// Maps each call request type to translated text for display. Unlike the remarks extension, a
    /// value with no case shows its number instead of a generic text.
    /// </summary>
    public static class CallRequestTypeEnumExtension {

        /// <summary>
        /// A value outside the enum is shown as its number.
        /// </summary>
        public static string Description(this CallRequestTypeEnum callRequestType) {
            // Every branch assigns desc, so this starting value is never returned.
            string desc = string.Empty;
            // Cases match on the underlying value. If two members shared a value, their case
            // labels would be duplicates and the code would not compile, so each member needs a
            // distinct value.
            switch (callRequestType) {
                // Each key is "@CallRequestTypeEnum_" plus the member name spelled exactly as
                // declared. The order of the cases has no effect on the result.
                case CallRequestTypeEnum.RadioEnable:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_RadioEnable");
                    break;
                case CallRequestTypeEnum.RadioDisable:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_RadioDisable");
                    break;
                case CallRequestTypeEnum.GroupCall:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_GroupCall");
                    break;
                case CallRequestTypeEnum.PrivateCall:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PrivateCall");
                    break;
                case CallRequestTypeEnum.CallAlert:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_CallAlert");
                    break;
                case CallRequestTypeEnum.RadioCheck:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_RadioCheck");
                    break;
                case CallRequestTypeEnum.EmergencyCall:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_EmergencyCall");
                    break;
                case CallRequestTypeEnum.EmergencyCallUpdate:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_EmergencyCallUpdate");
                    break;
                case CallRequestTypeEnum.RemoteMonitor:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_RemoteMonitor");
                    break;
                case CallRequestTypeEnum.LrrpStoreReq:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpStoreReq");
                    break;
                case CallRequestTypeEnum.LrrpOneTimeReq:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpOneTimeReq");
                    break;
                case CallRequestTypeEnum.LrrpUseStoredReq:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpUseStoredReq");
                    break;
                case CallRequestTypeEnum.LrrpDefaultAttr:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpDefaultAttr");
                    break;
                case CallRequestTypeEnum.LrrpProtoVerReq:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpProtoVerReq");
                    break;
                case CallRequestTypeEnum.LrrpStoreUnconfirmedFgps:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpStoreUnconfirmedFgps");
                    break;
                case CallRequestTypeEnum.EmergencyLocationUpdate:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_EmergencyLocationUpdate");
                    break;
                case CallRequestTypeEnum.LrrpStoreUnconfirmed:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpStoreUnconfirmed");
                    break;
                case CallRequestTypeEnum.LrrpOneTimeReqUnconfirmed:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpOneTimeReqUnconfirmed");
                    break;
                case CallRequestTypeEnum.LrrpUseStoredReqUnconfirmed:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpUseStoredReqUnconfirmed");
                    break;
                // This key copies the member's spelling letter for letter, so the member and its
                // resource key must be changed together or the lookup no longer lines up.
                case CallRequestTypeEnum.LrrpProtolVerReqUnconfirmed:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpProtolVerReqUnconfirmed");
                    break;
                case CallRequestTypeEnum.LrrpEmergencyLocationUpdateUnconfirmed:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpEmergencyLocationUpdateUnconfirmed");
                    break;
                case CallRequestTypeEnum.LrrpFgpsReportCh:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_LrrpFgpsReportCh");
                    break;
                case CallRequestTypeEnum.FileTransferDeliveryUID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_FileTransferDeliveryUID");
                    break;
                case CallRequestTypeEnum.FileTransferR2:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_FileTransferR2");
                    break;
                case CallRequestTypeEnum.CodeplugDeliveryUID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_CodeplugDeliveryUID");
                    break;
                case CallRequestTypeEnum.FileTransferAllGroup:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_FileTransferAllGroup");
                    break;
                case CallRequestTypeEnum.FileTransferR5:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_FileTransferR5");
                    break;
                case CallRequestTypeEnum.SiteAllCall:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_SiteAllCall");
                    break;
                case CallRequestTypeEnum.MultigroupCall:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_MultigroupCall");
                    break;
                case CallRequestTypeEnum.TextInitUID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextInitUID");
                    break;
                case CallRequestTypeEnum.TextInitGID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextInitGID");
                    break;
                case CallRequestTypeEnum.TextInitMGID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextInitMGID");
                    break;
                case CallRequestTypeEnum.TextInitSACID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextInitSACID");
                    break;
                case CallRequestTypeEnum.TextInitDispatchID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextInitDispatchID");
                    break;
                case CallRequestTypeEnum.TextR1:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextR1");
                    break;
                case CallRequestTypeEnum.TextDeliveryUID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextDeliveryUID");
                    break;
                case CallRequestTypeEnum.TextDeliveryGID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextDeliveryGID");
                    break;
                case CallRequestTypeEnum.TextDeliveryMGID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextDeliveryMGID");
                    break;
                case CallRequestTypeEnum.TextDeliverySACID:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextDeliverySACID");
                    break;
                case CallRequestTypeEnum.TextR2:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextR2");
                    break;
                case CallRequestTypeEnum.TextR3:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_TextR3");
                    break;
                case CallRequestTypeEnum.Registration:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_Registration");
                    break;
                case CallRequestTypeEnum.Deregistration:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_Deregistration");
                    break;
                case CallRequestTypeEnum.NetworkWideAllCall:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_NetworkWideAllCall");
                    break;
                case CallRequestTypeEnum.EmergencyAlert:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_EmergencyAlert");
                    break;
                case CallRequestTypeEnum.EmergencyAlertUpdate:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_EmergencyAlertUpdate");
                    break;
                case CallRequestTypeEnum.PrivatePhoneCall:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PrivatePhoneCall");
                    break;
                case CallRequestTypeEnum.PhoneReserved:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PhoneReserved");
                    break;
                // Reserved members still get translated text of their own rather than falling
                // through to the numeric default.
                case CallRequestTypeEnum.Reserved3:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_Reserved3");
                    break;
                case CallRequestTypeEnum.Reserved4:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_Reserved4");
                    break;
                // The SuIsTarget and SuIsSource members have separate keys, so the same GDC kind
                // can be translated differently for each direction.
                case CallRequestTypeEnum.PacketData_SuIsTarget_PacketDataCall:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData_SuIsTarget_PacketDataCall");
                    break;
                case CallRequestTypeEnum.PacketData_SuIsTarget_UnconfirmedGDC:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData_SuIsTarget_UnconfirmedGDC");
                    break;
                case CallRequestTypeEnum.PacketData_SuIsTarget_ConfirmedGDC:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData_SuIsTarget_ConfirmedGDC");
                    break;
                // Numbered PacketData members also have their own keys, so they show translated
                // text rather than their raw value.
                case CallRequestTypeEnum.PacketData4:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData4");
                    break;
                case CallRequestTypeEnum.PacketData5:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData5");
                    break;
                case CallRequestTypeEnum.PacketData6:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData6");
                    break;
                case CallRequestTypeEnum.PacketData_SuIsSource_UnconfirmedGDC:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData_SuIsSource_UnconfirmedGDC");
                    break;
                case CallRequestTypeEnum.PacketData_SuIsSource_ConfirmedGDC:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData_SuIsSource_ConfirmedGDC");
                    break;
                case CallRequestTypeEnum.PacketData9:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData9");
                    break;
                case CallRequestTypeEnum.PacketData10:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData10");
                    break;
                case CallRequestTypeEnum.PacketData11:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData11");
                    break;
                case CallRequestTypeEnum.PacketData12:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_PacketData12");
                    break;
                case CallRequestTypeEnum.DataReserved1:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_DataReserved1");
                    break;
                case CallRequestTypeEnum.DataReserved2:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_DataReserved2");
                    break;
                // A member added to the enum without a case here is shown as its number, not as
                // text, so each new member needs both a case and a matching key.
                case CallRequestTypeEnum.GroupAnnouncement:
                    desc = Translator.Lang.GetString("@CallRequestTypeEnum_GroupAnnouncement");
                    break;
                default:
                    // This keeps the raw code visible when no member matches. For example, if 200
                    // has no member, the result is "200".
                    desc = ((int)callRequestType).ToString();
                    break;
            }
            return desc;
        }
    }
}
