using System.IO;
using SytaDor.EventLog;
using Xunit;

namespace GalroNex.Tests
{
    public class EventLogTests
    {
        [Fact]
        public void AStreamThatIsNotAnEventLogHasNoParser()
        {
            // Eight bytes of no known log format give null rather than an exception.
            Assert.Null(NtiEventFactoryFactory.GetEventParser(new MemoryStream(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 })));
        }
    }
}
