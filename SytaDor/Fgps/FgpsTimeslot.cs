namespace SytaDor.Fgps
{
    /// <summary>
    /// Repeater timeslot numbers held in the Slot of the FGPS messages. On the wire slot 2 sets
    /// the top bit of the repeater byte and slot 1 clears it.
    /// </summary>
    public static class FgpsTimeslot
    {
        public const int T1 = 1;
        public const int T2 = 2;
    }
}
