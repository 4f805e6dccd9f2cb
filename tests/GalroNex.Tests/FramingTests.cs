using System.IO;
using System.Text;
using Trident;
using Xunit;

namespace GalroNex.Tests
{
    public class FramingTests
    {
        [Fact]
        public void BigEndianIntegersAreWrittenMostSignificantByteFirstAndReadBack()
        {
            var s = new MemoryStream();
            ByteShift.PutUint16(0x1234, s);
            ByteShift.PutUint24InBuf(0xABCDEF, s);
            ByteShift.PutUint32(0x01020304, s);
            Assert.Equal(new byte[] { 0x12, 0x34, 0xAB, 0xCD, 0xEF, 0x01, 0x02, 0x03, 0x04 }, s.ToArray());

            s.Position = 0;
            Assert.Equal(0x1234, ByteShift.GetUint16(s));
            Assert.Equal(0xABCDEF, ByteShift.GetUint24FromBuf(s));
            Assert.Equal(0x01020304, ByteShift.GetUint32(s));
        }

        [Fact]
        public void Crc16CcittUsesPolynomial1021WithZeroStartAndInvertedResult()
        {
            // CRC-16/XMODEM of "123456789" is 0x31C3; the framing inverts it.
            Assert.Equal(0xCE3C, ByteShift.GetCrc16CCITT(Encoding.ASCII.GetBytes("123456789")));
            // Over a slice of a larger buffer only the slice counts; no bytes give the inverted start.
            Assert.Equal(0xCE3C, ByteShift.GetCrc16CCITT(Encoding.ASCII.GetBytes("xx123456789yy"), 2, 9));
            Assert.Equal(0xFFFF, ByteShift.GetCrc16CCITT(new byte[0]));
        }
    }
}
