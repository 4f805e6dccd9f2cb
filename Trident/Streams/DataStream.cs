/*
 * Serializes primitive values, nullable values, strings, GUIDs, times and collections to a wrapped
 * Stream, and reads them back. Every read and write returns the same instance, so calls can be
 * chained. Nullable values are framed as a bool presence byte followed by the value only when
 * present. Collections are framed as an int count followed by that many elements. The fixed-size
 * reads share one scratch buffer, and numbers go through BitConverter; subclasses supply the
 * endianness and may override any virtual member. Strings carry a variable-length byte count
 * written by ByteShift, and a count of uint.MaxValue can stand for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Trident.Streams {
	/// <summary>
	/// Base class for the endian-specific streams; construct through Create or a subclass, then
	/// chain read and write calls.
	/// </summary>
	public abstract class DataStream {
		public enum Endianness { Unknown, LittleEndian, BigEndian }
		protected long streamPosAtBitOp;
		protected byte[] bitBuffer;
		protected ushort bitPos;
		protected Stream stream;
		/// <summary>
		/// Exposes the wrapped stream itself; the wrappers below delegate to it without buffering.
		/// </summary>
		public Stream Stream { get { return stream; } }

		/// <summary>
		/// Stored only as a setting on the stream; CreateNewOfSameType copies it to the new
		/// instance.
		/// </summary>
		private uint version;

		public uint Version {
			get {
				return version;
				}
			set {
				version = value;
				}
		}

        /// <summary>
        /// Plain stored value; CreateNewOfSameType does not copy it.
        /// </summary>
        private uint type;

        public uint Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }



		/// <summary>
		/// When true, a null string is written as a length of uint.MaxValue, and any length above
		/// int.MaxValue is read back as null instead of throwing.
		/// </summary>
		private bool allowNullStrings;

		public bool AllowNullStrings {
			get {
				return allowNullStrings;
				}
			set {
				allowNullStrings = value;
				}
		}


		/// <summary>
		/// The stream is held by reference, and replacing it later through SetStream is allowed.
		/// </summary>
		protected DataStream(Stream streamToUse) { SetStream(streamToUse); }
		/// <summary>
		/// Subclasses return a bare instance of their own type; CreateNewOfSameType then copies the
		/// shared settings onto it.
		/// </summary>
		protected abstract DataStream DoCreateNewOfSameType();
		public abstract Endianness GetEndianness();

		/// <summary>
		/// Leaves the stream null, so SetStream must be called before any read or write.
		/// </summary>
		protected DataStream() { }

		public void SetStream(Stream streamToUse) { stream = streamToUse; }

		/// <summary>
		/// Creates a new stream of the same type as this one, with the same
		///  settings and version, but with no underlying base stream.
		/// </summary>
		/// <returns>A stream of identical type to this</returns>
		public DataStream CreateNewOfSameType() { 
			// The subclass factory builds the instance, and the settings are copied afterwards so
			// every subclass gets them the same way.
			var rtn = DoCreateNewOfSameType();
			rtn.AllowNullStrings = AllowNullStrings;
			rtn.Version = Version;
			return rtn;
		}

		// ********************
		// STREAM OPERATIONS
		// ********************

		public static DataStream Create(Endianness e, Stream streamToUse)
		{
			// Endianness.Unknown, or any value not handled below, leaves this null, so callers get
			// null rather than an exception.
			DataStream strm = null;

			switch (e) {
				case Endianness.BigEndian:
					strm = new BigEndianStream(streamToUse);
					break;
				case Endianness.LittleEndian:
					strm = new LittleEndianStream(streamToUse);
					break;
			}

			return strm;
		}

		/// <summary>
		/// Passes straight through to the wrapped stream.
		/// </summary>
		public void Write( byte[] buffer, int offset, int count )
		{
			stream.Write( buffer, offset, count );
		}

		/// <summary>
		/// Returns the count the wrapped stream actually delivered, which can be less than
		/// requested.
		/// </summary>
		public int Read( byte[] buffer, int offset, int count )
		{
			return stream.Read( buffer, offset, count );
		}

		public long Seek( long offset, SeekOrigin origin )
		{
			return stream.Seek( offset, origin );
		}

		/// <summary>
		/// Needs a stream that supports Length and Position, which normally means a seekable
		/// stream.
		/// </summary>
		public bool AtEOF()
		{
			return Stream.Position >= Stream.Length;
		}

		// pos and len can both be 64bits, but a byte array can only hold 2.1b items anyway.
		public long Position
		{
			get { return stream.Position; }
			// Setting this moves the wrapped stream directly, which also repositions every later
			// read and write.
			set { stream.Position = value; }
		}

		public long Length
		{
			get { return stream.Length; }
			// Resizes the wrapped stream through SetLength, which can truncate or extend it.
			set { stream.SetLength( value ); }
		}

		public static long GetSizeof(Writable val)
		{
			// Measures by serializing into a NullStream and reporting where its position ends up,
			// so the size is the byte count the value's own Write produces.
			NullStream stream = new NullStream();
			DataStream s = new LittleEndianStream(stream);
			s.write(val);
			return stream.Position;
		}

		/// <summary>
		/// The fixed-size overloads return the widths the matching write overloads emit, ignoring
		/// the argument.
		/// </summary>
		public static long GetSizeof(byte val)
		{
			return 1;
		}

		public static long GetSizeof(short val)
		{
			return 2;
		}

		public static long GetSizeof(int val)
		{
			return 4;
		}

		public static long GetSizeof(long val)
		{
			return 8;
		}

		public static long GetSizeof(ushort val)
		{
			return 2;
		}

		public static long GetSizeof(uint val)
		{
			return 4;
		}

		public static long GetSizeof(ulong val)
		{
			return 8;
		}

		protected static int mod( int a, int b )
		{
			// Mathematical modulo that stays non-negative for negative inputs: mod(-3, 8) gives
			// (-3 + 8) % 8 = 5, where -3 % 8 alone gives -3.
			return ( a % b + b ) % b;
		}
		protected static uint mod( uint a, int b )
		{
			// Here a is uint and b is int, so C# widens both to long before the arithmetic and the
			// result is cast back.
			return (uint)( ( a % b + b ) % b );
		}
		protected static short mod( short a, int b )
		{
			return (short)( ( a % b + b ) % b );
		}
		protected static ushort mod( ushort a, int b )
		{
			return (ushort)( ( a % b + b ) % b );
		}

		// ********************
		// BIT OPERATIONS
		// ********************

        protected byte[] localBuff = new byte[64];
        /// <summary>
        /// Scratch buffers are reused by every fixed-size read, so their contents hold only until
        /// the next read on this instance.
        /// </summary>
        protected byte[] secondaryLocalBuff = new byte[64];

		/// <summary>
		/// The base class has no bit-level format; GetBit and PutBit depend on a subclass
		/// overriding these two.
		/// </summary>
		public virtual uint GetBits( ushort count )
		{
			throw new NotImplementedException();
		}

		public virtual void PutBits( ushort count, uint input )
		{
			throw new NotImplementedException();
		}

		public virtual bool GetBit()
		{
			// One-bit read; any non-zero result counts as true.
			return GetBits( 1 ) != 0;
		}

		public virtual void PutBit( bool input )
		{
			PutBits( 1, (uint)( input ? 1 : 0 ) );
		}

		// ********************
		// BASIC READ/WRITE OPERATIONS
		// ********************

		public virtual DataStream write( MemoryStream ms )
		{
			// Copies the MemoryStream's internal buffer from 0 up to its current Position rather
			// than its Length, so bytes past the position are not written.
			Write( ms.GetBuffer(), 0, (int)ms.Position );
			return this;
		}

		public virtual DataStream write( byte[] val )
		{
			Write( val, 0, val.Length );
			return this;
		}

		public virtual DataStream read( byte[] val )
		{
			// Requests val.Length bytes; the count actually read is not checked here.
			Read( val, 0, val.Length );
			return this;
		}

		public virtual DataStream write( byte val )
		{
			stream.WriteByte( val );
			return this;
		}

		public virtual DataStream read( out byte val )
		{
			// Reads into the shared scratch buffer and copies out byte 0.
			Read( localBuff, 0, 1 );
			val = localBuff[0];
			return this;
		}

		public DataStream write( byte? val )
		{
			// Presence flag first; a null writes only this single byte.
			write( val != null );
			if( val != null )
				write( (byte)val );
			return this;
		}

		public DataStream read( out byte? val )
		{
			bool hasValue;
			// Mirror of the nullable write: the flag decides whether a value byte follows.
			read( out hasValue );
			if( hasValue )
			{
				byte temp; read( out temp );
				val = temp;
			}
			else
				val = null;
			return this;
		}

		public virtual DataStream write( bool val )
		{
			// Encodes true as 1 and false as 0, one byte each.
			stream.WriteByte( (byte)( val ? 1 : 0 ) );
			return this;
		}

		public virtual DataStream read( out bool val )
		{
			// Any byte above zero reads as true; ReadByte returns -1 at end of stream, which reads
			// as false.
			val = stream.ReadByte() > 0;
			return this;
		}

		public DataStream write( bool? val )
		{
			write( val != null );
			if( val != null )
				write( (bool)val );
			return this;
		}

		public DataStream read( out bool? val )
		{
			bool hasValue;
			read( out hasValue );
			if( hasValue )
			{
				// Reuses the flag variable to read the stored bool itself, since the presence flag
				// is no longer needed.
				read( out hasValue );
				val = hasValue;
			}
			else
				val = null;
			return this;
		}

		public virtual DataStream write( short val )
		{
			// BitConverter supplies the byte order here; subclasses that fix an endianness can
			// override this.
			byte[] temp = BitConverter.GetBytes( val );
			Write( temp, 0, temp.Length );
			return this;
		}

		public virtual DataStream read( out short val )
		{
			// Two bytes are read into the scratch buffer and converted from offset 0.
			Read( localBuff, 0, 2 );
			val = BitConverter.ToInt16( localBuff, 0 );
			return this;
		}

		public DataStream write( short? val )
		{
			write( val != null );
			if( val != null )
				write( (short)val );
			return this;
		}

		public DataStream read( out short? val )
		{
			bool hasValue;
			read( out hasValue );
			if( hasValue )
			{
				short temp; read( out temp );
				val = temp;
			}
			else
				val = null;
			return this;
		}

		public virtual DataStream write( ushort val )
		{
			byte[] temp = BitConverter.GetBytes( val );
			Write( temp, 0, temp.Length );
			return this;
		}

		public virtual DataStream read( out ushort val )
		{
			Read( localBuff, 0, 2 );
			val = BitConverter.ToUInt16( localBuff, 0 );
			return this;
		}

		public DataStream write( ushort? val )
		{
			write( val != null );
			if( val != null )
				write( (ushort)val );
			return this;
		}

		public DataStream read( out ushort? val )
		{
			bool hasValue;
			read( out hasValue );
			if( hasValue )
			{
				ushort temp; read( out temp );
				val = temp;
			}
			else
				val = null;
			return this;
		}

		public virtual DataStream write( UInt24 val )
		{
			// Converts to uint and writes only the first three of the four bytes BitConverter
			// produces.
			byte[] temp = BitConverter.GetBytes( (uint)val );
			Write( temp, 0, 3 );
			return this;
		}

		public virtual DataStream read( out UInt24 val )
		{
			Read( localBuff, 0, 3 );
			// Clears the fourth scratch byte, because the buffer is shared and an earlier four- or
			// eight-byte read would otherwise leave a byte there that ToUInt32 picks up.
			localBuff[3] = 0;
			// Converts the zero-padded four bytes as a uint, then narrows back to UInt24.
			val = (UInt24)BitConverter.ToUInt32( localBuff, 0 );
			return this;
		}

		public DataStream write( UInt24? val )
		{
			write( val != null );
			if( val != null )
				write( (UInt24)val );
			return this;
		}

		public DataStream read( out UInt24? val )
		{
			bool hasValue;
			read( out hasValue );
			if( hasValue )
			{
				UInt24 temp; read( out temp );
				val = temp;
			}
			else
				val = null;
			return this;
		}

		public virtual DataStream write( uint val )
		{
			byte[] temp = BitConverter.GetBytes( val );
			Write( temp, 0, temp.Length );
			return this;
		}

		public virtual DataStream read( out uint val )
		{
			// The 32-bit, 64-bit and floating-point readers follow the same pattern as the shorter
			// ones: fill the scratch buffer, then convert from offset 0.
			Read( localBuff, 0, 4 );
			val = BitConverter.ToUInt32( localBuff, 0 );
			return this;
		}

		public DataStream write( uint? val )
		{
			write( val != null );
			if( val != null )
				write( (uint)val );
			return this;
		}

		public DataStream read( out uint? val )
		{
			bool hasValue;
			read( out hasValue );
			if( hasValue )
			{
				uint temp; read( out temp );
				val = temp;
			}
			else
				val = null;
			return this;
		}

		public virtual DataStream write( int val )
		{
			byte[] temp = BitConverter.GetBytes( val );
			Write( temp, 0, temp.Length );
			return this;
		}

		public virtual DataStream read( out int val )
		{
			Read( localBuff, 0, 4 );
			val = BitConverter.ToInt32( localBuff, 0 );
			return this;
		}

		public DataStream write( int? val )
		{
			write( val != null );
			if( val != null )
				write( (int)val );
			return this;
		}

		public DataStream read( out int? val )
		{
			bool hasValue;
			read( out hasValue );
			if( hasValue )
			{
				int temp; read( out temp );
				val = temp;
			}
			else
				val = null;
			return this;
		}

		public virtual DataStream write( ulong val )
		{
			byte[] temp = BitConverter.GetBytes( val );
			Write( temp, 0, temp.Length );
			return this;
		}

		public virtual DataStream read( out ulong val )
		{
			Read( localBuff, 0, 8 );
			val = BitConverter.ToUInt64( localBuff, 0 );
			return this;
		}

		public DataStream write( ulong? val )
		{
			write( val != null );
			if( val != null )
				write( (ulong)val );
			return this;
		}

		public DataStream read( out ulong? val )
		{
			bool hasValue;
			read( out hasValue );
			if( hasValue )
			{
				ulong temp; read( out temp );
				val = temp;
			}
			else
				val = null;
			return this;
		}

		public virtual DataStream write( long val )
		{
			byte[] temp = BitConverter.GetBytes( val );
			Write( temp, 0, temp.Length );
			return this;
		}

		public virtual DataStream read( out long val )
		{
			Read( localBuff, 0, 8 );
			val = BitConverter.ToInt64( localBuff, 0 );
			return this;
		}

		public DataStream write( long? val )
		{
			write( val != null );
			if( val != null )
				write( (long)val );
			return this;
		}

		public DataStream read( out long? val )
		{
			bool hasValue;
			read( out hasValue );
			if( hasValue )
			{
				long temp; read( out temp );
				val = temp;
			}
			else
				val = null;
			return this;
		}

		public virtual DataStream write( float val )
		{
			byte[] temp = BitConverter.GetBytes( val );
			Write( temp, 0, temp.Length );
			return this;
		}

		public virtual DataStream read( out float val )
		{
			Read( localBuff, 0, 4 );
			val = BitConverter.ToSingle( localBuff, 0 );
			return this;
		}

		public DataStream write( float? val )
		{
			write( val != null );
			if( val != null )
				write( (float)val );
			return this;
		}

		public DataStream read( out float? val )
		{
			bool hasValue;
			read( out hasValue );
			if( hasValue )
			{
				float temp; read( out temp );
				val = temp;
			}
			else
				val = null;
			return this;
		}

		public virtual DataStream write( double val )
		{
			byte[] temp = BitConverter.GetBytes( val );
			Write( temp, 0, temp.Length );
			return this;
		}

		public virtual DataStream read( out double val )
		{
			Read( localBuff, 0, 8 );
			val = BitConverter.ToDouble( localBuff, 0 );
			return this;
		}

		public DataStream write( double? val )
		{
			write( val != null );
			if( val != null )
				write( (double)val );
			return this;
		}

		public DataStream read( out double? val )
		{
			bool hasValue;
			read( out hasValue );
			if( hasValue )
			{
				double temp; read( out temp );
				val = temp;
			}
			else
				val = null;
			return this;
		}

		public DataStream read( out string val, Encoding enc = null )
		{
			// UTF-8 is the default, so writer and reader must pass the same encoding when they use
			// another.
			if( enc == null ) enc = Encoding.UTF8;

			// The byte count is read with ByteShift's variable-length encoding directly from the
			// wrapped stream.
			uint length = ByteShift.ReadVariableLength( Stream );
			// With null strings allowed, any length above int.MaxValue, including the
			// uint.MaxValue null marker, reads back as null.
			if( allowNullStrings && length > int.MaxValue ) { val = null; return this; }
			// Otherwise a length that cannot fit an array index is rejected before anything is
			// allocated.
			if( length > int.MaxValue ) throw new InvalidDataException( "String length exceeds the maximum supported size." );
			byte[] buff = ReadStringBytes( (int)length );
			// The count is in encoded bytes, not characters, so multi-byte characters decode from
			// a longer buffer.
			val = enc.GetString( buff );
			return this;
		}

		private byte[] ReadStringBytes( int length )
		{
			// On a seekable stream the remaining byte count can be checked up front, so an
			// oversized length fails before the array is allocated.
			if( stream.CanSeek )
			{
				if( length > stream.Length - stream.Position )
					throw new EndOfStreamException();
				byte[] buff = new byte[length];
				Read( buff, 0, length );
				return buff;
			}
			// For non-seekable streams, reading in chunks means memory grows only with the bytes
			// actually received: a length of 10000 arrives as 4096, 4096 and 1808.
			using( var ms = new MemoryStream() )
			{
				byte[] chunk = new byte[4096];
				int remaining = length;
				while( remaining > 0 )
				{
					int n = Read( chunk, 0, Math.Min( chunk.Length, remaining ) );
					// A zero-byte read before the count is satisfied means the stream ended early.
					if( n <= 0 ) throw new EndOfStreamException();
					ms.Write( chunk, 0, n );
					remaining -= n;
				}
				return ms.ToArray();
			}
		}

		public DataStream write( String val, Encoding enc = null )
		{
			// With null strings allowed, null is written as the uint.MaxValue marker that the
			// string read maps back to null.
			if( allowNullStrings && val == null ) { ByteShift.WriteVariableLength( uint.MaxValue, Stream ); return this; }

			if( enc == null ) enc = Encoding.UTF8;

			// A null string without AllowNullStrings reaches GetBytes.
			byte[] buff = enc.GetBytes( val );
			// The prefix is the encoded byte length, which matches what the read side expects.
			ByteShift.WriteVariableLength( (uint)buff.Length, Stream );
			Write( buff, 0, buff.Length );
			return this;
		}

		public DataStream read( out Guid val )
		{
			// A GUID is always 16 raw bytes, in the order Guid.ToByteArray produces, which the
			// Guid(byte[]) constructor reads back.
			byte[] buff = new byte[16];
			Read( buff, 0, buff.Length );
			val = new Guid( buff );
			return this;
		}

		public DataStream write( Guid val )
		{
			byte[] buff = val.ToByteArray();
			Write( buff, 0, buff.Length );
			return this;
		}

		public DataStream read( out Guid? val )
		{
			bool exists;
			read( out exists );
			if( exists )
			{
				Guid out_val;
				read( out out_val );
				val = out_val;
			}
			else
				val = null;
			return this;
		}
		public DataStream write( Guid? val )
		{
			write( val != null );
			if( val != null ) this.write( (Guid)val );
			return this;
		}

		public DataStream read( out DateTime val )
		{
			long ticks;
			read( out ticks );
			// Ticks are treated as UTC, matching the write side, so the Kind of the read value is
			// always Utc.
			val = new DateTime( ticks, DateTimeKind.Utc );
			return this;
		}
		public DataStream write( DateTime val )
		{
			// Converts to UTC before taking ticks; a Local value comes back shifted to UTC, and an
			// Unspecified one is treated as local by ToUniversalTime.
			write( val.ToUniversalTime().Ticks );
			return this;
		}

		public DataStream read( out DateTime? val )
		{
			bool exists;
			read( out exists );
			if( exists )
			{
				DateTime out_val;
				read( out out_val );
				val = out_val;
			}
			else
				val = null;
			return this;
		}
		public DataStream write( DateTime? val )
		{
			write( val != null );
			if( val != null ) this.write( (DateTime)val );
			return this;
		}

		public DataStream read( out TimeSpan val )
		{
			long ticks;
			read( out ticks );
			// A TimeSpan round-trips exactly as its signed tick count.
			val = TimeSpan.FromTicks( ticks );
			return this;
		}
		public DataStream write( TimeSpan val )
		{
			// Returns the chained result of the long write directly.
			return write( val.Ticks );
		}

		public DataStream read( out TimeSpan? val )
		{
			bool exists;
			read( out exists );
			if( exists )
			{
				TimeSpan out_val;
				read( out out_val );
				val = out_val;
			}
			else
				val = null;
			return this;
		}

		public DataStream write( TimeSpan? val )
		{
			write( val != null );
			if( val != null ) this.write( (TimeSpan)val );
			return this;
		}

		public DataStream read( Readable val )
		{
			// The object decodes its own fields from this stream, so the order is whatever its
			// Read implementation uses.
			val.Read( this );
			return this;
		}

		public DataStream read( IDictionary<int, string> dictionary )
		{
			int count;
			// An int count prefix, then key and value pairs; a count of zero or less reads
			// nothing.
			read( out count );
			for( int i = 0; i < count; i++ )
			{
				int key;
				string val;
				read( out key );
				read( out val );
				// The indexer is used, so a repeated key overwrites the earlier entry instead of
				// throwing, and existing entries are kept rather than cleared.
				dictionary[key] = val;
			}
			return this;
		}
		public DataStream read( IDictionary<long, string> dictionary )
		{
			int count;
			read( out count );
			for( int i = 0; i < count; i++ )
			{
				long key;
				string val;
				read( out key );
				read( out val );
				dictionary[key] = val;
			}
			return this;
		}
		public DataStream read<TValue>( IDictionary<int, TValue> dictionary ) where TValue : Streamable, new()
		{
			int count;
			read( out count );
			for( int i = 0; i < count; i++ )
			{
				int key;
				// Each value is created with its parameterless constructor and then filled from
				// the stream.
				TValue val = new TValue();
				read( out key );
				read( val );
				dictionary[key] = val;
			}
			return this;
		}
		public DataStream read<TValue>( IDictionary<long, TValue> dictionary ) where TValue : Streamable, new()
		{
			int count;
			read( out count );
			for( int i = 0; i < count; i++ )
			{
				long key;
				TValue val = new TValue();
				read( out key );
				read( val );
				dictionary[key] = val;
			}
			return this;
		}

		public DataStream write( Writable val )
		{
			// The object encodes itself; the returned instance is this stream, whatever Write
			// does.
			val.Write( this );
			return this;
		}
		
		public DataStream write( IDictionary<int, string> dictionary )
		{
			// The count is the dictionary's Count, and pairs follow in the dictionary's
			// enumeration order.
			write( dictionary.Count );
			foreach( var pair in dictionary )
			{
				write( pair.Key );
				write( pair.Value );
			}
			return this;
		}
		public DataStream write( IDictionary<long, string> dictionary )
		{
			write( dictionary.Count );
			foreach( var pair in dictionary )
			{
				write( pair.Key );
				write( pair.Value );
			}
			return this;
		}
		public DataStream write<TValue>( IDictionary<int, TValue> dictionary ) where TValue : Streamable, new()
		{
			write( dictionary.Count );
			foreach( var pair in dictionary )
			{
				write( pair.Key );
				// The cast selects the Writable overload so the value serializes itself.
				write( (Writable)pair.Value );
			}
			return this;
		}
		public DataStream write<TValue>( IDictionary<long, TValue> dictionary ) where TValue : Streamable, new()
		{
			write( dictionary.Count );
			foreach( var pair in dictionary )
			{
				write( pair.Key );
				write( (Writable)pair.Value );
			}
			return this;
		}

		public DataStream read(List<string> vals) {
			// The list is cleared first, so it ends up holding only what was read.
			vals.Clear();
			int count;
			read(out count);
			for (int i = 0; i < count; i++) {
				string val;
				read(out val);
				vals.Add(val);
			}
			return this;
		}
		
		public DataStream write(List<string> vals) {
			write(vals.Count);
			vals.ForEach(delegate(string item) { write(item); });
			return this;
		}
		
		public DataStream read<T>( out List<T> vals ) where T : Streamable, new()
		{
			vals = new List<T>();
			// Delegates to the ICollection overload, which clears and fills the new list.
			return read( (ICollection<T>)vals );
		}
		public DataStream read<T>( ICollection<T> vals ) where T : Streamable, new()
		{
			vals.Clear();
			int count;
			read( out count );
			for( int i = 0; i < count; i++ )
			{
				T val = new T();
				read( val );
				vals.Add( val );
			}
			return this;
		}
		/// <summary>
		/// A generic type argument reads elements through Generate, which creates each instance
		/// from the stream data, so the element type is decided by the data.
		/// </summary>
		public DataStream read<BT, K, KH, T>(ICollection<T> vals) where BT : AutoInstantiableStreamableVersioned<K, BT, KH> where KH : AutoInstantiableStreamableVersioned<K,BT,KH>.KeyHelperBase, new() where T : BT{
			vals.Clear();
			int count;
			read(out count);
			for (int i = 0; i < count; i++) {
				// The cast goes through object because Generate returns the base type and the
				// compiler does not allow a direct cast to a type parameter.
				var temp = (T)(object)AutoInstantiableStreamableVersioned<K, BT, KH>.Generate(this);
				vals.Add(temp);
			}
			return this;
		}
		/// <summary>
		/// The writer emits only the count and each element, matching the ICollection reader.
		/// </summary>
		public DataStream write<T>( ICollection<T> vals ) where T : Streamable, new()
		{
			write( vals.Count );
			foreach( T val in vals )
				write( val );
			return this;
		}
		public DataStream write<BT, K, KH, T>(ICollection<T> vals) where BT : AutoInstantiableStreamableVersioned<K, BT, KH> where KH : AutoInstantiableStreamableVersioned<K,BT,KH>.KeyHelperBase, new() where T : BT {
			write(vals.Count);
			// Each element writes itself through its Writable implementation, matching what
			// Generate consumes.
			foreach (T val in vals)
				write((Writable)val);
			return this;
		}

		/// <summary>
		/// Allocates a fresh list, then reuses the clearing overload to fill it.
		/// </summary>
		public DataStream read( out List<UInt16> vals )
		{
			vals = new List<UInt16>();
			return read( vals );
		}
		public DataStream read(List<UInt16> vals)
		{
			vals.Clear();
			int count;
			read(out count);
			for (int i = 0; i < count; i++)
			{
				UInt16 val;
				read(out val);
				vals.Add(val);
			}
			return this;
		}
		public DataStream write(List<UInt16> vals)
		{
			write(vals.Count);
			vals.ForEach(delegate(UInt16 item) { write(item); });
			return this;
		}

		public DataStream write( List<Int16> vals )
		{
			write( vals.Count );
			vals.ForEach( delegate( Int16 item ) { write( item ); } );
			return this;
		}

		public DataStream read( out List<Int16> vals )
		{
			vals = new List<Int16>();
			return read( vals );
		}
		public DataStream read(List<Int16> vals)
		{
			vals.Clear();
			int count;
			read(out count);
			for (int i = 0; i < count; i++)
			{
				Int16 val;
				read(out val);
				vals.Add(val);
			}
			return this;
		}

		public DataStream read(out List<int> vals) {
			vals = new List<int>();
			return read(vals);
		}
		public DataStream read(List<int> vals) {
			vals.Clear();
			int count;
			read(out count);
			for (int i = 0; i < count; i++) {
				int val;
				read(out val);
				vals.Add(val);
			}
			return this;
		}
		public DataStream write(List<int> vals) {
			write(vals.Count);
			foreach (int val in vals)
				write(val);
			return this;
		}

		public DataStream read(out List<long> vals) {
			vals = new List<long>();
			return read(vals);
		}
		public DataStream read(List<long> vals) {
			vals.Clear();
			int count;
			read(out count);
			for (int i = 0; i < count; i++) {
				long val;
				read(out val);
				vals.Add(val);
			}
			return this;
		}
		public DataStream write(List<long> vals) {
			write(vals.Count);
			foreach (long val in vals)
				write(val);
			return this;
		}

		public DataStream read( out HashSet<int> vals )
		{
			int count;
			read( out count );
			// A negative count is the null marker written by the matching write, so this overload
			// returns null rather than an empty set.
			if(count < 0)
			{
				vals = null;
				return this;
			}
			vals = new HashSet<int>();
			for( int i = 0; i < count; i++ )
			{
				int val;
				read( out val );
				vals.Add( val );
			}
			return this;
		}
		/// <summary>
		/// This overload has no null marker: a negative count runs the loop zero times and leaves
		/// the set empty.
		/// </summary>
		public DataStream read( HashSet<int> vals )
		{
			vals.Clear();
			int count;
			read( out count );
			for( int i = 0; i < count; i++ )
			{
				int val;
				read( out val );
				// HashSet.Add ignores duplicates, so the set can end up smaller than the stored
				// count.
				vals.Add( val );
			}
			return this;
		}
		public DataStream write( HashSet<int> vals )
		{
			if( vals == null )
			{
				// Null is written as a count of -1, which only the out overloads turn back into
				// null.
				write( -1 );
				return this;
			}
			write( vals.Count );
			foreach( int val in vals )
				write( val );
			return this;
		}

		public DataStream read( out HashSet<long> vals )
		{
			int count;
			read( out count );
			// Same negative-count null convention as the int set reader.
			if(count < 0)
			{
				vals = null;
				return this;
			}
			vals = new HashSet<long>();
			for( int i = 0; i < count; i++ )
			{
				long val;
				read( out val );
				vals.Add( val );
			}
			return this;
		}
		public DataStream read( HashSet<long> vals )
		{
			vals.Clear();
			int count;
			read( out count );
			for( int i = 0; i < count; i++ )
			{
				long val;
				read( out val );
				vals.Add( val );
			}
			return this;
		}
		public DataStream write( HashSet<long> vals )
		{
			if( vals == null )
			{
				// The count prefix is an int even though the elements are long.
				write( -1 );
				return this;
			}
			write( vals.Count );
			foreach( long val in vals )
				write( val );
			return this;
		}
	}
}
