using System;
using System.IO;

namespace Trident
{
    /// <summary>
    /// Block cipher on 64-bit blocks with a 128-bit key made of four uints and a configurable
    /// delta. Encrypt and Decrypt only invert each other when both use the same key and delta.
    /// </summary>
    public class Tea
    {
        public uint DELTA { get { return delta; } set { delta = value; } }
        public uint[] KEY { get { return key; } set { key = value; } }

        /// <summary>
        /// Default round constant, replaced by the constructor.
        /// </summary>
        private uint delta = 0x9E3779B9;
        private uint[] key = new uint[4];

        public Tea(uint delta, uint keyA, uint keyB, uint keyC, uint keyD)
        {
            this.delta = delta;
            key[0] = keyA;
            key[1] = keyB;
            key[2] = keyC;
            key[3] = keyD;
        }

        /// <summary>
        /// This function converts the array of int type consisting of the values in the KEY array into a byte array, and
        /// returns it.
        /// </summary>
        public byte[] GetKeyBytes()
        {
            MemoryStream outStream = new MemoryStream();

            foreach(uint value in KEY)
            {
                try
                {
                    // Each exception is printed and skipped, so the returned array can be shorter
                    // than all four key words.
                    ByteShift.PutUint32(value, outStream);
                }
                catch(Exception exc)
                {
                    Console.WriteLine(exc.ToString());
                }
            }//end foreach
            return outStream.ToArray();
        }//end GetKeyBytes

        /// <summary>
        /// This function sets the four elements of the encryption key array to the values specified here.
        /// </summary>
        public void SetKey(uint keyA, uint keyB, uint keyC, uint keyD)
        {
            key[0] = keyA;
            key[1] = keyB;
            key[2] = keyC;
            key[3] = keyD;
        }//end SetKey

        /// <summary>
        /// This function sets the delta variable to the value specified here.
        /// </summary>
        public void SetDelta(uint delta)
        {
            this.delta = delta;
        }//end SetDelta

        /// <summary>
        /// This function encrypts the 64-bit integer value. It returns a 64-bit encrypted value.
        /// </summary>
        public ulong Encrypt(ulong val)
        {
            // Packs the value big-endian into one 8-byte block and unpacks the result the same
            // way.
            ulong longret = 0;

            //create a byte array to hold the input value
            byte[] clearby = new byte[8];

            //copy the val into the byte array in Big Endian order
            ByteShift.PutULongInBuff(clearby, 0, val, ProcType.BigEndian);

            //perform the encryption and convert the resulting byte array back to an ulong
            longret = ByteShift.GetULongFromBuff(this.Encrypt(clearby), 0, ProcType.BigEndian);

            //return the encrypted ulong
            return longret;
        }//end Encrypt

        /// <summary>
        /// This function encrypts an array of clear bytes. It returns an array of encrypted bytes.
        /// </summary>
        public byte[] Encrypt(byte[] clear)
        {

            // Reads exactly bytes 0 to 7 of clear; a shorter array throws and any extra bytes are
            // ignored.
            uint[] ret = new uint[2];

            //array to hold encrypted values
            byte[] encby = new byte[8];

            //4 byte temporary storage variables
            byte[] tclear = new byte[4];
            byte[] tclear1 = new byte[4];

            uint y = 0, z = 0, sum = 0;

            //copy encryption values into local variables to be consistent with code from slides
            uint n = this.key[0];
            uint o = this.key[1];
            uint p = this.key[2];
            uint q = this.key[3];

            //copy 4 bytes into first temp, and copy the last 4 bytes into second temp
            for(int i = 0; i < 4; i++)
            {
                tclear[i] = clear[i];
            }
            for(int i = 0; i < 4; i++)
            {
                tclear1[i] = clear[i + 4];
            }

            //copy to unsigned ints for use in encryption
            y = ByteShift.GetUIntFromBuff(tclear, 0, ProcType.BigEndian);
            z = ByteShift.GetUIntFromBuff(tclear1, 0, ProcType.BigEndian);

            //perform the encryption algorithm
            for(int i = 0; i < 32; i++)
            {
                sum += delta;
                y += ((z << 4) + n) ^ (z + sum) ^ ((z >> 5) + o);
                z += ((y << 4) + p) ^ (y + sum) ^ ((y >> 5) + q);
            }

            //copy back while trimming off extra sign extended 1s
            ret[0] = y & 0xffffffff;
            ret[1] = z & 0xffffffff;

            //convert back to a byte array

            //loop through the 64 bit array of ret
            for(int i = 0; i < 2; i++)
            {
                //loop through each 32 bit array, copying over each byte, starting from the highest order byte
                int idx = 0;

                // Writes the two words back big-endian, so byte 0 is the top byte of y.
                for(int j = 24; idx < 4; idx++, j -= 8)
                {
                    encby[idx + i * 4] = (byte)((ret[i] & (255 << j)) >> j);
                }

            }

            //return the encryption byte array
            return encby;
        }

        /// <summary>
        /// This function decrypts an array of encrypted bytes. It returns a byte array of clear text bytes.
        /// </summary>
        public byte[] Decrypt(byte[] clear)
        {

            //array for storing bytes
            uint[] ret = new uint[2];

            //array for storing clear bytes
            byte[] clby = new byte[8];

            //array for storing encrypted bytes temporarily
            uint[] encby = new uint[2] {0, 0};

            // delta * 32 wraps modulo 2^32, giving exactly the sum Encrypt holds after its 32
            // rounds.
            uint y, z, sum = delta * 32;

            //loop through the two byte arrays
            for(int i = 0; i < 2; i++)
            {
                //loop through each array of four bytes, in big endian order
                int idx = 0;
                int j = 24;
                // Reassembles big-endian words from bytes 0 to 7, matching Encrypt's output
                // layout.
                for(; idx < 4; idx++, j -= 8)
                {
                    encby[i] |= ((uint)(255 & clear[idx + i * 4])) << j;
                }
            }

            //copy encryption values into local variables to be consistent with code from slides
            uint n = this.key[0];
            uint o = this.key[1];
            uint p = this.key[2];
            uint q = this.key[3];

            //perform the decryption algorithm
            y = encby[0];
            z = encby[1];

            // Undoes the rounds in reverse order: z first, then y, then steps sum back.
            for(int i = 0; i < 32; i++)
            {
                z -= (((y << 4) + p) ^ (y + sum) ^ ((y >> 5) + q));
                y -= (((z << 4) + n) ^ (z + sum) ^ ((z >> 5) + o));
                sum -= delta;
            }

            //copy back while trimming off extra sign extended 1s
            ret[0] = y & 0xffffffff;
            ret[1] = z & 0xffffffff;

            //loop through the long array "ret"
            for(int i = 0; i < 2; i++)
            {
                //loop through each int array, converting the bytes into BigEndian
                int idx = 0;
                int j = 24;
                for(; idx < 4; idx++, j -= 8)
                {
                    clby[idx + i * 4] = (byte)(((ret[i] & (255 << j)) >> j));
                }
            }

            return clby;
        }
    }//end class
}
