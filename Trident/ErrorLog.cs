using SmartAssembly.ReportException;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;

namespace Trident
{
    /// <summary>
    /// This class encapsulates the actions of storing program error information in a string, or transmitting it
    /// to external devices.
    /// </summary>
    public static class ErrorLog
    {
        /// <summary>
        /// File is the only location, so each Write overload's switch has exactly one live case.
        /// </summary>
        public enum LogLocations { File };

        /// <summary>
        /// This event is fired whenever we try to log something.
        /// </summary>
        public static event OnErrorEventDelegate OnError;

        /// <summary>
        /// Event handler delegate.
        /// </summary>
        public delegate void OnErrorEventDelegate(string source, string message, EventLogEntryType type, int id);

        /// <summary>
        /// Legacy layout used only by the public WriteFile(path, file, message, type, frame); its
        /// ID slot is always filled with 0.
        /// </summary>
        private static string LogFormat = "SOURCE: {0}\r\nTYPE: {1}\r\nMETHOD: {2}\r\nMESSAGE: {3}\r\nTHREAD: {4}" +
                                          "\r\nID: {5}\r\n**************************************************\r\n";

        /// <summary>
        /// The new format for the error log.
        /// </summary>
        static string NewLogFormat = "TYPE: {0}\r\nMETHOD: {1}\r\nLOCATION: {2}\r\nMESSAGE: {3}\r\nTHREAD: {4}\r\n**************************************************\r\n";

        /// <summary>
        /// The new error log format, with info.
        /// </summary>
        static string NewLogFormatWithInfo = "TYPE: {0}\r\nMETHOD: {1}\r\nLOCATION: {2}\r\nMESSAGE: {3}\r\nTHREAD: {4}\r\nINFO: {5}" +
                                             "\r\n**************************************************\r\n";


        /// <summary>
        /// Root is the all-users application data folder, so every account on the machine writes
        /// under the same tree.
        /// </summary>
        private readonly static string LogPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) +
                                                 @"\Contoso Labs";

        /// <summary>
        /// One subfolder per process name, so several tools using this library keep separate logs.
        /// </summary>
        private readonly static string outputDirectory = LogPath + @"\" + Process.GetCurrentProcess().ProcessName + @"\";

        public static string OutputDirectory
        {
            get
            {
                return outputDirectory;
            }
        }

        /// <summary>
        /// {0} receives the date as yyyyMMdd, so a new file starts each day.
        /// </summary>
        private static string LogFileName = "errorlog {0}.txt";
        /// <summary>
        /// Dedup state for DoWriteFile; only read or changed while lockObject is held.
        /// </summary>
        private static string lastMessage = string.Empty;
        private static DateTime lastEntryTime = DateTime.MinValue;
        private static int lastMessageCount = 0;
        /// <summary>
        /// In-memory copy of written entries, trimmed to the newest maxEntriesToStore.
        /// </summary>
        private static readonly LinkedList<string> recentEntries = new LinkedList<string>();
        private const int maxEntriesToStore = 1000;
        /// <summary>
        /// Every file-writing path locks this object. Monitor locks are reentrant, so the
        /// permission-failure branches can call Write again on the same thread without deadlocking.
        /// </summary>
        private static object lockObject = new object();

        /// <summary>
        /// Records a new error log entry.
        /// </summary>
        /// <param name="output">The string to record.</param>
        public static void Write(string output)
        {
            // Defaults to an Information entry with no method name.
            Write(LogLocations.File, EventLogEntryType.Information, string.Empty, output);
        }

        /// <summary>
        /// Records a new error log entry.
        /// </summary>
        /// <param name="location">The location for the new entry to be recorded (File).</param>
        /// <param name="type">The type of error that is being recorded.</param>
        /// <param name="method">The name of the method that called Write.</param>
        /// <param name="message">The string containing the information to record.</param>
        public static void Write(LogLocations location, EventLogEntryType type, string method, string message)
        {
            switch(location)
            {
                case LogLocations.File:
                    // Frame 2 skips WriteFile and this Write, so the reported location is whoever
                    // called Write.
                    WriteFile(type, LogPath, string.Format(LogFileName, DateTime.Now.ToString("yyyyMMdd")), method, message, 2);
                    break;
            }
        }

        /// <summary>
        /// Records a new error log entry with some formatting. This should be used for multi-line messages.
        /// </summary>
        /// <param name="location">The location for the new entry to be recorded (File).</param>
        /// <param name="type">The type of error that is being recorded.</param>
        /// <param name="method">The name of the method that called Write.</param>
        /// <param name="message">The string containing the information to record.</param>
        /// <param name="info">The string containing additional information to record (eg error stack).</param>
        public static void Write(LogLocations location, EventLogEntryType type, string method, string message, string info)
        {
            switch(location)
            {
                case LogLocations.File:
                    // Frame 2 skips WriteFile and this Write, so the reported location is whoever
                    // called Write.
                    WriteFile(type, LogPath, string.Format(LogFileName, DateTime.Now.ToString("yyyyMMdd")), method, message, info, 2);
                    break;
            }
        }

        /// <summary>
        /// Gets the size of the current error log file.
        /// </summary>
        /// <returns>The size of the current log file. </returns>
        public static long GetSize()
        {
            long len = 0;

            // Must build the same path as the WriteFile overloads with the default LogPath, or
            // this reports the size of a different file. Returns 0 when today's file does not
            // exist yet.
            string path = LogPath + "\\" + Process.GetCurrentProcess().ProcessName + "\\" + string.Format(LogFileName, DateTime.Now.ToString("yyyyMMdd"));
            if(File.Exists(path))
            {
                FileInfo info = new FileInfo(path);
                len = info.Length;
            }
            return len;
        }

        /// <summary>
        /// Writes error to file using the new format.
        /// </summary>
        /// <param name="type">The type of error.</param>
        /// <param name="path">The path to the file.</param>
        /// <param name="file">The name of the file.</param>
        /// <param name="method">The method.</param>
        /// <param name="message">The message.</param>
        /// <param name="frame">The number of frames back on the stack trace to report as the culprit (1 reports the method from where this method is called, etc...).</param>
        private static void WriteFile(EventLogEntryType type, string path, string file, string method, string message, int frame)
        {
            // Held across file creation, stack capture and DoWriteFile, so entries from different
            // threads never interleave and the dedup state stays consistent.
            lock(lockObject)
            {
                // Frame 0 would be WriteFile itself, so the minimum is 1.
                if(frame < 1)
                {
                    frame = 1;
                }

                // get path
                string fullPath = path + "\\" + Process.GetCurrentProcess().ProcessName + "\\" + file;
                FileInfo fileInfo = new FileInfo(fullPath);

                // create directory
                if(!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

                // create file with appropriate permissions
                if(!File.Exists(fileInfo.FullName))
                {
                    // Created empty first so the access rule can be added before any entry is
                    // written.
                    File.Create(fileInfo.FullName).Close();

                    // set permissions so that all can modify the file
                    // all changes moving forward must be reviewed by IT for impact on the network
                    try
                    {
                        FileSecurity ac = File.GetAccessControl(fileInfo.FullName);
                        // Grants the local Users group full control, so the file stays writable
                        // when a tool later runs under a different account.
                        FileSystemAccessRule rule = new FileSystemAccessRule(@"BUILTIN\Users", FileSystemRights.FullControl, AccessControlType.Allow);
                        ac.AddAccessRule(rule);
                        File.SetAccessControl(fileInfo.FullName, ac);
                    }
                    catch(Exception ex)
                    {
                        // Reentrant call on the same thread; the file now exists, so that call
                        // skips creation and goes straight to writing this failure.
                        Write(LogLocations.File, EventLogEntryType.Error, "WriteFile", "Failed to set proper permissions on this new log file.  Some users may not be able to access it without the permissions being changed manually.", ex.ToString());
                    }
                }

                // get stack information
                string location = "Unknown";

                StackTrace stackTrace = new StackTrace();
                // GetFrame returns null when frame is deeper than the stack, which makes this line
                // throw.
                System.Reflection.MethodBase mbase = stackTrace.GetFrame(frame).GetMethod();
                location = mbase.ToString() + " in " + mbase.Module.ScopeName;
                // Appends the parameter list of the frame's method to the caller-supplied method
                // name, for example "Save(System.String path)".
                method += "(";
                for(int i = 0; i < stackTrace.GetFrame(frame).GetMethod().GetParameters().Length; i++)
                {
                    if(i > 0)
                    {
                        method += ", ";
                    }
                    method += stackTrace.GetFrame(frame).GetMethod().GetParameters()[i].ToString();
                }
                method += ")";

                if(OnError != null)
                {
                    // Handlers run while the lock is held and before the entry reaches the file;
                    // the id argument is always 0.
                    OnError(location, message, type, 0);
                }

                DoWriteFile(fileInfo.FullName, string.Format(NewLogFormat, type, method, location, message, Thread.CurrentThread.Name ?? "unnamed"));
            }
        }

        /// <summary>
        /// Writes error to a file using the new format.
        /// </summary>
        /// <param name="type">The type of error.</param>
        /// <param name="path">The path to the file.</param>
        /// <param name="file">The name of the file.</param>
        /// <param name="method">The method.</param>
        /// <param name="message">The message.</param>
        /// <param name="info">The info.</param>
        /// <param name="frame">The number of frames back on the stack trace to report as the culprit (1 reports the method from where this method is called, etc...).</param>
        private static void WriteFile(EventLogEntryType type, string path, string file, string method, string message, string info, int frame)
        {
            lock(lockObject)
            {
                if(frame < 1)
                {
                    frame = 1;
                }

                // get path
                string fullPath = path + "\\" + Process.GetCurrentProcess().ProcessName + "\\" + file;
                FileInfo fileInfo = new FileInfo(fullPath);
// create directory
                if(!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

                // create file with appropriate permissions
                if(!File.Exists(fileInfo.FullName))
                {
                    File.Create(fileInfo.FullName).Close();

                    // set permissions so that all can modify the file
                    // all changes moving forward must be reviewed by IT for impact on the network
                    try
                    {
                        FileSecurity ac = File.GetAccessControl(fileInfo.FullName);
                        FileSystemAccessRule rule = new FileSystemAccessRule(@"BUILTIN\Users", FileSystemRights.FullControl, AccessControlType.Allow);
                        ac.AddAccessRule(rule);
                        File.SetAccessControl(fileInfo.FullName, ac);
                    }
                    catch(Exception ex)
                    {
                        // Reports a permission failure only when the empty file really was
                        // created.
                        if(File.Exists(fileInfo.FullName)) // we don't want to make noise if the file isn't actually there
                        {
                            Write(LogLocations.File, EventLogEntryType.Error, "WriteFile", "Failed to set permissions on this new log file.", ex.ToString());
                        }
                    }
                }

                // get stack information
                string location = "Unknown";
                StackTrace stackTrace = new StackTrace();
                // Unlike the overload without info, this records only the declaring type, not the
                // method signature.
                location = stackTrace.GetFrame(frame).GetMethod().ReflectedType.ToString() + " in " + stackTrace.GetFrame(frame).GetMethod().Module.ScopeName;

                method += "(";
                for(int i = 0; i < stackTrace.GetFrame(frame).GetMethod().GetParameters().Length; i++)
                {
                    if(i > 0)
                    {
                        method += ", ";
                    }
                    method += stackTrace.GetFrame(frame).GetMethod().GetParameters()[i].ToString();
                }
                method += ")";

                if(OnError != null)
                {
                    OnError(location, message, type, 0);
                }

                DoWriteFile(fileInfo.FullName, string.Format(NewLogFormatWithInfo, type, method, location, message, Thread.CurrentThread.Name ?? "unnamed", info));
            }
        }

        /// <summary>
        /// Callers must hold lockObject. A repeat of the previous message is counted, not written,
        /// until more than 5 minutes have passed since the last entry. The first different message
        /// flushes the pending count before it is written.
        /// </summary>
        private static void DoWriteFile(string fullPath, string message)
        {
            bool wroteSomething = false;
            bool isAdditionalEntry = false;
            string writeOut = String.Empty;
            string additionalOut = String.Empty;
            if(message == lastMessage)
            {
                lastMessageCount++;
                // Example: the same message arriving every minute writes one entry, then after the
                // 6th repeat a "repeated 6 times" line, and the count restarts at 0.
                if(DateTime.Now - lastEntryTime > TimeSpan.FromMinutes(5))
                {
                    writeOut = String.Format("TIMESTAMP: {0}\r\nLast message repeated {1} times.\r\n**************************************************\r\n", DateTime.Now.ToString(), lastMessageCount.ToString());
                    wroteSomething = true;
                    lastMessageCount = 0;
                    lastEntryTime = DateTime.Now;
                }
            }
            else
            {
                // Flushed before the new message so the repeat count stays attached to the message
                // it belongs to.
                if(lastMessageCount > 0)
                {
                    additionalOut = String.Format("TIMESTAMP: {0}\r\nLast message repeated {1} times.\r\n**************************************************\r\n", DateTime.Now.ToString(), lastMessageCount.ToString());
                    isAdditionalEntry = true;
                }

                lastMessage = message;
                lastMessageCount = 0;
                lastEntryTime = DateTime.Now;
                writeOut = string.Format("TIMESTAMP: {0}\r\n{1}", DateTime.Now, message);
                wroteSomething = true;
            }

            // The summary is written first, keeping file order and recentEntries order identical.
            if(isAdditionalEntry)
            {
                File.AppendAllText(fullPath, additionalOut);
                recentEntries.AddLast(additionalOut);
            }

            if(wroteSomething)
            {
                File.AppendAllText(fullPath, writeOut);
                recentEntries.AddLast(writeOut);
            }

            // Caps memory at 1000 entries and drops the oldest first.
            while(recentEntries.Count > maxEntriesToStore)
            {
                recentEntries.RemoveFirst();
            }
        }

        /// <summary>
        /// Concatenates every stored entry from oldest to newest and stops at the first null value.
        /// </summary>
        public static string GetRecentEntries(int count)
        {
            StringBuilder output = new StringBuilder();
            for(LinkedListNode<string> entry = recentEntries.First; entry != null && (entry.Value != null); entry = entry.Next)
            {
                output.Append(entry.Value);
            }

            return output.ToString();
        }

//Record something to a File newer, cooler way
        /// <summary>
        /// Writes a message to the default error log file.
        /// </summary>
        /// <param name="message">The message to record.</param>
        /// <param name="type">The type of entry.</param>
        public static void WriteFile(string message, EventLogEntryType type)
        {
            // Frame 2 skips this overload and the frame-taking overload, so the caller of this
            // method is reported.
            WriteFile(LogPath, String.Format(LogFileName, DateTime.Now.ToString("yyyyMMdd")), message, type, 2);
        }

        /// <summary>
        /// Writes a message to the specified file, using the default path.
        /// </summary>
        /// <param name="file">The name of the file in which to log the message.</param>
        /// <param name="message">The message to record.</param>
        /// <param name="type">The type of entry.</param>
        public static void WriteFile(string file, string message, EventLogEntryType type)
        {
            // Frame 2 skips this overload and the frame-taking overload, so the caller of this
            // method is reported.
            WriteFile(LogPath, file, message, type, 2);
        }

        /// <summary>
        /// Writes a new error message to the specified path/file.
        /// </summary>
        /// <param name="path">The path where the file is located.</param>
        /// <param name="file">The name of the file in which to log the message.</param>
        /// <param name="message">The message to record.</param>
        /// <param name="type">The type of entry.</param>
        public static void WriteFile(string path, string file, string message, EventLogEntryType type)
        {
            // Frame 2 skips this overload and the frame-taking overload, so the caller of this
            // method is reported.
            WriteFile(path, file, message, type, 2);
        }

        /// <summary>
        /// Writes a new error message to the specified path/file.
        /// </summary>
        /// <param name="path">The path where the file is located.</param>
        /// <param name="file">The name of the file in which to log the message.</param>
        /// <param name="message">The message to record.</param>
        /// <param name="type">The type of entry.</param>
        /// <param name="frame">The stack frame.</param>
        public static void WriteFile(string path, string file, string message, EventLogEntryType type, int frame)
        {
            lock(lockObject)
            {
                if(frame < 1)
                {
                    frame = 1;
                }

// get path, create if necessary
                string fullPath = path + "\\" + Process.GetCurrentProcess().ProcessName + "\\" + file;
                FileInfo fileInfo = new FileInfo(fullPath);
                if(!Directory.Exists(fileInfo.DirectoryName))
                {
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                }

// permissions
                if(!File.Exists(fileInfo.FullName))
                {
                    // Unlike the private overloads, a failure to set permissions here is not
                    // caught and propagates to the caller.
                    File.Create(fileInfo.FullName).Close();

                    // set permissions so that all can modify the file
                    // all changes moving forward must be reviewed by IT for impact on the network
                    FileSecurity ac = File.GetAccessControl(fileInfo.FullName);
                    FileSystemAccessRule rule = new FileSystemAccessRule(@"BUILTIN\Users", FileSystemRights.FullControl, AccessControlType.Allow);
                    ac.AddAccessRule(rule);
                    File.SetAccessControl(fileInfo.FullName, ac);
                }

                // get stack information
                string source = "Unknown";
                string location = "Unknown";
                new StackFrame(true).GetMethod();
                StackTrace stackTrace = new StackTrace();
                // Source is the full type name plus module; location is the bare method name with
                // its parameters.
                source = stackTrace.GetFrame(frame).GetMethod().ReflectedType.FullName + " in " + stackTrace.GetFrame(frame).GetMethod().Module.ScopeName;
                location = stackTrace.GetFrame(frame).GetMethod().Name;

                location += "(";
                int paramCount = stackTrace.GetFrame(frame).GetMethod().GetParameters().Length;
                for(int i = 0; i < paramCount; i++)
                {
                    if(i > 0)
                    {
                        location += ", ";
                    }
                    location += stackTrace.GetFrame(frame).GetMethod().GetParameters()[i].ToString();
                }
                location += ")";

                // fire event
                if(OnError != null)
                    OnError(source, message, type, 0);

                DoWriteFile(fileInfo.FullName, String.Format(LogFormat, source, type, location, message, Thread.CurrentThread.Name ?? "unnamed", 0));
            }
        }

        #region Exception Handling/Reporting

        /// <summary>
        /// Registers the crash handler the first time any ErrorLog member is touched.
        /// </summary>
        static ErrorLog()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        /// <summary>
        /// Calling this early forces the static constructor, so crashes are caught from then on.
        /// </summary>
        public static void Instantiate()
        {
            // placed here just to instantiate this class. For other code to call ErrorLog.Instantiate() and ensure the class is constructed prior to use
        }

        /// <summary>
        /// Lets this handler also run for corrupted-state exceptions, which the runtime would
        /// otherwise keep from it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        static void CurrentDomain_UnhandledException(object o, UnhandledExceptionEventArgs args)
        {
            Exception ex = args.ExceptionObject as Exception;
            if(ex != null)
            {
                // Only one level is unwrapped, which is enough to reach the real cause of a
                // wrapper exception.
                if(ex.InnerException != null)
                    ex = ex.InnerException;

                if(ex != null)
                {
                    ReportError(ex);
                    // The ErrorLog data entry is removed after reporting so the file entry does
                    // not repeat it.
                    ex.Data.Remove("ErrorLog");
                    Write(LogLocations.File, EventLogEntryType.Error, "CurrentDomain_UnhandledException", GetErrorMessage(ex));
                    // Gives the report time to finish before the process dies.
                    Thread.Sleep(5000); // just in case something else is killing memory or resources and our error report isn't actually able to complete
                }
            }
        }

        /// <summary>
        /// Returns ex.ToString() plus one "key:&lt;tab&gt;value" line per Data entry. If
        /// enumerating Data throws, the plain ToString text is returned.
        /// </summary>
        public static string GetErrorMessage(Exception ex)
        {
            string message = ex.ToString();
            try
            {
                StringBuilder sb = new StringBuilder(message);
                foreach(System.Collections.DictionaryEntry key in ex.Data)
                {
                    sb.Append(Environment.NewLine);
                    sb.Append(string.Format("{0}:\t{1}", key.Key, key.Value ?? "null"));
                }
                message = sb.ToString();
            }
            catch(Exception) { }
            return message;
        }

        /// <summary>
        /// This class hierarchy is only to make sure we add data to an exception before reporting it.
        /// Basically, because we report our exception after the exception is finished building, the custom
        /// data won't be captured.  This accomplishes this to some degree.
        /// </summary>
        private class HelperException : Exception
        {
            private readonly Exception innerException;
            private readonly string message;

            public override string Message
            {
                get
                {
                    return message;
                }
            }

            public override string StackTrace
            {
                get
                {
                    return innerException.StackTrace;
                }
            }

            public override string Source
            {
                get
                {
                    return innerException.Source;
                }
                set
                {
                    innerException.Source = value;
                }
            }

            public override System.Collections.IDictionary Data
            {
                get
                {
                    return innerException.Data;
                }
            }

            public override string HelpLink
            {
                get
                {
                    return innerException.HelpLink;
                }
                set
                {
                    innerException.HelpLink = value;
                }
            }

            public HelperException(Exception ex, string m = null)
            {
                innerException = ex;
                try
                {
                    StringBuilder sb = new StringBuilder();
                    if(m != null)
                        sb.Append(m + Environment.NewLine);
                    sb.Append("Exception Type:   " + ex.GetType().ToString() + Environment.NewLine);
                    sb.Append("Exception Message:    " + ex.Message + Environment.NewLine + Environment.NewLine);
                    sb.Append("Data:" + Environment.NewLine);
                    foreach(System.Collections.DictionaryEntry i in ex.Data)
                    {
                        // These two keys are left out here to keep the report small; ErrorLog is
                        // added back once at the end.
                        switch(i.Key.ToString()) // HelperException doesn't need certain data that can make reports really big
                        {
                            case "ErrorLog":
                            case "SmartStackFrames":
                                continue;
                        }

                        sb.Append(Environment.NewLine);
                        sb.Append(String.Format("{0}:    {1}", i.Key.ToString(), i.Value));
                    }
                    if(ex.Data.Contains("ErrorLog"))
                    {
                        sb.Append(Environment.NewLine + Environment.NewLine);
                        sb.Append(string.Format("{0}:\r\n{1}", "ErrorLog", ex.Data["ErrorLog"]));
                    }

                    message = sb.ToString();
                }
                catch(Exception)
                {
                    // Falls back to the bare message if building the summary throws.
                    message = ex.Message;
                }
            }

            public override string ToString()
            {
                return innerException.ToString();
            }

            public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            {
                innerException.GetObjectData(info, context);
            }

            public override Exception GetBaseException()
            {
                return innerException.GetBaseException();
            }

            public override bool Equals(object obj)
            {
                return innerException.Equals(obj);
            }

            public override int GetHashCode()
            {
                return innerException.GetHashCode();
            }
        }

        /// <summary>
        /// Adds machine details to ex.Data. Each probe has its own try, so one failing probe does
        /// not stop the others, and existing keys are overwritten.
        /// </summary>
        public static void AppendData(Exception ex)
        {
            try
            {
                ex.Data["HostName"] = System.Net.Dns.GetHostName();
            }
            catch(Exception)
            {
            }
            try
            {
                ex.Data["MachineName"] = Environment.MachineName;
            }
            catch(Exception)
            {
            }
            try
            {
                ex.Data["ProcessorCount"] = Environment.ProcessorCount.ToString();
            }
            catch(Exception)
            {
            }
            try
            {
                ex.Data["HasShutdownStarted"] = Environment.HasShutdownStarted.ToString();
            }
            catch(Exception)
            {
            }
            try
            {
                ex.Data["64-bit Process"] = Environment.Is64BitProcess.ToString();
                ex.Data["64-bit OS"] = Environment.Is64BitOperatingSystem.ToString();
            }
            catch(Exception)
            {
            }
            try
            {
                List<string> ips = new List<string>();
                NetworkInterface[] interfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
                foreach(NetworkInterface network in interfaces)
                {
                    if(network.OperationalStatus == OperationalStatus.Up && network.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        IPInterfaceProperties props = network.GetIPProperties();
                        foreach(UnicastIPAddressInformation addr in props.UnicastAddresses)
                        {
                            // Only Preferred addresses are kept, which skips tentative and
                            // duplicate ones; they are stored as IPAddress0, IPAddress1 and so on.
                            if(addr.DuplicateAddressDetectionState == DuplicateAddressDetectionState.Preferred)
                                ips.Add(addr.Address.ToString());
                        }
                    }
                }
                for(int i = 0; i < ips.Count; i++)
                {
                    ex.Data["IPAddress" + i] = ips[i];
                }
            }
            catch(Exception)
            {
            }
            try
            {
                string[] args = Environment.GetCommandLineArgs();
                var sb = new StringBuilder();
                foreach(var arg in args)
                {
                    sb.Append("arg:  ");
                    sb.Append(arg);
                    sb.Append("    ");
                }
                ex.Data["CommandLineArgs"] = sb.ToString();
            }
            catch(Exception)
            {
            }
        }

        public static void ReportError(string message)
        {
            try
            {
                // Throwing and catching gives the report an exception that carries a real stack
                // trace.
                throw new Exception();
            }
            catch(Exception ex)
            {
                ReportError(ex, message);
            }
        }

        /// <summary>
        /// Throttle state for ReportError; it is not guarded by lockObject.
        /// </summary>
        static string lastReportException = null;
        static string lastReportMessage = null;
        static int reportRepeatCount = 0;
        static DateTime lastAllowedReport = DateTime.MinValue;
        static TimeSpan gapToWait = TimeSpan.FromSeconds(1);

        public static void ReportError(Exception ex, string message = null)
        {
            string exString = ex.ToString();
            // A repeat must match both the exception text and the message exactly.
            if(lastReportException == exString && message == lastReportMessage)
            {
                ++reportRepeatCount;
                // Repeats inside the current gap are logged to file and not reported.
                if(DateTime.Now - lastAllowedReport < gapToWait)
                {
                    ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Information, "ErrorLog", string.Format("Skipping a duplicate error report, since it hasn't been {0} seconds.", gapToWait.TotalSeconds), ex.ToString());
                    return;
                }
                // Each allowed repeat doubles the gap: 1s, 2s, 4s, and so on up to 1024s (about 17
                // minutes, the first value past the 15-minute test), after which it stays at 15
                // minutes.
                gapToWait = gapToWait.TotalMinutes < 15 ? TimeSpan.FromSeconds(gapToWait.TotalSeconds * 2) : TimeSpan.FromMinutes(15);
            }
            else
            {
                // A different error resets both the repeat count and the gap.
                reportRepeatCount = 0;
                gapToWait = TimeSpan.FromSeconds(1);
            }
            lastAllowedReport = DateTime.Now;
            lastReportException = exString;
            lastReportMessage = message;

            AppendData(ex);

            string msg = message;
            if(reportRepeatCount > 0)
                msg = (message == null ? string.Empty : message + "\r\n\r\n") + string.Format("This message was repeated {0} times.", reportRepeatCount);

            try
            {
                // Report failures are written to the log rather than thrown, so they never escape
                // a crash handler.
                ExceptionReporting.Report(new HelperException(ex, msg));
            }
            catch(Exception newEx)
            {
                ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Error, "ReportError", newEx.ToString());
            }
        }
        #endregion
    }
}
