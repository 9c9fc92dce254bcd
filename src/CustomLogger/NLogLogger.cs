/*
 * Adapts ILogger to an NLog logger, formatting the message and its values the same way TextLogger
 * does.
 */
using System;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace CustomLogger
{
    /// <summary>
    /// Hands each entry on to NLog. Without an NLog.config beside the program, entries go to the console.
    /// </summary>
    internal class NLogLogger : ILogger
    {
        private readonly Logger logger;

        /// <summary>
        /// Runs once, before the first NLogLogger is built; a configuration that is already loaded
        /// is left untouched.
        /// </summary>
        static NLogLogger()
        {
            if (LogManager.Configuration == null)
            {
                LoggingConfiguration config = new LoggingConfiguration();
                config.AddRuleForAllLevels(new ConsoleTarget("console"));
                LogManager.Configuration = config;
            }
        }

        public NLogLogger(Type type)
        {
            // Named by the type's full name, so NLog rules can match loggers by namespace.
            logger = LogManager.GetLogger(type.FullName);
        }

        public void Info(string message, params object[] values) { logger.Info(TextLogger.Format(message, values)); }

        public void Debug(string message, params object[] values) { logger.Debug(TextLogger.Format(message, values)); }

        public void Error(string message, params object[] values) { logger.Error(TextLogger.Format(message, values)); }

        /// <summary>
        /// The exception object itself goes to NLog, so layouts can render its type and stack
        /// trace.
        /// </summary>
        public void Error(Exception exception) { logger.Error(exception, exception.Message); }
    }
}
