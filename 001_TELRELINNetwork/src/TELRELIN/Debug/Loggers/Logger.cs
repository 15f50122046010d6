/*
 * Keeps one shared logger that fills in a message's numbered placeholders, prefixes the local time
 * and hands the text to an ILogTarget under one of three priorities. A priority whose flag is true
 * is filtered out and never reaches the target. Initialize must run before any logging call,
 * because it fills the flag table and sets the target. Without it, IsFiltered throws on the
 * missing key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRELIN.Debug.Loggers
{
    public sealed class Logger
    {
        ILogTarget LogTarget;

        public enum Priority
        {
            Notice,
            Warning,
            Error
        }
        /// <summary>
        /// Maps each priority to whether it is suppressed. Initialize adds all three as false, so
        /// everything is logged until SetFilter is called.
        /// </summary>
        private Dictionary<Priority, bool> priorities = new Dictionary<Priority, bool>();

        /// <summary>
        /// The private constructor together with the static readonly field makes Instance the only
        /// Logger.
        /// </summary>
        Logger() { }

        static readonly Logger instance = new Logger();

        public static Logger Instance
        {
            get { return instance; }
        }

        public void Initialize(ILogTarget logTarget)
        {
            // Clearing first lets Initialize run again without Add throwing on duplicate keys, and
            // it resets every filter.
            priorities.Clear();
            priorities.Add(Priority.Notice, false);
            priorities.Add(Priority.Warning, false);
            priorities.Add(Priority.Error, false);
            LogTarget = logTarget;
        }

        public void SetFilter(Priority prio)
        {
            priorities[prio] = true;
        }

        public void UnsetFilter(Priority prio)
        {
            priorities[prio] = false;
        }

        public void ClearFilter()
        {
            // The keys are copied out first so that the dictionary is not written to while it is
            // being enumerated.
            List<Logger.Priority> removables = new List<Logger.Priority>();
            foreach (KeyValuePair<Logger.Priority, bool> kvp in priorities)
            {
                removables.Add(kvp.Key);
            }

            for (int i = 0; i < removables.Count; i++)
            {
                priorities[removables[i]] = false;
            }

        }

        bool IsFiltered(Priority prio)
        {
            return priorities[prio];
        }

        /// <summary>
        /// Uses DateTime.Now.ToString(), so the stamp is local time in the current culture's
        /// default format.
        /// </summary>
        string AddDateTime(string msg)
        {
            return System.DateTime.Now.ToString()  + " " +msg;
        }

        public void Notice(string format, params object[] args)
        {

            if (IsFiltered(Priority.Notice))
            {
                return;
            }
            format = CreateFormat(format, args);
            format = AddDateTime(format);
            LogTarget.Notice(format);

        }

        public void Warning(string format, params object[] args)
        {

            if (IsFiltered(Priority.Warning))
            {
                return;
            }
            format = CreateFormat(format, args);
            format = AddDateTime(format);
            LogTarget.Warning(format);

        }

        public void Error(string format, params object[] args)
        {

            if (IsFiltered(Priority.Error))
            {
                return;
            }
            format = CreateFormat(format, args);
            format = AddDateTime(format);
            LogTarget.Error(format);

        }

        /// <summary>
        /// Replaces each "{i}" with args[i].ToString() by plain text substitution rather than
        /// string.Format. As a result, items such as "{0:X}" are left untouched, braces need no
        /// escaping, and a null argument throws.
        /// </summary>
        string CreateFormat(string format, params object[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                format = format.Replace("{" + i.ToString() + "}", args[i].ToString());

            }

            return format;
        }

    }
}
