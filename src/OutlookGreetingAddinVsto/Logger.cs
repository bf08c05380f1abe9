/*
 * Appends timestamped lines to addin.log under the local application-data folder, separate from
 * the greetings file. Each write opens the file, appends and closes it again under a lock.
 */
using System;
using System.IO;

namespace OutlookGreetingAddinVsto
{
    internal static class Logger
    {
        private static readonly object Sync = new object();
        private static readonly string Folder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "OutlookGreetingAddin");
        internal static readonly string FilePath = Path.Combine(Folder, "addin.log");

        internal static void Info(string message)
        {
            Write("INFO", message, null);
        }

        /// <summary>
        /// Writes the context line and then the exception's full text, including its stack trace.
        /// </summary>
        internal static void Error(string context, Exception ex)
        {
            Write("ERROR", context, ex);
        }

        private static void Write(string level, string message, Exception ex)
        {
            // The try encloses the lock as well, so a failure to create the folder or open the
            // file is swallowed.
            try
            {
                lock (Sync)
                {
                    Directory.CreateDirectory(Folder);
                    using (var writer = File.AppendText(FilePath))
                    {
                        writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, message ?? string.Empty);
                        if (ex != null)
                        {
                            writer.WriteLine(ex.ToString());
                        }
                    }
                }
            }
            catch
            {
                // Logging must never break Outlook.
            }
        }
    }
}
