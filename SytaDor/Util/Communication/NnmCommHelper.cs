/*
 * Runs request-reply exchanges over a network connection and builds file download and upload on
 * top of them. DoNnmTransaction sends one message with retries and turns a NAK or a timeout into
 * an exception unless the token is cancelled. DownloadFile uses it for the header request, then
 * drives a FileTransfer until its completion event fires or the token is cancelled. UploadFile
 * sends a header and waits for the upload's completion callback. Both transfer methods attach
 * their handlers before starting, detach them in finally, and may store a reboot state on the
 * connection's cached reboot state.
 */
using System;
using System.IO;
using System.Threading;
using SytaDor.Connections;
using SytaDor.FileXfer;

namespace SytaDor.Util.Communication {
	public static class NnmCommHelper {
		public const int DOWNLOAD_HEADER_TIMEOUT_MS = 20000;

		public static TempFile DownloadFile(CancellationToken ct, NtiNetConnection netCon, NtiNetMsg fileReq, FileTransferPacketHandler progressHandler = null) {
			TempFile tempFile = null;
			ManualResetEventSlim doneEvent = new ManualResetEventSlim(false);
			// Allows 20 s per attempt for the header, with three attempts; if the token is
			// cancelled, whatever arrived is returned instead of throwing, so a cancelled request
			// without a header reaches the else branch below.
			NtiNetMsg response = DoNnmTransaction(ct, netCon.Con, fileReq, timeoutMs: DOWNLOAD_HEADER_TIMEOUT_MS, maxAttempts: 3);

			NnmFileXferHdr header = response as NnmFileXferHdr;
			if(header != null) {
				FileTransfer fileTransfer = null;
				FileTransferHandler transferHandler = null;
				try {
					fileTransfer = new FileTransfer(netCon, header);
					// The completion handler only sets doneEvent, which lets this thread block on
					// Wait until the transfer ends.
					transferHandler = new FileTransferHandler(doneEvent.Set);
					fileTransfer.TransferCompleted += transferHandler;

					if(progressHandler != null) {
						fileTransfer.PacketReceived += progressHandler;
					}

					fileTransfer.Start();
					try {
						// Wait throws OperationCanceledException on cancellation; the transfer is
						// then stopped and tempFile stays null.
						doneEvent.Wait(ct);
						// Only a successful transfer hands back its temp file; a failed one
						// returns null without throwing.
						if(fileTransfer.TransferSuccessful) {
							tempFile = fileTransfer.DownloadTempFileCopy;
						}
					}
					catch(OperationCanceledException) {
						fileTransfer.Stop();
					}
				}
				finally {
					if(fileTransfer != null) {
						if(transferHandler != null) {
							fileTransfer.TransferCompleted -= transferHandler;
						}

						if(progressHandler != null) {
							fileTransfer.PacketReceived -= progressHandler;
						}

						// Handlers are detached before Dispose, so the caller's progress handler
						// does not stay subscribed to the disposed transfer.
						fileTransfer.Dispose();
						fileTransfer = null;
					}
				}

				NnmFileXferConfigHdr configHeader = header as NnmFileXferConfigHdr;
				// A reboot state that an upload set locally takes precedence, so the config
				// header's state is stored only when none was set locally; this runs even after a
				// cancelled or failed transfer.
				if(configHeader != null && !netCon.CachedRebootState.IsLocalSet) {
					netCon.CachedRebootState.SetState(configHeader.RebootState);
				}
			}
			else {
				// Reached when no file header came back, as with an unexpected reply type or a
				// reply left over from cancellation.
				NnmNak nak = response as NnmNak;
				if(nak != null) {
					throw new NnmCommNakException() { NakReason = nak.NakReason, Errors = nak.Errors };
				}
				else {
					throw new NnmCommTimeoutException();
				}
			}

			return tempFile;
		}

		/// <summary>
		/// Overload that wraps a bare file type in a request message.
		/// </summary>
		public static TempFile DownloadFile(CancellationToken ct, NtiNetConnection netConnection, int fileType, FileTransferPacketHandler progressHandler = null) {
			return NnmCommHelper.DownloadFile(ct, netConnection, new NnmFileXferReq() { FileType = fileType }, progressHandler);
		}

		public static bool UploadFile(CancellationToken ct, NtiNetConnection netConnection, int fileType, Stream fileToUpload, RebootFlags rebootFlag, BytesUploadedHandler progressHandler = null) {
			bool ret = false;
			ManualResetEventSlim mresCompletedSignal = new ManualResetEventSlim(false);
			NtiFileUpload upload = null;
			TransferCompleteHandler transferComplete = null;
			try {
				upload = new NtiFileUpload(netConnection, fileType, fileToUpload);
				// The callback stores the transfer result in ret and releases the wait below.
				if(transferComplete == null) {
					transferComplete = new TransferCompleteHandler((NtiFileUpload sender, bool isTransferSuccessful) => {
						ret = isTransferSuccessful;
						mresCompletedSignal.Set();
					});
				}

				upload.TransferComplete += transferComplete;
				if(progressHandler != null) {
					upload.BytesUploaded += progressHandler;
				}

				// The header reply decides the path: an ACK waits for the transfer, a NAK throws
				// with its reason, and anything else, including no reply, throws a timeout.
				NtiNetMsg response = upload.SendFileHeader(rebootFlag, ct);
				if(response is NnmAck) {
					// Wait throws when cancelled; that is caught here so that the else branch
					// below stops the upload and false is returned.
					try {
						mresCompletedSignal.Wait(ct);
					}
					catch(OperationCanceledException) {
					}
					// Success needs both the callback's flag and a Success post-transfer result;
					// if either fails, the method returns false.
					if(!ct.IsCancellationRequested) {
						if(ret && upload.PostTransferResult == NnmFileXferComplete.ResultEnum.Success) {
							if(rebootFlag != RebootFlags.NoReboot) {
								// Marks the reboot state as set locally, which keeps a later
								// config download from overwriting it.
								netConnection.CachedRebootState.SetState(rebootFlag, isLocalSet: true);
							}
							else {
								// no reboot required
							}
						}
						else {
							ret = false;
						}
					}
					else {
						ret = false;
						upload.StopUpload();
					}
				}
				else if(response is NnmNak) {
					NnmNak nak = response as NnmNak;
					throw new NnmCommNakException() { NakReason = nak.NakReason, Errors = nak.Errors };
				}
				else {
					throw new NnmCommTimeoutException();
				}
			}
			finally {
				if(upload != null) {
					if(transferComplete != null) {
						upload.TransferComplete -= transferComplete;
					}

					if(progressHandler != null) {
						upload.BytesUploaded -= progressHandler;
					}

					// An upload still running when an exception leaves the try block, such as a
					// NAK or a timeout thrown above, is stopped here.
					if(upload.IsRunning) {
						upload.StopUpload();
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Uses a new transaction for each call. With a cancelled token nothing is thrown and the
		/// raw received message, which may be a NAK or null, is returned.
		/// </summary>
		public static NtiNetMsg DoNnmTransaction(CancellationToken ct, NtiConnection connection, NtiNetMsg msgToSend, int timeoutMs = 1500, int maxAttempts = 3) {
			NnmTrans trans = new NnmTrans(connection);
			trans.MaxAttempts = maxAttempts;
			trans.SetTimeout(timeoutMs);
			trans.MaxAttempts = maxAttempts;
			trans.DoTask(ct, msgToSend);

			if(!ct.IsCancellationRequested) {
				// NAK is checked before timeout, so a NAK reply always throws NnmCommNakException
				// whatever the transaction state.
				if(trans.Received is NnmNak) {
					NnmNak nak = trans.Received as NnmNak;
					throw new NnmCommNakException() { NakReason = nak.NakReason, Errors = nak.Errors };
				}
				else if(trans.State == NnmTransState.TIMEOUT) {
					throw new NnmCommTimeoutException();
				}
			}

			return trans.Received;
		}
	}
}
