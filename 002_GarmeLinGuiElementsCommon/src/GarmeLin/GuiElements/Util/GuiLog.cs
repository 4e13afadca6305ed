using System;
using System.Diagnostics;

namespace GarmeLin.GuiElements.Util
{
    public interface IGuiLog
    {
        void Debug(string message);

        void Info(string message);

        void Error(string message, Exception exception = null);
    }

    /// <summary>
    /// Writes to the trace listeners, each line with its level and the logger's type.
    /// </summary>
    public class GuiLog : IGuiLog
    {
        private readonly string _name;

        private GuiLog(Type type)
        {
            _name = type.FullName;
        }

        public static IGuiLog GetLogger(Type type)
        {
            return new GuiLog(type);
        }

        public void Debug(string message) => Write("DEBUG", message);

        public void Info(string message) => Write("INFO", message);

        public void Error(string message, Exception exception = null) => Write("ERROR", exception == null ? message : message + Environment.NewLine + exception);

        private void Write(string level, string message)
        {
            Trace.WriteLine($"{DateTime.Now:O} {level} {_name}: {message}");
        }
    }
}
