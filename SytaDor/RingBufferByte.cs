using System.IO;

namespace SytaDor {
	/// <summary>
	/// Fixed-capacity byte ring buffer. The size field tracks how many bytes are held, so when the
	/// read and write indexes are equal the buffer may be either empty or full.
	/// </summary>
	public class RingBufferByte {
		private byte[] buf;
		private int writeIdx;
		private int readIdx;
		private int size;

		public int Size() {
			return size;
		}

		/// <summary>
		/// Capacity is fixed at bufSize bytes. A capacity of zero makes every modulo in the bump
		/// methods divide by zero.
		/// </summary>
		public RingBufferByte(int bufSize) {
			this.buf = new byte[bufSize];
			this.writeIdx = 0;
			this.readIdx = 0;
		}

		/// <summary>
		/// Write a byte to the buffer.  Nothing is written if the buffer is full.
		/// </summary>
		/// <param name="val">the byte to write</param>
		public void Write(byte val) {
			if (!this.IsFull()) {
				this.buf[this.writeIdx] = val;
				this.BumpWrite();
			}
		}

		/// <summary>
		/// Write a byte array to the buffer.  If the array does not fit into the
		/// space left in the buffer, nothing is written.
		/// </summary>
		/// <param name="val">array of bytes to store</param>
		public void Write(byte[] val) {
			this.Write(val, 0, val.Length);
		}

		public void Write(byte[] val, int start, int len) {
			// This check uses >, so a block write fits when len is at most the free space. For
			// example, with capacity 8 and size 0, an 8-byte write is accepted.
			if (!this.IsFull(len)) {
				// Copies up to the physical end of the array and then wraps to index 0. For
				// example, with capacity 8, writeIdx 6 and len 4, two bytes go at 6 and 7 and two
				// go at 0 and 1.
				int tillEnd = this.buf.Length - this.writeIdx;
				System.Array.Copy(val, start, this.buf, this.writeIdx, tillEnd < len ? tillEnd : len);
				int remaining = len - tillEnd;
				if (remaining > 0)
					System.Array.Copy(val, start + tillEnd, this.buf, 0, remaining);
				this.BumpWrite(len);
			}
		}

		/// <summary>
		/// Write method for convenience so you don't have to cast an int
		/// from 0-255 to a byte.
		/// 
		/// Write an integer to the buffer.  Only the lower 8 bits of the integer
		/// are considered.
		/// </summary>
		/// <param name="val"></param>
		public void Write(int val) {
			this.Write((byte) val);
		}

		/// <summary>
		/// Read one byte from the buffer.
		/// </summary>
		/// <returns>the byte read or -1 if the buffer is empty</returns>
		public int Read() {
			// On an empty buffer Peek returns -1 and BumpRead does nothing, so the indexes stay
			// unchanged.
			int val = this.Peek();
			this.BumpRead();
			return val;
		}

		/// <summary>
		/// Read N bytes from the buffer and puts them in the given byte array buffer.
		/// returns the number of bytes actually read into the given buffer.  The remaining
		/// bytes will be 0, i.e., in the byte[] returned.
		/// </summary>
		/// <param name="toBuf">byte array for the storage</param>
		/// <returns>int of bytes read</returns>
		public int Read(byte[] toBuf) {
			// Only the bytes actually copied are consumed, so a short read leaves nothing behind
			// in the ring.
			int bytesRead = this.Peek(toBuf);
			this.BumpRead(bytesRead);
			return bytesRead;
		}

		private void BumpRead() {
			this.BumpRead(1);
		}

		/// <summary>
		/// Bumps the read head index for cases where you read the data using peek and
		/// do not want to read them again.
		/// </summary>
		/// <param name="ammount">number of bytes to skip</param>
		private void BumpRead(int ammount) {
			// The amount is not checked against size, so skipping more than is held can drive size
			// negative.
			if (this.size > 0) { // only disown if we have to
				this.readIdx = (this.readIdx + ammount) % this.buf.Length;
				this.size -= ammount;
			}
		}

		/// <summary>
		/// Same as calling read, except will not dispose of the data, you can call ToByteArray after this to grab all the data
		/// currently already in the buffer as a byte array.
		/// </summary>
		/// <returns>the current value in the readIdx or -1</returns>
		public int Peek() {
			int val = -1;
			if (this.size > 0) {
				val = this.buf[this.readIdx];
			}
			return val;
		}

		/// <summary>
		/// Like calling Read(byte[] toBuf), except it won't disown the data.
		/// </summary>
		/// <param name="toBuf">the output buffer</param>
		/// <returns>the number of bytes read.  will be toBuf.length, unless there aren't enough bytes left in the ring buffer</returns>
		public int Peek(byte[] toBuf) {
			var outMS = new MemoryStream(toBuf);
			// Copies at most size bytes and never reads past the stored data. Any bytes of toBuf
			// beyond that count are left unchanged.
			var numToRead = toBuf.Length > this.size ? this.size : toBuf.Length;

			int cpyIdx = this.readIdx;
			int tillEnd = this.buf.Length - cpyIdx;
			// Splits the copy at the array end in the same way Write does, and the second copy
			// starts again from index 0.
			outMS.Write(this.buf, cpyIdx, tillEnd < numToRead ? tillEnd : numToRead);
			int remaining = numToRead - tillEnd;
			if (remaining > 0) {
				outMS.Write(this.buf, 0, remaining);
			}

			return numToRead;
		}

		private void BumpWrite() {
			this.BumpWrite(1);
		}

		/// <summary>
		/// Bumps the write head index for cases where you write data read from somewhere else
		/// directly to the buffer.
		/// </summary>
		/// <param name="written"></param>
		private void BumpWrite(int written) {
			this.writeIdx = (this.writeIdx + written) % this.buf.Length;
			this.size += written;
		}

		/// <summary>
		/// Is the buffer full?
		/// </summary>
		/// <returns>true if there's no room left in the buffer for more data</returns>
		public bool IsFull() {
			return this.size == this.buf.Length;
		}

		/// <summary>
		/// Counts a write as full only when it would exceed the free space, which matches the &gt; rule
		/// in the block Write.
		/// </summary>
		public bool IsFull(int toWrite) {
			return this.size + toWrite > this.buf.Length;
		}

		/// <summary>
		/// Returns null rather than an empty array when nothing is buffered. The data is not
		/// consumed.
		/// </summary>
		public byte[] ToByteArray() {
			if (this.size > 0) {
				var peekBytes = new byte[this.size];
				this.Peek(peekBytes);
				return peekBytes;
			}
			else {
				return null;
			}
		}

		public void Skip(int skipBytes) {
			this.BumpRead(skipBytes);
		}

		/// <summary>
		/// Resets only the indexes and the count. Old bytes stay in the array but can no longer be
		/// reached.
		/// </summary>
		public void Clear() {
			this.size = 0;
			this.writeIdx = 0;
			this.readIdx = 0;
		}
	}
}
