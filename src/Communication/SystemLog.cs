/*
 * Process-wide singleton that buffers timestamped log lines in memory. Nothing is recorded until
 * Enable has been called. The buffer is written to a new file under the local application data
 * folder when it reaches MAX_BUFFERED_LINES or when Flush is called. All buffer access happens
 * under the static sync lock, which is also the lock used to create the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Calderix.Communication
{
    /// <summary>
    /// Logging class type singleton destribution
    /// </summary>
    public sealed class SystemLog
    {
        /// <summary>
        /// volatile lets the double-checked locking in Instance see a fully built object.
        /// </summary>
        private static volatile SystemLog instance;
        static bool enabled = false;
        static object sync = new object();

        private const int MAX_BUFFERED_LINES = 99999;

        /// <summary>
        /// Nothing turns logging off again. Lines written before this call are dropped, not
        /// buffered.
        /// </summary>
        public static void Enable()
        {
            enabled = true;
        }




        private List<string> log = new List<string>(MAX_BUFFERED_LINES);

        private SystemLog() { }

        /// <summary>
        /// call instance of singleton
        /// </summary>
        public static SystemLog Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (sync)
                    {
                        if (instance == null)
                            instance = new SystemLog();
                    }
                }
                return instance;
            }
        }


        // static methode for HEX representation of a packet

        /// <param name="data">serial number</param>
        /// <returns>hex string XX-XX-XX-XX</returns>
        public static string GetHexString( byte [] data )
        {
            // For example, bytes 0x0A and 0xFF give "0A-FF".
            return BitConverter.ToString( data );
        }


        /// <param name="text">info</param>
        public void WriteLine(string text)
        {
            if (!enabled )
            {
                return;
            }

            lock (sync)
            {
                log.Add(string.Format("{0} {1}", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss.fff tt"), text));

                // Reaching 99999 lines forces a write while the lock is still held.
                if (log.Count >= MAX_BUFFERED_LINES)
                {
                    flush();
                }
            }


        }


        private void flush()
        {
            try
            {
                DateTime now = DateTime.Now;
                string folderPath = String.Format(@"{0}{1}{2}{1}LOG{1}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.DirectorySeparatorChar, @"Calderix Audio AG");

                System.IO.Directory.CreateDirectory(folderPath);
                // The file name joins the entry assembly's name and version with a timestamp down
                // to milliseconds, so each flush creates a separate file.
                System.IO.File.WriteAllLines(String.Format(@"{0}{1}_{2}_{3:0000}{4:00}{5:00}_{6:00}{7:00}{8:00}{9:000}.LOG", folderPath, Assembly.GetEntryAssembly().GetName().Name, Assembly.GetEntryAssembly().GetName().Version, now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second, now.Millisecond), log);
                // This runs only after a successful write. If writing fails, the exception is
                // swallowed and the lines stay buffered.
                log.Clear();
            }
            catch
    {

    }
        }


        /// <summary>
        /// Does nothing unless logging was enabled; otherwise writes out whatever is buffered.
        /// </summary>
        public void Flush()
        {
            if (!enabled)
            {
                return;
            }

            lock (sync)
            {
                flush();
            }
        }
    }
}
