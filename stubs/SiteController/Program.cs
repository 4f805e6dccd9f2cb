// Stands in for the site controller: the trunked radio site's controller device that GalroNex
// connects to and manages. There is no such device here, so this console program plays it on this
// machine, using the project's own protocol code (NtiServerNetManager for the handshake, the
// message classes, encoder, decoder and builder for the wire). It answers from one site's state
// held in memory, seeded from site.xml beside it.
//
// Usage: mono SiteController.exe [port]     (port 4444 by default)
using System;
using System.IO;
using System.Threading;

namespace SiteController
{
    public static class Program
    {
        public const int DefaultPort = SytaDor.NtiConfig.CONTROL_PORT;

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 1 || port > 65535))
            {
                Console.Error.WriteLine("Usage: SiteController.exe [port]");
                return 2;
            }

            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site.xml");
            SiteState site = SiteState.Load(dataFile);
            SiteControllerHost host = new SiteControllerHost(site, port);
            host.Start();
            Console.WriteLine("Site controller stand-in: network {0}, site {1}, listening on port {2}. Ctrl+C stops it.",
                site.Info.NetworkId, site.Info.SiteId, port);

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.WaitOne();
            host.Stop();
            return 0;
        }
    }
}
