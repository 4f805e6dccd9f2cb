namespace SytaDor
{
    /// <summary>
    /// Protocol versions spoken between the network manager and a device.
    /// </summary>
    public static class NnmProtocol
    {
        public enum ProtocolVersion
        {
            /// <summary>
            /// The version this build speaks, the one NnmChallengeConnect announces.
            /// </summary>
            CurrentVersion = Util.NtiVersion.PROTOCOL_VERSION
        }
    }
}
