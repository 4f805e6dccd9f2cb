/*
 * Holds a set of configuration values and converts them to and from a fixed binary layout on a
 * stream. Encode writes the Version first, then each field in a set order. Decode must read them
 * back in that same order. Decode checks the stored version before reading the later fields, so
 * data from older writers still loads and any field they lacked keeps its current value. The two
 * static helpers convert between text such as "1-3,7" and a list of integers, limited to the pool
 * id bounds.
 */
namespace SytaDor.Adcc
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Trident;

    public class AdccConfiguration
    {
       
        #region Consts

        /// <summary>
        /// Encode writes this value first, and Decode compares it against its thresholds. It is at
        /// or above each of those thresholds, so Encode's output always carries every versioned
        /// field.
        /// </summary>
        public const ulong Version = 73464968956674048L;

        /// <summary>
        /// These are the inclusive bounds that GetIntegerRange applies. They are static and not
        /// const, so changing them affects every later parse. The maximum is below 2^24, so any id
        /// that passes fits the 24-bit field that Encode writes.
        /// </summary>
        public static int POOL_ID_MIN_VAL = 1;
        public static int POOL_ID_MAX_VAL = 16776351;

        #endregion
        
        #region Member variables

        public bool EnableUserAuthentication;
        /// <summary>
        /// Neither NumberTalkPaths nor AllowBridgedConnection is written by Encode or read by
        /// Decode.
        /// </summary>
        public int NumberTalkPaths;

        // airtime param
        public bool EnableAirtimeFarming = true;
        public long AtrDownloadInterval = 60000; // milliseconds
        public List<int> SuidPool = new List<int>();
        public bool DeleteAirtimeFileAfterDownload = true;
        public bool EnableClientAtrDownload = true;
        public bool EnableClientAtrStreaming = true;
        public bool AllowBridgedConnection;
        public int ClientTcpControlPort = 10001;
        public int ClientUdpStartPort = 7700;
        public long PRIVATE_CALL_TIMER_MS = 5000;
        public long QUEUE_CALL_TIMEOUT_MS = 30000;

        public int TorririxTcpListenPort = 36000;
        public int XRT_CALL_END_HANG_TIME_ADJUSTMENT_MS = 1000;

        #endregion Member variables

        #region public functions

        public void Encode(Stream os)
        {
            ByteShift.PutUint64(Version, os);

            os.WriteByte((byte)(EnableUserAuthentication ? 1 : 0));

            // The id count is a 16-bit value followed by one 24-bit value per id. Decode reads the
            // same count and loops over it.
            ByteShift.PutUint16((ushort) SuidPool.Count, os);
            foreach(int suidId in SuidPool)
            {
                ByteShift.PutUint24InBuf(suidId, os);
            }
            os.WriteByte((byte)(EnableAirtimeFarming ? 1 : 0));
            // The 32-bit cast keeps only the low bits, so only values from 0 to uint.MaxValue
            // survive a round trip.
            ByteShift.PutUint32((uint)(AtrDownloadInterval), os);
            os.WriteByte((byte)(DeleteAirtimeFileAfterDownload ? 1 : 0));
            os.WriteByte((byte)(EnableClientAtrDownload ? 1 : 0));
            os.WriteByte((byte)(EnableClientAtrStreaming ? 1 : 0));
            // Ports and the hang-time adjustment are written as 16-bit values, so only 0 to 65535
            // survive.
            ByteShift.PutUint16((ushort)(ClientTcpControlPort), os);
            ByteShift.PutUint16((ushort)(ClientUdpStartPort), os);

            ByteShift.PutUint32((uint)(PRIVATE_CALL_TIMER_MS), os);
            ByteShift.PutUint32((uint)(QUEUE_CALL_TIMEOUT_MS), os);

            ByteShift.PutUint16((ushort)(XRT_CALL_END_HANG_TIME_ADJUSTMENT_MS), os);

            ByteShift.PutUint16((ushort)(TorririxTcpListenPort), os);

            //if there's anything after this, it'll prepend to this, so add the version info
            //-- or, this will always have a previous version info tacked before it. That way,
            //-- anything newer will know which version was stored into it, and will be able
            //-- load it (and convert it as necessary) when it is read back in
        }

        /// <summary>
        /// Reads the fields in Encode's order up to ClientUdpStartPort. Each later group is read
        /// only when the stored version reaches its threshold, so data from an older writer stops
        /// early, and the skipped fields keep whatever values the instance already has.
        /// </summary>
        public void Decode(Stream ios)
        {
            ulong theVersion = ByteShift.GetUint64(ios);
            // Any byte other than 1 gives false, including the -1 that ReadByte returns at the end
            // of the stream.
            EnableUserAuthentication = (ios.ReadByte() == 1) ? true : false;

            int siteIdCount = ByteShift.GetUint16(ios);
            for (int i = 0; i < siteIdCount; i++)
            {
                // Ids are appended to whatever SuidPool already holds, so decoding into a fresh
                // instance yields exactly the stored ids.
                SuidPool.Add(ByteShift.GetUint24FromBuf(ios));
            }

            EnableAirtimeFarming = (ios.ReadByte() == 1) ? true : false;

            AtrDownloadInterval = ByteShift.GetUint32(ios);
      
            DeleteAirtimeFileAfterDownload = (ios.ReadByte() == 1) ? true : false;
            EnableClientAtrDownload = (ios.ReadByte() == 1) ? true : false;
            EnableClientAtrStreaming = (ios.ReadByte() == 1) ? true : false;
            ClientTcpControlPort = ByteShift.GetUint16(ios);
            ClientUdpStartPort = ByteShift.GetUint16(ios);

            // This section works for version: 72057594038976587, and later
            if (theVersion >= 72057594038976587L)
            {
                PRIVATE_CALL_TIMER_MS = ByteShift.GetUint32(ios);
                QUEUE_CALL_TIMEOUT_MS = ByteShift.GetUint32(ios);
            }
            if(theVersion >= 72620543993053349L)
            {
                XRT_CALL_END_HANG_TIME_ADJUSTMENT_MS = ByteShift.GetUint16(ios);
            }
            if(theVersion >= 73464968921481727L)
            {
                TorririxTcpListenPort = ByteShift.GetUint16(ios);
            }
        }
        #endregion

        /// <summary>
        /// get the list of integer representing the list of input string
        /// </summary>
        public static List<int> GetIntegerRange(string s)
        {
            List<int> intList = new List<int>();
            // Empty input returns an empty list, and text that is not numeric makes int.Parse
            // throw.
            if (s.Length > 0)
            {
                // get the string by comma
                string[] ss = s.Split(',');
                foreach (var subStr in ss)
                {
                    // contains "-" means it is a range
                    if (subStr.Contains("-"))
                    {
                        string[] found = subStr.Split('-');
                        // The loop adds each value from start to end only while both ends are
                        // inside the bounds. For example, "3-5" adds 3, 4 and 5, while "0-5" or a
                        // reversed "5-3" adds nothing. Duplicates are kept.
                        for (int start = int.Parse(found[0]), end = int.Parse(found[1]); 
                                start <= end && end <= POOL_ID_MAX_VAL && start >= POOL_ID_MIN_VAL; 
                                start++)
                        {
                            intList.Add(start);
                        }
                    }
                    else // it is just the integer
                    {
                        var subInt = int.Parse(subStr);
                        // A single value outside the bounds is dropped without an error.
                        if (subInt <= POOL_ID_MAX_VAL && subInt >= POOL_ID_MIN_VAL)
                        {
                            intList.Add(subInt);
                        }
                    }
                }
            }
            return intList;
        }

        /// <summary>
        /// get the range string based on the input list
        /// </summary>
        public static string GetRangeString(List<int> list)
        {
            StringBuilder sb = new StringBuilder();
            // Sorting changes the caller's list in place.
            list.Sort();
            int step = 0;
            bool isStart = false;
            for (int i = 0; i < list.Count; i++)
            {
                // the string is empty
                if (!isStart)
                {
                    sb.Append(list[i]);
                    isStart = true;
                }
                // not continue anymore
                else if (list[i] - 1 != list[i - 1])
                {
                    // last time is range
                    if (step > 0)
                    {
                        sb.Append("-" + list[i - 1]);
                        step = 0;
                    }
                    sb.Append("," + list[i]);
                }
                // last item
                else if (i == list.Count - 1)
                {
                    if (step > 0)
                    {
                        sb.Append("-" + list[i]);
                    }
                    else
                    {
                        sb.Append("," + list[i]);
                    }
                }
                else
                {
                    // Step counts the values inside the current run after its first. For example,
                    // [1,2,3,7] gives "1-3,7", and [1,2] gives "1,2".
                    step++;
                }
            }
            // An empty list returns an empty string.
            return sb.ToString();
        }
    }
}
