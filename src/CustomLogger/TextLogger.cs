/*
 * Writes timestamped, level-tagged lines naming the calling type, either appended to one file or
 * printed to standard output, with the message's values joined by spaces.
 */
using System;
using System.IO;

namespace CustomLogger
{
    /// <summary>
    /// Writes one line per entry to the log file, or to standard output when there is none.
    /// </summary>
    internal class TextLogger : ILogger
    {
        /// <summary>
        /// Static, so every TextLogger in the process shares one lock and lines from different
        /// threads or loggers never interleave.
        /// </summary>
        private static readonly object sync = new object();
        private readonly string name;
        private readonly string logFile;

        public TextLogger(Type type, string logFile)
        {
            this.name = type.FullName;
            this.logFile = logFile;
        }

        public void Info(string message, params object[] values) { Write("INFO", message, values); }

        public void Debug(string message, params object[] values) { Write("DEBUG", message, values); }

        public void Error(string message, params object[] values) { Write("ERROR", message, values); }

        public void Error(Exception exception) { Write("ERROR", exception.ToString()); }

        /// <summary>
        /// Example: Format("Found", {3, "Mouse"}) gives "Found 3 Mouse"; null or empty values
        /// return the message alone.
        /// </summary>
        internal static string Format(string message, object[] values)
        {
            if (values == null || values.Length == 0)
                return message;
            return message + " " + string.Join(" ", values);
        }

        private void Write(string level, string message, params object[] values)
        {
            // Uses local time to the millisecond, then the level and the type's full name.
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2}: {3}", DateTime.Now, level, name, Format(message, values));
            lock (sync)
            {
                if (logFile == null)
                {
                    Console.Out.WriteLine(line);
                    Console.Out.Flush();
                }
                else
                {
                    // Opens and closes the file for each entry, creating it when absent.
                    File.AppendAllText(logFile, line + Environment.NewLine);
                }
            }
        }
    }
}
