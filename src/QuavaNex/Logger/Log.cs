using System;
using System.IO;
using Serilog;

namespace Rentador.Logger
{
    /// <summary>
    /// The settings program's log, written through Serilog to QuavaNex.log beside the program.
    /// Messages are templates: Information("{FileName} is on the program list", "EXCEL.EXE").
    /// </summary>
    public static class Log
    {
        private static readonly ILogger logger = new LoggerConfiguration()
            .MinimumLevel.Debug()
            .WriteTo.File(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "QuavaNex.log"))
            .CreateLogger();

        public static void Information(string messageTemplate, params object[] values)
        {
            logger.Information(messageTemplate, values);
        }

        public static void Error(string messageTemplate, params object[] values)
        {
            logger.Error(messageTemplate, values);
        }

        public static void Error(Exception exception, string messageTemplate, params object[] values)
        {
            logger.Error(exception, messageTemplate, values);
        }
    }
}
