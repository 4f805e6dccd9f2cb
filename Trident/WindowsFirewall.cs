using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using Trident.Threading;

namespace Trident
{
    /// <summary>
    /// Provides OS-independent access to the Firewall.  Works with the XP-style and
    /// the Vista-style firewall.
    /// </summary>
    public class WindowsFirewall
    {
        public object FirewallPolicy
        {
            get { return firewallPolicy; }
        }

        private Assembly NetFwTypeLib;
        private dynamic firewallPolicy;
        private dynamic fwMgr;
        private dynamic fwAA;
        private OSStyles runningOS;

        /// <summary>
        /// Default constructor.
        /// </summary>
        private WindowsFirewall()
        {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CalvoTor.Resources.Interop.NetFwTypeLib.dll");
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);

            // The interop assembly is embedded as a resource and loaded from bytes, so no separate
            // interop DLL has to ship beside this one.
            NetFwTypeLib = Assembly.Load(ms.ToArray());

            stream.Close();
            ms.Close();

            // A null ProgID lookup means the Vista-style policy object is not registered, so the
            // XP-style manager is tried instead.
            Type tFirewallPolicy = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
            if (tFirewallPolicy == null)
            {
                try
                {
                    fwMgr =
                        Activator.CreateInstance(
                            Type.GetTypeFromCLSID(new Guid(INetFwMgrGuid)), true);
                    fwAA =
                        Activator.CreateInstance(
                            Type.GetTypeFromCLSID(new Guid(INetFwAuthorizedApplicationGuid)), true);

                    runningOS = OSStyles.XP;
                }
                catch (Exception e)
                {
                    //error occurred
                    runningOS = OSStyles.Unknown;
                    // On failure the instance is still created with an unknown style, so AddApp
                    // throws on every call instead of the constructor failing.
                    ErrorLog.Write(ErrorLog.LogLocations.File, System.Diagnostics.EventLogEntryType.Error, "WindowsFirewall()",
                        "Couldn't configure the Windows firewall.  The OS doesn't use the Vista style or XP style of firewall, so we don't know what to do.\r\n" + e.ToString());
                }
            }
            else
            {
                firewallPolicy = Activator.CreateInstance(tFirewallPolicy);
                runningOS = OSStyles.Vista;
            }
        }

        #region
        readonly string INetFwMgrGuid = "{304CE942-6E39-40D8-943A-B913C40C9CD4}";
        readonly string INetFwAuthorizedApplicationGuid = "{EC9846B3-2762-4A6B-A214-6ACB603462D2}";
        #endregion

        #region Singleton

        private static WindowsFirewall instance = null;
        private static readonly LockWrapper<Object> lockObject = new LockWrapper<Object>("WindowsFirewall_lockObject");

        /// <summary>
        /// Obtains the current Windows Firewall manager object, or creates a new one if
        /// there isn't one already allocated.
        /// </summary>
        /// <returns>The current firewall manager object</returns>
        public static WindowsFirewall GetInstance()
        {
            // Checked again inside the lock so two threads racing past the first test construct
            // only one instance.
            if (instance == null)
            {
                using (new Lock(lockObject))
                {
                    if (instance == null)
                    {
                        instance = new WindowsFirewall();
                    }
                }
            }
            return instance;
        }

        #endregion

        /// <summary>
        /// Adds an application to the firewall.  Sets the access of the application to
        /// "Allow".  Works with the Windows XP firewall and Windows Vista firewalls.
        /// </summary>
        /// <param name="name">The display name for the application.</param>
        /// <param name="path">The path to the application's executable.</param>
        public void AddApp(string name, string path)
        {
            // The style is fixed once in the constructor; an unknown style means neither firewall
            // object could be created.
            if (runningOS == OSStyles.Vista)
                AddAppVista(name, path);
            else if (runningOS == OSStyles.XP)
                AddAppXP(name, path);
            else
                throw new Exception("Unknown OS.  Can't access firewall settings!");
        }

        private void AddAppVista(string name, string path)
        {
            Type tFWRule = Type.GetTypeFromProgID("HNetCfg.FWRule");
            dynamic ruleToAdd = Activator.CreateInstance(tFWRule);

            ruleToAdd.Name = name;
            ruleToAdd.ApplicationName = path;
            ruleToAdd.Enabled = true;
            ruleToAdd.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;

            bool foundRules = true;
            foreach (dynamic rule in firewallPolicy.Rules)
            {
                // A rule matches only when both the display name and the executable path are
                // equal; a rule with the same name for another path is left alone and a new one is
                // added.
                if (rule.Name == ruleToAdd.Name && rule.ApplicationName == ruleToAdd.ApplicationName)
                {
                    // The flag is inverted: false means a matching rule was found and re-enabled
                    // here, so no duplicate rule is added below.
                    foundRules = false;
                    rule.Enabled = true;
                    rule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                    break;
                }
            }

            if (foundRules)
                firewallPolicy.Rules.Add(ruleToAdd);
        }

        private void AddAppXP(string name, string path)
        {
            try
            {
                // Nothing is added while the current profile has the firewall turned off; the
                // application is not authorized for when it is later turned on.
                if (fwMgr.LocalPolicy.CurrentProfile.FirewallEnabled)
                {
                    dynamic localPolicy = fwMgr.LocalPolicy;
                    dynamic currentProfile = localPolicy.CurrentProfile;

                    // The same authorized-application object is reused on every call, so its
                    // fields are overwritten each time before it is added.
                    fwAA.Enabled = true;
                    fwAA.Name = name;
                    // An asterisk allows connections from any remote address.
                    fwAA.RemoteAddresses = "*";
                    fwAA.ProcessImageFileName = path;

                    currentProfile.AuthorizedApplications.Add(fwAA);
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // COM errors from the XP firewall are swallowed, so the caller gets no sign that
                // the application was not added.
                return;
            }
        }

        /// <summary>
        /// Values mirror the firewall API's action constants, so they must not be renumbered.
        /// </summary>
        public enum NET_FW_ACTION_
        {
            NET_FW_ACTION_BLOCK = 0,
            NET_FW_ACTION_ALLOW = 1,
            NET_FW_ACTION_MAX = 2,
        }

        private enum OSStyles
        {
            Unknown,
            XP,
            Vista
        }
    }
}
