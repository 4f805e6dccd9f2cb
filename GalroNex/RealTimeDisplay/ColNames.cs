/*
 * Holds the column header texts for the real-time display as string constants. Each constant has a
 * static read-only property that returns the same string, so code that needs a compile-time
 * constant and code that reads a property both use one shared value.
 */
using System;

namespace GalroNex.RealTimeDisplay
{
    static class ColNames
    {
        /// <summary>
        /// Changing a constant also changes what its property returns, because each property only
        /// returns its constant.
        /// </summary>
        public const string timeStamp = "Time Stamp";
        public static string TimeStamp { get { return ColNames.timeStamp; } }

        public const string sessionType = "Session Type";
        public static string SessionType { get { return ColNames.sessionType; } }

        public const string sourceID = "Source ID";
        public static string SourceID { get { return ColNames.sourceID; } }

        public const string targetID = "Target ID";
        public static string TargetID { get { return ColNames.targetID; } }

        /// <summary>
        /// This header contains spaces and a colon, so any lookup of a column by this name must use
        /// the exact text.
        /// </summary>
        public const string peerSlot = "Peer : Slot";
        public static string PeerSlot { get { return ColNames.peerSlot; } }

        public const string sessionState = "Session State";
        public static string SessionState { get { return ColNames.sessionState; } }

        public const string shutdownReason = "Shutdown Reason";
        public static string ShutdownReason { get { return ColNames.shutdownReason; } }

        public const string runTime = "Run Time";
        public static string RunTime { get { return ColNames.runTime; } }

        public const string pendingTime = "Pending Time";
        public static string PendingTime { get { return ColNames.pendingTime; } }

        public const string sessionID = "Session ID";
        public static string SessionID { get { return ColNames.sessionID; } }

        public const string shutdownDescription = "Shutdown Description";
        public static string ShutdownDescription { get { return ColNames.shutdownDescription; } }

        public const string sessionDescription = "Session Description";
        public static string SessionDescription { get { return ColNames.sessionDescription; } }
    }
}
