namespace CustomLogger
{
    /// <summary>
    /// Where a logger writes: through NLog, to a log file beside the program, or to standard output.
    /// </summary>
    public enum LoggerType
    {
        CustomNLog,
        LogFile,
        Console
    }
}
