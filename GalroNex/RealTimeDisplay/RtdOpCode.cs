using SytaDor.rtd;

namespace GalroNex.RealTimeDisplay
{
    /// <summary>
    /// Operation codes of the real-time display messages the live view handles; each value is
    /// the OP_CODE of the message class that carries it.
    /// </summary>
    public enum RtdOpCode
    {
        NnmOpCode_NewSessionReq = NnmNewSessionRtd.OP_CODE,
        NnmOpCode_EndSessionReq = NnmEndSessionRtd.OP_CODE,
        NnmOpCode_KeyupReq = NnmKeyupRtd.OP_CODE,
        NnmOpCode_UnkeyReq = NnmUnkeyRtd.OP_CODE,
        NnmOpCode_ResourceAddedReq = NnmResourceAddedRtd.OP_CODE,
        NnmOpCode_ResourceRemovedReq = NnmResourceRemovedRtd.OP_CODE,
        NnmOpCode_SessionStateChangeReq = NnmSessionStateChange.OP_CODE,
        RtdOpCode_InterferenceDetected = NnmInterferenceRtd.OP_CODE,
        NnmOpcode_BsiTransmitting = NnmBsiTransmitting.OP_CODE,
        NnmOpCode_UpdateSessionId = NnmUpdateSessionId.OP_CODE,
        NnmOpCode_EmergencyDeclarerReq = NnmEmergencyDeclarer.OP_CODE,
        RtdOpCode_RepeaterAlarm = NnmRptrAlrmRtd.OP_CODE,
        RtdOpCode_RepeaterLocked = NnmRepeaterLockedRtd.OP_CODE,
        NnmOpcode_RtdControlChannelChange = NnmRtdControlChannelChange.OP_CODE
    }
}
