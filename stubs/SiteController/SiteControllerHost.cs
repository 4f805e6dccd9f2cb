using System;
using System.Collections.Generic;
using System.Linq;
using SytaDor;
using SytaDor.AlertsAlarms;
using SytaDor.auth;
using SytaDor.Connections;

namespace SiteController
{
    /// <summary>
    /// The device side of one site. NtiServerNetManager accepts connections and does the challenge
    /// and token handshake (asking this class to check user and password); every request of a
    /// logged-in connection then goes to the handler registered for its op code, which answers it
    /// from the site's state. A request with no handler, or one the site refuses, gets an NnmNak.
    /// </summary>
    public partial class SiteControllerHost
    {
        private delegate NtiNetMsg RequestHandler(NtiConnection con, NtiNetMsg request);

        /// <summary>
        /// Messages that are not requests: the handshake (NtiServerNetManager answers it) and the
        /// link's own replies. These are never NAKed.
        /// </summary>
        private static readonly HashSet<int> NotRequests = new HashSet<int>
        {
            NnmChallengeConnect.OP_CODE, NnmChallengeAnswer.OP_CODE, NnmTokenRequest.OP_CODE,
            NnmTokenRequestI18N.OP_CODE, NnmAccessRequest.OP_CODE, NnmPong.OP_CODE, NnmAck.OP_CODE,
            NnmNak.OP_CODE
        };

        private readonly SiteState site;
        private readonly NtiServerNetManager server = new NtiServerNetManager();
        private readonly Dictionary<int, RequestHandler> handlers;
        private readonly HashSet<NtiConnection> served = new HashSet<NtiConnection>();

        public SiteControllerHost(SiteState site, int port)
        {
            this.site = site;
            server.AcceptSocketPort = port;
            server.OnAuthRequest += (sender, e) =>
            {
                lock (site.SyncRoot)
                {
                    e.IsAuthorized = site.CheckPassword(e.UserName, e.Password);
                }
                Console.WriteLine("Login {0}: {1}", e.UserName, e.IsAuthorized ? "accepted" : "refused");
            };
            server.OnBeforeTokenIssued += (sender, e) => e.NetworkManagerVersion = site.Info.NetworkManagerVersion ?? "";
            server.OnNtiConnection += OnConnectionChanged;
            HookConfigServer();
            server.OnBeforePing += StampPing;

            // One handler a request type: add more here.
            handlers = new Dictionary<int, RequestHandler>
            {
                { NnmNtiInfoReq.OP_CODE, HandleInfoRequest },
                { NnmSignedUserRoleReq.OP_CODE, HandleSignedUserRoleRequest },
                { NnmAlertsAlarmsRequest.OP_CODE, HandleAlertsAlarmsRequest },
                { NnmGetSite.OP_CODE, HandleGetSite },
                { SytaDor.rtd.NnmWatchRtd.OP_CODE, HandleWatchRtd },
                { SytaDor.rtd.NnmUnwatchRtd.OP_CODE, HandleUnwatchRtd },
                { SytaDor.FileXfer.NnmFileXferHdr.OP_CODE, HandleFileXferHdr },
                { SytaDor.FileXfer.NnmFileBlockResp.OP_CODE, HandleFileBlockResp },
                { NnmResetConfiguration.OP_CODE, HandleResetConfiguration },
                { SytaDor.Features.NnmFeaturesReq.OP_CODE, HandleFeaturesReq },
                { NnmAlertClearRequest.OP_CODE, HandleAlertClearRequest },
                { NnmAlertNotificationTestRequest.OP_CODE, HandleAlertNotificationTestRequest },
                { NnmGetUser.OP_CODE, HandleGetUser },
                { NnmNewUser.OP_CODE, HandleNewUser },
                { NnmSaveUser.OP_CODE, HandleSaveUser },
                { NnmRemoveUser.OP_CODE, HandleRemoveUser },
                { NnmUserStatus.OP_CODE, HandleUserStatus },
                { NnmNewGroup.OP_CODE, HandleNewGroup },
                { NnmSaveGroup.OP_CODE, HandleSaveGroup },
                { NnmRemoveGroup.OP_CODE, HandleRemoveGroup },
                { NnmGetConfig.OP_CODE, HandleGetConfig },
                { NnmSaveConfig.OP_CODE, HandleSaveConfig },
                { SytaDor.FileXfer.NnmFileXferReqSitePrivs.OP_CODE, HandleFileXferReqSitePrivs },
                { SytaDor.FileXfer.NnmFileXferReq.OP_CODE, HandleFileXferReq },
                { SytaDor.FileXfer.NnmFileBlockReq.OP_CODE, HandleFileBlockReq },
                { SytaDor.FileXfer.NnmFileXferComplete.OP_CODE, HandleFileXferComplete },
            };
        }

        public SiteState Site
        {
            get { return site; }
        }

        public void Start()
        {
            server.Start();
        }

        public void Stop()
        {
            server.Stop();
        }

        private void OnConnectionChanged(object sender, NtiConnectionEventArgs e)
        {
            NtiConnection con = e.Connection;
            if (con == null)
            {
                return;
            }
            lock (served)
            {
                // An accepted socket that the client closed reports no loss: let go of those here.
                foreach (NtiConnection closed in served.Where(c => !c.IsConnected).ToList())
                {
                    closed.NnmReceived -= OnMessage;
                    served.Remove(closed);
                }

                // Raised after the challenge and again after an access request: listen once.
                if (e.IsConnected && served.Add(con))
                {
                    con.NnmReceived += OnMessage;
                }
                else if (!e.IsConnected && served.Remove(con))
                {
                    con.NnmReceived -= OnMessage;
                }
            }
        }

        private void OnMessage(object sender, NtiNetMsg msg)
        {
            NtiConnection con = sender as NtiConnection;
            if (con == null || !con.IsVerified)
            {
                return;
            }

            // NtiServerNetManager has already answered the token request; the connection is logged
            // in as that user when the password was right. (After an access request it sets the
            // user itself.)
            if (msg is NnmTokenRequestI18N || msg is NnmTokenRequest)
            {
                string user = msg is NnmTokenRequestI18N ? ((NnmTokenRequestI18N)msg).Username : ((NnmTokenRequest)msg).Username;
                string password = msg is NnmTokenRequestI18N ? ((NnmTokenRequestI18N)msg).EncryptedPassword : ((NnmTokenRequest)msg).EncryptedPassword;
                lock (site.SyncRoot)
                {
                    if (site.CheckPassword(user, password))
                    {
                        con.ConnectedUser = user;
                    }
                }
                return;
            }

            if (NotRequests.Contains(msg.OpCode))
            {
                return;
            }

            NtiNetMsg reply;
            RequestHandler handler;
            if (con.ConnectedUser == null)
            {
                reply = new NnmNak(NnmNak.NAK_REASONS.NR_ACCESS_DENIED);
            }
            else if (!handlers.TryGetValue(msg.OpCode, out handler))
            {
                reply = new NnmNak(NnmNak.NAK_REASONS.NR_INVALID_COMMAND);
            }
            else
            {
                try
                {
                    lock (site.SyncRoot)
                    {
                        reply = handler(con, msg);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Request {0} failed: {1}", msg.GetType().Name, ex);
                    reply = new NnmNak(NnmNak.NAK_REASONS.NR_EXCEPTION);
                }
            }

            if (reply != null)
            {
                // The client matches a reply to its request by the message id.
                reply.MessageId = new Tuuid((byte[])msg.MessageId.val.Clone());
                Console.WriteLine("{0} -> {1}", msg.GetType().Name, reply.GetType().Name);
                con.Send(reply);
            }
        }

        // Request handlers. Each runs under site.SyncRoot and returns the reply (or an NnmNak).
        // Replies are encoded later on the send thread, so they carry copies, not the state itself.

        private NtiNetMsg HandleInfoRequest(NtiConnection con, NtiNetMsg request)
        {
            SiteInfo info = site.Info;
            return new NnmNtiInfoResp
            {
                NtiVersion = info.NtiVersion,
                NtiKey = info.NtiKey ?? "",
                NtiReboots = info.Reboots,
                NtiVersionTypeNum = info.VersionType,
                Role = info.Role,
                State = info.State,
                WindRiverVersion = info.WindRiverVersion ?? "",
                HwPlatform = info.HwPlatform,
                NetworkId = info.NetworkId,
                SiteId = info.SiteId,
                CcId = info.CcId,
                CcList = (int[])info.CcList.Clone(),
                MaxTrafficSlotsPerNetwork = info.MaxTrafficSlots,
                FgpsReportChannelsEnabled = info.FgpsReportChannelsEnabled
            };
        }

        private NtiNetMsg HandleSignedUserRoleRequest(NtiConnection con, NtiNetMsg request)
        {
            NnmSignedUserRoleReq req = (NnmSignedUserRoleReq)request;
            NtiUserRoleI18N account = site.FindAccount(req.userName);
            if (account == null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_USER_NOT_FOUND);
            }
            return new NnmSignedUserRoleResp { AccessUserRole = account.UserType };
        }

        private NtiNetMsg HandleAlertsAlarmsRequest(NtiConnection con, NtiNetMsg request)
        {
            NnmAlertsAlarmsResponse resp = new NnmAlertsAlarmsResponse();
            resp.ControllerFaults = new NtiAlarmsAlertsContainer(site.ControllerAlerts.Flags);
            foreach (NtiRepeaterAlarm alarm in site.RepeaterAlarms)
            {
                NtiRepeaterAlarm copy = new NtiRepeaterAlarm { RepeaterId = alarm.RepeaterId };
                copy.RepeaterAlarms.SetFlags(alarm.RepeaterAlarms.Flags);
                resp.RepeaterAlarms.Add(copy);
            }
            return resp;
        }

        /// <summary>
        /// ALL_SITES returns the whole multisite table, any other UID that one site.
        /// </summary>
        private NtiNetMsg HandleGetSite(NtiConnection con, NtiNetMsg request)
        {
            NnmGetSite req = (NnmGetSite)request;
            NtiSiteList list = new NtiSiteList();
            if (req.UID.val.SequenceEqual(NnmGetSite.ALL_SITES))
            {
                list = site.Sites.DeepCopy();
            }
            else
            {
                NtiSite found = site.Sites.FirstOrDefault(s => s.UID.val.SequenceEqual(req.UID.val));
                if (found == null)
                {
                    return new NnmNak(NnmNak.NAK_REASONS.NR_SITE_NOT_FOUND);
                }
                list.Add(found.DeepCopy());
            }
            return new NnmSiteReturn(list);
        }
    }
}
