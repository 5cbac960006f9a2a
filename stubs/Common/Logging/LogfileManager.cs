// Stand-in for Common.Logging.Classes.LogfileManager of the outside library Common: hands out
// loggers that write dated lines, named by the calling class, to one log file in the temp folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Common.Logging.Interfaces;

namespace Common.Logging.Classes
{
    public class LogfileManager
    {
        public static readonly LogfileManager Instance = new LogfileManager();

        private static readonly object s_Lock = new object();
        private readonly string m_sLogFile;

        private LogfileManager()
        {
            string sName = Assembly.GetEntryAssembly()?.GetName().Name ?? "Common";
            m_sLogFile = Path.Combine(Path.GetTempPath(), sName + ".log");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ILog GetCurrentClassLogger()
        {
            Type type = new StackFrame(1).GetMethod()?.DeclaringType;
            return new Logger(this, type?.FullName ?? "");
        }

        private void Write(string sClass, string sLevel, string sText)
        {
            string sLine = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}: {3}{4}", DateTime.Now, sLevel, sClass, sText, Environment.NewLine);
            try
            {
                lock (s_Lock)
                {
                    File.AppendAllText(m_sLogFile, sLine);
                }
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        private class Logger : ILog
        {
            private readonly LogfileManager m_Manager;
            private readonly string m_sClass;

            public Logger(LogfileManager manager, string sClass)
            {
                m_Manager = manager;
                m_sClass = sClass;
            }

            public void Error(string sMessage)
            {
                m_Manager.Write(m_sClass, "ERROR", sMessage);
            }

            public void Exception(Exception ex)
            {
                m_Manager.Write(m_sClass, "EXCEPTION", ex.ToString());
            }
        }
    }
}
