using System;
using System.IO;
using System.Threading;
using Trident.Threading;

namespace Trident.Streams
{
	/// <summary>
	/// A packet stream is meant to be a way to definitively read down the stream once.  Data is fed
	/// to the stream dynamically as it is parsed.
	/// </summary>
	public class PacketStream : Stream
	{
		/// <summary>
		/// Starting capacity, and the size the buffer returns to on Reset or Normalize.
		/// </summary>
		const int defaultDataLength = 0x10400;//66560

		public override long Position
		{
			// offset counts bytes dropped by Normalize. Position and Length stay in whole-stream
			// terms, while pos and len index into data.
			get { return offset+pos; }
			set
			{
				// Seeking into bytes already dropped by Normalize gives a negative pos and throws.
				pos = value-offset;
				if (pos < 0)
				{
					throw new IndexOutOfRangeException( "Can't seek to a negative position!  We just seeked to data that has been thrown away." );
				}
			}
		}

		public override long Length
		{
			get { return len + offset; }
		}

		public override void SetLength( long value )
		{
			throw new NotImplementedException();
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override bool CanSeek
		{
			get { return true; }
		}

		public override bool CanTimeout
		{
			get { return true; }
		}

		public TimeSpan Timeout { get; set; }

		public PacketStream( TimeSpan? timeout = null )
		{
			// With no timeout, waits are effectively unbounded.
			if (!timeout.HasValue)
				timeout = TimeSpan.MaxValue;
			Timeout = timeout.Value;
			Reset();
		}

		protected override void Dispose( bool disposing )
		{
			isDisposed = true;
			base.Dispose( disposing );
		}

		public override void Write( byte[] buffer, int offset, int count )
		{
			throw new NotImplementedException();
		}

		public void Append( byte[] newData, int length )
		{
			using (new Lock(dataLock))
			{
				// Increase the array size, if needed.
				if (len + length > data.Length)
				{
					// Capacity grows by a factor of 4 until the data fits, e.g. 66560 -> 266240 ->
					// 1064960. Consumed bytes before pos are copied too.
					long newSize = data.Length << 2;
					while (newSize < len + length)
						newSize = newSize << 2;
					byte[] newStuff = new byte[newSize];
					Array.Copy( data, newStuff, data.Length );
					data = newStuff;
				}

				// Append the data.
				Array.Copy( newData, 0, data, len, length );
				len += length;

				// Wakes one thread blocked in Read or WaitForData. Pulse is legal only while the
				// monitor is held, which the Lock above ensures.
				Monitor.Pulse( dataLock.Lock );
			}
		}

		public void Reset()
		{
			using (new Lock(dataLock))
			{
				pos = 0;
				len = 0;
				offset = 0;
				// A buffer that grew is replaced, so Reset also returns memory.
				if (data == null || data.Length != defaultDataLength)
					data = new byte[defaultDataLength];
			}
		}

		/// <summary>
		/// Resets the buffer to empty IF it is already empty.  This is an important call to
		/// prevent memory creep for long-running applications.
		/// Returns true if the data is reset.
		/// </summary>
		public bool ResetIfAtEnd()
		{
			using (new Lock(dataLock))
			{
				// Only when every appended byte has been read; otherwise nothing changes.
				if (pos == len)
				{
					Reset();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// When a ton of reading/writing occurs, the array can get bloated just because we're not
		/// retaining pointers.  This should be called periodically to reset the array to a more
		/// reasonable size.
		/// </summary>
		public void Normalize()
		{
			using (new Lock(dataLock))
			{
				if (data.Length > defaultDataLength)
				{
					// The unread bytes. Compaction happens only if they fit the default size,
					// otherwise the call does nothing.
					long dSize = len - pos;
					if (dSize <= defaultDataLength)
					{
						// Create the new data block.
						byte[] newData = new byte[defaultDataLength];

						// Shift the data to the new array.
						Array.Copy( data, pos, newData, 0, dSize );

						// Point the list to the new array.
						data = newData;

						// We now have data at "offset" offsets from the original read.
						offset += pos;
						// From here on Position and Length remain correct, but positions before
						// offset can no longer be reached.
						pos = 0;

						// Adjust the length, since we now have a bunch of data thrown away.
						len = dSize;
					}
				}
			}
		}

		/// <summary>
		/// Blocks until this stream's buffer contains count bytes.
		/// </summary>
		/// <param name="count">The number of bytes that must be in the buffer to return
		/// successfully.</param>
		/// <returns>TRUE if this blocked until enough data was available.  FALSE if this
		/// function failed due to a timeout.</returns>
		public bool WaitForData( int count )
		{
			bool success = true;
			using (new Lock(dataLock))
			{
				DateTime start = DateTime.Now;
				while (len-pos < count)
				{
					// Waits at most one second at a time, so disposal and timeout are rechecked
					// even if Append never pulses.
					Monitor.Wait( dataLock.Lock, 1000 );
					if (isDisposed)
						throw new ObjectDisposedException( "PacketStream" );
					// On timeout this returns false and leaves buffered data intact, unlike Read.
					if (DateTime.Now - start > this.Timeout)
					{
						success = false;
						break;
					}
				}
			}
			return success;
		}

		public bool IsDataAvailable( int count )
		{
			bool yup = false;
			using (new Lock(dataLock))
			{
				yup = len - pos >= count;
			}
			return yup;
		}

		/// <summary>
		/// Reads count bytes from the stream if this already contains count bytes, or
		/// blocks until this stream contains the required number of bytes.
		/// </summary>
		public override int Read( byte[] buffer, int offset, int count )
		{
			using (new Lock(dataLock))
			{
				DateTime start = DateTime.Now;
				// Read returns exactly count bytes or throws; it never returns a partial read.
				while (len - pos < count)
				{
					// On timeout all buffered data is discarded before throwing.
					if (DateTime.Now - start > this.Timeout)
					{
						this.Reset();
						throw new TimeoutException();
					}
					Monitor.Wait( dataLock.Lock, 1000 );
					if (isDisposed)
						throw new ObjectDisposedException( "PacketStream" );
				}

				// Transfer the data.
				for (int i = 0; i < count; i++)
				{
					buffer[offset+i] = data[pos+i];
				}

				pos += count;
			}
			return count;
		}

		public override long Seek( long offset, SeekOrigin origin )
		{
			using (new Lock(dataLock))
			{
				switch (origin)
				{
					case SeekOrigin.Begin:
						Position = offset;
						break;
					case SeekOrigin.Current:
						Position += offset;
						break;
					case SeekOrigin.End:
						Position = Length + offset;
						break;
				}
			}
			return Position;
		}

		public override void Flush()
		{
			// Reset is used when everything has been consumed; otherwise the buffer is compacted.
			if (!ResetIfAtEnd())
			{
				Normalize();
			}
		}

		private long pos;
		private long len;
		private long offset;
		private readonly LockWrapper<object> dataLock = new LockWrapper<object>( "PacketStream_dataLock" );
		private byte[] data;

		
		/// <summary>If TRUE, then this class has been disposed.</summary>
		private bool isDisposed;
	}
}
