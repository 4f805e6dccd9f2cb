using System.Collections.Generic;

namespace SytaDor.Fgps
{
    /// <summary>
    /// NtiFgpsFrame (List<NtiFgpsWindows>) is used to hold all the repeater data. 
    /// Since the receive thread won't add data until it's complete and ready to present, and the history view will process/display
    /// the data elsewhere, and the data will just get released, no need to use any thread safe collection to hold this data.
    /// </summary>
    public class NtiFgpsFrame : List<NtiFgpsWindow>
    {
        #region Constructors
        public NtiFgpsFrame() : base()
        { }

        /// <summary>
        /// The argument is only the initial capacity; the list starts empty either way.
        /// </summary>
        public NtiFgpsFrame(int compacity) : base(compacity)
        { }

        /// <summary>
        /// Copies the given windows into a new list, so later changes to the source do not affect
        /// this frame.
        /// </summary>
        public NtiFgpsFrame(IEnumerable<NtiFgpsWindow> windows) : base(windows)
        { }
        #endregion
    }
}
