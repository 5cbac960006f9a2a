/*
 * Provides the crop tool's side panel. setActionHandler builds the controls and restores the saved
 * aspect-ratio mode into the matching radio button. It then resets the live cutting handler with
 * that mode. Each radio click stores the new mode and passes it on to the handler. Apply and
 * cancel both end the cut through MainWindow.onEndCutAction, with the first argument telling them
 * apart.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Photooptimizer.classes;
using Photooptimizer.Interop.classes;

using Ash_Lang2.Interop;


namespace Photooptimizer.ToolMenuPanels
{
    public partial class CutPanel
        : UserControl
        , IMenuItemMainSubPanel
    {
        #region IMenuItemMainSubPanel

        public int initPanel()
        {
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

        public CutPanel()
        {
        }


        private int m_nAspectRatioMode;
        private ILiveCuttingActionHandler m_LiveCuttingActionHandler;
        public int setActionHandler( ILiveCuttingActionHandler liveCuttingActionHandler )
        {
            // InitializeComponent runs here and not in the constructor or initPanel, so the named
            // controls such as TextBlock and the radio buttons exist only after this call.
            InitializeComponent();
            m_nAspectRatioMode = 0;
            m_LiveCuttingActionHandler = liveCuttingActionHandler;

            TextBlock.Text = Lang._( "Photooptimizer.CutPopupWindow.Explanation" , "Drag the corners to adjust the size of the selection rectangle." );
            TextBlock.UpdateLayout();

            m_nAspectRatioMode = MainWindow.Instance.LoadInt(Globals.REG_CUT_ASPECTRATIOMODE, 0);
            // Stored modes 1 to 6 each check one ratio button. Any other value, including 0,
            // checks radioButtonNone, while m_nAspectRatioMode keeps the stored number.
            switch (m_nAspectRatioMode)
            {
                case 1: radioButtonOriginal.IsChecked = true; break;
                case 2: radioButton1_1.IsChecked = true; break;
                case 3: radioButton2_3.IsChecked = true; break;
                case 4: radioButton4_5.IsChecked = true; break;
                case 5: radioButton16_9.IsChecked = true; break;
                case 6: radioButton4_3.IsChecked = true; break;
                default: radioButtonNone.IsChecked = true; break;
            }

            // The handler starts from the restored mode, so the selection rectangle matches the
            // checked button.
            m_LiveCuttingActionHandler.Reset(m_nAspectRatioMode, 0.02);

            return 0;
        }


        private void handleUpdateImage()
        {
            // The handler stays null until setActionHandler has run, so a click before that
            // changes only the stored mode.
            if( m_LiveCuttingActionHandler != null )
            {
                m_LiveCuttingActionHandler.UpdateCuttingAction( m_nAspectRatioMode );
            }
        }


        private void radioButton_Click(object sender, RoutedEventArgs e)
        {
            var button = sender as System.Windows.Controls.RadioButton;

            // The button's Tag holds the mode number as text. For example, the tag "2" gives mode
            // 2, which the restore switch maps to radioButton1_1.
            m_nAspectRatioMode = int.Parse( button.Tag.ToString() );
            // The mode is persisted at once so the next setActionHandler restores this choice.
            MainWindow.Instance.StoreInt(Globals.REG_CUT_ASPECTRATIOMODE, m_nAspectRatioMode);

            handleUpdateImage();
        }


        private void OnApplyButtonClick( object sender, EventArgs e )
        {
            MainWindow.Instance.onEndCutAction( false , true );
        }


        public void cancelAction(bool bDefault, bool bUpdateImages)
        {
            MainWindow.Instance.onEndCutAction( true , bUpdateImages );
            // With bDefault the saved mode returns to 0, so the next opening checks
            // radioButtonNone.
            if (bDefault) {
                m_nAspectRatioMode = 0;
                MainWindow.Instance.StoreInt(Globals.REG_CUT_ASPECTRATIOMODE, m_nAspectRatioMode);
            }
        }
    }
}
