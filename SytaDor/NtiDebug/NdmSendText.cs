/*
 * Debug message with op code 0x02 that carries ASCII text, encoded as a 16-bit length, then the
 * text bytes, then a CRC16-CCITT over those two parts.
 */
using System.IO;
using System.Text;
using Trident;
using NtiDebugMessage = SytaDor.MelderiaDebug.MelderiaDebugMessage;

namespace SytaDor.NtiDebug
{
    public class NdmSendText : NtiDebugMessage
    {
        public const int OP_CODE = 0x02;
        public string Text;

        /// <summary>
        /// MessageFactory ctor
        /// </summary>
        public NdmSendText()
        {
        }

        /// <summary>
        /// Request ctor
        /// </summary>
        /// <param name="text">Text</param>
        public NdmSendText(string text)
        {
            Text = text;
        }

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Encode(Stream s)
        {
            // The two extra bytes are the 16-bit length prefix, so for "hi" Len is 4; Text must be
            // set, because a null Text throws here.
            Len = Text.Length + 2;

            base.Encode(s);

            // Feed body to MemoryStream to calc CRC
            MemoryStream ms = new MemoryStream();
            ByteShift.PutUint16(Text.Length, ms);
            // ASCII encoding turns each non-ASCII character into one '?' byte, so the byte count
            // still equals Text.Length.
            ms.Write(ASCIIEncoding.ASCII.GetBytes(Text), 0, Text.Length);
            s.Write(ms.ToArray(), 0, (int) ms.Length);

            // The CRC covers the length prefix and the text, but nothing that base.Encode wrote.
            ByteShift.PutUint16(ByteShift.GetCrc16CCITT(ms.ToArray()), s);
        }

        public override void Decode(Stream s, int len)
        {
            base.Decode(s, len);
            int textLen = ByteShift.GetUint16(s);
            byte[] textBuf = new byte[textLen];
            s.Read(textBuf, 0, textLen);
            Text = ASCIIEncoding.ASCII.GetString(textBuf);
        }
    }
}
