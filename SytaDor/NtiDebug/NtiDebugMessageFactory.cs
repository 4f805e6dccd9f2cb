/*
 * Rebuilds debug messages from a byte stream that may arrive in chunks of any size. Process passes
 * each byte through a state machine that collects a 5-byte header (a 2-byte op code and a 3-byte
 * length), checks the header's 2-byte CRC, gathers the body and then checks the body CRC. Frames
 * that pass go to ProcessMessage, which creates and decodes the matching message type and queues
 * it in MsgList for the caller to drain. The state and partial buffers live in fields, so a frame
 * split across calls resumes where it stopped.
 */
using System.Collections.Generic;
using System.IO;
using Trident;
using NtiDebugMessage = SytaDor.MelderiaDebug.MelderiaDebugMessage;

namespace SytaDor.NtiDebug
{
    public class NtiDebugMessageFactory
    {
        /// <summary>
        /// The states follow the wire order: op code, length, header CRC, body, body CRC; a frame
        /// with a 3-byte body totals 5 + 2 + 3 + 2 = 12 bytes.
        /// </summary>
        private enum NdmfState
        {
            OP_CODE1,
            OP_CODE2,
            LEN1,
            LEN2,
            LEN3,
            HCRC1,
            HCRC2,
            BODY,
            BCRC1,
            BCRC2
        }

        private NdmfState state;
        private int opCode;
        private int len;
        private int crc16;
        private MemoryStream header = new MemoryStream();
        private MemoryStream body = new MemoryStream();

        public Queue<NtiDebugMessage> MsgList = new Queue<NtiDebugMessage>();

        public NtiDebugMessageFactory()
        {
        }

        /// <summary>
        /// Scans buf from index start up to, but not including, index len, so len acts as an end
        /// index. Returns true if any frame passed its checks during this call, even when its op
        /// code is unknown and nothing was queued.
        /// </summary>
        public bool Process(byte[] buf, int start, int len)
        {
            bool messageReceived = false;

            for (int i = start; i < len; i++)
            {
                switch (state)
                {
                    case NdmfState.OP_CODE1:
                        header.WriteByte(buf[i]);
                        state = NdmfState.OP_CODE2;
                        break;

                    case NdmfState.OP_CODE2:
                        header.WriteByte(buf[i]);
                        state = NdmfState.LEN1;
                        break;

                    case NdmfState.LEN1:
                        header.WriteByte(buf[i]);
                        state = NdmfState.LEN2;
                        break;

                    case NdmfState.LEN2:
                        header.WriteByte(buf[i]);
                        state = NdmfState.LEN3;
                        break;

                    case NdmfState.LEN3:
                        header.WriteByte(buf[i]);
                        state = NdmfState.HCRC1;
                        break;

                    case NdmfState.HCRC1:
                        // CRC bytes arrive high byte first.
                        crc16 = buf[i] << 8;
                        state = NdmfState.HCRC2;
                        break;

                    case NdmfState.HCRC2:
                        crc16 |= buf[i];
                        // On a bad header CRC the state and the header reset, so later
                        // bytes start a new header.
                        if (ByteShift.GetCrc16CCITT(header.ToArray()) != crc16)
                        {
                            // The byte after a failed header CRC is taken as the first op code
                            // byte; no search is made for the start of a frame.
                            state = NdmfState.OP_CODE1;
                            header = new MemoryStream();
                        }
                        else
                        {
                            header.Position = 0;
                            opCode = ByteShift.GetUint16(header);
                            this.len = ByteShift.GetUint24FromBuf(header);

                            // A zero-length message has no body and no body CRC, so it completes
                            // as soon as the header CRC passes.
                            if (0 == this.len)
                            {
                                messageReceived = true;
                                ProcessMessage();
                                state = NdmfState.OP_CODE1;
                                header = new MemoryStream();
                            }
                            else
                            {
                                body.SetLength(0);
                                state = NdmfState.BODY;
                            }
                        }
                        break;

                    case NdmfState.BODY:
                        body.WriteByte(buf[i]);
                        // len is at least 1 here, so the body holds at least one byte before the
                        // body CRC is read.
                        if (this.len == body.Length)
                        {
                            state = NdmfState.BCRC1;
                        }
                        break;

                    case NdmfState.BCRC1:
                        crc16 = buf[i] << 8;
                        state = NdmfState.BCRC2;
                        break;

                    case NdmfState.BCRC2:
                        crc16 |= buf[i];
                        // A body that fails its CRC is dropped without any notice; in both cases
                        // the parser then resets for the next frame.
                        if (ByteShift.GetCrc16CCITT(body.ToArray()) == crc16)
                        {
                            messageReceived = true;
                            ProcessMessage();
                        }
                        state = NdmfState.OP_CODE1;
                        body = new MemoryStream();
                        header = new MemoryStream();
                        break;
                }
            }    
            return messageReceived;
        }

        void ProcessMessage()
        {
            body.Position = 0;
            NtiDebugMessage dbgMsg = null;

            switch (opCode)
            {
                case NdmSendText.OP_CODE:
                    dbgMsg = new NdmSendText();
                    break;

                case NdmErrorLogResp.OP_CODE:
                    dbgMsg = new NdmErrorLogResp();
                    break;

                case NdmGenerateUnits.OP_CODE:
                    dbgMsg = new NdmGenerateUnits();
                    break;
            }

            // Op codes other than the three listed are ignored; the message decodes from body,
            // which holds exactly len bytes and no CRC.
            if (dbgMsg != null)
            {
                dbgMsg.Decode(body, len);
                MsgList.Enqueue(dbgMsg);
            }
        }
    }
}
