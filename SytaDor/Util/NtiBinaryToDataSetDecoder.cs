/*
 * Base for decoders that turn a stream into DataSets on a background task. StartAsync stores the
 * stream and token and runs the subclass's HandleStart. Subclasses fill the shared result schema
 * and byte counters, and FireRecordDecoded passes them to RecordDecoded subscribers.
 */
using System;
using System.Data;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace SytaDor.Util {
	public abstract class NtiBinaryToDataSetDecoder : NtiProgress {
		public delegate void RecordDecodedDelegate(DataSet dataSet, UInt64 bytesDecoded, UInt64 totalBytes);

		protected object lockObject = new object();
		protected DataSet result = new DataSet();

		public event RecordDecodedDelegate RecordDecoded;

		protected Stream inputStream;
		protected CancellationToken token;
		protected bool isRunning;

		protected UInt64 bytesDecoded;
		protected UInt64 totalBytes;

		protected NtiBinaryToDataSetDecoder() {
		}

		public Task StartAsync(Stream inputStream, CancellationToken token) {
			lock (lockObject) {
				if (isRunning) {
					// Only one run at a time: a second call while running throws, but once the
					// task ends the continuation clears isRunning and a new start is accepted.
					throw new Exception("Start cannot be called more than once.");
				}

				isRunning = true;
				this.inputStream = inputStream;
				this.token = token;

				// The task gets CancellationToken.None, so it always runs and its continuation
				// always clears isRunning; cancellation is checked here and by HandleStart
				// instead.
				return Task.Factory.StartNew(() => {
					if (token.IsCancellationRequested) {
						return;
					}

					HandleStart();
				}
				, System.Threading.CancellationToken.None
				, TaskCreationOptions.LongRunning
				, TaskScheduler.Default).ContinueWith(task => {
					isRunning = false;
				});
			}
		}

		protected void FireRecordDecoded(DataSet dataSet) {
			if (RecordDecoded != null) {
				RecordDecoded(dataSet, bytesDecoded, totalBytes);
			}
		}

		protected abstract void HandleStart();
	}
}
