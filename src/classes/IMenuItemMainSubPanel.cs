using Photooptimizer.Interop.classes;

namespace Photooptimizer.classes {
    /// <summary>
    /// A tool panel. MainWindow opens it with initPanel, InitParams and endInit, and closes it with
    /// cancelAction.
    /// </summary>
    public interface IMenuItemMainSubPanel {
        int initPanel();
        bool InitParams(MainCommands command, PO_CommandParamInfoObject ParamInfo, int nUserValue);
        void endInit();
        void cancelAction(bool bDefault, bool bUpdateImages);
    }
}
