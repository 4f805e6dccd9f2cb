using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using SytaDor;
using SytaDor.Connections;
using SytaDor.FileXfer;
using SytaDor.Util;
using SytaDor.Util.Communication;

namespace GalroNex.Utilities
{
    /// <summary>
    /// Downloads one file type from a site over the file transfer and saves it where the user
    /// chooses: as it came (copy) or, when the args carry an exporter and its file type is picked,
    /// through that exporter. Shown as a small progress dialog; the download starts when the form
    /// is shown, Cancel or closing the form stops it. DisplayCompleteMessage tells the user how it
    /// ended.
    /// </summary>
    public partial class MelderiaDownloader : Form, IUploadDownload
    {
        private NtiDownloaderArgs args;

        /// <summary>
        /// Bytes received so far and the size the site announced, for the progress bar.
        /// </summary>
        private long bytesReceived;

        public event UploadDownloadStateChangedEventHandler UploadDownloadStateChange;

        /// <summary>
        /// Where the run stands as a whole.
        /// </summary>
        public EnumOverallState OverallState { get; private set; }

        /// <summary>
        /// The step of the run; its description is the text the dialog shows.
        /// </summary>
        public EnumDownloadState DownloadState { get; private set; }

        /// <summary>
        /// The path the user saved the file to; empty until the save dialog was answered.
        /// </summary>
        public string ActualOutputPath { get; private set; }

        /// <summary>
        /// Cancels the current run. A new source is made by each Start.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource { get; private set; }

        /// <summary>
        /// True once the form has started closing, so late messages are not shown on it.
        /// </summary>
        public bool IsFormClosing { get; private set; }

        public MelderiaDownloader(NtiDownloaderArgs args)
        {
            InitializeComponent();

            this.args = args;
            this.ActualOutputPath = string.Empty;
            this.OverallState = EnumOverallState.WaitingToStart;
            this.DownloadState = EnumDownloadState.Initializing;
            this.CancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Starts a download run on a worker task. Does nothing while a run is going.
        /// </summary>
        public void Start()
        {
            if (OverallState == EnumOverallState.Running || IsFormClosing)
                return;

            CancellationTokenSource cts = new CancellationTokenSource();
            CancellationTokenSource = cts;
            ActualOutputPath = string.Empty;
            bytesReceived = 0;

            SetState(cts, EnumOverallState.Running, EnumDownloadState.Initializing);
            OnUploadDownloadStateChange(true);

            Task.Factory.StartNew(() => DoDownload(cts), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        /// <summary>
        /// Cancels the run in progress; the transfer to the site is stopped.
        /// </summary>
        public void Stop()
        {
            CancellationTokenSource cts = CancellationTokenSource;
            if (cts != null && !cts.IsCancellationRequested)
            {
                cts.Cancel();
            }
        }

        /// <summary>
        /// Closes the form from any thread.
        /// </summary>
        public void CloseForm()
        {
            if (InvokeRequired)
            {
                if (!IsDisposed && IsHandleCreated)
                    BeginInvoke(new MethodInvoker(CloseForm));
            }
            else if (!IsDisposed)
            {
                IsFormClosing = true;
                Close();
            }
        }

        /// <summary>
        /// Tells the user how the run ended, then closes the form. Called on the worker thread once
        /// the run is Completed or Error.
        /// </summary>
        protected virtual void DisplayCompleteMessage()
        {
            if (InvokeRequired)
            {
                if (!IsDisposed && IsHandleCreated)
                    BeginInvoke(new MethodInvoker(DisplayCompleteMessage));
            }
            else if (!IsFormClosing && !IsDisposed)
            {
                MessageBox.Show(this, GetStateText(DownloadState), Text, MessageBoxButtons.OK,
                    OverallState == EnumOverallState.Completed ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
                CloseForm();
            }
        }

        /// <summary>
        /// One run: download, check the length, ask where to save, then copy or export. Ends in
        /// Completed, Cancelled or Error.
        /// </summary>
        private void DoDownload(CancellationTokenSource cts)
        {
            CancellationToken token = cts.Token;
            TempFile tempFile = null;
            EnumOverallState endState = EnumOverallState.Error;
            EnumDownloadState endDownloadState = EnumDownloadState.Error;
            try
            {
                SetState(cts, EnumOverallState.Running, EnumDownloadState.Preparing);
                string outputFolder = Path.GetDirectoryName(args.DefaultOutputPath);
                if (!string.IsNullOrEmpty(outputFolder) && !Directory.Exists(outputFolder))
                {
                    Directory.CreateDirectory(outputFolder);
                }

                SetState(cts, EnumOverallState.Running, EnumDownloadState.Downloading);
                tempFile = NnmCommHelper.DownloadFile(token, args.Connection, args.FileType, (bytesRecd, fileLen) => OnPacketReceived(cts, bytesRecd, fileLen));

                if (token.IsCancellationRequested)
                {
                    endState = EnumOverallState.Cancelled;
                    endDownloadState = EnumDownloadState.Cancelled;
                }
                else if (tempFile == null)
                {
                    // The transfer stopped before every block came (the site stopped answering).
                    endDownloadState = EnumDownloadState.TimedOut;
                }
                else if (new FileInfo(tempFile.FilePath).Length == 0)
                {
                    endDownloadState = EnumDownloadState.ZeroLengthFileDetected;
                }
                else
                {
                    EnumFileTypeFilters fileType;
                    string outputPath = AskOutputPath(cts, out fileType);
                    if (outputPath == null || token.IsCancellationRequested)
                    {
                        endState = EnumOverallState.Cancelled;
                        endDownloadState = EnumDownloadState.Cancelled;
                    }
                    else
                    {
                        ActualOutputPath = outputPath;
                        if (args.Exporter != null && fileType == EnumFileTypeFilters.csv)
                        {
                            SetState(cts, EnumOverallState.Running, EnumDownloadState.Exporting);
                            bool success = Export(cts, tempFile.FilePath, outputPath);
                            if (token.IsCancellationRequested)
                            {
                                endState = EnumOverallState.Cancelled;
                                endDownloadState = EnumDownloadState.Cancelled;
                            }
                            else if (success)
                            {
                                endState = EnumOverallState.Completed;
                                endDownloadState = EnumDownloadState.Completed;
                            }
                        }
                        else
                        {
                            SetState(cts, EnumOverallState.Running, EnumDownloadState.Copying);
                            File.Copy(tempFile.FilePath, outputPath, true);
                            endState = EnumOverallState.Completed;
                            endDownloadState = EnumDownloadState.Completed;
                        }
                    }
                }
            }
            catch (NnmCommNakException ex)
            {
                endDownloadState = ex.NakReason == NnmNak.NAK_REASONS.NR_ACCESS_DENIED ? EnumDownloadState.AccessDenied : EnumDownloadState.Error;
            }
            catch (NnmCommTimeoutException)
            {
                endDownloadState = EnumDownloadState.TimedOut;
            }
            catch (UnauthorizedAccessException)
            {
                // The chosen folder or file may not be written.
                endDownloadState = EnumDownloadState.AccessDenied;
            }
            catch (OperationCanceledException)
            {
                endState = EnumOverallState.Cancelled;
                endDownloadState = EnumDownloadState.Cancelled;
            }
            catch (Exception)
            {
                endDownloadState = EnumDownloadState.Error;
            }
            finally
            {
                if (tempFile != null)
                {
                    tempFile.Dispose();
                }
            }

            // A cancelled transaction can also end in a timeout or a failed transfer; it is shown
            // as cancelled.
            if (token.IsCancellationRequested && endState != EnumOverallState.Completed)
            {
                endState = EnumOverallState.Cancelled;
                endDownloadState = EnumDownloadState.Cancelled;
            }

            // A run replaced by a newer Start reports nothing.
            if (cts != CancellationTokenSource)
                return;

            SetState(cts, endState, endDownloadState);
            OnUploadDownloadStateChange(false);

            if (endState == EnumOverallState.Cancelled)
            {
                CloseForm();
            }
            else
            {
                DisplayCompleteMessage();
            }
        }

        /// <summary>
        /// Feeds the downloaded file to the exporter and waits for it; true when it reports
        /// success.
        /// </summary>
        private bool Export(CancellationTokenSource cts, string inputPath, string outputPath)
        {
            bool success = false;
            NtiProgress.NtiCompleted completed = result => success = result;
            NtiProgress.NtiProgressDelegate progress = (records, processed, total) => ShowProgress(cts, (long)processed, (long)total);

            args.Exporter.Completed += completed;
            args.Exporter.Progress += progress;
            try
            {
                using (FileStream fs = File.OpenRead(inputPath))
                {
                    args.Exporter.ExportAsync(fs, outputPath, cts.Token).Wait();
                }
            }
            finally
            {
                args.Exporter.Completed -= completed;
                args.Exporter.Progress -= progress;
            }

            return success;
        }

        /// <summary>
        /// Shows the save dialog on the form's thread, starting at the default output path with the
        /// args' file types. Returns null when the user cancels.
        /// </summary>
        private string AskOutputPath(CancellationTokenSource cts, out EnumFileTypeFilters fileType)
        {
            EnumFileTypeFilters chosenType = args.DefaultFileTypeFilter;
            string path = null;

            if (!IsFormClosing && !IsDisposed && IsHandleCreated)
            {
                Invoke(new MethodInvoker(() =>
                {
                    if (IsFormClosing || IsDisposed || cts.IsCancellationRequested)
                        return;

                    using (SaveFileDialog dlg = new SaveFileDialog())
                    {
                        dlg.Filter = FileTypeFilters.GetFileNameFilter(args.FileTypeFilters, Translator.Lang);
                        dlg.FilterIndex = Math.Max(args.FileTypeFilters.IndexOf(args.DefaultFileTypeFilter), 0) + 1;
                        dlg.InitialDirectory = Path.GetDirectoryName(args.DefaultOutputPath);
                        dlg.FileName = Path.GetFileName(args.DefaultOutputPath);
                        dlg.OverwritePrompt = true;

                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            chosenType = args.FileTypeFilters[dlg.FilterIndex - 1];
                            path = dlg.FileName;
                            // The file gets the extension of the chosen type when it has none.
                            string extension = FileTypeFilters.GetFileNameFilterExtension(chosenType);
                            if (chosenType != EnumFileTypeFilters.all &&
                                !path.EndsWith("." + extension, StringComparison.InvariantCultureIgnoreCase))
                            {
                                path += "." + extension;
                            }
                        }
                    }
                }));
            }

            fileType = chosenType;
            return path;
        }

        private void OnPacketReceived(CancellationTokenSource cts, int bytesRecd, ulong fileLen)
        {
            long received = Interlocked.Add(ref bytesReceived, bytesRecd);
            ShowProgress(cts, received, (long)fileLen);
        }

        /// <summary>
        /// Sets the states of a run and shows them; a run replaced by a newer Start changes
        /// nothing.
        /// </summary>
        private void SetState(CancellationTokenSource cts, EnumOverallState overallState, EnumDownloadState downloadState)
        {
            if (cts != CancellationTokenSource)
                return;

            OverallState = overallState;
            DownloadState = downloadState;

            RunOnForm(() =>
            {
                lblState.Text = GetStateText(downloadState);
                if (downloadState == EnumDownloadState.Completed)
                {
                    pbProgress.Value = pbProgress.Maximum;
                }
                else if (downloadState == EnumDownloadState.Initializing || downloadState == EnumDownloadState.Preparing ||
                         downloadState == EnumDownloadState.DownloadingFileList || downloadState == EnumDownloadState.Exporting)
                {
                    pbProgress.Value = 0;
                }
                btnCancel.Enabled = overallState == EnumOverallState.Running;
            });
        }

        private void ShowProgress(CancellationTokenSource cts, long done, long total)
        {
            if (cts != CancellationTokenSource || total <= 0)
                return;

            int percent = (int)Math.Min(100, done * 100 / total);
            RunOnForm(() => pbProgress.Value = percent);
        }

        /// <summary>
        /// Runs a display change on the form's thread, unless the form is gone.
        /// </summary>
        private void RunOnForm(MethodInvoker method)
        {
            if (IsDisposed || !IsHandleCreated)
                return;

            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(method);
                }
                catch (InvalidOperationException)
                {
                    // The handle went away while closing.
                }
            }
            else
            {
                method();
            }
        }

        private static string GetStateText(EnumDownloadState state)
        {
            return Translator.Lang.GetString(state.DescriptionAttr());
        }

        private void OnUploadDownloadStateChange(bool isDownloading)
        {
            UploadDownloadStateChangedEventHandler handler = UploadDownloadStateChange;
            if (handler != null)
            {
                UploadDownloadType udType = args.Exporter != null ? UploadDownloadType.ATLExportToOpen : UploadDownloadType.ATLSaveAsOpen;
                RunOnForm(() => handler(this, new UploadDownloadStateChangedEventArgs(udType, isDownloading)));
            }
        }

        private void MelderiaDownloader_Shown(object sender, EventArgs e)
        {
            Start();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Stop();
            CloseForm();
        }

        private void MelderiaDownloader_FormClosing(object sender, FormClosingEventArgs e)
        {
            IsFormClosing = true;
            Stop();
        }
    }
}
