/*
 * Adds a timestamp, flags, repeater id and slot, and a detail text that defaults to empty, to
 * every real-time message.
 */
namespace SytaDor.rtd {
	public abstract class NtiRtdMsg : NtiNetMsg {
		public long TimeStamp;
		public int RtdFlags;
		public int RepeaterId;
		public int RepeaterSlot;

		public string Detail = "";
	}
}
