using System;
using System.Linq;
using System.IO;

using Trident;
using SytaDor.Util;
using SytaDor.Features.Properties;

namespace SytaDor.Features
{
    /// <summary>
    /// Reads and writes the feature file layout: magic number, version, body length, header CRC,
    /// encoded properties, then a body CRC. Each instance is bound to one serial number, which must
    /// match the file's own.
    /// </summary>
    public class NtiFeaturesFile
    {
        #region Declarations
        /// <summary>
        /// Written as a 16-bit value at the very start of the file; Decode rejects any file whose
        /// first two bytes differ.
        /// </summary>
        const int MAGIC_NUMBER = 0xBAAA;
        const long LARGEST_SUPPORTED_FILE_VERSION_NUMBER = 0x100;       // The largest supported file version on the SA. Currently = 256

        /// <summary>
        /// Encode writes this value as-is, so a decoded file keeps the version it was read with
        /// when it is encoded again.
        /// </summary>
        public long VersionNumber = LARGEST_SUPPORTED_FILE_VERSION_NUMBER;  // The version of the SA and NGC should only accept nti_features.bin files of a version equal to or smaller than its own. 
        public NtiFeatureProperties Properties;

        private string serialNumber = null;
        #endregion Declarations

        #region Constructors
        /// <summary>
        /// The serial number is passed to the property codec and compared with the serial stored in
        /// the file during Decode.
        /// </summary>
        public NtiFeaturesFile(string serialNumber)
        {
            VersionNumber = LARGEST_SUPPORTED_FILE_VERSION_NUMBER;
            Properties = new NtiFeatureProperties();
            this.serialNumber = serialNumber;
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Decoding the binary array and populate this object's VersionNumber, and Properties.
        /// </summary>
        /// <param name="isDecodeFromDevice">True if this method is used by the xrt to decode file from radio, and false if it's decoding the rel_dir nti_features.bin.</param>
        public void Decode(Stream iStream, bool isDecodeFromDevice)
        {
            // Every field read from the input is written back here, so both CRCs are computed over
            // exactly the bytes that were consumed.
            MemoryStream memStream = new MemoryStream();

            // Decode Magic Number
            int magicNum = ByteShift.GetUint16(iStream);
                        
            // Have to put the magic number back, or the crc wouldn't be right
            ByteShift.PutUint16(magicNum, memStream);

            // If the magicNum is not right, throw
            if (!magicNum.Equals(MAGIC_NUMBER))
            {
                // Thrown before the version is read, so nothing past the first two bytes is
                // consumed on this failure.
                throw new NtiFeaturesFileParsingException(NtiFeaturesFileParsingException.ParsingErrorType.MAGIC_NUMBER_PARSING_ERROR);
            }

            // Decode Version Number
            VersionNumber = ByteShift.GetUint32(iStream);

            // Have to put the Version Number back, or the crc wouldn't be right
            ByteShift.PutUint32(VersionNumber, memStream);
 
            // If the version number is higher than what this assembly support parsing, throw
            if (VersionNumber > LARGEST_SUPPORTED_FILE_VERSION_NUMBER)
            {
                // Versions up to and including 0x100 (256) are accepted; 257 and above are
                // rejected before the body is read.
                throw new NtiFeaturesFileParsingException(NtiFeaturesFileParsingException.ParsingErrorType.FILE_VERSION_NOT_PARSABLE);
            }

            // Decode the Length of the body
            int length = ByteShift.GetUint16(iStream);

            // Have to put the length back, or the crc wouldn't be right
            ByteShift.PutUint16(length, memStream);
 
            // Check the header CRC
            int newCrc = ByteShift.GetCrc16CCITT(memStream.ToArray());
            // The header CRC covers 8 bytes: magic (2), version (4) and length (2).
            int crc = ByteShift.GetUint16(iStream);

            // If the headerCrc is not right, throw
            if (!newCrc.Equals(crc))
            {
                // Thrown before the body is read, so Properties is not touched when the header is
                // corrupt.
                throw new NtiFeaturesFileParsingException(NtiFeaturesFileParsingException.ParsingErrorType.HEADER_CRC_FAILED);                
            }

            // Have to put the crc back, or the crc wouldn't be right
            ByteShift.PutUint16(crc, memStream);

            // Decode the Body
            byte[] encodedProps;
           
            // Stays null when the properties hold no serial entry, and that case is treated as a
            // mismatch.
            NtiFeature drarizaXrtMoxaSerialNumProperty;

            // Any failure while reading or decoding the body, other than the parsing exceptions
            // rethrown below, is reported as a wrong file length.
            try
            {
                // The length field is 16 bits, so the body is never larger than 65535 bytes.
                encodedProps = new byte[length];
                
                // The count returned by Read is not checked; a short stream leaves the tail of the
                // buffer zero-filled, which then shows up as a CRC or decode failure.
                iStream.Read(encodedProps, 0, length);

                // Put the encoded properties back, or the crc wouldn't be right
                memStream.Write(encodedProps, 0, encodedProps.Length);
   
                // "Decode" the properties into NtiFeature Objects and Populate the Properties
                Properties.Decode(encodedProps, serialNumber, isDecodeFromDevice);
    
                // If the drariza_xrt_moxa_serial_num listed in the file is not the same as the serial number of the box this is running on, throw
                Properties.PropertiesDict.TryGetValue(NtiFeatureKey.DrarizaXrtMoxaSerialNumber, out drarizaXrtMoxaSerialNumProperty);
                          
                // Comparison is exact and case-sensitive, so a serial with different casing or
                // extra whitespace is still rejected.
                if (drarizaXrtMoxaSerialNumProperty == null || !drarizaXrtMoxaSerialNumProperty.DisplayVal.Equals(serialNumber))
                {
                    throw new NtiFeaturesFileParsingException(NtiFeaturesFileParsingException.ParsingErrorType.SERIAL_MISMATCH);
                }
            }
            catch (NtiFeaturesFileParsingException)
            {
                // Rethrown unchanged so the serial mismatch is not turned into FILE_LENGTH_WRONG
                // by the general handler below.
                throw;
            }
            catch (Exception)
            {
                throw new NtiFeaturesFileParsingException(NtiFeaturesFileParsingException.ParsingErrorType.FILE_LENGTH_WRONG);
            }

            // Calcaulate body crc (note: this is calculated from all the data starting from the magic number, including header crc. It does not include the body crc
            newCrc = ByteShift.GetCrc16CCITT(memStream.ToArray());    
            // This last CRC is not fed into memStream; it covers header, header CRC and body, but
            // not itself.
            crc = ByteShift.GetUint16(iStream);
         
            // If the burdenCrc is not correct, throw
            if (!newCrc.Equals(crc))
            {
                // Properties have already been filled by this point, so a body CRC failure still
                // leaves them changed.
                throw new NtiFeaturesFileParsingException(NtiFeaturesFileParsingException.ParsingErrorType.FILE_CRC_FAILED);
            }
        }

        /// <summary>
        /// Encde the current NtiFeaturesFile object into the memory stream.
        /// </summary>
        /// <param name="isEncodeToDevice">True if this method is used by NGC to encode an nti_features.bin to download to the device, and false if is not encoding to the device.</param>
        public void Encode(Stream oStream, bool isEncodeToDevice)
        {
            // The file is built fully in memory first so that both CRCs can be computed over the
            // bytes written before them.
            MemoryStream memStream = new MemoryStream();

            // Encode the MagicNum
            ByteShift.PutUint16(MAGIC_NUMBER, memStream);

            // Encode the Version Number
            ByteShift.PutUint32(VersionNumber, memStream);

            // Encode the properties into a binary blob
            byte[] encodedProps = Properties.Encode(serialNumber, isEncodeToDevice);

            // Encode the size of the blob
            ByteShift.PutUint16(encodedProps.Length, memStream);

            // Calcaulate header crc
            int crc = ByteShift.GetCrc16CCITT(memStream.ToArray());
            // The header CRC goes in before the body, matching the order that Decode expects when
            // reading.
            ByteShift.PutUint16(crc, memStream);

            // The length field is 16 bits; a property blob larger than 65535 bytes would not fit
            // in it.
            memStream.Write(encodedProps, 0, encodedProps.Length);

            // Calcaulate burden crc
            crc = ByteShift.GetCrc16CCITT(memStream.ToArray());
            // Computed over everything written so far, including the header CRC, to mirror the
            // check in Decode.
            ByteShift.PutUint16(crc, memStream);

            // Write to the memory stream
            oStream.Write(memStream.ToArray());
        }
        #endregion Methods
    }
}
