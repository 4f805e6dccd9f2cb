// Part of the site controller stand-in: the configuration file transfers (ConfigMgr's
// DownloadConfig and UploadConfig: file type 75 read, 76 write), the reboot a save or a reset asks
// for (reported in the pings and the configuration header, then the site restarts), the
// configuration reset, and the feature query that gives the multisite limits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using SytaDor;
using SytaDor.auth;
using SytaDor.Connections;
using SytaDor.Features;
using SytaDor.FileXfer;

namespace SiteController
{
    public partial class SiteControllerHost
    {
        /// <summary>
        /// The file type ConfigMgr writes the configuration file with (it reads it with
        /// CONFIG_FILE_TYPE).
        /// </summary>
        private const int CONFIG_WRITE_FILE_TYPE = 76;

        /// <summary>
        /// From "reboot now" until the site goes down (its pings say RebootNow meanwhile), and how
        /// long it then takes no connection.
        /// </summary>
        private const int REBOOT_DELAY_MS = 3000;
        private const int RESTART_MS = 3000;

        /// <summary>
        /// How often the site looks whether the session a pending reboot waits for has ended.
        /// </summary>
        private const int SESSION_CHECK_MS = 500;

        /// <summary>
        /// A configuration file a client is uploading: what it asked for with it and what has
        /// come so far.
        /// </summary>
        private class Upload
        {
            public RebootFlags RebootFlag;
            public Tuuid FileId;
            public ulong Size;
            public ulong NextBlock;
            public MemoryStream Data = new MemoryStream();
        }

        /// <summary>
        /// Uploads in progress, one a connection. Only touched by handlers, so under site.SyncRoot.
        /// </summary>
        private readonly Dictionary<NtiConnection, Upload> uploads = new Dictionary<NtiConnection, Upload>();

        /// <summary>
        /// Called once from the constructor: requests are read with the site's own builder, the
        /// pings carry the reboot state, and the site takes no connection while it restarts.
        /// </summary>
        private void HookConfigServer()
        {
            server.MsgBuilderFactory = () => new SiteMsgBuilder();
            server.OnBeforePing += (con, ping) =>
            {
                lock (site.SyncRoot)
                {
                    ping.RebootState = site.RebootState;
                    ping.YouAreTheRebootStateTokenHolder = site.RebootHolder == con;
                }
            };
            server.OnRebootStatusRequest += (sender, e) =>
            {
                lock (site.SyncRoot)
                {
                    e.IsRebooting = site.IsRestarting;
                }
            };
        }

        /// <summary>
        /// A read of the configuration file: the file as it is now, with the reboot state in its
        /// header.
        /// </summary>
        private NtiNetMsg ServeConfig(NtiConnection con)
        {
            return ServeDownload(con, ConfigFile(), "globalConfig.xml", new NnmFileXferConfigHdr { RebootState = site.RebootState });
        }

        /// <summary>
        /// A write of the configuration file: acknowledged, then the site waits for its header.
        /// </summary>
        private NtiNetMsg StartConfigUpload(NtiConnection con, NnmFileXferReq req)
        {
            NtiNetMsg refusal = RefuseWhileRebooting(con);
            if (refusal != null)
            {
                return refusal;
            }
            uploads[con] = new Upload { RebootFlag = req.RebootFlag };
            return new NnmAck();
        }

        /// <summary>
        /// While the site reboots, or another session's save waits for a reboot, its configuration
        /// takes no change.
        /// </summary>
        private NtiNetMsg RefuseWhileRebooting(NtiConnection con)
        {
            if (site.RebootState == RebootFlags.RebootNow ||
                (site.RebootState == RebootFlags.RebootPending && site.RebootHolder != con))
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_REBOOT_OPERATION_INPROGRESS);
            }
            return null;
        }

        /// <summary>
        /// The header of the file the client uploads: the site asks for its first block (an empty
        /// file is complete at once).
        /// </summary>
        private NtiNetMsg HandleFileXferHdr(NtiConnection con, NtiNetMsg request)
        {
            NnmFileXferHdr header = (NnmFileXferHdr)request;
            Upload upload;
            if (!uploads.TryGetValue(con, out upload) || upload.FileId != null)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_FILE_ERROR);
            }
            upload.FileId = new Tuuid((byte[])header.FileId.val.Clone());
            upload.Size = header.FileSize;
            return upload.Size == 0 ? CompleteUpload(con, upload) : RequestBlock(con, upload);
        }

        /// <summary>
        /// A block of the uploaded file: kept when it is the one asked for; then the next block is
        /// asked for, or the whole file is taken.
        /// </summary>
        private NtiNetMsg HandleFileBlockResp(NtiConnection con, NtiNetMsg request)
        {
            NnmFileBlockResp block = (NnmFileBlockResp)request;
            Upload upload;
            if (!uploads.TryGetValue(con, out upload) || upload.FileId == null || !upload.FileId.Equals(block.FileID))
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_FILE_ERROR);
            }
            if (block.BlockNo == upload.NextBlock)
            {
                upload.Data.Write(block.Block, 0, block.BlockLen);
                upload.NextBlock++;
            }
            return (ulong)upload.Data.Length >= upload.Size || block.BlockLen == 0 ? CompleteUpload(con, upload) : RequestBlock(con, upload);
        }

        private NtiNetMsg RequestBlock(NtiConnection con, Upload upload)
        {
            return new NnmFileBlockReq { FileId = new Tuuid(upload.FileId), BlockNo = upload.NextBlock, BlockSize = con.FileBlockSize };
        }

        /// <summary>
        /// The whole file is there: the site takes it (a file it can't read or refuses is a format
        /// error) and then the reboot the client asked for with it.
        /// </summary>
        private NtiNetMsg CompleteUpload(NtiConnection con, Upload upload)
        {
            uploads.Remove(con);
            bool taken;
            try
            {
                upload.Data.Position = 0;
                taken = site.ReadConfig(XDocument.Load(upload.Data));
            }
            catch (XmlException)
            {
                taken = false;
            }
            if (taken)
            {
                SetRebootState(con, upload.RebootFlag);
            }
            Console.WriteLine("Configuration upload {0}, reboot {1}", taken ? "taken" : "refused", upload.RebootFlag);
            return new NnmFileXferComplete
            {
                fileId = new Tuuid(upload.FileId),
                PostTransferResult = taken ? NnmFileXferComplete.ResultEnum.Success : NnmFileXferComplete.ResultEnum.FileFormatError
            };
        }

        /// <summary>
        /// NnmResetConfiguration: with ResetFlags set the configuration goes back to the plain one,
        /// and either way the site then reboots. A monitor may not; nor may anyone while the site
        /// reboots or another session's save waits for a reboot.
        /// </summary>
        private NtiNetMsg HandleResetConfiguration(NtiConnection con, NtiNetMsg request)
        {
            NnmResetConfiguration req = (NnmResetConfiguration)request;
            NtiUserRoleI18N account = site.FindAccount(con.ConnectedUser);
            if (account == null || account.UserType == SytaDor.UserRole.UserRolesEnum.Monitor)
            {
                return new NnmNak(NnmNak.NAK_REASONS.NR_ACCESS_DENIED);
            }
            NtiNetMsg refusal = RefuseWhileRebooting(con);
            if (refusal != null)
            {
                return refusal;
            }
            if (req.ResetFlags != 0)
            {
                site.ResetConfig();
            }
            SetRebootState(con, RebootFlags.RebootNow);
            return new NnmAck();
        }

        /// <summary>
        /// The site's licensed features in the legacy form: its network id, whether it may be
        /// networked with other sites, and its talk paths.
        /// </summary>
        private NtiNetMsg HandleFeaturesReq(NtiConnection con, NtiNetMsg request)
        {
            NnmFeaturesResp resp = new NnmFeaturesResp();
            resp.LegacyFeatures.NetworkId = site.Info.NetworkId;
            resp.LegacyFeatures.IsNetworkEnabled = site.Info.NetworkingEnabled;
            resp.LegacyFeatures.NoTalkPaths = site.Info.MaxTrafficSlots;
            return resp;
        }

        /// <summary>
        /// The session on con asked for a reboot: now (the site goes down after REBOOT_DELAY_MS)
        /// or later, which is the end of that session (ConfigRebootDialog's end-of-session
        /// option): the site reboots once the session is gone. Runs under site.SyncRoot.
        /// </summary>
        private void SetRebootState(NtiConnection con, RebootFlags flag)
        {
            if (flag == RebootFlags.NoReboot)
            {
                return;
            }
            site.RebootState = flag;
            site.RebootHolder = con;
            if (flag == RebootFlags.RebootNow)
            {
                Task.Delay(REBOOT_DELAY_MS).ContinueWith(t => Restart());
            }
            else
            {
                Task.Run(() =>
                {
                    while (true)
                    {
                        Thread.Sleep(SESSION_CHECK_MS);
                        lock (site.SyncRoot)
                        {
                            if (site.RebootState != RebootFlags.RebootPending || site.RebootHolder != con)
                            {
                                return;
                            }
                            if (con.IsConnected)
                            {
                                continue;
                            }
                        }
                        Restart();
                        return;
                    }
                });
            }
        }

        /// <summary>
        /// The site reboots: every session ends, it takes no connection for RESTART_MS, then it is
        /// up again with nothing pending. (Connections are closed outside site.SyncRoot: the ping
        /// thread takes it while it holds the server's connection list.)
        /// </summary>
        private void Restart()
        {
            lock (site.SyncRoot)
            {
                if (site.IsRestarting)
                {
                    return;
                }
                site.IsRestarting = true;
            }
            Console.WriteLine("Rebooting");
            List<NtiConnection> sessions;
            lock (served)
            {
                sessions = served.ToList();
            }
            foreach (NtiConnection con in sessions)
            {
                con.Disconnect();
            }
            Thread.Sleep(RESTART_MS);
            lock (site.SyncRoot)
            {
                uploads.Clear();
                site.RebootState = RebootFlags.NoReboot;
                site.RebootHolder = null;
                site.Info.Reboots++;
                site.IsRestarting = false;
            }
            Console.WriteLine("Up again");
        }
    }

    /// <summary>
    /// The site's message builder: op code 176 is NnmRtdControlChannelChange when the site sends
    /// it and NnmResetConfiguration when a client does, so what the site reads as 176 is the reset.
    /// </summary>
    public class SiteMsgBuilder : NtiNetMsgBuilder
    {
        protected override NtiNetMsg CreateMessage()
        {
            return opcode == NnmResetConfiguration.OP_CODE ? new NnmResetConfiguration() : base.CreateMessage();
        }
    }
}
