using System;
using System.Collections.Generic;
using System.IO;
using Trident;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Reads and writes event-log files. A file starts with a header (HEADER_MAGIC, then the
    /// encoder version as a 16-bit value) followed by the events, one after another, each framed
    /// by the encoder version named in the header (see NtiEventFactoryVersion1).
    /// NtiEventFactoryFactory.GetEventParser reads the header and hands back the matching factory.
    /// All numbers are big-endian.
    /// </summary>
    public abstract class NtiEventFactory
    {
        #region constants
        //------------------------ constants ---------------------
        /// <summary>
        /// The four bytes an event-log file starts with: "EVLG".
        /// </summary>
        public const uint HEADER_MAGIC = 0x45564C47;

        /// <summary>
        /// Magic plus the 16-bit encoder version.
        /// </summary>
        public const int HEADER_LEN = 6;

        #endregion

        #region variables
        //------------------------ variables ---------------------
        /// <summary>
        /// Set by Stop; Encode writes no further events once it is set.
        /// </summary>
        private volatile bool isStopped = false;

        #endregion

        #region properties
        //----------------------- properties -----------------
        /// <summary>
        /// The version of the event framing this factory reads and writes; it is the version
        /// written in the file header.
        /// </summary>
        public abstract int EncoderVersion { get; }

        #endregion

        #region methods
        //-------------------------- methods ---------------------
        /// <summary>
        /// Reads one event at the current position of the stream and leaves the stream at the
        /// start of the next one. Returns null for an event whose type code has no record class;
        /// its body is skipped. Throws EndOfStreamException when the stream ends inside an event.
        /// </summary>
        public abstract NtiEvent DecodeEvent(Stream ips);

        /// <summary>
        /// Writes one event, framed for this encoder version, at the current position.
        /// </summary>
        public abstract void EncodeEvent(NtiEvent ev, Stream os);

        /// <summary>
        /// Writes the file header naming this factory's encoder version.
        /// </summary>
        public void EncodeHeader(Stream os)
        {
            ByteShift.PutUint32(HEADER_MAGIC, os);
            ByteShift.PutUint16(EncoderVersion, os);
        }

        /// <summary>
        /// Writes a whole event-log file: the header, then each event in list order. Stop ends the
        /// writing between two events.
        /// </summary>
        public void Encode(List<NtiEvent> list, Stream os)
        {
            EncodeHeader(os);
            foreach (NtiEvent ev in list)
            {
                if (isStopped)
                {
                    break;
                }
                EncodeEvent(ev, os);
            }
        }

        /// <summary>
        /// Stops a running Encode after the event being written.
        /// </summary>
        public void Stop()
        {
            isStopped = true;
        }

        /// <summary>
        /// Creates the empty record for an event type code (NtiEventType), or null when no record
        /// class has that code.
        /// </summary>
        protected static NtiEvent CreateEvent(int eventType)
        {
            NtiEvent ev = null;
            switch (eventType)
            {
                case NtiAtbEvent.EV_TYPE:
                    ev = new NtiAtbEvent();
                    break;
                case NtiRepeaterEvent.EV_TYPE:
                    ev = new NtiRepeaterEvent();
                    break;
                case NtiSiteConnectEvent.EV_TYPE:
                    ev = new NtiSiteConnectEvent();
                    break;
                case NtiBootEvent.EV_TYPE:
                    ev = new NtiBootEvent();
                    break;
                case NtiBsiEvent.EV_TYPE:
                    ev = new NtiBsiEvent();
                    break;
                case NtiTimeUpdateEvent.EV_TYPE:
                    ev = new NtiTimeUpdateEvent();
                    break;
                case NtiBsiWithInfoEvent.EV_TYPE:
                    ev = new NtiBsiWithInfoEvent();
                    break;
                case NtiBsiErrorEvent.EV_TYPE:
                    ev = new NtiBsiErrorEvent();
                    break;
                case NtiRptrAlrmEvent.EV_TYPE:
                    ev = new NtiRptrAlrmEvent();
                    break;
                case NtiControlChannelStatusEvent.EV_TYPE:
                    ev = new NtiControlChannelStatusEvent();
                    break;
                case NtiAlertNotificationEmailFailedEvent.EV_TYPE:
                    ev = new NtiAlertNotificationEmailFailedEvent();
                    break;
                case NtiControllerStateSwitchEvent.EV_TYPE:
                    ev = new NtiControllerStateSwitchEvent();
                    break;
                case NtiEmergencyEvent.EV_TYPE:
                    ev = new NtiEmergencyEvent();
                    break;
                case NtiCodeplugOTAEvent.EV_TYPE:
                    ev = new NtiCodeplugOTAEvent();
                    break;
                case NtiControllerAbsentEvent.EV_TYPE:
                    ev = new NtiControllerAbsentEvent();
                    break;
                case NtiSwitchFailEvent.EV_TYPE:
                    ev = new NtiSwitchFailEvent();
                    break;
                case NtiNewIntDetEvent.EV_TYPE:
                    ev = new NtiNewIntDetEvent();
                    break;
                case NtiNoHangTimeEvent.EV_TYPE:
                    ev = new NtiNoHangTimeEvent();
                    break;
                case NtiUnconfirmedOTAEvent.EV_TYPE:
                    ev = new NtiUnconfirmedOTAEvent();
                    break;
                case NtiRebootEvent.EV_TYPE:
                    ev = new NtiRebootEvent();
                    break;
                case NtiEmergencyConfigErrorEvent.EV_TYPE:
                    ev = new NtiEmergencyConfigErrorEvent();
                    break;
                case NtiDataGoaheadEvent.EV_TYPE:
                    ev = new NtiDataGoaheadEvent();
                    break;
                case NtiRepeaterReconnectEventLegacy.EV_TYPE:
                    ev = new NtiRepeaterReconnectEventLegacy();
                    break;
                case NtiRepeaterNoSupportEvent.EV_TYPE:
                    ev = new NtiRepeaterNoSupportEvent();
                    break;
                case NtiAlertNotificationEmailFailedEventUtf8.EV_TYPE:
                    ev = new NtiAlertNotificationEmailFailedEventUtf8();
                    break;
                case NtiCodeplugOTAEventUtf8.EV_TYPE:
                    ev = new NtiCodeplugOTAEventUtf8();
                    break;
                case NtiSvcStartErrEvent.EV_TYPE:
                    ev = new NtiSvcStartErrEvent();
                    break;
                case SystemHealthEvent.EV_TYPE:
                    ev = new SystemHealthEvent();
                    break;
                case NtiRepeaterConnectPlusNotEnabledEvent.EV_TYPE:
                    ev = new NtiRepeaterConnectPlusNotEnabledEvent();
                    break;
                case InvalidEsnRegistration.EV_TYPE:
                    ev = new InvalidEsnRegistration();
                    break;
                case NtiPriorityMonitorAnnouncementEvent.EV_TYPE:
                    ev = new NtiPriorityMonitorAnnouncementEvent();
                    break;
                case NtiAuhuEvent.EV_TYPE:
                    ev = new NtiAuhuEvent();
                    break;
                case NtiAuhuOverflowEvent.EV_TYPE:
                    ev = new NtiAuhuOverflowEvent();
                    break;
                case NtiFgpsEvent.EV_TYPE:
                    ev = new NtiFgpsEvent();
                    break;
                case RepeaterAlarmNgrEvent.EV_TYPE:
                    ev = new RepeaterAlarmNgrEvent();
                    break;
                case NtiRadioInitGenericDataCallFailureEvent.EV_TYPE:
                    ev = new NtiRadioInitGenericDataCallFailureEvent();
                    break;
                case NtiFgpsAllocationFailureEvent.EV_TYPE:
                    ev = new NtiFgpsAllocationFailureEvent();
                    break;
                case NtiFgpsStopReportTimeoutEvent.EV_TYPE:
                    ev = new NtiFgpsStopReportTimeoutEvent();
                    break;
                case NtiNtpServerConflictEvent.EV_TYPE:
                    ev = new NtiNtpServerConflictEvent();
                    break;
                case NtiLrrpErrorEvent.EV_TYPE:
                    ev = new NtiLrrpErrorEvent();
                    break;
                case NtiDigitalBsiWithInfoEvent.EV_TYPE:
                    ev = new NtiDigitalBsiWithInfoEvent();
                    break;
                case NtiDigitalBsiErrorEvent.EV_TYPE:
                    ev = new NtiDigitalBsiErrorEvent();
                    break;
                case NtiTmsErrorEvent.EV_TYPE:
                    ev = new NtiTmsErrorEvent();
                    break;
                case NtiRadioInitPacketDataCallFailureEvent.EV_TYPE:
                    ev = new NtiRadioInitPacketDataCallFailureEvent();
                    break;
                case NtiSiteConnectWithReasonEvent.EV_TYPE:
                    ev = new NtiSiteConnectWithReasonEvent();
                    break;
                case NtiRepeaterChangedEvent.EV_TYPE:
                    ev = new NtiRepeaterChangedEvent();
                    break;
                case NtiRepeaterReconnectEvent.EV_TYPE:
                    ev = new NtiRepeaterReconnectEvent();
                    break;
                case NtiAccessLevelEvent.EV_TYPE:
                    ev = new NtiAccessLevelEvent();
                    break;
                case NtiRtpOutOfOrderSequenceNumberEvent.EV_TYPE:
                    ev = new NtiRtpOutOfOrderSequenceNumberEvent();
                    break;
                case NtiRtpJitterThresholdReachedEvent.EV_TYPE:
                    ev = new NtiRtpJitterThresholdReachedEvent();
                    break;
                case NtiMaxPermRegGroupsExceededEvent.EV_TYPE:
                    ev = new NtiMaxPermRegGroupsExceededEvent();
                    break;
                case NtiAtbAndNoRadioRegisteredEvent.EV_TYPE:
                    ev = new NtiAtbAndNoRadioRegisteredEvent();
                    break;
                case NtiTextTruncationEvent.EV_TYPE:
                    ev = new NtiTextTruncationEvent();
                    break;
                case AdccClientRegistrationEvent.EV_TYPE:
                    ev = new AdccClientRegistrationEvent();
                    break;
                case AdccTalkpathRegistrationEvent.EV_TYPE:
                    ev = new AdccTalkpathRegistrationEvent();
                    break;
                case AdccAtrStatus.EV_TYPE:
                    ev = new AdccAtrStatus();
                    break;
                case XrtBootEvent.EV_TYPE:
                    ev = new XrtBootEvent();
                    break;
                case XrtClientInitGenericDataCallFailureEvent.EV_TYPE:
                    ev = new XrtClientInitGenericDataCallFailureEvent();
                    break;
                case XrtClientInitPacketDataCallFailureEvent.EV_TYPE:
                    ev = new XrtClientInitPacketDataCallFailureEvent();
                    break;
                case EchoClientUnlicensedApiEvent.EV_TYPE:
                    ev = new EchoClientUnlicensedApiEvent();
                    break;
                case NtiBootbEvent.EV_TYPE:
                    ev = new NtiBootbEvent();
                    break;
                default:
                    ev = null;
                    break;
            }
            return ev;
        }

        /// <summary>
        /// Reads exactly count bytes; a stream that ends first gives EndOfStreamException, with the
        /// stream left at its end.
        /// </summary>
        protected static byte[] ReadExactly(Stream ips, int count)
        {
            byte[] buf = new byte[count];
            int offset = 0;
            while (offset < count)
            {
                int read = ips.Read(buf, offset, count - offset);
                if (read <= 0)
                {
                    throw new EndOfStreamException("Event log ends inside an event.");
                }
                offset += read;
            }
            return buf;
        }

        #endregion
    }
}
