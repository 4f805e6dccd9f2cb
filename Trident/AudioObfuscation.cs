using System;
using System.Collections;

namespace Trident
{
	public class AudioObfuscation
	{
		private static int[] OBFUSCATE_TABLE = new int[]
			{ 
				0,  3,  6,  9, 12, 15, 18, 21, 24, 27, 30, 33, 36, 39, 41, 43, 45, 47,
				1,  4,  7, 10, 13, 16, 19, 22, 25, 28, 31, 34, 37, 40, 42, 44, 46, 48,
				2,  5,  8, 11, 14, 17, 20, 23, 26, 29, 32, 35, 38
			};

		private static int[] DEOBFUSCATE_TABLE = new int[]
			{
				0, 18, 36,
				1, 19, 37,
				2, 20, 38,
				3, 21, 39,
				4, 22, 40,
				5, 23, 41,
				6, 24, 42,
				7, 25, 43,
				8, 26, 44,
				9, 27, 45,
				10, 28, 46,
				11, 29, 47,
				12, 30, 48,
				13, 31, 14,
				32, 15, 33,
				16, 34, 17,
				35
			};

		/// <summary>
		/// Index j maps to 7 - j, so bit 0 of a group swaps with bit 7; the packing passes reuse it
		/// so that position j sets the bit worth 2^(7-j), for example j = 0 gives 128.
		/// </summary>
		private static int[] BYTE_LOOKUP = new int[] { 7, 6, 5, 4, 3, 2, 1, 0 };

		public static byte[] DeObfuscate(BitArray audio)
		{
			byte[] bytes = new byte[7];
			BitArray tmp2 = new BitArray(audio.Length);

			for (int i = 0; i < 7; i++)
			{
				// The seventh group holds only bit 48, so it is copied without reversal; audio
				// must hold at least 49 bits.
				if (i == 6)
				{
					tmp2[48] = audio[48];
				}
				else
				{
					for (int j = 0; j < 8; j++)
					{
						tmp2[(i * 8) + BYTE_LOOKUP[j]] = audio[(i * 8) + j];
					}
				}
			}

			BitArray tmp3 = new BitArray(tmp2.Length);
			for (int i = 0; i < DEOBFUSCATE_TABLE.Length; i++)
			{
				tmp3[i] = tmp2[DEOBFUSCATE_TABLE[i]];
			}

			for (int i = 0; i < 7; i++)
			{
				if (i == 6)
				{
					if (tmp3[48])
						bytes[i] = (byte)128;
					else
						bytes[i] = (byte)0;
				}
				else
				{
					for (int j = 0; j < 8; j++)
					{
						if (tmp3[(i * 8) + j])
						{
							bytes[i] |= (byte)Math.Pow(2, BYTE_LOOKUP[j]);
						}
					}
				}
			}

			return bytes;
		}

		public static byte[] DeObfuscate(byte[] audio)
		{
			byte[] bytes = new byte[audio.Length];
			BitArray tmp = new BitArray(audio);
			BitArray tmp2 = new BitArray(tmp.Length);

			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 8; j++)
				{
					tmp2[(i * 8) + BYTE_LOOKUP[j]] = tmp[(i * 8) + j];
				}
			}

			BitArray tmp3 = new BitArray(tmp2.Length);
			string bits = "";
			for (int i = 0; i < DEOBFUSCATE_TABLE.Length; i++)
			{
				tmp3[i] = tmp2[DEOBFUSCATE_TABLE[i]];

				if (tmp3[i])
					bits += "1";
				else
					bits += "0";
			}

			Console.WriteLine("BITS: " + bits);

			// tmp3 is set only up to index 48, so byte 6 ends up as 128 or 0, as in the BitArray
			// overload; audio needs at least 7 bytes.
			for (int i = 0; i < 7; i++)
			{
				for (int j = 0; j < 8; j++)
				{
					if (tmp3[(i * 8) + j])
					{
						bytes[i] |= (byte)Math.Pow(2, BYTE_LOOKUP[j]);
					}
				}
			}

			return bytes;
		}
	}
}
