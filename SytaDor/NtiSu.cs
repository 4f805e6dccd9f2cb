namespace SytaDor
{
    using System;
    using System.Collections.Generic;
    /// <summary>
    /// This class defines a subscriber unit. 
    /// </summary>
    public class NtiSu : NtiUnitRecord
    {
        /// <summary>
        /// Integer constant specifying the NTI Record Type.
        /// </summary>
        public const int RECORD_TYPE = 1;

        /// <summary>
        /// The four flag ints each hold one byte of the unit's capability bits. The same bit value
        /// means a different flag depending on which int holds it. For example, 1 in LsbLowFlags is
        /// GPS, but 1 in LsbHighFlags is FCR.
        /// </summary>
        public int MultiGroupId;
        public int EmergencyRevertGroupId;
        public ulong TimeStamp;
        public int MsbHighFlags;
        public int MsbLowFlags;
        public int LsbHighFlags;
        public int LsbLowFlags;

        // Enhanced Registration
        public bool IsEnhancedRegistration
        {
            // ENHANCED_REGISTRATION is 0x10 within MsbLowFlags.
            get { return IsFlag(MsbLowFlags, ENHANCED_REGISTRATION); }
            set { MsbLowFlags = SetFlag(MsbLowFlags, ENHANCED_REGISTRATION, value); }
        }

        // 3P Data Calls
        public bool Enable3pDataCall
        {
            get { return IsFlag(MsbLowFlags, ENABLE_3P_DATA_CALLS); }
            set { MsbLowFlags = SetFlag(MsbLowFlags, ENABLE_3P_DATA_CALLS, value); }
        }

        /// <summary>
        /// EI is bit 2 of MsbLowFlags.
        /// </summary>
        public bool IsEi() { return IsFlag(MsbLowFlags, EI_FLAG); }
        public void SetEi(bool val) { MsbLowFlags = SetFlag(MsbLowFlags, EI_FLAG, val); }

        public bool IsEr() { return IsFlag(MsbLowFlags, ER_FLAG); }
        public void SetEr(bool val) { MsbLowFlags = SetFlag(MsbLowFlags, ER_FLAG, val); }

        //Outbound Interconnect flag
        public bool OutboudInterCon
        {
            get { return IsFlag(MsbLowFlags, OUTBOUND_INTERCONNECT); }
            set { MsbLowFlags = SetFlag(MsbLowFlags, OUTBOUND_INTERCONNECT, value); }
        }

        //Enable Fast GPS flag
        public bool IsEnableFgps
        {
            get { return IsFlag(MsbLowFlags, FAST_GPS); }
            set { MsbLowFlags = SetFlag(MsbLowFlags, FAST_GPS, value); }
        }

        // Unconfirmed GPS
        public bool IsEnableUnconfirmedGps
        {
            get { return IsFlag(MsbLowFlags, UNCONFIRMED_GPS); }
            set { MsbLowFlags = SetFlag(MsbLowFlags, UNCONFIRMED_GPS, value); }
        }

        public bool IsEmi() { return IsFlag(MsbLowFlags, EMI_FLAG); }
        public void SetEmi(bool val) { MsbLowFlags = SetFlag(MsbLowFlags, EMI_FLAG, val); }

        /// <summary>
        /// The DR, DI, RMR, RMI, RCI, CAI, NCI and FCR accessors all work on LsbHighFlags.
        /// </summary>
        public bool IsDr() { return IsFlag(LsbHighFlags, DR_FLAG); }
        public void SetDr(bool val) { LsbHighFlags = SetFlag(LsbHighFlags, DR_FLAG, val); }

        public bool IsDi() { return IsFlag(LsbHighFlags, DI_FLAG); }
        public void SetDi(bool val) { LsbHighFlags = SetFlag(LsbHighFlags, DI_FLAG, val); }

        public bool IsRmr() { return IsFlag(LsbHighFlags, RMR_FLAG); }
        public void SetRmr(bool val) { LsbHighFlags = SetFlag(LsbHighFlags, RMR_FLAG, val); }

        public bool IsRmi() { return IsFlag(LsbHighFlags, RMI_FLAG); }
        public void SetRmi(bool val) { LsbHighFlags = SetFlag(LsbHighFlags, RMI_FLAG, val); }

        public bool IsRci() { return IsFlag(LsbHighFlags, RCI_FLAG); }
        public void SetRci(bool val) { LsbHighFlags = SetFlag(LsbHighFlags, RCI_FLAG, val); }

        public bool IsCai() { return IsFlag(LsbHighFlags, CAI_FLAG); }
        public void SetCai(bool val) { LsbHighFlags = SetFlag(LsbHighFlags, CAI_FLAG, val); }


        public bool IsNci() { return IsFlag(LsbHighFlags, NCI_FLAG); }
        public void SetNci(bool val) { LsbHighFlags = SetFlag(LsbHighFlags, NCI_FLAG, val); }

        public bool IsFcr() { return IsFlag(LsbHighFlags, FCR_FLAG); }
        public void SetFcr(bool val) { LsbHighFlags = SetFlag(LsbHighFlags, FCR_FLAG, val); }

        /// <summary>
        /// The FCI, PCR, PCI, NWA, SWT, SWA, TEXT and GPS accessors all work on LsbLowFlags.
        /// </summary>
        public bool IsFci() { return IsFlag(LsbLowFlags, FCI_FLAG); }
        public void SetFci(bool val) { LsbLowFlags = SetFlag(LsbLowFlags, FCI_FLAG, val); }

        public bool IsPcr() { return IsFlag(LsbLowFlags, PCR_FLAG); }
        public void SetPcr(bool val) { LsbLowFlags = SetFlag(LsbLowFlags, PCR_FLAG, val); }

        public bool IsPci() { return IsFlag(LsbLowFlags, PCI_FLAG); }
        public void SetPci(bool val) { LsbLowFlags = SetFlag(LsbLowFlags, PCI_FLAG, val); }

        public bool IsNwa() { return IsFlag(LsbLowFlags, NWA_FLAG); }
        public void SetNwa(bool val) { LsbLowFlags = SetFlag(LsbLowFlags, NWA_FLAG, val); }

        public bool IsSwt() { return IsFlag(LsbLowFlags, SWT_FLAG); }
        public void SetSwt(bool val) { LsbLowFlags = SetFlag(LsbLowFlags, SWT_FLAG, val); }

        public bool IsSwa() { return IsFlag(LsbLowFlags, SWA_FLAG); }
        public void SetSwa(bool val) { LsbLowFlags = SetFlag(LsbLowFlags, SWA_FLAG, val); }

        public bool IsText() { return IsFlag(LsbLowFlags, TEXT_FLAG); }
        public void SetText(bool val) { LsbLowFlags = SetFlag(LsbLowFlags, TEXT_FLAG, val); }

        public bool IsGps() { return IsFlag(LsbLowFlags, GPS_FLAG); }
        public void SetGps(bool val) { LsbLowFlags = SetFlag(LsbLowFlags, GPS_FLAG, val); }

        /// <summary>
        /// The indoor-location, no-circ, generic-data and confirmed-transmission flags live in
        /// MsbHighFlags.
        /// </summary>
        public bool IsIndoorLocRptCapable() { return IsFlag(MsbHighFlags, INDOOR_LOC_RPT_CAPABLE); }
        public void SetIndoorLocRptCapable(bool val) { MsbHighFlags = SetFlag(MsbHighFlags, INDOOR_LOC_RPT_CAPABLE, val); }

        public bool IsNoCirc() { return IsFlag(MsbHighFlags, NO_CIRC); }
        public void SetNoCirc(bool val) { MsbHighFlags = SetFlag(MsbHighFlags, NO_CIRC, val); }

        public bool IsGenericDataCallEnabled
        {
            get { return IsFlag(MsbHighFlags, ENABLE_GENERIC_DATA_CALL); }
            set { MsbHighFlags = SetFlag(MsbHighFlags, ENABLE_GENERIC_DATA_CALL, value); }
        }

        public bool IsConfirmedTransmissionEnabled 
        {
            get { return IsFlag(MsbHighFlags, ENABLE_CONFIRMED_TX); }
            set { MsbHighFlags = SetFlag(MsbHighFlags, ENABLE_CONFIRMED_TX, value); }
        }

        private bool IsFlag(int flags, int flag)
        {
            // The test requires every bit of flag to be set. With the single-bit constants used
            // here, this is the same as testing one bit.
            return (flags & flag) == flag;
        }

        /// <summary>
        /// This returns a new value and leaves the input untouched, so callers must assign the
        /// result back to the field. For example, SetFlag(0x05, 4, false) gives 0x01.
        /// </summary>
        private int SetFlag(int flags, int flag, bool val)
        {
            if (val)
            {
                flags = flags | flag;
            }
            else
            {
                flags = flags & ~flag;
            }
            return flags;
        }

        /// <summary>
        /// A constant value that represents the GPS_FLAG that indicates if a
        /// Subscriber has GPS Capabilities.
        /// </summary>
        private const int GPS_FLAG = 1;

        /// <summary>
        /// A constant value that represents the TEXT_FLAG that indicates if a
        /// Subscriber has Text/Short Data Messaging Capabilities.
        /// </summary>
        private const int TEXT_FLAG = 2;

        /// <summary>
        /// A constant value that represents the Sub-System Wide Call Acceptor Flag.
        /// </summary>
        private const int SWA_FLAG = 4;

        /// <summary>
        /// A constant value that represents the Sub-System Wide Call Transmitter Flag.
        /// </summary>
        private const int SWT_FLAG = 8;

        /// <summary>
        /// A constant value that represents the Network Wide Call Acceptor Flag.
        /// </summary>
        private const int NWA_FLAG = 16;

        /// <summary>
        /// A constant value that represents the Private Call Initiator Flag.
        /// </summary>
        private const int PCI_FLAG = 32;

        /// <summary>
        /// A constant value that represents the Private Call Recipient Flag.
        /// </summary>
        private const int PCR_FLAG = 64;

        /// <summary>
        /// A constant value that represents the Full Duplex Call Initiator Flag.
        /// </summary>
        private const int FCI_FLAG = 128;

        /// <summary>
        /// A constant value that represents the Full Duplex Call Recipient Flag.
        /// </summary>
        private const int FCR_FLAG = 1;

        /// <summary>
        /// A constant value that represents the Network Wide Call Initiator Flag.
        /// </summary>
        private const int NCI_FLAG = 2;

        /// <summary>
        /// A constant value that represents the Conversion Announcement Initiator Flag.
        /// </summary>
        private const int CAI_FLAG = 4;

        /// <summary>
        /// A constant value that represents the Receiver Check Initiator Flag.
        /// </summary>
        private const int RCI_FLAG = 8;

        /// <summary>
        /// A constant value that represents the Radio Monitor Initiator Flag.
        /// </summary>
        private const int RMI_FLAG = 16;

        /// <summary>
        /// A constant value that represents the Radio Monitor Recipient Flag.
        /// </summary>
        private const int RMR_FLAG = 32;

        /// <summary>
        /// A constant value that represents the Dynamic Regroup Initiator Flag.
        /// </summary>
        private const int DI_FLAG = 64;

        /// <summary>
        /// A constant value that represents the Dynamic Regroup Recipient Flag.
        /// </summary>
        private const int DR_FLAG = 128;

        /// <summary>
        /// A constant value that represents the Emergency Monitor Initiator Flag.
        /// </summary>
        private const int EMI_FLAG = 1;

        /// <summary>
        /// A constant value that represents the Emergency Initiator Flag.
        /// </summary>
        private const int EI_FLAG = 2;

        /// <summary>
        /// A constant value that represents the Emergency Recipient Flag.
        /// </summary>
        private const int ER_FLAG = 4;

        /// <summary>
        /// A constant value that represents the Enable Point to Point Data call.
        /// </summary>
        private const int ENABLE_3P_DATA_CALLS = 8;

        /// <summary>
        /// A constant value that represents the Enable Enhanced Registration.
        /// </summary>
        private const int ENHANCED_REGISTRATION = 0x10;

        /// <summary>
        /// A constant value that represents the Outbound Interconnect flag.
        /// </summary>
        private const int OUTBOUND_INTERCONNECT = 0x20;

        /// <summary>
        /// A constant value that represents the Report Unconfirmed GPS data.
        /// </summary>
        private const int UNCONFIRMED_GPS = 0x40;

        /// <summary>
        /// A constant value that represents the Enables Fast GPS.
        /// </summary>
        private const int FAST_GPS = 0x80;

        /// <summary>
        /// Indicates whether Enable Generic Data Call is enabled.
        /// </summary>
        private const int ENABLE_GENERIC_DATA_CALL = 1;

        /// <summary>
        /// Indicates whether Enable Confirmed Transmission is enabled.
        /// </summary>
        private const int ENABLE_CONFIRMED_TX = 2;

        /// <summary>
        /// A constant value that represents that the Subscriber has Indoor Location 
        /// Reporting capabilities enabled.
        /// </summary>
        private const int INDOOR_LOC_RPT_CAPABLE = 0x4;

        /// <summary>
        /// A constant value that represents the No Circ flag of the Subscriber.
        /// </summary>
        private const int NO_CIRC = 0x8;

        /// <summary>
        /// String that defines the serial number of the MCDR Device.
        /// </summary>
        public string SerialNo = "";

        /// <summary>
        /// List that denotes the restricted Sites of the MCDR Device.
        /// </summary>
        public List<int> RestrictedSites = new List<int>();

        /// <summary>
        /// A character byte representation of the Physical Serial Number.
        /// </summary>
        public byte[] PhysicalSerialNumber = new byte[32];


        /// <summary>
        /// Returns a string equivalent to MakeKey(Id).
        /// </summary>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public override string GetKey() { return MakeKey(this.Id); }

        /// <summary>
        /// Returns an integer that is the type of record.
        /// </summary>
        /// <returns>
        /// The <see cref="int"/>.
        /// </returns>
        public override int GetRecordType() { return RECORD_TYPE; }

        /// <summary>
        /// Returns a unsigned long representation of the time stamp.
        /// </summary>
        /// <returns>
        /// The <see cref="ulong"/>.
        /// </returns>
        public override ulong GetTimeStamp() { return TimeStamp;}

        /// <summary>
        /// Accepts a visitor to use in the visitor pattern for this NtiSu object.
        /// </summary>
        /// <param name="visitor">
        /// A class of type INtiNetMsgElementVisitor.
        /// </param>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// This method makes a string key for identifying this object.
        /// </summary>
        /// <param name="id">
        /// The integer Id that represents this object .
        /// </param>
        /// <returns>
        /// Returns a string of the Key
        /// </returns>
        public static string MakeKey(int id)
        {
            // The key is built from Id alone, for example Id 42 gives "SU_42". Units that share an
            // Id share a key.
            return "SU_" + id;
        }
    }
}
