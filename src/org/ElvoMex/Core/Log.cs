/*
 * Sends framework messages to a single log4net logger named "Game", with one method per level that
 * passes the text through unchanged.
 */
using log4net;

namespace org.ElvoMex.Core
{
    /// <summary>
    /// The framework's logging facade over log4net.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Created once, on the class's first use, and shared by all four levels.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger("Game");

        public static void Debug(string message) => Logger.Debug(message);
        public static void Info(string message) => Logger.Info(message);
        public static void Warn(string message) => Logger.Warn(message);
        public static void Error(string message) => Logger.Error(message);
    }
}
