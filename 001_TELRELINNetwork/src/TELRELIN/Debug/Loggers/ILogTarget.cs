namespace TELRELIN.Debug.Loggers
{
    /// <summary>
    /// Where Logger writes its formatted messages, one method a level.
    /// </summary>
    public interface ILogTarget
    {
        void Notice(string message);

        void Warning(string message);

        void Error(string message);
    }
}
