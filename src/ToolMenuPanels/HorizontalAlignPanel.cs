/*
 * Provides the side panel for the horizontal-align tool, which shows an explanation and ends the
 * action through MainWindow. initPanel must run before the panel is shown, because it creates the
 * controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Photooptimizer.classes;
using Photooptimizer.Interop.classes;

using Ash_Lang2.Interop;


namespace Photooptimizer.ToolMenuPanels
{
    public partial class HorizontalAlignPanel
        : UserControl
        , IMenuItemMainSubPanel
    {
        #region IMenuItemMainSubPanel

        public int initPanel()
        {
            // The controls, including TextBlock, are created here, so the next line depends on
            // initPanel being the first call made on this panel.
            InitializeComponent();

            TextBlock.Text = Lang._( "Photooptimizer.CutAndScalePopupWindow.Explanation" , "Then, drag the two points to adjust the rotation angle." );
            this.UpdateLayout();
            return 0;
        }


        public bool InitParams( MainCommands command, PO_CommandParamInfoObject ParamInfo, int nUserValue )
        {
            return true;
        }

        public void endInit()
        {

        }
        #endregion

        public HorizontalAlignPanel()
        {

        }


        private void OnApplyButtonClick( object sender, EventArgs e )
        {
            // Apply passes false as the first argument and always asks for the images to be
            // updated.
            MainWindow.Instance.onEndHorizontalAlignAction( false , true );
        }


        public void cancelAction(bool bDefault, bool bUpdateImages)
        {
            // Cancel passes true as the first argument and leaves the caller to decide whether the
            // images are updated.
            MainWindow.Instance.onEndHorizontalAlignAction( true , bUpdateImages );
        }
    }
}
