/*
 * Provides IPv4 and IPv6 helpers for masking addresses against subnet masks to test private and
 * loopback ranges, for parsing dotted or colon text and 32-bit integers into IPAddress values, for
 * resolving host names, and for probing hosts with ICMP pings and a hop-by-hop trace route.
 * Parsing feeds GetHost, which in turn backs both GetEndPoint overloads. All subnet checks go
 * through GetNetworkAddress, and TraceRoute is built on the Ping overloads. The class holds only
 * read-only static masks and addresses, so its methods share no mutable state. Most failures come
 * back as null or IPStatus.Unknown rather than being thrown, and some are logged through ErrorLog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.IO;
using Trident.Streams;
using System.Net.NetworkInformation;

namespace Trident
{
    public static class IpUtilities
    {
        /// <summary>
        /// Bit flags, so callers can combine both versions; for example IPv4 | IPv6 gives 3.
        /// </summary>
        [Flags]
        public enum AllowedIPVersions { IPv4 = 0x1, IPv6 = 0x2 }

        #region Subnets
        // here are the subnet mask basics:
        //  8-bit mask: 255.0.0.0
        // 12-bit mask: 255.240.0.0
        // 16-bit mask: 255.255.0.0
        // 24-bit mask: 255.255.255.0
        // the private ranges are:
        //   10.0.0.0/8
        //   172.16.0.0/12
        //   192.168.0.0/16
        public static readonly IPAddress Slash8 = new IPAddress(new byte[] { 0xFF, 0x00, 0x00, 0x00 });
        /// <summary>
        /// Each mask keeps the leading bits listed in the table above. Slash12 keeps 8 + 4 bits
        /// because 0xF0 sets the top four bits of the second byte.
        /// </summary>
        public static readonly IPAddress Slash12 = new IPAddress(new byte[] { 0xFF, 0xF0, 0x00, 0x00 });
        public static readonly IPAddress Slash16 = new IPAddress(new byte[] { 0xFF, 0xFF, 0x00, 0x00 });
        public static readonly IPAddress Slash24 = new IPAddress(new byte[] { 0xFF, 0xFF, 0xFF, 0x00 });
        public static readonly IPAddress Private24 = new IPAddress(new byte[] { 0x0A, 0x00, 0x00, 0x00 });
        public static readonly IPAddress Private20 = new IPAddress(new byte[] { 0xAC, 0x10, 0x00, 0x00 });
        public static readonly IPAddress Private16 = new IPAddress(new byte[] { 0xC0, 0xA8, 0x00, 0x00 });
        #endregion

        #region Network and Private Utilities (extensions methods, splitting, etc)
        /*
        10.0.0.0/8		any address starting with 10., with an 8-bit network mask
        172.16.0.0/12	172.16.0.0 through 172.31.255.255
        192.168.0.0/16	192.168.0.0 through 192.168.255.255
		*/
        public static readonly IPAddress IPv6Loopback = ParseIPAddress("::1", true, false);
        /// <summary>
        /// IsLoopback masks this with Slash8, so only the first byte matters and any 127.x.y.z
        /// address counts as loopback.
        /// </summary>
        public static readonly IPAddress IPv4Loopback = new IPAddress(new byte[] { 127, 0, 0, 1 });

        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask)
        {
            if (address == null) return null;
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            byte[] broadcastAddress = new byte[ipAdressBytes.Length];
            for (int i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
            }
            return new IPAddress(broadcastAddress);
        }

        public static bool IsInSubnet(this IPAddress address, IPAddress subnet, IPAddress subnetMask)
        {
            return subnet.GetNetworkAddress(subnetMask).Equals(address.GetNetworkAddress(subnetMask));
        }

        public static bool InSameSubnet(IPAddress left, IPAddress right, IPAddress subnetMask)
        {
            // Object.Equals lets null results be compared without throwing, and two null addresses
            // count as being in the same subnet.
            return Object.Equals(left.GetNetworkAddress(subnetMask), right.GetNetworkAddress(subnetMask));
        }

        public static bool IsPrivate(this IPAddress candidate)
        {
            if (candidate.AddressFamily == AddressFamily.InterNetwork)
            {
                return candidate.IsInSubnet(IpUtilities.Private24, IpUtilities.Slash8)
                    || candidate.IsInSubnet(IpUtilities.Private16, IpUtilities.Slash16)
                    || candidate.IsInSubnet(IpUtilities.Private20, IpUtilities.Slash12);
            }
            else if (candidate.AddressFamily == AddressFamily.InterNetworkV6)
            {
                byte[] addressBytes = candidate.GetAddressBytes();
                // Masking off the low bit of the first byte matches both 0xFC and 0xFD, which is
                // the IPv6 unique local range fc00::/7.
                return (addressBytes[0] & 0xFE) == 0xFC;
            }
            else
            {
                // Any family other than IPv4 or IPv6 throws instead of returning false.
                throw new IndexOutOfRangeException(String.Format("Unknown address family:  {0}", candidate.AddressFamily));
            }
        }

        public static bool IsLoopback(this IPAddress candidate)
        {
            if (candidate.AddressFamily == AddressFamily.InterNetwork)
            {
                return candidate.IsInSubnet(IPv4Loopback, Slash8);
            }
            else if (candidate.AddressFamily == AddressFamily.InterNetworkV6)
            {
                // For IPv6 only the single address ::1 counts, compared by value.
                return Object.Equals(candidate, IPv6Loopback);
            }
            else
            {
                throw new IndexOutOfRangeException(String.Format("Unknown address family:  {0}", candidate.AddressFamily));
            }
        }
        #endregion

        #region Parsing
        /// <summary>
        /// Treats the first byte as the most significant, so 0xC0A80001 becomes 192.168.0.1.
        /// GetAsInt with its default bigEndian reverses this.
        /// </summary>
        public static IPAddress ParseBigEndian(uint address)
        {
            return new IPAddress(new byte[] { 
                (byte)((address >> 24) & 0xFF),
                (byte)((address >> 16) & 0xFF),
                (byte)((address >> 8) & 0xFF),
                (byte)(address & 0xFF)
                });
        }

        /// <summary>
        /// Does no error checking.  Honestly, make sure you handle null here or go back to using IPAddress.Parse.
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public static IPAddress ParseIPAddress(string address, bool allowIPv6 = false, bool allowIPv4 = true)
        {
            // Stays true unless one of the four dotted parts fails to parse as a byte.
            bool success = true;

            if (allowIPv4)
            {
                string[] digits = address.Split('.');
                // Only text with exactly four dot-separated parts is tried as IPv4.
                if (digits.Length == 4)
                {
                    byte[] ip = new byte[4];
                    for (int i = 0; i < 4; i++)
                    {
                        byte converted;
                        if (!Byte.TryParse(digits[i], out converted))
                        {
                            success = false;
                            break;
                        }
                        ip[i] = converted;
                    }
                    // if everything was successful, great!  
                    // Construct the address here.  We definitely should have an IPv4 address.
                    if (success)
                    {
                        IPAddress ipv4_address = new IPAddress(ip);
                        return ipv4_address;
                    }
                    // Otherwise, we're going to continue on and try an IPv6 approach.
                }
            }
            // it's not IPv4, maybe we'll have better luck with IPv6.
            if (allowIPv6)
            {
                // handle IPv6 with embedded "::"
                var split = address.Split(new string[] { "::" }, StringSplitOptions.None);
                // More than one "::" is ambiguous, because the number of zero groups each one
                // stands for cannot be determined, so null is returned.
                if (split.Length > 2)
                {
                    // Address is not valid.
                    return null;
                }
                if (split.Length == 2)
                {
                    // compute the number of parts needed to replace the "::"
                    StringBuilder replacement = new StringBuilder(split[0] == String.Empty ? "0" : split[0]);
                    // The colon count comes from the unexpanded text, so the loop bound stays
                    // fixed. "fe80::1" has two colons, which gives six ":0" pieces: "fe80" + ":0"
                    // x6 + ":" + "1" is "fe80:0:0:0:0:0:0:1", eight groups. An empty side becomes
                    // "0", so "::1" expands to "0:0:0:0:0:0:0:1".
                    for (int i = 0; i < 8 - address.Count(c => c == ':'); i++)
                    {
                        replacement.Append(":0");
                    }
                    replacement.Append(":");
                    replacement.Append(split[1] == String.Empty ? "0" : split[1]);
                    address = replacement.ToString();
                }
                // split into the eight 16-bit groups
                string[] ip_substr = address.Split(':');
                List<UInt16> parsedIP = new List<ushort>();
                // After expansion the text must have exactly eight groups; any other count yields
                // null.
                if (ip_substr.Length != 8)
                {
                    return null;
                }
                for (int i = 0; i < ip_substr.Length; i++)
                {
                    UInt16 ip_digit;
                    // Each group is read as hexadecimal, so an empty group or a value above FFFF
                    // fails and returns null.
                    if (!UInt16.TryParse(ip_substr[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out ip_digit))
                    {
                        return null;
                    }
                    parsedIP.Add(ip_digit);
                }

                // The groups are written in order through BigEndianStream into the memory stream,
                // and the stream's bytes then form the address.
                MemoryStream ipV6_addr_stream = new MemoryStream();
                BigEndianStream bs = new BigEndianStream(ipV6_addr_stream);
                foreach (var part in parsedIP)
                {
                    bs.write(part);
                }
                return new IPAddress(ipV6_addr_stream.ToArray());
            }
            // Reached when IPv6 is not allowed and the IPv4 attempt did not return, including when
            // both flags are false.
            return null;
        }

        public static IPAddress GetHost(string hostname, bool allowIPv6 = false, bool allowIPv4 = true)
        {
            // Null, empty or whitespace names return null without any lookup.
            if (String.IsNullOrWhiteSpace(hostname))
            {
                return null;
            }

            IPAddress address = null;

            try
            {
                // start with the fastest thing:
                address = ParseIPAddress(hostname, allowIPv6, true);
                // A literal address returns at once, with no DNS lookup. Because true is passed
                // for IPv4, dotted IPv4 text is accepted here even when allowIPv4 is false;
                // allowIPv4 only filters resolved addresses.
                if (address != null)
                {
                    return address;
                }

                // otherwise, let's try to resolve the host and see if we can parse that.
                IPAddress[] hostIpAddress = Dns.GetHostEntry(hostname).AddressList;

                // Takes the first resolved address of an allowed family, in the order DNS returned
                // them. If none matches, address stays null.
                foreach (var addr in hostIpAddress)
                {
                    if ((allowIPv6 && addr.AddressFamily == AddressFamily.InterNetworkV6)
                        || (allowIPv4 && addr.AddressFamily == AddressFamily.InterNetwork))
                    {
                        address = addr;
                        break;
                    }
                }
            }
            catch (SocketException se)
            {
                // Error code 11001, marked host unknown, is not logged. Both catch blocks fall
                // through and return null, because address is only set once parsing or the lookup
                // succeeds.
                if (se.ErrorCode != 11001) // host unknown
                {
                    ErrorLog.Write(
                        ErrorLog.LogLocations.File, System.Diagnostics.EventLogEntryType.Error, "GetHost", se.ToString(),
                        "Received an error trying to resolve an IP for address:  " + hostname);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Write(
                        ErrorLog.LogLocations.File, System.Diagnostics.EventLogEntryType.Error, "GetHost", ex.ToString(),
                        "Received an error trying to resolve an IP for address:  " + hostname);
            }
            return address;
        }
        #endregion

        #region Pinging/Trace route results
        /// <summary>
        /// Sends an asynchronous ping and block's until the request has resolved.
        /// </summary>
        /// <param name="destination"></param>
        /// <returns></returns>
        public static IPStatus Ping(IPAddress destination)
        {
            // Stays Unknown if sending throws, or if the reply reports an error, a cancellation or
            // no reply at all.
            IPStatus ret = IPStatus.Unknown;
            Ping pingSender = new Ping();
            try
            {
                System.Threading.ManualResetEvent waiter = new System.Threading.ManualResetEvent(false);
                // The handler runs when the asynchronous send completes. It records the status and
                // signals the event so the calling thread can resume.
                pingSender.PingCompleted += (sender, args) =>
                    {
                        ret = (args.Error == null && !args.Cancelled && args.Reply != null) ? args.Reply.Status : IPStatus.Unknown;
                        waiter.Set();
                    };
                // destination is also passed as the user token, which the handler does not read.
                pingSender.SendAsync(destination, destination);

                // Waits with no timeout until the handler signals, so the call returns only after
                // the ping completes. If SendAsync throws, the wait is skipped and Unknown is
                // returned.
                waiter.WaitOne();
            }
            catch (Exception )
            {
            }
            return ret;
        }

        /// <summary>
        /// Sends an synchronous ping and block's until the request returns or times out!
        /// </summary>
        /// <param name="destination"></param>
        /// <returns></returns>
        public static IPStatus Ping(string destination)
        {
            IPStatus ret = IPStatus.Unknown;
            Ping pingSender = new Ping();
            try
            {
                // Uses the default timeout of Ping.Send. Any exception leaves the result as
                // Unknown.
                ret = pingSender.Send(destination).Status;
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// Sends a ping that may only take the given number of hops.
        /// </summary>
        /// <param name="dest">any valid IP address</param>
        /// <param name="hops">number of jumps that are allowed.</param>
        /// <returns></returns>
        public static IPStatus Ping(IPAddress dest, int hops)
        {
            IPAddress responseIP;
            // The address of the responder is discarded.
            return Ping(dest, hops, out responseIP);
        }
        /// <summary>
        /// Sends a ping that may only take the given number of hops.
        /// </summary>
        /// <param name="dest">any valid IP address</param>
        /// <param name="hops">number of jumps that are allowed.</param>
        /// <param name="responseFrom">IP address that replied to the response, this will give you back either the 
        /// value of actual dest or the intermediate destination that timed out.</param>
        /// <returns></returns>
        public static IPStatus Ping(IPAddress dest, int hops, out IPAddress responseFrom)
        {
            responseFrom = null;
            IPStatus ret = IPStatus.Unknown;
            Ping pingSender = new Ping();
            // hops becomes the TTL and fragmentation is disabled. A router where the TTL runs out
            // replies TtlExpired with its own address.
            PingOptions options = new PingOptions(hops, true);

            try
            {
                // Waits at most 1000 ms and sends an empty payload.
                PingReply reply = pingSender.Send(dest, 1000, new byte[] { }, options);
                if (reply != null)
                {
                    ret = reply.Status;
                    // On TtlExpired this is the intermediate router; on Success it is the
                    // destination.
                    responseFrom = reply.Address;
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }

        /// <summary>
        /// Returns a list of ip addresses that were stepped across to hit the destination.  Returns 
        /// null if there was a problem with this call.
        /// </summary>
        /// <param name="dest"></param>
        /// <returns></returns>
        public static List<IPAddress> TraceRoute(IPAddress dest)
        {
            List<IPAddress> stepsTaken = null;
            // A normal ping must succeed first; otherwise null is returned without probing any
            // hops.
            IPStatus initialStatus = Ping(dest);
            if (initialStatus != IPStatus.Unknown &&
                initialStatus == IPStatus.Success)
            {
                stepsTaken = new List<IPAddress>();
                IPAddress lastResponse;
                int hop = 0;
                // Raises the TTL by one per probe, starting at 1, records who answered, and stops
                // on the first status other than TtlExpired. For a destination three hops away,
                // hops 1 and 2 expire at routers and hop 3 succeeds, giving three entries with the
                // destination last. A hop that times out ends the list with that reply's address.
                do
                {
                    initialStatus = Ping(dest, ++hop, out lastResponse);
                    stepsTaken.Add(lastResponse);
                } while (initialStatus == IPStatus.TtlExpired);                
            }
            return stepsTaken;
        }

        /// <summary>
        /// Converts an IPStatus value to friendly output.
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static string GetIPStatus(IPStatus status)
        {
            // Any status missing from the switch returns this empty string.
            string reply = string.Empty;
            switch (status)
            {
                case IPStatus.BadDestination:
                    reply = "Bad Destination";
                    break;
                case IPStatus.BadHeader:
                    reply = "Bad Header";
                    break;
                case IPStatus.BadOption:
                    reply = "Bad Option";
                    break;

                case IPStatus.BadRoute:
                    reply = "Bad Route";
                    break;

                case IPStatus.DestinationHostUnreachable:
                    reply = "Destination Host Unreachable";
                    break;

                case IPStatus.DestinationNetworkUnreachable:
                    reply = "Destination Network Unreachable";
                    break;

                case IPStatus.DestinationPortUnreachable:
                    reply = "Destination Port Unreachable";
                    break;

                case IPStatus.DestinationProtocolUnreachable:
                    reply = "Destination Protocol Unreachable";
                    break;

                case IPStatus.DestinationScopeMismatch:
                    reply = "Destination Scope Mismatch";
                    break;

                case IPStatus.DestinationUnreachable:
                    reply = "Destination Unreachable";
                    break;

                case IPStatus.HardwareError:
                    reply = "Hardware Error";
                    break;

                case IPStatus.IcmpError:
                    reply = "ICMP Error";
                    break;

                case IPStatus.NoResources:
                    reply = "No Resources";
                    break;

                case IPStatus.PacketTooBig:
                    reply = "Packet Too Big";
                    break;

                case IPStatus.ParameterProblem:
                    reply = "Parameter Problem";
                    break;

                case IPStatus.SourceQuench:
                    reply = "Source Quench";
                    break;

                case IPStatus.Success:
                    reply = "Success";
                    break;

                case IPStatus.TimedOut:
                    reply = "Timed Out";
                    break;

                case IPStatus.TimeExceeded:
                    reply = "Time Exceeded";
                    break;

                case IPStatus.TtlExpired:
                    reply = "TTL Expired";
                    break;

                case IPStatus.TtlReassemblyTimeExceeded:
                    reply = "TTL Reassembly Time Exceeded";
                    break;

                case IPStatus.Unknown:
                    reply = "Unknown";
                    break;

                case IPStatus.UnrecognizedNextHeader:
                    reply = "Unrecognized Next Header";
                    break;
            }
            return reply;
        }
        #endregion

        /// <summary>
        /// Splits the path into the hostname and port.  Returns false on error.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="hostname"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public static bool SplitEndPoint(string path, out string hostname, out ushort port)
        {
            hostname = null;
            port = 0;
            // Null, empty or whitespace input fails, with hostname left null.
            if (String.IsNullOrWhiteSpace(path)) return false;
            // split the path into host and port at the last ':'.
            int markerPosition = path.LastIndexOf(':');
            // Splitting at the last ':' turns "host:8080" into "host" and 8080. Text with no
            // colon, or with the colon first and so an empty host, fails.
            if (markerPosition <= 0) return false;
            hostname = path.Substring(0, markerPosition);
            // hostname keeps its value even when the port text is not a number from 0 to 65535 and
            // false is returned.
            return UInt16.TryParse(path.Substring(markerPosition + 1), out port);
        }

        public static IPEndPoint GetEndPoint(string hostname, UInt16 port)
        {
            // Only IPv4 results are accepted, and an unresolved name yields null rather than an
            // endpoint.
            IPAddress address = GetHost(hostname, false, true);
            if (address == null)
            {
                return null;
            }
            return new IPEndPoint(address, port);
        }

        public static IPEndPoint GetEndPoint(string path)
        {
            IPEndPoint ep = null;
            try
            {
                string hostname;
                ushort port;
                // A malformed path throws into the catch below, where it is logged and null is
                // returned.
                if (!SplitEndPoint(path, out hostname, out port))
                    throw new Exception("Invalid IPEndPoint format!  Expected 'address:port' format.");

                IPAddress address = GetHost(hostname, false, true);
                if (address == null)
                {
                    return null;
                }
                ep = new IPEndPoint(address, port);
            }
            catch (Exception ex)
            {
                ErrorLog.Write(
                    ErrorLog.LogLocations.File, System.Diagnostics.EventLogEntryType.Error, "GetHost", ex.ToString(),
                    "Received an error trying to parse an endpoint:  " + path);
            }
            return ep;
        }

        public static uint GetAsInt(
            IPAddress parseIPAddress, 
            bool bigEndian = true)
        {
            // Reads only the first four bytes, so the address is expected to be IPv4.
            byte[] addr = parseIPAddress.GetAddressBytes();
            UInt32 netAddr;
            if (!bigEndian)
            {
                netAddr = (UInt32)addr[0];
                netAddr |= ((UInt32)addr[1]) << 8;
                netAddr |= ((UInt32)addr[2]) << 16;
                netAddr |= ((UInt32)addr[3]) << 24;
            }
            else
            {
                netAddr = ((UInt32)addr[0]) << 24;
                netAddr |= ((UInt32)addr[1]) << 16;
                netAddr |= ((UInt32)addr[2]) << 8;
                netAddr |= ((UInt32)addr[3]);
            }
            return netAddr;
        }
    }
}
