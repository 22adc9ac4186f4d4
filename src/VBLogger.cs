using System;
using System.Windows.Forms;

namespace SQLCon
{
    /// <summary>
    /// Numbering starts at 1, so no level has the default value 0.
    /// </summary>
    enum LogLevel
    {
        Debug = 1,
        Verbose,
        Informative,
        Warning,
        Error,
        Success
    };
    /// <summary>
    /// Nothing = 7 lies above every LogLevel value, whose highest is Success = 6, and Critical = 4
    /// shares its number with Warning.
    /// </summary>
    enum LogOutputLevel
    {
        Debug = 1,
        Verbose,
        Informative,
        Critical,
        Nothing = 7
    };

    interface ILogger
    {
        /// <summary>
        /// Method to log message with the given logging level.
        /// </summary>
        /// <param name="message">Message to log</param>
        /// <param name="level">Logging level for the message</param>
        void Log(string message, LogLevel level);
    }

    /// <summary>
    /// Appends each message whose level is at least the output level to the log file.
    /// </summary>
    class VBLogger : ILogger
    {
        public LogOutputLevel OutputLevel { get; set; } = LogOutputLevel.Informative;
        public string FilePath { get; set; } = "SQLCon.log";

        public void Log(string message, LogLevel level)
        {
            if ((int)level >= (int)OutputLevel)
                IoC.File.WriteTextToFileAsync($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} [{level}] {message}{Environment.NewLine}", FilePath, true);
        }
    }
}
