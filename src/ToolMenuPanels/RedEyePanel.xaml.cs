/*
 * Backs a red-eye tool panel that shows a status text and hands its button actions to the main
 * window singleton. Init must run before any other member, because the constructor does not call
 * InitializeComponent. SetRemoveButtonTag decides which item the remove button targets, and only a
 * non-negative tag enables it.
 */
using System.Windows;
using System.Windows.Controls;
using Photooptimizer.Interop.classes;
using Photooptimizer.classes;
using static Common.COMImport;

namespace Photooptimizer.ToolMenuPanels {
    /// <summary>
    /// Interaction logic for RedEyePanel.xaml
    /// </summary>
    public partial class RedEyePanel : UserControl, IMenuItemMainSubPanel {
        public enum images {
            img_rectangle,
            img_circle
        }

        /// <summary>
        /// Holds the item index sent with a remove click, where -1 means there is no target.
        /// </summary>
        private int m_nTag;

        public RedEyePanel() {
        }

        public void Init() {
            this.InitializeComponent();
            this.RemoveButton.IsEnabled = false;
            this.m_nTag = -1;
        }

        public void SetText( string sText ) {
            this.TextBlock.Text = sText;
            this.UpdateLayout();
        }

        public void SetRemoveButtonTag( int nTag ) {
            this.m_nTag = nTag;
            // A tag of 3 enables the button, while -1 disables it.
            this.RemoveButton.IsEnabled = ( this.m_nTag >= 0 );
            this.InvalidateVisual();
        }

        private void OnRemoveButton( object sender, System.EventArgs e ) {
            MainWindow.Instance.onRemoveButtonClick( this.m_nTag );
        }

        private void OnApplyButtonClick( object sender, System.EventArgs e ) {
            MainWindow.Instance.onEndRedEyeAction( false, true );
        }

        public void cancelAction( bool bDefault, bool bUpdateImages ) {
            // Here the first argument is true, whereas apply passes false. bDefault is ignored.
            MainWindow.Instance.onEndRedEyeAction( true, bUpdateImages );
        }

        public int initPanel() {
            return 0;
        }

        public bool InitParams( MainCommands command, PO_CommandParamInfoObject ParamInfo, int nUserValue ) {
            return true;
        }

        public void endInit() {
        }
    }
}
