using System;
using System.IO;
using System.Reflection;

namespace CustomLogger
{
    /// <summary>
    /// Makes loggers of one LoggerType; GetLogger names each logger after the calling type.
    /// </summary>
    public class MyLogFactory
    {
        private readonly LoggerType loggerType;

        private MyLogFactory(LoggerType loggerType)
        {
            this.loggerType = loggerType;
        }

        public static MyLogFactory GetInstance(LoggerType loggerType)
        {
            return new MyLogFactory(loggerType);
        }

        public ILogger GetLogger(Assembly assembly, Type type)
        {
            switch (loggerType)
            {
                case LoggerType.CustomNLog:
                    return new NLogLogger(type);
                case LoggerType.LogFile:
                    // The log file lies beside the program, e.g. PelvoVia.exe writes PelvoVia.log.
                    return new TextLogger(type, Path.Combine(Path.GetDirectoryName(assembly.Location), assembly.GetName().Name + ".log"));
                default:
                    return new TextLogger(type, null);
            }
        }
    }
}
