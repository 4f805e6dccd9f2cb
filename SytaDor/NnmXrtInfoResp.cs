/*
 * Decodes an info response carrying a version number, key, reboot count, talkpath count and
 * version letter, and, from a threshold version number on, a failover role and state plus a
 * further version string. GetNtiVersion joins the version letter with the parsed version number.
 */
using System;
using System.IO;
using SytaDor.Failover;
using SytaDor.Features;
using Trident;

namespace SytaDor
{
    public class NnmXrtInfoResp : NtiNetMsg
    {
        public const int OP_CODE = 67;

        private enum VersionType
        {
            A,
            B,
            C,
            D,
            R
        }

        /// <summary>
        /// Used until a message is decoded; Decode overwrites it from a single byte.
        /// </summary>
        VersionType XrtVersionType = VersionType.D;

        private long XrtVersion = 0;
        public String NtiKey = "";
        public ulong NtiReboots = 0;
        public int NtiVersionTyepNum = 0;
        public String WindRiverVersion = "";
        public int AdccNoTalkpaths = 0;
        private FailoverRole role = FailoverRole.STAND_ALONE;
        private FailoverState state;

        public NnmXrtInfoResp()
            : base()
        {
        }

        /// <param name="s"></param>
        public override void Decode(Stream s)
        {
            base.Decode(s);
            XrtVersion = (long)ByteShift.GetUint64(s);
            NtiKey = StringByteShift.GetString(s);
            NtiReboots = ByteShift.GetUint64(s);
            AdccNoTalkpaths = (int)ByteShift.GetUint16(s);
            XrtVersionType = (VersionType)s.ReadByte();

            // The trailing role, state and string are read only when the decoded version number is
            // at or above this value; below it they keep their defaults.
            if(XrtVersion >= 1116691497467L)
            {
                int roleInt = s.ReadByte();
                // ReadByte returns -1 at end of stream; the role then falls back to STAND_ALONE,
                // while state keeps its prior value.
                if (roleInt > -1)
                {
                    role = (FailoverRole)roleInt;
                }
                else
                {
                    role = FailoverRole.STAND_ALONE;
                }

                int stateInt = s.ReadByte();
                if (stateInt > -1)
                {
                    state = (FailoverState)stateInt;
                }

                WindRiverVersion = StringByteShift.GetString(s);
            }
        }

        public String GetNtiVersion
        {
            get
            {
                // For letter C the result is "C" followed by the parser's text for the numeric
                // version.
                return String.Format("{0}{1}", XrtVersionType, new SytaDor.Util.Xrt.XrtVersionParser(XrtVersion).ToString());
            }
        }

        public static String ConvertVersionMinor(int p) 
        {
           // Maps 1 to "0A", 2 to "1" and every other value to "0".
           string str = "";
	       switch (p) 
	       {
		      case 1:
			      str = "0A";
			      break;
		      case 2:
			      str = "1";
			      break;
		      default:
			      str = "0";
			      break;
            }
            return str;
        }

        #region Properties
        public override int OpCode
        {
            get
            {
                return OP_CODE;
            }
        }
        #endregion
    }
}
