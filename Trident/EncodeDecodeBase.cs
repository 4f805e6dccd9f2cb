/*
 * Writes an object's version as a 16-bit value at the start of a stream and reads it back into
 * Version for subclasses.
 */
using System;
using System.IO;

namespace Trident
{
	public abstract class EncodeDecodeBase
	{
		private int objectVersion;

		public int Version
		{
			get { return objectVersion; }
			protected set { objectVersion = value; }
		}

		public virtual void Encode(Stream s, int version)
		{
			Version = version;
			ByteShift.PutUint16(Version, s);
		}

		public virtual void Decode(Stream s)
		{
			Version = ByteShift.GetUint16(s);
		}
	}
}
