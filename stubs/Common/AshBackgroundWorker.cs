// Stand-in for Common.AshBackgroundWorker of the outside library Common: the program's background
// worker, a plain BackgroundWorker.
using System.ComponentModel;

namespace Common
{
    public class AshBackgroundWorker : BackgroundWorker
    {
    }
}
