/*
 * Logs format strings with arguments at three levels: debug, warning and error.
 */
namespace Dalrovik.Guts.Logging
{
    public interface ILogger
    {
        void Debug(string format, params object[] args);

        void Warning(string format, params object[] args);

        void Error(string format, params object[] args);
    }
}
