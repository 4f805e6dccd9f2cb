using System;
using System.Collections.Generic;
using System.Linq;
using Trident;
using SytaDor.Util;
namespace  SytaDor.Fgps
{
    // Representation of a superframe in the NTI proprietary FGPS protocol.
    public class NtiFgpsSuperframe : INtiNetMsgElement
    {
        /// <summary>
        /// Frames are keyed 0 to MAX_FRAMES - 1; the constructor fills every key up front, so later
        /// lookups never add frames and unknown frame numbers are ignored.
        /// </summary>
        public const int MAX_FRAMES   = 16;
        public const int MAX_WINDOWS  = 70;

        public NtiFgpsSuperframeHeader Header { get; set; }

        // Lock token for cells map
        private readonly object lockCellsDict = new object();
        /// <summary>
        /// Every read and write of this map, and of the frames inside it, must hold lockCellsDict,
        /// because a worker thread adds windows while the UI thread reads them.
        /// </summary>
        private Dictionary<int, NtiFgpsFrame> cellsDict = new Dictionary<int, NtiFgpsFrame>(MAX_FRAMES);
        private int lastUpdateFrame = -1;

        /// <summary>
        /// After construction all 16 frames exist and are empty, so GetMissingFrames reports all of
        /// them until windows arrive.
        /// </summary>
        public NtiFgpsSuperframe()
        {
            // Initialize empty frames for frame # 0-15
            // Frame numbers will be replaced with messages
            lock (lockCellsDict)
            {
                for (int i = 0; i < MAX_FRAMES; i++)
                {
                    cellsDict.Add(i, new NtiFgpsFrame());
                }
            }
        }

        public bool IsExistingFrame(int frameNumber)
        {
            bool frameExists = false;

            lock (lockCellsDict)
            {
                if (cellsDict.ContainsKey(frameNumber))
                {
                    frameExists = true;
                }
            }

            return frameExists;
        }
        public DateTime LastUpdateDt { get; private set; }
        /// <summary>
        /// Setting this also stamps LastUpdateDt with local time, so assigning the same frame
        /// number again still refreshes the timestamp.
        /// </summary>
        public int LastUpdatedFrame
        {
            get { return lastUpdateFrame; }
            set
            {
                // Update the date
                LastUpdateDt = DateTime.Now;
                lastUpdateFrame = value;
            }
        }

        /// <summary>
        /// Insert the complete frame
        /// </summary>
        /// <param name="frameNumber"></param>
        /// <param name="frame"></param>
        public void SetFrameWindows(int frameNumber, NtiFgpsFrame frame)
        {
            lock (lockCellsDict)
            {
                if (cellsDict.ContainsKey(frameNumber))
                {
                    cellsDict[frameNumber] = frame;
                }
            }
        }

        /// <summary>
        /// Add a single window to the frame
        /// </summary>
        /// <param name="frameNumber"></param>
        /// <param name="window"></param>
        public void AddFrameWindow(int frameNumber, NtiFgpsWindow window)
        {
            lock (lockCellsDict)
            {
                if (cellsDict.ContainsKey(frameNumber))
                {
                    // Windows added to an unknown frame number are discarded without error.
                    cellsDict[frameNumber].Add(window);
                }
            }
        }

        // Get a copy of the frame
        // We MUST return a copy or else an iterator is used which can cause a modifed
        // Exception to be thrown in a UI thread while using the object.
        // Previously we passed the Frame object reference. The UI thread could
        // be enumerating over the frames while the worker thread updates them
        // by way of the AddFrameWindow, SetFrameWindows, etc. methods.

        /// <summary>
        /// Returned copy of superframe for frame number
        /// </summary>
        /// <param name="frameNumber"></param>
        /// <returns></returns>
        public NtiFgpsFrame GetFrame(int frameNumber)
        {
            NtiFgpsFrame returnFrame = null;

            lock (lockCellsDict)
            {
                if (cellsDict.ContainsKey(frameNumber))
                {
                    // The copy lets callers enumerate the frame outside the lock while the worker
                    // thread keeps changing the stored one. Returns null for an unknown frame
                    // number.
                    returnFrame = new NtiFgpsFrame(cellsDict[frameNumber]);
                }
            }

            return returnFrame;
        }

        /// <summary>
        /// Report if the SUID exists in the superFrame
        /// </summary>
        /// <param name="suid"></param>
        /// <returns></returns>
        public bool Contains(int suid)
        {
            bool contains = false;

            lock (lockCellsDict)
            {
                foreach (NtiFgpsFrame fr in cellsDict.Values)
                {
                    foreach (NtiFgpsWindow wnd in fr)
                    {
                        if (wnd.Suid == suid)
                        {
                            contains = true;
                            // This break leaves only the inner loop; the outer loop keeps scanning
                            // the remaining frames, but the result stays true.
                            break;
                        }
                    }
                }
            }

            return contains;
        }

        /// <summary>
        /// Retrieve an unsorted list of window numbers based on max number of windows
        /// </summary>
        /// <returns></returns>
        public List<int> GetWindowNumberIndexList()
        {
            // Window numbers are 1-based, e.g. TotalWindows = 3 gives [1, 2, 3]. Header must be
            // set first or this throws.
            return Enumerable.Range(1, Header.TotalWindows).ToList();
        }

        /// <summary>
        /// Retrieve an unsorted list of windowNumbers by matching to Suid number.
        /// </summary>
        /// <param name="suid"></param>
        /// <returns></returns>
        public List<NtiFgpsWindow> GetWindowsBySuidList(int suid)
        {
            List<NtiFgpsWindow> outputList = new List<NtiFgpsWindow>();
            lock (lockCellsDict)
            {
                foreach (NtiFgpsFrame frame in cellsDict.Values)
                {
                    // ToList runs the filter while the lock is held, so nothing lazy escapes into
                    // the caller.
                    outputList.AddRange(frame.Where(candidate => candidate.Suid.Equals(suid)).ToList());
                }
            }
            return outputList;
        }

        /// <summary>
        /// Retrieve an unsorted list of windowNumbers by testing whether the success rate lies between the parameters (inclusive)
        /// </summary>
        /// <returns>The windows in success range.</returns>
        /// <param name="lowInclusive">Low inclusive.</param>
        /// <param name="highInclusive">High inclusive.</param>
        public List<NtiFgpsWindow> GetWindowsInSuccessRange(int lowInclusive, int highInclusive)
        {
            List<NtiFgpsWindow> outputList = new List<NtiFgpsWindow>();
            lock (lockCellsDict)
            {
                foreach (NtiFgpsFrame frame in cellsDict.Values)
                {
                    // SuccessRate is a rounded percentage, so both bounds compare against whole
                    // numbers from 0 upward; a window with no requests counts as 0.
                    outputList.AddRange(frame.Where(candidate => (candidate.SuccessRate >= lowInclusive && candidate.SuccessRate <= highInclusive)).ToList());
                }
            }
            return outputList;
        }

        /// <summary>
        /// Gets the missing frames.
        /// </summary>
        /// <returns>The missing frames.</returns>
        public List<int> GetMissingFrames()
        {
            var indices = new List<int>();
            lock (lockCellsDict)
            {
                // A frame counts as missing only when it holds no windows; a cleared frame shows
                // up here again.
                indices = cellsDict.Where(kvp => kvp.Value.Count == 0).Select(kvp => kvp.Key).ToList();
            }
            return indices;
        }

        /// <summary>
        /// Retrieve an unsorted list of windows by matching to error flags
        /// E.g GetWindowsWithError(NtiFgpsWindowFlags.Interference)
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        public List<NtiFgpsWindow> GetWindowsWithError(NtiFgpsWindowFlags flag)
        {
            var outputList = new List<NtiFgpsWindow>();

            lock (lockCellsDict)
            {
                foreach (NtiFgpsFrame frame in cellsDict.Values)
                {
                    // Passing NtiFgpsWindowFlags.None matches nothing, because GetFlag returns
                    // false for a zero flag.
                    outputList.AddRange(frame.Where(candidate => candidate.GetFlag(flag)).ToList());
                }
            }

            return outputList;
        }

        public override string ToString()
        {
            return string.Format(Translator.Lang.GetString("@NtiFgpsSuperFrame_ReportChannel"),
                                 Header.Repeater, Header.Slot);
        }

        public List<NtiFgpsWindow> GetAllWindows()
        {
            List<NtiFgpsWindow> outputList = new List<NtiFgpsWindow>();

            lock (lockCellsDict)
            {
                outputList = cellsDict.Values.SelectMany(x => x).ToList();
            }

            return outputList;
        }

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public void ClearAllFramesExceptZero()
        {
            lock (lockCellsDict)
            {
                // Frame 0 keeps its windows; frames 1 to 15 are emptied but stay in the map.
                for (int i = 1; i < MAX_FRAMES; i++)
                {
                    cellsDict[i].Clear();
                }
            }
        }
    }


    // Representation of a header within a superframe in the NTI proprietary FGPS protocol.


    public class NtiFgpsSuperframeHeader : INtiNetMsgElement
    {
        public DateTime StartTime { get; set; }
        public int Repeater { get; set; }
        public int Slot { get; set; }
        public int TotalWindows { get; set; }
        public FgpsFrameType FrameType { get; set; }
        public int FrameIndex { get; set; }
        public FgpsHeaderFlag HeaderFlags { get; set; }

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Compares all seven header fields by value. GetHashCode is not overridden, so hashed
        /// collections still use reference identity.
        /// </summary>
        public override bool Equals(Object obj)
        {
            NtiFgpsSuperframeHeader otherHeader = obj as NtiFgpsSuperframeHeader;
            if (otherHeader == null)
            {
                return false;
            }
            bool dataEqual = true;
            dataEqual &= StartTime == otherHeader.StartTime;
            dataEqual &= Repeater == otherHeader.Repeater;
            dataEqual &= Slot == otherHeader.Slot;
            dataEqual &= TotalWindows == otherHeader.TotalWindows;
            dataEqual &= FrameType == otherHeader.FrameType;
            dataEqual &= FrameIndex == otherHeader.FrameIndex;
            dataEqual &= HeaderFlags == otherHeader.HeaderFlags;
            return dataEqual;
        }

    }


    public static class FgpsHeaderFlagExt
    {
        public static string Description(this FgpsHeaderFlag value)
        {
            string returnDescription = String.Empty;
            switch (value)
            {
                case FgpsHeaderFlag.None:
                    returnDescription = Translator.Lang.GetString("@FgpsHeaderFlag_None");
                    break;
                case FgpsHeaderFlag.Reallocating:
                    returnDescription = Translator.Lang.GetString("@FgpsHeaderFlag_Reallocating");
                    break;
            }
            return returnDescription;
        }


        /// <summary>
        /// Retrieves the descriptions for all allocated description entries based on delimiter
        /// </summary>
        /// <returns>The all set flag descriptions.</returns>
        /// <param name="value">Value.</param>
        /// <param name="delimiter">Delimiter.</param>
        public static string GetAllSetFlagDescriptions(this FgpsHeaderFlag value, string delimiter)
        {
            var values = new List<string>();

            foreach (FgpsHeaderFlag itemValue in Enum.GetValues(typeof(FgpsHeaderFlag)))
            {
                // HasFlag(None) is always true, so None is listed for every value, and each match
                // adds the description of the whole value rather than of itemValue.
                if (value.HasFlag(itemValue))
                {
                    values.Add(value.Description());
                }
            }

            return string.Join(delimiter, values);
        }
    }


    public static class FgpsFrameTypeExt
    {
        /// <summary>
        /// Obtain the interval in seconds
        /// </summary>
        /// <value>The interval seconds.</value>
        public static int IntervalSeconds(this FgpsFrameType val)
        {
            int n = 0;
            switch (val)
            {
                // Any other frame type gives 0 seconds, which makes GetFrameIntervalSeconds return
                // 0 too.
                case FgpsFrameType.Thirty_Sec:
                    n = 30;
                    break;
            }
            return n;
        }
    }


    // Representation of a window within a frame in the NTI proprietary FGPS protocol.



    public class NtiFgpsWindow : INtiNetMsgElement
    {
        public int FrameNumber { get; set; }
        public int WindowNumber { get; set; }
        public int Suid { get; set; }
        public int MissedReportsCount { get; set; }
        public Int64 NumberOfRequests { get; set; }
        public Int64 NumberOfResponses { get; set; }
        public int FrameIntervalIndex { get; set; } // 0=1/2 minute, 1=1 min, 2=2min, 3=4 min

        public NtiFgpsWindowFlags Flags { get; set; }

        /// <summary>
        /// isOn is ignored; a flag can only be set, never cleared, through this method.
        /// </summary>
        public void SetFlag(NtiFgpsWindowFlags value, bool isOn)
        {
            // Note: for this 'Flag' data structure we do OR only. The 'Flags' is
            // always initialized to 0. We must also be wary that the struct
            // NtiFgpsWindow may be copied by value.

            Flags = Flags | value;
        }

        public bool GetFlag(NtiFgpsWindowFlags value)
        {
            bool bitIsSet = false;

            // HasFlag(0) would always be true, so a zero flag is reported as not set.
            if (value != 0)
            {
                bitIsSet = Flags.HasFlag(value);
            }

            return bitIsSet;
        }

        public double SuccessRate
        {
            get
            {
                double successRate = 0;
                // Prevent divide by zero errors
                if (NumberOfRequests > 0)
                {
                    // Rounded to a whole percentage, e.g. 2 responses out of 3 requests gives 67.
                    // More responses than requests gives a value above 100.
                    successRate = Math.Round(((double)NumberOfResponses/NumberOfRequests) * 100);
                }
                return successRate;
            }
        }

        public string DisplayText
        {
            get
            {
                return string.Format(Translator.Lang.GetString("@NtiFgpsWindow_SuccessRate"), Suid, SuccessRate);
            }
        }

        /// <summary>
        /// Supply the length of time in seconds that this window is used as part of the frame at a reporting interval
        /// </summary>
        /// <returns>The frame interval seconds.</returns>
        /// <param name="frameType">Frame type.</param>
        public double GetFrameIntervalSeconds(FgpsFrameType frameType)
        {
            // Each index step doubles the interval: for a 30 second frame, index 0 gives 30, index
            // 2 gives 120, index 3 gives 240.
            double intervalSeconds = Math.Pow(2, (double)FrameIntervalIndex);
            double frameIntervalSeconds = frameType.IntervalSeconds();
            double retInterval = frameIntervalSeconds * intervalSeconds;
            return retInterval;
        }

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }

    public static class NtiFgpsWindowFlagsExt
    {


        private static NtiFgpsWindowFlags[] CachedKeys;

        //Prevents the need to cast the enum into an array on each call.
        public static IEnumerable<NtiFgpsWindowFlags> GetKeys()
        {
            // The cache is not locked; two threads may both fill it, but each writes the same
            // values.
            return CachedKeys ?? (CachedKeys = (NtiFgpsWindowFlags[]) Enum.GetValues(typeof (NtiFgpsWindowFlags)));
        }

        /// <summary>
        /// Retrieves the descriptions for all allocated description entries based on delimiter
        /// </summary>
        /// <returns>The all set flag descriptions.</returns>
        /// <param name="value">Value.</param>
        /// <param name="delimiter">Delimiter.</param>
        public static string GetAllSetFlagDescriptions(this NtiFgpsWindowFlags value, string delimiter)
        {
            var values = new List<string>();
            // None is handled on its own because HasFlag would match it for every value.
            if (value == NtiFgpsWindowFlags.None)
            {
                values.Add(NtiFgpsWindowFlags.None.Description());
            }
            else
            {
                // Only return the entries that are supported
                foreach (NtiFgpsWindowFlags itemValue in GetKeys())
                {
                    if ((itemValue != NtiFgpsWindowFlags.None) && value.HasFlag(itemValue))
                    {
                        values.Add(itemValue.Description());
                    }
                }
            }

            return string.Join(delimiter, values);
        }

        public static string Description(this NtiFgpsWindowFlags value)
        {
            string returnDescription = string.Empty;
            switch (value)
            {
                case NtiFgpsWindowFlags.None:
                    returnDescription = Translator.Lang.GetString("@NtiFgpsWindowErrorTypeExt_None");
                    break;
                case NtiFgpsWindowFlags.DoNotReport:
                    returnDescription = Translator.Lang.GetString("@NtiFgpsWindowErrorTypeExt_DoNotReport");
                    break;
                case NtiFgpsWindowFlags.RadioInCall:
                    returnDescription = Translator.Lang.GetString("@NtiFgpsWindowErrorTypeExt_RadioInCall");
                    break;
                case NtiFgpsWindowFlags.ReportOverrun:
                    returnDescription = Translator.Lang.GetString("@NtiFgpsWindowErrorTypeExt_ReportOverrun");
                    break;
                case NtiFgpsWindowFlags.Bsi:
                    returnDescription = Translator.Lang.GetString("@NtiFgpsWindowErrorTypeExt_Bsi");
                    break;
                case NtiFgpsWindowFlags.Interference:
                    returnDescription = Translator.Lang.GetString("@NtiFgpsWindowErrorTypeExt_Interference");
                    break;
                // All reserved bits share one description, so several set reserved bits give
                // repeated text.
                case NtiFgpsWindowFlags.Reserved01:
                case NtiFgpsWindowFlags.Reserved02:
                case NtiFgpsWindowFlags.Reserved03:
                    returnDescription = Translator.Lang.GetString("@NtiFgpsWindowErrorTypeExt_Reserved");
                    break;
            }
            return returnDescription;
        }
    }
}
