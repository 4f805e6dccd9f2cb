/*
 * Singleton logger built around two queues and two worker loops. ReadWorker drains readQ into
 * writeQ and pulses it, and WriteWorker appends writeQ's lines to the file at outputPath in
 * batches, at most about once a second. Each queue is locked on itself, and Monitor.Wait and
 * PulseAll on the same objects let a worker wake before its one-second timeout. Both loops run
 * only while isRunning is true, and Stop clears that flag.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SytaDor
{

    public class DebugLogger
    {
        private string outputPath = "";
        public const string LOG_FILE_NAME = "DebugLog.txt";

        private bool isRunning = false;

        /// <summary>
        /// Guards lazy creation of the single instance in GetInstance.
        /// </summary>
        private static object lockInstance = new object();
        private static DebugLogger instance = null;


        Queue<string> readQ = new Queue<string>();
        Queue<string> writeQ = new Queue<string>();
        private System.Threading.Thread readWorkerThread = null;
        private System.Threading.Thread writeWorkerThread = null;

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call;
        /// the lock keeps two threads from each constructing one.
        /// </summary>
        public static DebugLogger GetInstance()
        {
            DebugLogger instanceToReturn = null;
            lock (lockInstance)
            {
                if (instance == null)
                {
                    instance = new DebugLogger();
                    instanceToReturn = instance;
                }
                else
                {
                    instanceToReturn = instance;
                }
            }

            return instanceToReturn;
        }

        private DebugLogger()
        {
        }

        public void Stop()
        {
            isRunning = false;
            if (isRunning)
            {
                if (readWorkerThread != null)
                {
                    readWorkerThread.Join();
                }
                readWorkerThread = null;
            }
        }

        public void WriteLn(String item)
        {
        }

        /// <summary>
        /// Spins with no sleep until a check under writeQ's lock finds it empty, so it can return
        /// while the last batch is still being written to disk.
        /// </summary>
        public void Flush()
        {
            bool fQ = true;
            while (fQ)
            {
                lock (readQ)
                {
                    if (readQ.Count == 0)
                    {
                        fQ = false;
                    }
                }

                lock (writeQ)
                {
                    if (writeQ.Count > 0)
                    {
                        fQ = true;
                    }
                    else
                    {
                        fQ = false;
                    }
                }
            } // end while
        }

        private void ReadWorker()
        {
            while (isRunning)
            {
                lock (readQ)
                {
                    // Waits up to 1000 ms or until pulsed, so the loop rechecks isRunning about
                    // once a second.
                    System.Threading.Monitor.Wait(readQ, 1000);
                }

                if (readQ.Count > 0)
                {
                    String[] items = null;
                    lock (readQ)
                    {
                        // Copying and clearing under one lock hands over every queued line exactly
                        // once, with none added in between lost.
                        items = readQ.ToArray();
                        readQ.Clear();
                    }

                    lock (writeQ)
                    {
                        for (int i = 0; i < items.Length; i++)
                        {
                            writeQ.Enqueue(items[i]);
                        }
                        System.Threading.Monitor.PulseAll(writeQ);
                    }
                }
            }
        }

        private void WriteWorker()
        {
            DateTime ltStamp = DateTime.MinValue;

            while (isRunning)
            {
                lock (writeQ)
                {
                    System.Threading.Monitor.Wait(writeQ, 1000);
                }
                // ltStamp starts at DateTime.MinValue, so the first non-empty check writes at
                // once; after that a batch is written only if more than 1000 ms passed since the
                // last one.
                TimeSpan ts = (System.DateTime.Now - ltStamp);
                if (writeQ.Count > 0 && ts.TotalMilliseconds > 1000)
                {
                    String[] items = null;

                    lock (writeQ)
                    {
                        items = writeQ.ToArray();
                        writeQ.Clear();
                    }

                    if (items != null)
                    {
                        try
                        {
                            // Opens in append mode for each batch; any failure is swallowed and
                            // that batch's lines, already removed from the queue, are dropped.
                            using (StreamWriter sw = new System.IO.StreamWriter(outputPath, true))
                            {
                                for (int i = 0; i < items.Length; i++)
                                {
                                    sw.WriteLine(items[i]);
                                }
                            }
                        }
                        catch (Exception)
                        {
                            //do nothing
                        }
                    }
                    ltStamp = System.DateTime.Now;
                }
            }
        }
    }
}
