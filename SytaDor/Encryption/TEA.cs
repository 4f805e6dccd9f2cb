/*
 * Encrypts one 8-byte block with a 32-round TEA-style cipher whose four key words are read from
 * the static KEY array at each call.
 */
namespace SytaDor.Encryption
{
	public class Tea
	{
		public static uint[] KEY = new uint[4]{0x00000000, 0x00000000, 0x00000000, 0x00000000};
		static private uint DELTA = 0x511533E9;

		public byte[] Encrypt(byte[] clear)
		{			
			uint[] temp = new uint[2];
			byte[] message = new byte[8];
			byte[] first = new byte[4];
			byte[] last = new byte[4];

			uint occurTimes = 0x00000000;
			uint r0 = Tea.KEY[0];
			uint r1 = Tea.KEY[1];
			uint r2 = Tea.KEY[2];
			uint r3 = Tea.KEY[3];


			// Only the first 8 bytes of clear are read, and fewer than 8 throws
			// IndexOutOfRangeException.
			for (int i = 0; i < 4; ++i)
			{

				first[i] = clear[i];
			}

			for (int i = 0; i < 4; ++i)
			{

				last[i] = clear[i + 4];
			}
			uint low4Bytes = Trident.ByteShift.GetUIntFromBuff(first, 0, Trident.ProcType.BigEndian);
			uint high4Bytes = Trident.ByteShift.GetUIntFromBuff(last, 0, Trident.ProcType.BigEndian);

			// The sum grows before each round, so round 1 uses DELTA and round 32 uses 32 × DELTA,
			// wrapping modulo 2^32 in unchecked uint arithmetic.
			for (int j = 0; j < 32; j++)
			{

				occurTimes = occurTimes + Tea.DELTA;
				low4Bytes += ((high4Bytes << 4) + r0) ^ (high4Bytes + occurTimes) ^ ((high4Bytes >> 5) + r1);
				high4Bytes += ((low4Bytes << 4) + r2) ^ (low4Bytes + occurTimes) ^ ((low4Bytes >> 5) + r3);
			}

			temp[0] = low4Bytes & 0xffffffff;
			temp[1] = high4Bytes & 0xffffffff;


			// Writes each word most significant byte first, e.g. 0x12345678 becomes 12 34 56 78.
			for (int i = 0; i < temp.Length; i++)
			{
				int shift = 24;
				for (int j = 0; j < 4; j++)
				{
					message[j + i * 4] = (byte)((temp[i] & (0xff << shift)) >> shift);
					shift -= 8;
				}
			}

			return message;
		}
	}
}
