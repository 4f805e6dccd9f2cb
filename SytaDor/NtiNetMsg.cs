namespace SytaDor
{
    using System;

    /// <summary>
    /// This is the base class of all NNM network message
    /// </summary>
    public abstract class NtiNetMsg : INtiNetMsgElement
    {
        #region Input/Output Controller
        public const int OP_CODE_NNM_GLOBAL_CONFIG_DOWNLOAD = 0x004b;
        public const int OP_CODE_NNM_GLOBAL_CONFIG_UPLOAD = 0x004c;
        public const int OP_CODE_NNM_CLIENT_CRYPTO_REQ = 0x00d3;
        public const int OP_CODE_NNM_CLIENT_CRYPTO_RESP = 0x00d4;
        public const int OP_CODE_NNM_FILE_XFER_PREP_STATUS = 0x310;
        public const int OP_CODE_NNM_FGPS_START = 0x0400; // 1024
        public const int OP_CODE_NNM_FGPS_STOP = 0x0401;// 1025
        public const int OP_CODE_NNM_FGPS_CHANNEL_RESP = 0x0402;// 1026
        public const int OP_CODE_NNM_FGPS_FRAME_REQUEST = 0x0403;// 1027
        public const int OP_CODE_NNM_FGPS_FRAME_REPORT = 0x0404; // 1028
        public const int OP_CODE_NNM_FGPS_CHANNEL_REMOVED = 0x0405; // 1029
        public const int OP_CODE_NNM_FGPS_FIND_USER = 0x0406; // 1030
        public const int OP_CODE_NNM_FGPS_FIND_USER_RESPONSE = 0x0407; // 1031
        public const int OP_CODE_NNM_FGPS_LOG_CLEAR = 0x0408; // 1032
        public const int OP_CODE_NNM_FGPS_LOG_REQUEST = 0x0409; // 1033
        public const int OP_CODE_NNM_FGGS_CHANNEL_ADDED = 0x040a; // 1034

        public const int OP_CODE_NNM_FILE_XFER_CONFIG_HDR = 0x8185;
        public const int OP_CODE_NNM_LOCK_UR_REQUEST = 0xE006;

        #endregion Input/Output Controller

        /// <summary>
        /// Opcodes the file upload waits for, under their protocol names.
        /// </summary>
        public static class MsgCodes
        {
            public const int MSG_COM_FILE_BLOCK_REQ_NUM = FileXfer.NnmFileBlockReq.OP_CODE;
            public const int MSG_COM_FILE_XFER_COMPLETE_NUM = FileXfer.NnmFileXferComplete.OP_CODE;
            public const int OP_CODE_ACK = NnmAck.OP_CODE;
        }

        public Tuuid MessageId = new Tuuid();

        // Flags for event persistence and acknowledgment
        public byte Flags;

        // The length of the message in bytes
        public int Length; // length of message in bytes, including header

        // Is this Message Persist-able?
        public bool Persistmsg;

        /// <summary>
        /// Not used by any member shown here. Its meaning comes from callers.
        /// </summary>
        public bool PersistForever;

        // For persisted events, sequencing counter
        public int PersistAttempts = UInt16.MaxValue;

        // epoch time msecs when we should next try to send the event
        public long NextTryTime;

        public long TotAttempts;

        // epoch time msecs when we first queued this event
        public long StartTime;

        public String NtiSiteKey = "";

        #region Flags Property

        public static int PERSIST_FLAG = 0x01;
        public static int ACK_REQUIRED_FLAG = 0x02;
        public static int I18N_FLAG = 0x04;

        /// <summary>
        /// Maps to bit I18N_FLAG of Flags. Setting or clearing it leaves the persist and ack bits
        /// untouched.
        /// </summary>
        public bool IsI18N
        {
            get { return ((Flags & I18N_FLAG) == I18N_FLAG); }

            set
            {
                if (value)
                {
                    Flags |= (byte)I18N_FLAG;
                }
                else
                {
                    Flags &= (byte)~I18N_FLAG;
                }
            }
        }

        #endregion Flags Property

        public abstract int OpCode { get; }
        public abstract void Accept(INtiNetMsgElementVisitor visitor);
        /// <summary>
        /// The stated field sizes add up to 25, but the value is 23.
        /// </summary>
        public const int HEADER_LEN = 23;  // opcode(2) + Version(2) + Length(4) + Tuuid(16) + Flags(1) = 25 - 2
    }
}
