using System;
using System.Globalization;
using System.Text;
using SytaDor.AlertsAlarms;
using SytaDor.Util;
using Trident;
using System.IO;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Log event for a repeater alarm carrying a 5-byte raw diagnostic block whose layout depends
    /// on the diagnostic type byte.
    /// </summary>
    public class RepeaterAlarmNgrEvent : NtiEvent
    {
        public const int EV_TYPE = 42;

        /// <summary>
        /// Byte 0 of DiagnosticData selects the DiagnosticType; bytes 1..4 hold the value.
        /// </summary>
        private const int DIAG_TYPE_INDEX = 0;  ///< index of diagnostic type
        private const int DIAG_UPPER_INDEX = 1; ///< index of upper diagnostic data
        private const int DIAG_LOWER_INDEX = 3; ///< index of lower diagnostic data

        ///////////////////////////////////////////////////////
        #region NtiEvent members
        public override int EventType
        {
            get { return EV_TYPE; }
        }

        public override string Title
        {
            get { return Translator.Lang.GetString("@NtiRptrAlrmEvent_KEY_2"); }
        }

        #endregion

        ///////////////////////////////////////////////////////
        #region Public Properities
        public long RepeaterId
        {
            get; set;
        }

        public Boolean IsOn
        {
            get; set;
        }

        public DiagnosticType DiagType
        {
            get
            {
                DiagnosticType diagType = DiagnosticType.NoDiagnostic;
                // Unknown type bytes fall back to NoDiagnostic so Details shows no value instead
                // of casting an undefined enum.
                if (Enum.IsDefined(typeof(DiagnosticType), (int)DiagnosticData[DIAG_TYPE_INDEX]))
                {
                    diagType = (DiagnosticType)DiagnosticData[DIAG_TYPE_INDEX];
                }
                return diagType;
            }
        }

        public RepeaterAlarm AlarmType
        {
            get; set;
        }


        /// <summary>
        /// Length 5 fixes the wire size: DecodeBody reads and EncodeBody writes exactly this many
        /// bytes.
        /// </summary>
        public byte[] DiagnosticData = new byte[5]; ///< Raw Diagnostic Value     
        

        public override string Details
        {
            get
            {
                string diagStr = GetDiagnosticDataDisplay(DiagType, DiagnosticData);
                return string.Format(Translator.Lang.GetString("@NtiRptrAlrmEvent_KEY_3"),
                    RepeaterId,
                    Translator.Lang.GetDotNetGeneratedString(IsOn.ToString()),
                     ((int)AlarmType).ToString("X2"), AlarmType.Description(),
                    diagStr, DiagType.UnitDescription());

            }
        }

        /// <summary>
        /// Formats the diagnostic bytes: TransmitFrequency as a 4-byte unsigned value, every other
        /// type as a signed 16-bit integer part plus a 16-bit fraction rounded to two decimals.
        /// </summary>
        public static string GetDiagnosticDataDisplay(DiagnosticType diagType, byte[] diagnosticData)
        {
            var diagStr = new StringBuilder();
            switch (diagType)
            {
                case DiagnosticType.NoDiagnostic:
                    // no diagnostic exists
                    break;
                case DiagnosticType.TransmitFrequency:
                    // this one is unique -- 4 byte unsigned frequency value
                    diagStr.Append(Trident.ByteShift.GetUint32(new MemoryStream(diagnosticData, DIAG_UPPER_INDEX, 4)));
                    break;
                default:
                    // the remaining Diagnostic are all treated as single point values with
                    // an additional significant digit

                    // get the upper byte, then shift over 8 to allow us to place the lower
                    // value in the 8 least significant bits making a signed 16 bit value
                    var diagIntegerPointValue = (short)(diagnosticData[DIAG_UPPER_INDEX] << 8);
                    // The OR fills the low 8 bits; the sign comes only from the upper byte shifted
                    // in above.
                    diagIntegerPointValue |= diagnosticData[DIAG_UPPER_INDEX + 1];

                    // get the lower value as an unsigned byte and use that for the decimal value
                    var diagDecimalValue = (ushort)(Math.Round(Trident.ByteShift.GetUint16(diagnosticData, DIAG_LOWER_INDEX) * 100 / 65536M));

                    // build the resulting decimal -- first off, get the decimal portion
                    decimal convertedDiagValue = (((Decimal)diagDecimalValue / 100)
                        + Math.Abs((int)diagIntegerPointValue)); // then add in the absolute value from before
                    // The fraction was added to the absolute value, so the sign is restored last:
                    // integer -3 with fraction .50 gives -3.50, not -2.50.
                    if (diagIntegerPointValue < 0) // add final minus sign
                    {
                        convertedDiagValue = (-1 * Math.Abs(convertedDiagValue));
                    }
                    // Uses the current culture, so the decimal separator follows the user's
                    // locale.
                    diagStr.Append(convertedDiagValue.ToString(CultureInfo.CurrentCulture));
                    break;
            }
            return diagStr.ToString();
        }
        #endregion

        ///////////////////////////////////////////////////////
        #region Constructor
        public RepeaterAlarmNgrEvent()
        {
        }
        #endregion

        ///////////////////////////////////////////////////////
        #region Body Encode/Decode
        public override void EncodeBody(System.IO.Stream os)
        {
            // Field order and widths must mirror DecodeBody: 4-byte id, on flag, alarm byte, 5
            // diagnostic bytes.
            Trident.ByteShift.PutUint32(RepeaterId, os);

            os.WriteByte((byte)(IsOn ? 1 : 0));

            
            os.WriteByte((byte)AlarmType);

            os.Write(DiagnosticData, 0, DiagnosticData.Length);
        }

        public override void DecodeBody(System.IO.Stream ios)
        {
            RepeaterId = Trident.ByteShift.GetUint32(ios);

            // Any nonzero byte counts as on.
            IsOn = ios.ReadByte() == 0 ? false : true;

            // An undefined alarm code decodes as NoAlarms rather than an unnamed enum value.
            AlarmType = RepeaterAlarm.NoAlarms;
            int adType = ios.ReadByte();
            if (Enum.IsDefined(typeof(RepeaterAlarm), adType))
            {
                AlarmType = (RepeaterAlarm)adType;
            }

            ios.Read(DiagnosticData, 0, DiagnosticData.Length);
        }
        #endregion
    }
}
