// Stand-in for the outside image engine (Photooptimizer.Interop): the parameter description of an
// engine command. The tool panels take one but read nothing from it.
namespace Photooptimizer.Interop.classes
{
    public class PO_CommandParamInfoObject
    {
    }
}
