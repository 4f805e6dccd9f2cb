/*
 * Shows a form that downloads air-time logger records from a connected site and tells the user how
 * the download ended. Each constructor hands the base downloader a module register entry, a
 * generated output path and a list of file type filters. The second constructor first sets a
 * decoder on the caller's exporter and passes that exporter along. When the download ends,
 * DisplayCompleteMessage picks one message method from OverallState and DownloadState. Each
 * message method reposts itself to the UI thread when needed, shows a box, then closes the form or
 * restarts the download.
 */
using GalroNex.Utilities;
using SytaDor.Connections;
using SytaDor.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MelderiaNetConnection = SytaDor.Connections.NtiNetConnection;
using MelderiaDownloaderArgs = GalroNex.Utilities.NtiDownloaderArgs;
using MelderiaExporter = GalroNex.Utilities.NtiExporter;

namespace GalroNex.AirLog
{
	public class MelderiaAirLoggerDownloader : MelderiaDownloader
	{
		/// <summary>
		/// Subfolder placed directly under the caller's default output path; GenerateOutputPath
		/// adds a per-site folder beneath it.
		/// </summary>
		private const string DEFAULT_AIRLOG_SUBFOLDER = "Air Time Logger Files";

		/// <summary>
		/// To use MELDERIA's decoder
		/// </summary>
		/// <param name="netCon"></param>
		/// <param name="defaultOutputPath"></param>
		public MelderiaAirLoggerDownloader(MelderiaNetConnection netCon, string defaultOutputPath)
			: base(GetMelderiaDownloaderArgs(netCon, defaultOutputPath))
		{
			InitializeComponent();
		}

		/// <summary>
		/// To use a 3rd party decoder
		/// </summary>
		/// <param name="netCon"></param>
		/// <param name="defaultOutputPath"></param>
		/// <param name="exporter">the external decoder is populated on the exporter.</param>
		public MelderiaAirLoggerDownloader(
			MelderiaNetConnection netCon,
			string defaultOutputPath,
			MelderiaExporter exporter)
			: base(GetMelderiaDownloaderArgs(netCon, defaultOutputPath, exporter))
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds the base arguments without an exporter, so the base class does the decoding; the
		/// only filter given is atr.
		/// </summary>
		private static MelderiaDownloaderArgs GetMelderiaDownloaderArgs(MelderiaNetConnection netCon, string defaultOutputPath) 
		{
			return new MelderiaDownloaderArgs(
				netCon, 
				MelderiaModuleRegister.MonRel_ADR_Log_Entry, 
				GenerateOutputPath(netCon, defaultOutputPath),
				new List<EnumFileTypeFilters>() { EnumFileTypeFilters.atr, 
					EnumFileTypeFilters.atr });
		}

		/// <summary>
		/// Sets Decoder on the exporter object the caller passed in, so the caller's instance is
		/// changed. The filter list is csv followed by atr.
		/// </summary>
		private static MelderiaDownloaderArgs GetMelderiaDownloaderArgs(MelderiaNetConnection netCon, string defaultOutputPath, MelderiaExporter exporter)
		{
			// Provide an external decoder
			exporter.Decoder = new NtiAtrLogBinaryToDataSetDecoder(netCon.SiteInfoCache, Translator.Lang);

			return new MelderiaDownloaderArgs(
				netCon, 
				MelderiaModuleRegister.MonRel_ADR_Log_Entry,
				GenerateOutputPath(netCon, defaultOutputPath),
				new List<EnumFileTypeFilters>() { EnumFileTypeFilters.csv, EnumFileTypeFilters.atr }, 
				exporter);
		}

		/// <summary>
		/// Builds defaultOutputPath, then the air-log subfolder, then a site folder, then a file
		/// name. For "C:\Out" the result has the form "C:\Out\Air Time Logger
		/// Files\&lt;site&gt;\&lt;site&gt;&lt;suffix&gt;&lt;time&gt;". &lt;site&gt; is a translated
		/// format string filled with NetworkId and SiteId.
		/// </summary>
		private static string GenerateOutputPath(MelderiaNetConnection selConn, string defaultOutputPath)
		{
			string fileDownloadPath = Path.Combine(defaultOutputPath, DEFAULT_AIRLOG_SUBFOLDER);

			string airLogSiteFolderName = String.Format(
				Translator.Lang.GetString("@Air_Time_KEY_1"),
				selConn.SiteInfoCache.NetworkId,
				selConn.SiteInfoCache.SiteId);

			fileDownloadPath = Path.Combine(fileDownloadPath, airLogSiteFolderName);
			
			string defaultFilename = airLogSiteFolderName + Translator.Lang.GetString("@Air_Time_KEY_2");
			// DateTime.Now is read while the constructor arguments are built, so the file name's
			// timestamp is fixed when the form is created, not when the download starts.
			defaultFilename += DateTime.Now.ToString(Translator.Lang.GetString("@Air_Time_KEY_6"));

			fileDownloadPath = Path.Combine(fileDownloadPath, defaultFilename);

			return fileDownloadPath;
		}

		/// <summary>
		/// This method must show the decoded output file in Explorer since there is no CPConnect equivalent window
		/// </summary>
		protected override void DisplayCompleteMessage()
		{
			// Any state other than Completed or Error shows no message and leaves the form open.
			if (OverallState == EnumOverallState.Completed)
				DisplaySuccessMessage(ActualOutputPath);
			else if (OverallState == EnumOverallState.Error)
			{
				if (DownloadState == EnumDownloadState.ZeroLengthFileDetected)
					DisplayZeroLengthFileWarning();
				else if (DownloadState == EnumDownloadState.AccessDenied)
					DisplayAccessDenied();
				else
					DisplayPromptForRetry(CancellationTokenSource.Token);
			}
		}

		private void DisplayAccessDenied()
		{
			// Off the UI thread, the method queues itself with BeginInvoke and returns at once.
			// The IsFormClosing check stops a box from appearing over a form that is shutting
			// down.
			if (!this.InvokeRequired)
			{
				if (!IsFormClosing)
				{
					MessageBox.Show(this, Translator.Lang.GetString("@Air_Time_Error2"),
						Translator.Lang.GetString("@Air_Time_Error2_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					CloseForm();
				}
			}
			else
			{
				BeginInvoke(new MethodInvoker(DisplayAccessDenied));
			}
		}

		private void DisplayZeroLengthFileWarning()
		{
			if (!this.InvokeRequired)
			{
				if (!IsFormClosing)
				{
					MessageBox.Show(this, Translator.Lang.GetString("@Air_Time_Error5"),
						Translator.Lang.GetString("@Air_Time_Error5_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					CloseForm();
				}
			}
			else
			{
				BeginInvoke(new MethodInvoker(DisplayZeroLengthFileWarning));
			}
		}

		private void DisplaySuccessMessage(string userOutputPath)
		{
			if (!this.InvokeRequired)
			{
				if (!IsFormClosing)
				{
					MessageBox.Show(this, Translator.Lang.GetString("@Air_Time_Complete"), 
						Translator.Lang.GetString("@Air_Time_Complete_Title"), MessageBoxButtons.OK);

					try
					{
						// Opens the folder that holds the output file rather than the file itself.
						Process.Start(Path.GetDirectoryName(userOutputPath));
					}
					catch (Win32Exception)
					{
						// Nothing here opens folders (e.g. Mono without a desktop); the file is saved.
					}
					CloseForm();
				}
			}
			else
			{
				BeginInvoke((MethodInvoker)delegate
				{
					DisplaySuccessMessage(userOutputPath);
				});
			}
		}

		private void DisplayPromptForRetry(CancellationToken token)
		{
			if (!this.InvokeRequired)
			{
				// The token was read from CancellationTokenSource when DisplayCompleteMessage ran
				// and is passed along unchanged through BeginInvoke. If cancellation has been
				// requested, the form closes without asking.
				if (!IsFormClosing && !this.IsDisposed)
				{
					if (!token.IsCancellationRequested)
					{
						DialogResult result = MessageBox.Show(this, Translator.Lang.GetString("@Air_Time_Error1"), 
							Translator.Lang.GetString("@Air_Time_Error1_Title"), MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning);

						if (result == DialogResult.Retry)
						{
							// Stop runs before Start so the failed run is ended before a new
							// download begins on the same form.
							Stop();
							Start();
						}
						else
						{
							CloseForm();
						}
					}
					else
					{
						CloseForm();
					}
				}
			}
			else
			{
				BeginInvoke((MethodInvoker)delegate
				{
					DisplayPromptForRetry(token);
				});
			}
		}

		/// <summary>
		/// Applies the form's layout and resources from the resource file named after this type.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MelderiaAirLoggerDownloader));
			this.SuspendLayout();
			// 
			// MelderiaAirLoggerDownloader
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "MelderiaAirLoggerDownloader";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
