using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SiteController;
using SytaDor.Connections;
using SytaDor.Features.Disconnected;
using SytaDor.Util.ComEnum;
using Trident;

namespace GalroNex.Tests
{
    /// <summary>
    /// The site stand-in, started in this process on a free loopback port from its own data file.
    /// </summary>
    public sealed class SiteFixture : IDisposable
    {
        public SiteFixture()
        {
            // Port 0 lets the system pick a free loopback port. The probe stops so the host can
            // bind that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            // site.xml is read from the test output folder, so every fixture starts from the same
            // data.
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site.xml");
            Host = new SiteControllerHost(SiteState.Load(dataFile), Port);
            Host.Start();
        }

        public int Port { get; private set; }

        public SiteControllerHost Host { get; private set; }

        /// <summary>
        /// Connects through MelderiaNetConnMgr the way the main form does, and waits until every
        /// connection was attempted; the manager's first connection is returned with it.
        /// </summary>
        public MelderiaNetConnMgr Connect(string user, string password, out NtiNetConnection netCon)
        {
            NtiGroupConnectionArgs groupArgs = new NtiGroupConnectionArgs();
            groupArgs.ArgumentsList.AddLast(new NtiSocketConnectionArgs
            {
                Host = "127.0.0.1", Port = Port, UserName = user, SecurityToken = "",
                Device = DeviceTypeEnum.DRARIZA, ConnectionName = "127.0.0.1:" + Port
            });
            MelderiaNetConnMgr mgr = new MelderiaNetConnMgr(groupArgs, new CpDeviceInfoCache(Path.Combine(Path.GetTempPath(), "GalroNexTests")));
            ManualResetEventSlim done = new ManualResetEventSlim();
            // Passwords are set on each connection once it exists, in both the UTF-8 and the ASCII
            // form.
            mgr.AllConnectionsCreated += (s, e) =>
            {
                foreach (NtiNetConnection c in mgr.Connections)
                {
                    c.UserLoginArgs.EncryptedPassword = ByteShift.EncryptPasswordUtf8(password);
                    c.UserLoginArgs.EncryptedPasswordLegacy = ByteShift.EncryptPasswordAscii(password);
                }
            };
            mgr.AllConnectionsAndDownloadsAttempted += (s, e) => done.Set();
            mgr.Start();
            // This waits for the attempt, not for success; a failed login still returns, with an
            // unauthenticated connection.
            if (!done.Wait(TimeSpan.FromSeconds(30)))
                throw new TimeoutException("The connection was not attempted within 30 s.");
            netCon = mgr.Connections[0];
            // Only an authenticated connection becomes the selected site.
            if (netCon.IsAuthenticated)
                mgr.ChangeSelectedSite(netCon);
            return mgr;
        }

        /// <summary>
        /// Runs once per test class, after its last test, because the fixture is shared through
        /// IClassFixture.
        /// </summary>
        public void Dispose()
        {
            Host.Stop();
        }
    }
}
