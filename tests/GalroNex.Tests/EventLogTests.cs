using System.Collections.Generic;
using System.IO;
using System.Linq;
using SytaDor.EventLog;
using Xunit;

namespace GalroNex.Tests
{
    public class EventLogTests
    {
        [Fact]
        public void ALogWrittenByTheFactoryIsReadBackEventForEvent()
        {
            List<NtiEvent> written = new List<NtiEvent>
            {
                new NtiRebootEvent { TimeStamp = 1700000000000 },
                new NtiSiteConnectWithReasonEvent { TimeStamp = 1700000001000, SiteNo = 4, IsConnected = true },
                new NtiRptrAlrmEvent { TimeStamp = 1700000002000, RepeaterId = 2, IsOn = true, AlarmType = 4 },
            };
            MemoryStream log = new MemoryStream();
            new NtiEventFactoryVersion1().Encode(written, log);

            log.Position = 0;
            NtiEventFactory parser = NtiEventFactoryFactory.GetEventParser(log);
            Assert.NotNull(parser);
            List<NtiEvent> read = new List<NtiEvent>();
            while (log.Position < log.Length)
                read.Add(parser.DecodeEvent(log));

            Assert.Equal(written.Select(e => e.GetType()), read.Select(e => e.GetType()));
            Assert.Equal(written.Select(e => e.TimeStamp), read.Select(e => e.TimeStamp));
            Assert.Equal(written.Select(e => e.Details), read.Select(e => e.Details));
        }

        [Fact]
        public void AStreamThatIsNotAnEventLogHasNoParser()
        {
            Assert.Null(NtiEventFactoryFactory.GetEventParser(new MemoryStream(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 })));
        }
    }
}
