using System;

namespace CustomLogger
{
    /// <summary>
    /// A message is followed by its values, e.g. Debug("Found", deviceID, description).
    /// </summary>
    public interface ILogger
    {
        void Info(string message, params object[] values);
        void Debug(string message, params object[] values);
        void Error(string message, params object[] values);
        void Error(Exception exception);
    }
}
