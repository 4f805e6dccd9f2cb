// Part of the site controller stand-in: the site's air-time log (one record per call it carried),
// kept as the project's own NtiAirTimeRecord and handed out in the binary form NtiAirTimeRecord
// parses (NtiAtrLogBinaryToDataSetDecoder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SytaDor;
using SytaDor.Util.ComEnum;
using Trident;

namespace SiteController
{
    public partial class SiteState
    {
        /// <summary>
        /// Registration, deregistration, BSI and interference entries use these call types.
        /// </summary>
        public const int ATR_REGISTRATION = 255;

        /// <summary>
        /// The air-time log, oldest record first.
        /// </summary>
        public List<NtiAirTimeRecord> AirLog = new List<NtiAirTimeRecord>();

        /// <summary>
        /// Fills the log with a few calls of the site's first enabled units and group, at fixed
        /// times from 1 March 2024 09:00 UTC: a registration, a group call, a private call, an
        /// emergency call and a private call that the target did not answer.
        /// </summary>
        public void SeedAirLog()
        {
            int[] units = UnitRecords.OfType<NtiSu>().Where(u => !u.IsDisabled()).Select(u => u.Id).ToArray();
            int[] groups = UnitRecords.OfType<NtiGroup>().Where(g => !g.IsDisabled()).Select(g => g.Id).ToArray();
            AirLog.Clear();
            if (units.Length < 2 || groups.Length < 1)
            {
                return;
            }

            long start = (long)(new DateTime(2024, 3, 1, 9, 0, 0, DateTimeKind.Utc) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            int a = units[0], b = units[1], g = groups[0];

            AirLog.Add(Call(ATR_REGISTRATION, a, g, 1, 1, start, start, SessionShutdownEnum.VALID_REGISTRATION, ""));
            AirLog.Add(Call((int)CallRequestTypeEnum.GroupCall, a, g, 1, 2, start + 60000, start + 75000, SessionShutdownEnum.Normal_Shutdown, "",
                a, start + 60000, b, start + 68000));
            AirLog.Add(Call((int)CallRequestTypeEnum.PrivateCall, b, a, 2, 1, start + 120000, start + 150000, SessionShutdownEnum.Normal_Shutdown, "",
                b, start + 120000, a, start + 135000));
            NtiAirTimeRecord emergency = Call((int)CallRequestTypeEnum.EmergencyCall, b, g, 1, 1, start + 300000, start + 320000,
                SessionShutdownEnum.Normal_Shutdown, "", b, start + 300000);
            emergency.emergencyDeclarers.Add(b);
            AirLog.Add(emergency);
            AirLog.Add(Call((int)CallRequestTypeEnum.PrivateCall, a, b, 2, 2, start + 420000, start + 426000, SessionShutdownEnum.SUB_NO_ANSWER,
                "No answer from the target radio"));
        }

        /// <summary>
        /// keyups are pairs of unit id and key time.
        /// </summary>
        private static NtiAirTimeRecord Call(int callType, int source, int target, int repeater, int slot, long startTime, long endTime,
            SessionShutdownEnum shutdown, string error, params long[] keyups)
        {
            NtiAirTimeRecord record = new NtiAirTimeRecord
            {
                CallType = callType,
                SourceId = source,
                TargetId = target,
                RepeaterId = repeater,
                RepeaterSlot = slot,
                CallStartTime = startTime,
                CallEndTime = endTime,
                ShutdownReason = (int)shutdown,
                ErrorDescription = error
            };
            for (int i = 0; i + 1 < keyups.Length; i += 2)
            {
                record.keyups.Add(new NtiAirTimeRecord.Keyups { UnitId = (int)keyups[i], KeyTime = keyups[i + 1] });
            }
            return record;
        }

        /// <summary>
        /// The log as the site hands it out: the records one after another, each as
        /// NtiAirTimeRecord.ParseRecords reads it (big-endian numbers). An empty log is no bytes.
        /// </summary>
        public byte[] EncodeAirLog()
        {
            MemoryStream os = new MemoryStream();
            foreach (NtiAirTimeRecord record in AirLog)
            {
                record.CallId.Encode(os);
                ByteShift.PutUint32(record.SourceId, os);
                ByteShift.PutUint32(record.TargetId, os);
                os.WriteByte((byte)record.CallType);
                os.WriteByte((byte)record.RepeaterId);
                os.WriteByte((byte)record.RepeaterSlot);
                ByteShift.PutUint64((ulong)record.CallStartTime, os);
                ByteShift.PutUint64((ulong)record.CallEndTime, os);
                os.WriteByte((byte)record.ShutdownReason);
                // One length byte: the description is cut to 255 bytes.
                byte[] description = Encoding.UTF8.GetBytes(record.ErrorDescription ?? "");
                int descriptionLength = Math.Min(description.Length, byte.MaxValue);
                os.WriteByte((byte)descriptionLength);
                os.Write(description, 0, descriptionLength);
                ByteShift.PutUint16(record.keyups.Count, os);
                foreach (NtiAirTimeRecord.Keyups keyup in record.keyups)
                {
                    ByteShift.PutUint32(keyup.UnitId, os);
                    ByteShift.PutUint64((ulong)keyup.KeyTime, os);
                }
                // Emergency calls and their updates carry the units that declared it, in 24 bits.
                if (record.CallType == (int)CallRequestTypeEnum.EmergencyCall || record.CallType == (int)CallRequestTypeEnum.EmergencyCallUpdate)
                {
                    os.WriteByte((byte)record.emergencyDeclarers.Count);
                    foreach (int declarer in record.emergencyDeclarers)
                    {
                        ByteShift.PutUint24InBuf(declarer, os);
                    }
                }
            }
            return os.ToArray();
        }
    }
}
