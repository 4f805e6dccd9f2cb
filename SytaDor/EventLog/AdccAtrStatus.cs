/*
 * Event-log entry of type 0x1002 that carries a status, a site id, a file count and a disk size.
 * EncodeBody and DecodeBody write and read these four fields in one fixed order, and Title and
 * Details turn them into localized text through Translator.
 */
using System;
using System.Text;
using System.IO;
using Trident;

namespace SytaDor.EventLog
{
    public class AdccAtrStatus : NtiEvent
    {
        public const int STATUS_OK = 0;
        public const int STATUS_LIMIT_REACHED = 1;
        public const int EV_TYPE = 0x1002;

        public int status;
        public string siteId = "";
        public int fileCount;
        public ulong diskSize;

        public override string Details
        {
            get
            {

                string tmp = "";
                // Only STATUS_OK and STATUS_LIMIT_REACHED get a prefix; any other status leaves it
                // empty, while the file count and disk size line is appended in every case.
                if (this.status == STATUS_OK)
                {
                    tmp = Translator.Lang.GetString("@AdccAtrStatus_KEY_1");
                }
                else if (this.status == STATUS_LIMIT_REACHED)
                {
                    tmp = Translator.Lang.GetString("@AdccAtrStatus_KEY_2");
                }

                tmp += String.Format(Translator.Lang.GetString("@AdccAtrStatus_KEY_3"), fileCount, diskSize);
                return tmp;
            }
        }

        public override void EncodeBody(Stream os)
        {
            ByteShift.PutUint16(status, os);
            StringByteShift.PutString(siteId, os);
            ByteShift.PutUint24InBuf(fileCount, os);
            ByteShift.PutUint64(diskSize, os);
        }


        /// <summary>
        /// Must read fields in the order EncodeBody writes them: status, site id, file count, disk
        /// size.
        /// </summary>
        public override void DecodeBody(Stream ios)
        {
            status = ByteShift.GetUint16(ios);
            siteId = StringByteShift.GetString(ios);
            fileCount = ByteShift.GetUint24FromBuf(ios);
            diskSize = ByteShift.GetUint64(ios);
        }

        public override int EventType
        {
            get { return EV_TYPE; }
        }

        public override string Title
        {
            get
            {
                return Translator.Lang.GetString("@AdccAtrStatus_KEY_4");
            }
        }
    }
}
