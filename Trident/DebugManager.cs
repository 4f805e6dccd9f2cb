/*
 * Queues debug text from any thread and prints it on one background worker thread. Writers add a
 * message and its colour to a shared queue under a lock and pulse it. The worker wakes on a pulse
 * or after a second, moves every pending message into a local queue, then numbers and timestamps
 * each one. It passes the line to OnDebugMessage subscribers and optionally to the console. The
 * queue is capped, so old messages are dropped when the worker falls behind or has not been
 * started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using JetBrains.Annotations;
using Trident.Threading;

namespace Trident
{
    public class DebugManager
    {
        /// <summary>
        /// One queued message; the colour is used only for console output.
        /// </summary>
        private class WriteData
        {
            public string msg;
            public ConsoleColor color = ConsoleColor.Gray;
        }

        public delegate void OnDebugMessageDelegate(string message);
        /// <summary>
        /// Raised on the worker thread, once per message, with the fully formatted line.
        /// </summary>
        public event OnDebugMessageDelegate OnDebugMessage;

        #region ToString

        /// <summary>
        /// Returns the string representation of this object.
        /// </summary>
        /// <returns>The string representation of this object.</returns>
        public override string ToString()
        {
            return "CalvoTor.DebugManager";
        }

        #endregion

        #region instance vars
        protected bool running = false;

        /// <summary>
        /// Built around the queue in the constructor; writers and the worker wait and pulse on its
        /// Lock object.
        /// </summary>
        private readonly LockWrapper<object> debugMessagesLock;
        private readonly Queue<WriteData> debugMessages = new Queue<WriteData>();
        public bool outputDebugToConsole = true;

        /// <summary>
        /// Only the worker thread increments this, so numbering follows output order.
        /// </summary>
        private int messageNumber;
        #endregion

        public void Start()
        {
            if (!running)
            {
                running = true;

                if (outputDebugToConsole)
                {
                    try
                    {
                        // Keeps the visible width and sets a scroll-back of 1000 lines.
                        Console.SetBufferSize(Console.WindowLeft + Console.WindowWidth, 1000);
                    }
                    catch (Exception)
                    {
                        // can be unsupported in some environments
                    }
                }

                // A background thread, so it does not keep the process alive.
                Thread debugWorker = new Thread(DebugWorker);
                debugWorker.IsBackground = true;
                debugWorker.Name = "DebugManager::DebugWorker";
                debugWorker.Start();
            }
            else
            {
                ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Warning, "Start", "DebugManager failed to start: Manager already started!");
            }
        }

        public void Start(bool outputToConsole, bool? createConsole = null)
        {
            outputDebugToConsole = outputToConsole;
            Start();
        }

        public void Shutdown()
        {
            if (running)
            {
                using (new Lock(debugMessagesLock))
                {
                    // Wakes the worker so it can see running turn false after the short sleep.
                    Monitor.PulseAll(debugMessagesLock.Lock);
                }
                Thread.Sleep(50);
                running = false;
            }
            else
            {
                ErrorLog.Write(ErrorLog.LogLocations.File, EventLogEntryType.Warning, "Shutdown", "DebugManager failed to stop: Manager already stopped!");
            }
        }

        /*******************************************************************/

        protected virtual void DebugWorker()
        {
            // Messages are drained into this local queue under the lock, then written after the
            // lock is released, so writers never wait on console output.
            Queue<WriteData> writeItems = new Queue<WriteData>();

            while (running)
            {
                using (new Lock(debugMessagesLock))
                {
                    // Returns on a pulse or after 1000 ms, so the running flag is checked at least
                    // once a second.
                    Monitor.Wait(debugMessagesLock.Lock, 1000);

                    while (debugMessages.Count > 0)
                    {
                        writeItems.Enqueue(debugMessages.Dequeue());
                    }
                }

                if (writeItems.Count > 0)
                {
                    // Taken once per batch, so all messages drained together share one timestamp.
                    string dateTime = DateTime.Now.ToString();
                    do
                    {
                        WriteData data = writeItems.Dequeue();
                        // Zero-padded to at least five digits. For example, message 7 with text
                        // "x" gives "00007 (<time>): x" plus a newline.
                        string finalString = string.Format("{0} ({1}): {2}\n", messageNumber++.ToString("D5"), dateTime, data.msg);

                        if (OnDebugMessage != null)
                        {
                            OnDebugMessage(finalString);
                        }

                        if (outputDebugToConsole)
                        {
                            Console.ForegroundColor = data.color;
                            Console.WriteLine(finalString);
                            Console.ResetColor();
                        }
                    } while (writeItems.Count > 0);
                }
            }
        }

        /*******************************************************************/

        [Conditional("DEBUG")]
        [StringFormatMethod("s")]
        public static void Write(string s, params object[] list)
        {
            GetInstance().DoWriteText(string.Format(s, list));
        }

        /// <summary>
        /// Conditional on DEBUG, so in other builds the call, including the string.Format of its
        /// arguments, is removed.
        /// </summary>
        [StringFormatMethod("s")]
        [Conditional("DEBUG")]
        public static void Write(ConsoleColor color, string s, params object[] list)
        {
            GetInstance().DoWriteText(string.Format(s, list), color);
        }

        /// <summary>
        /// Unlike Write, this is kept in every build.
        /// </summary>
        [StringFormatMethod("s")]
        public static void WriteRelease(string s, params object[] list)
        {
            GetInstance().DoWriteText(string.Format(s, list));
        }

        [StringFormatMethod("s")]
        public static void WriteRelease(ConsoleColor color, string s, params object[] list)
        {
            GetInstance().DoWriteText(string.Format(s, list), color);
        }

        [Conditional("DEBUG")]
        public void WriteDebugText(string s)
        {
            DoWriteText(s);
        }

        public void DoWriteText(string s, ConsoleColor color = ConsoleColor.Gray)
        {
            using (new Lock(debugMessagesLock))
            {
                // Drops the oldest entries until 250 remain, so the queue holds at most 251 after
                // the enqueue.
                while (debugMessages.Count > 250)
                {
                    debugMessages.Dequeue();
                }
                debugMessages.Enqueue(new WriteData { color = color, msg = s });
                Monitor.PulseAll(debugMessagesLock.Lock);
            }
        }

        /*******************************************************************/

        protected DebugManager()
        {
            debugMessagesLock = new LockWrapper<object>(debugMessages, @"DebugManager_debugMessages");
        }

        protected static DebugManager instance = null;
        private static readonly LockWrapper<object> LockObject = new LockWrapper<object>(@"DebugManager_LockObject");

        /// <summary>
        /// Creates the instance but does not start it, so messages only queue (up to the cap) until
        /// Start is called.
        /// </summary>
        public static DebugManager GetInstance()
        {
            if (instance == null)
            {
                using (new Lock(LockObject))
                {
                    if (instance == null)
                    {
                        instance = new DebugManager();
                    }
                }
            }
            return instance;
        }
    }
}
