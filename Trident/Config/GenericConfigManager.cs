/*
 * Keeps one settings object of type ARGS per manager type in step with an XML file. Start loads
 * the file into a fresh ARGS, then watches the file and subscribes to the settings'
 * PropertyChanged. Each property change writes the whole settings object back under a root
 * Document element. Each outside change to the file loads it into a new ARGS and copies the values
 * into the existing object. Reload and save share a reader-writer lock on the settings, a static
 * save lock and a static flag that stops saves while values are copied in. GetInstance lazily
 * creates and starts the single MANAGER, and Dispose clears it and stops watching.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;
using Trident.Threading;

namespace Trident.Config
{
    /// <summary>
    /// Static fields are per closed generic type, so each ARGS/MANAGER pair has its own instance,
    /// locks and save flag.
    /// </summary>
    public abstract class GenericConfigManager<ARGS, MANAGER> : IDisposable
        where ARGS : GenericConfigBase, new()
        where MANAGER : GenericConfigManager<ARGS, MANAGER>, new()
    {
        /// <summary>
        /// Set by Start and cleared by Shutdown; a second Start or Shutdown in the same state only
        /// logs a warning.
        /// </summary>
        protected bool running = false;

        #region ToString

        /// <summary>
        /// Returns the string representation of this object.
        /// </summary>
        /// <returns>The string representation of this object.</returns>
        public override string ToString()
        {
            return "CalvoTor.Config.GenericConfigManager";
        }

        #endregion

        /// <summary>
        /// Joined with a backslash, so a FileName still null gives the directory followed by a
        /// trailing separator.
        /// </summary>
        public string FileLocation { get { return FileDirectory + "\\" + FileName; } }
        public string FileDirectory { get; protected set; }
        public string FileName { get; protected set; }
        public string ProductName { get; private set; }

        /// <summary>
        /// Stays null until Start runs LoadConfig. Start and Shutdown then dereference Config to
        /// attach and detach the change handler.
        /// </summary>
        private ARGS conf = null;

        public ARGS Config
        {
            get { return conf; }
            protected set { conf = value; }
        }

        /// <summary>
        /// Used for both the initial load and every reload, so an override decides the defaults a
        /// missing or partial file falls back to.
        /// </summary>
        protected virtual ARGS CreateArgs() { return new ARGS(); }

        /*******************************************************************/
        protected static GenericConfigManager<ARGS, MANAGER> instance = null;

        /// <summary>
        /// Configured in Start with the file's directory and name as filter, and toggled off around
        /// each save.
        /// </summary>
        readonly FileSystemWatcher watcher = new FileSystemWatcher();

        /// <summary>
        /// Guards enableSaveConfig: ReloadConfig takes it while clearing the flag, and SaveConfig
        /// takes it while reading it.
        /// </summary>
        protected static LockWrapper<object> saveConfigLockObject = new LockWrapper<object>(@"GenericConfigManager_saveConfigLockObject");

        /// <summary>
        /// False only inside ReloadConfig's copy, so saves requested during that window write
        /// nothing.
        /// </summary>
        protected static bool enableSaveConfig = true;

        /// <summary>
        /// Guards the static instance in the constructor, GetInstance and Dispose.
        /// </summary>
        private static readonly LockWrapper<object> lockObject = new LockWrapper<object>(@"GenericConfigManager_lockObject");

        /// <summary>
        /// Registers itself as the instance at once, so the most recently constructed manager
        /// replaces any earlier one.
        /// </summary>
        protected GenericConfigManager(string productName = null, string fileName = null, bool userSpecific = false)
        {
            using (new Lock(lockObject))
            {
                instance = this;
            }

            // With no product name given, it uses the entry assembly's AssemblyProductAttribute,
            // but only when exactly one is present. Otherwise it stays null.
            if (productName == null)
            {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly != null)
                {
                    object[] attributes = entryAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                    if (attributes.Length == 1)
                    {
                        AssemblyProductAttribute productAttribute = attributes[0] as AssemblyProductAttribute;
                        if (productAttribute != null)
                        {
                            productName = productAttribute.Product;
                        }
                    }
                }
            }
            this.ProductName = productName;

            if (fileName == null)
            {
                // Per-user settings go under the roaming application data folder; otherwise they
                // go under the all-users folder.
                string appData = Environment.GetFolderPath(userSpecific ? Environment.SpecialFolder.ApplicationData : Environment.SpecialFolder.CommonApplicationData);
                if (productName != null)
                {
                    FileDirectory = appData + @"\Trident Micro Systems\" + productName;
                }
                else
                {
                    // Without a product name, the process name names the folder, with ".vshost"
                    // removed, so a debugger host process maps to the same folder as the normal
                    // executable.
                    FileDirectory = appData + @"\Trident Micro Systems\" + Process.GetCurrentProcess().ProcessName.Replace(".vshost", string.Empty);
                }
                // FileName is still null here, so FileLocation is the directory plus a backslash,
                // and this creates that directory and any missing parents.
                Directory.CreateDirectory(FileLocation);
                // Appending to null yields just "settings.xml".
                FileName += "settings.xml";
            }
            else
            {
                // An explicit path is split into directory and name, and no directory is created
                // for it.
                FileDirectory = Path.GetDirectoryName(fileName);
                FileName = Path.GetFileName(fileName);
            }
        }

        /*******************************************************************/

        public virtual void Start()
        {
            // LoadConfig runs before the watcher is armed, so the first load does not trigger a
            // reload.
            if (!running)
            {
                running = true;
                LoadConfig();

                watcher.Filter = FileName;
                watcher.Path = FileDirectory;
                watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.CreationTime;
                watcher.Changed += watcher_Changed;
                watcher.EnableRaisingEvents = true;

                // Attached after loading, so the load itself causes no save.
                Config.PropertyChanged += Config_PropertyChanged;
            }
            else
            {
                ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Warning, "Start", "ConfigManager failed to start: Manager already started!");
            }
        }
        public virtual void Shutdown()
        {
            if (running)
            {
                // Raising is turned off before the handler is detached, so no reload begins during
                // teardown.
                watcher.EnableRaisingEvents = false;
                watcher.Changed -= watcher_Changed;

                Config.PropertyChanged -= Config_PropertyChanged;
                running = false;
            }
            else
            {
                ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Warning, "Shutdown", "ConfigManager failed to stop: Manager already stopped!");
            }
        }

        /*******************************************************************/

        void Config_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every single property change rewrites the whole file.
            SaveConfig();
        }

        /*******************************************************************/

        private void LoadConfig()
        {
            try
            {
                // A fresh object is assigned even when the file is missing or the read fails, so
                // Config always holds at least the CreateArgs defaults.
                Config = CreateArgs();

                DoLoadConfig(Config);
            }
            catch (Exception ex)
            {
                ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Error, "LoadConfig",
                    "Failed to load configuration file: " + FileLocation, ex.ToString());
            }
        }

        void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Exceptions from the watcher thread are logged here rather than allowed to escape
                // the event.
                ReloadConfig();
            }
            catch (Exception ex)
            {
                ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Error, "watcher_Changed",
                    "Failed to handle change in configuration file: " + FileLocation, ex.ToString());
            }
        }

        public void ReloadConfig()
        {
            // Loads into a separate object first, so a failed or missing read leaves the live
            // settings untouched.
            ARGS newConf = CreateArgs();

            if (DoLoadConfig(newConf))
            {
                // The write lock keeps SaveConfig, which holds a read lock, from writing the file
                // while values are half copied.
                using (new WriteLock(Config.RwDataLock))
                {
                    using (new Lock(saveConfigLockObject))
                    {
                        enableSaveConfig = false;
                        try
                        {
                            Config.CopyFrom(newConf);
                        }
                        finally
                        {
                            // Restored in finally so a failed copy does not leave saving disabled.
                            enableSaveConfig = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the file exists and the whole read completes; any exception is
        /// logged and gives false.
        /// </summary>
        protected virtual bool DoLoadConfig(ARGS cfg)
        {
            bool ret = false;

            if (File.Exists(FileLocation))
            {
                FileStream fs = null;

                try
                {
                    // wait for the file to no longer be in use

                    bool openFile = false;
                    // Up to ten open attempts, with 100 ms sleeps between them, about 0.9 s in
                    // total; the tenth failure is rethrown and logged below.
                    int retryCount = 0;
                    do
                    {
                        try
                        {
                            fs = File.Open(FileLocation, FileMode.Open, FileAccess.Read, FileShare.Read);
                            openFile = true;
                        }
                        catch (Exception)
                        {
                            retryCount++;
                            if (retryCount < 10)
                                Thread.Sleep(100);
                            else
                                throw;
                        }
                    } while (!openFile);

                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreWhitespace = true;
                    XmlReader reader = XmlReader.Create(fs, settings);
                    reader.MoveToContent();

                    string root = "Document";
                    // A file whose root is DocumentElement is still read, under that root. Before
                    // reading, it is copied once per date string to FileLocation + ".orig_" +
                    // short date with slashes replaced by underscores + ".xml".
                    if (reader.Name == "DocumentElement")
                    {
                        string backupFile = FileLocation + ".orig_" + DateTime.Now.ToShortDateString().Replace('/', '_') + ".xml";
                        if (!File.Exists(backupFile))
                        {
                            File.Copy(FileLocation, backupFile, true);
                        }

                        root = "DocumentElement";
                    }
                    // Consumes the root start tag so ReadConfig sees the first child element.
                    reader.ReadStartElement(root);
                    reader.MoveToContent();

                    ReadConfig(reader, cfg);

                    // Expects the reader to sit on the root end tag after ReadConfig. Otherwise
                    // this throws and the load counts as failed.
                    reader.ReadEndElement();

                    ret = true;
                }
                catch (Exception ex)
                {
                    ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Error, "DoLoadConfig",
                        "Unable to load config file: " + FileLocation, ex.ToString());
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Takes the base type, so an override can hand the reader to any GenericConfigBase.
        /// </summary>
        protected virtual void ReadConfig(XmlReader reader, GenericConfigBase cfg)
        {
            cfg.ReadXml(reader);
        }

        /*******************************************************************/

        public virtual void SaveConfig()
        {
            // The read lock admits concurrent saves from other readers, while the save lock below
            // serialises them.
            using (new ReadLock(Config.RwDataLock))
            {
                using (new Lock(saveConfigLockObject))
                {
                    if (enableSaveConfig)
                    {
                        FileStream fs = null;
                        try
                        {
                            // Events are disabled during the write so the manager's own save does
                            // not trigger ReloadConfig; the finally re-enables them even on
                            // failure.
                            watcher.EnableRaisingEvents = false;

                            // wait for the file to no longer be in use

                            bool openFile = false;
                            // Same ten-attempt retry as loading, but opening with FileMode.Create
                            // truncates the file, and FileShare.None blocks readers during the
                            // write.
                            int retryCount = 0;
                            do
                            {
                                try
                                {
                                    fs = File.Open(FileLocation, FileMode.Create, FileAccess.Write, FileShare.None);
                                    openFile = true;
                                }
                                catch (Exception)
                                {
                                    retryCount++;
                                    if (retryCount < 10)
                                        Thread.Sleep(100);
                                    else
                                        throw;
                                }
                            } while (!openFile);

                            XmlWriterSettings settings = new XmlWriterSettings();
                            settings.Indent = true;
                            settings.NewLineOnAttributes = true;
                            settings.NewLineChars = "\r\n";
                            using (XmlWriter writer = XmlWriter.Create(fs, settings))
                            {
                                // Always writes the Document root, so a file first read under
                                // DocumentElement is saved in the newer form.
                                writer.WriteStartElement("Document");

                                WriteConfig(writer);

                                writer.WriteEndElement();
                                writer.Flush();
                                writer.Close();
                            }
                        }
                        catch (Exception ex)
                        {
                            ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Error, "SaveConfig",
                                "Unable to save config file: " + FileLocation, ex.ToString());
                        }
                        finally
                        {
                            if (fs != null)
                            {
                                fs.Close();
                            }
                            watcher.EnableRaisingEvents = true;
                        }
                    }
                }
            }
        }

        protected virtual void WriteConfig(XmlWriter writer)
        {
            Config.WriteXml(writer);
        }

        /*******************************************************************/

        public static MANAGER GetInstance()
        {
            MANAGER ret;
            using (new Lock(lockObject))
            {
                if (instance == null)
                {
                    // Uses the MANAGER's parameterless constructor, which itself sets instance,
                    // then starts it while still under the lock.
                    instance = new MANAGER();
                    instance.Start();
                }
                ret = (MANAGER)instance;
            }
            return ret;
        }

        #region Dispose

        /// <summary>
        /// Clears the shared instance only if it is this object, so disposing an older manager does
        /// not drop a newer one. Shutdown runs outside the lock.
        /// </summary>
        public void Dispose()
        {
            using (new Lock(lockObject))
            {
                OnDispose();
                if (instance == this)
                    instance = null;
            }
            Shutdown();
        }

        // Child classes can implement to cleanup resources as needed
        protected virtual void OnDispose()
        {
        }

        #endregion
    }
}
