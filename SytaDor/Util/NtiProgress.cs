/*
 * Lets derived operations raise progress and completion events. Each raise method copies the
 * delegate before testing it, so a handler removed concurrently cannot cause a call on null.
 */
namespace SytaDor.Util {
	public abstract class NtiProgress {
		public delegate void NtiCompleted(bool success);

		public event NtiCompleted Completed;

		public delegate void NtiProgressDelegate(int records, ulong totalBytesProcessed, ulong totalBytes);

		public event NtiProgressDelegate Progress;

		protected void UpdateProgress(int records, ulong totalBytesProcessed, ulong totalBytes) {
			var eventCopy = this.Progress;
			if(eventCopy != null) {
				eventCopy(records, totalBytesProcessed, totalBytes);
			}
		}

		protected void UpdateComplete(bool success) {
			var eventCopy = this.Completed;
			if(eventCopy != null) {
				eventCopy(success);
			}
		}
	}
}
