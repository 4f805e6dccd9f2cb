using System;
using System.Diagnostics;
using System.Threading;
using SytaDor.auth;
using SytaDor.Connections;
using SytaDor.Util.ComEnum;
using Trident;
using Xunit;

namespace GalroNex.Tests
{
    public class ConnectionTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture site;

        public ConnectionTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// Made the way MelderiaNetConnMgr makes a socket connection.
        /// </summary>
        private NtiNetConnection NewConnection(string user, string password)
        {
            // An empty security token.
            NtiSocketConnectionArgs args = new NtiSocketConnectionArgs { Host = "127.0.0.1", Port = site.Port, UserName = user, SecurityToken = "" };
            NtiNetConnection netCon = new NtiNetConnection(args.InitialStatus, DeviceTypeEnum.DRARIZA);
            // The password is sent in both UTF-8 and ASCII encryptions. The site's check compares
            // the UTF-8 one.
            netCon.UserLoginArgs = new UserArgs { Username = user, EncryptedPassword = ByteShift.EncryptPasswordUtf8(password),
                                                  EncryptedPasswordLegacy = ByteShift.EncryptPasswordAscii(password) };
            netCon.SecurityToken = args.SecurityToken;
            netCon.Args = args;
            return netCon;
        }

        /// <summary>
        /// Returns silently on timeout, so the caller must assert the condition afterwards.
        /// </summary>
        private static void WaitFor(Func<bool> condition, int seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed.TotalSeconds < seconds)
                Thread.Sleep(50);
        }

        [Fact]
        public void LogsInAndDownloadsTheSiteInformation()
        {
            NtiNetConnection netCon = NewConnection("admin", "admin123");
            netCon.Connect();
            // Connect returns before login completes, so the test waits up to 10 seconds.
            WaitFor(() => netCon.IsAuthenticated, 10);
            try
            {
                Assert.Equal(NtiNetConnection.NncStatus.Connected, netCon.Status);
                Assert.True(netCon.DoInitialDownloads());
                // 3 and 12 are the seeded site and network ids.
                Assert.Equal(3, netCon.SiteInfoCache.SiteId);
                Assert.Equal(12, netCon.SiteInfoCache.NetworkId);
            }
            finally
            {
                netCon.Disconnect();
            }
        }

        [Fact]
        public void AWrongPasswordIsRefusedWithoutHanging()
        {
            NtiNetConnection netCon = NewConnection("admin", "wrong");
            Stopwatch watch = Stopwatch.StartNew();
            netCon.Connect();
            // A hang would run WaitFor to its full 5 seconds, and the elapsed-time assert below
            // then fails.
            WaitFor(() => netCon.Status == NtiNetConnection.NncStatus.Unauthorized, 5);
            Assert.Equal(NtiNetConnection.NncStatus.Unauthorized, netCon.Status);
            Assert.True(watch.Elapsed.TotalSeconds < 5);
            netCon.Disconnect();
        }

        [Fact]
        public void AModemOnAPortThatWillNotOpenFailsAtOnce()
        {
            // The timeout is 60 seconds, so failing within 5 shows the port-open failure ended the
            // attempt, not the timeout.
            NtiModemConnectionArgs args = new NtiModemConnectionArgs { PortName = "/dev/no-such-port", DialNumber = "1", TimeoutIntervalMs = 60000 };
            NtiNetConnection netCon = new NtiNetConnection(args.InitialStatus, DeviceTypeEnum.DRARIZA);
            netCon.Args = args;
            Stopwatch watch = Stopwatch.StartNew();
            Assert.False(netCon.Connect());
            Assert.True(watch.Elapsed.TotalSeconds < 5);
        }

        [Fact]
        public void TheConnectionManagerLogsInAndSelectsTheSite()
        {
            NtiNetConnection netCon;
            // The manager account, not admin.
            MelderiaNetConnMgr mgr = site.Connect("manager", "manager123", out netCon);
            try
            {
                Assert.True(netCon.IsAuthenticatedAndConfigured);
                Assert.Same(netCon, mgr.CurrentlySelectedConnection);
                Assert.Equal(12, mgr.NetworkId);
            }
            finally
            {
                mgr.Stop();
            }
        }
    }
}
