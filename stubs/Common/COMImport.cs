// Stand-in for Common.COMImport of the outside library Common. The program imports it statically
// but calls none of its members.
namespace Common
{
    public static class COMImport
    {
    }
}
