/*
 * Defines a priority monitor announcement event that writes its body to a stream, reads it back,
 * and builds a localized title and details string. It also adds an extension that turns each
 * failure reason code into localized text. EncodeBody and DecodeBody use the same field order:
 * repeater id byte, active group count byte and ids, failure reason byte, failed group count byte
 * and ids. Details uses the reason extension and picks a singular or plural group word from the
 * length of each list.
 */
using System;
using System.Text;
using Trident;
using System.Diagnostics;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    #region NTI_PRIORITY_NOTIFICATION_EVENT

    // Message indicating the results of a priority monitor announcement. 

    public class NtiPriorityMonitorAnnouncementEvent : NtiEvent
    {
        /// <summary>
        /// Returned by EventType for every instance of this event.
        /// </summary>
        public const int EV_TYPE = 37;

        public int RepeaterId { get; private set; }
        public PmAnnouncementFailureReasonCodes FailureReason { get; private set; }
        public int[] ActiveGroupIds { get; private set; }
        public int[] FailedAnnounementGroupIds { get; private set; }
        public override int EventType
        {
            get { return EV_TYPE; }
        }
        public override string Title
        {
            get
            {
                return Translator.Lang.GetString("@NtiPriorityMonitorAnnouncementEvent.Title");
            }
        }
        public override string Details
        {
            get
            {

                // Fills the localized description format in this order: group word and ids of
                // failed groups, group word and ids of active groups, repeater id, reason text. A
                // list of zero or one id takes the singular word, so [5] gives Group and [5, 9]
                // gives Groups.
                return string.Format(Translator.Lang.GetString
                                     ("@NtiPriorityMonitorAnnouncementEvent.Description"),
                                     FailedAnnounementGroupIds.Length <= 1
                                     ? Translator.Lang.GetString("@NtiPriorityMonitorAnnouncementEvent.Group")
                                     : Translator.Lang.GetString("@NtiPriorityMonitorAnnouncementEvent.Groups"),
                                     StrBuilderHelper.GetIntegerListAsCommaSeparatedString(FailedAnnounementGroupIds),
                                     ActiveGroupIds.Length <= 1
                                     ? Translator.Lang.GetString("@NtiPriorityMonitorAnnouncementEvent.Group")
                                     : Translator.Lang.GetString("@NtiPriorityMonitorAnnouncementEvent.Groups"),
                                     StrBuilderHelper.GetIntegerListAsCommaSeparatedString(ActiveGroupIds),
                                     RepeaterId,
                                     FailureReason.Description());
            }
        }

        /// <summary>
        /// The field order written here must match the order DecodeBody reads, or every field after
        /// a mismatch is misread.
        /// </summary>
        public override void EncodeBody(System.IO.Stream os)
        {
            // Repeater Id
            os.WriteByte((byte)RepeaterId);

            // The count is cast to one byte and each id is written with PutUint24InBuf, so
            // DecodeBody can size its array from this byte before reading the ids.
            os.WriteByte((byte)ActiveGroupIds.Length);
            for (int i = 0; i < ActiveGroupIds.Length; i++)
            {
                ByteShift.PutUint24InBuf(ActiveGroupIds[i], os);
            }

            // reason for failure
            os.WriteByte((byte)FailureReason);

            os.WriteByte((byte)FailedAnnounementGroupIds.Length);
            for (int i = 0; i < FailedAnnounementGroupIds.Length; i++)
            {
                ByteShift.PutUint24InBuf(FailedAnnounementGroupIds[i], os);
            }
        }

        /// <summary>
        /// Rebuilds every property from the stream in the order EncodeBody wrote them; each
        /// single-byte field comes from ReadByte.
        /// </summary>
        public override void DecodeBody(System.IO.Stream ios)
        {
            RepeaterId = ios.ReadByte();

            int activeGroupCount = ios.ReadByte();
            ActiveGroupIds = new int[activeGroupCount];
            for (int i = 0; i < activeGroupCount; i++)
            {
                int activeGroupValue = ByteShift.GetUint24FromBuf(ios);
                ActiveGroupIds[i] = activeGroupValue;

            }

            int failureReason = ios.ReadByte();
            // A reason byte not defined in the enum falls back to PRIORITY_CALL_ENDED, so
            // FailureReason always holds a named value and Description returns text for it.
            if (Enum.IsDefined(typeof(PmAnnouncementFailureReasonCodes), failureReason))
            {
                FailureReason = (PmAnnouncementFailureReasonCodes)failureReason;
            }
            else
            {
                FailureReason = PmAnnouncementFailureReasonCodes.PRIORITY_CALL_ENDED;
            }

            // Load the failed group Ids, which may be a single group id representing 'All Sites',
            // or all Alarm groups
            int failedCount = ios.ReadByte();
            FailedAnnounementGroupIds = new int[failedCount];
            for (int i = 0; i < failedCount; i++)
            {
                int targetGroup = ByteShift.GetUint24FromBuf(ios);
                FailedAnnounementGroupIds[i] = targetGroup;
            }
        }
    }
    #endregion

    #region PM_ANNOUNCEMENT_FAILURE_REASON_CODES_EXT

    public static class PmAnnouncementFailureReasonCodesExt
    {
        public static string Description(this PmAnnouncementFailureReasonCodes code)
        {
            // A code not matched by the switch returns this empty string.
            string desc = string.Empty;
            switch (code)
            {
                case PmAnnouncementFailureReasonCodes.PRIORITY_CALL_ENDED:
                    desc = Translator.Lang.GetString("@NtiPriorityMonitorAnnouncementEvent.PRIORITY_CALL_ENDED");
                    break;
                case PmAnnouncementFailureReasonCodes.REPEATER_WENT_IDLE:
                    desc = Translator.Lang.GetString("@NtiPriorityMonitorAnnouncementEvent.REPEATER_WENT_IDLE");
                    break;
            }
            return desc;
        }
    }
    #endregion
}
