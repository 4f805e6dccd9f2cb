/*
 * Holds a network id, a network-enabled flag and a talk path count, in a fixed binary layout: a
 * 4-byte id, a 1-byte flag, then a 2-byte count. Encode and Decode must keep this same order. Each
 * read of Properties builds a new feature map through the factory.
 */
using System.IO;
using Trident;

namespace SytaDor.Features
{
    public class NtiLegacyFeatures
    {
        public int NetworkId = -1;
        public bool IsNetworkEnabled;
        public int NoTalkPaths;

        public NtiFeatureProperties Properties
        {
            get
            {
                NtiFeatureProperties properties = new NtiFeatureProperties();
                NtiFeatureFactory factory = new NtiFeatureFactory();

                properties.PropertiesDict = factory.GetFeaturesFromFirmwareFeatures(this);
                return properties;
            }
        }



        public void Encode(Stream s)
        {
            // The default id of -1 is cast to uint and written as 0xFFFFFFFF. Decode casts it back
            // to int, which gives -1 again.
            ByteShift.PutUint32((uint)NetworkId, s);
            s.WriteByte((byte)(IsNetworkEnabled ? 1 : 0));
            // The cast keeps only the low 16 bits of NoTalkPaths.
            ByteShift.PutUint16((ushort)NoTalkPaths, s);
        }

        public void Decode(Stream s)
        {
            NetworkId = (int)ByteShift.GetUint32(s);
            // Only a byte equal to 1 reads as enabled. Any other value, including the -1 that
            // ReadByte returns at end of stream, reads as false.
            IsNetworkEnabled = (s.ReadByte() == 1);
            NoTalkPaths = ByteShift.GetUint16(s);
        }
    }
}
