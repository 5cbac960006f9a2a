// Stand-in for Common.Logging.Interfaces.ILog of the outside library Common.
using System;

namespace Common.Logging.Interfaces
{
    public interface ILog
    {
        void Error(string sMessage);
        void Exception(Exception ex);
    }
}
