/*
 * Shows an icon button for a main command and, when clicked, asks the main window to remove the
 * file of the preview item the button is bound to. Setting MainCommand loads the normal and hover
 * images and the tooltip. Unless events are off or the control is in a designer, it also binds
 * IsEnabled to a binding the main window supplies for that command. A disabled button is drawn at
 * half opacity and skips the hover animation.
 */
using Photooptimizer.classes;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Photooptimizer.Controls
{
    /// <summary>
    /// Interaktionslogik für DeleteImageButton.xaml
    /// </summary>
    public partial class DeleteImageButton : UserControl
    {
        /// <summary>
        /// Value 0 means no command, so the icon is cleared instead of loaded.
        /// </summary>
        private classes.MainCommands m_MainCommand;
        /// <summary>
        /// When false, the button neither reacts to clicks nor binds its enabled state to the
        /// command, so it can serve purely for display.
        /// </summary>
        private bool m_bEnableEvents;

        public DeleteImageButton()
        {
            m_bEnableEvents = true;
            InitializeComponent();
            InitIcon();

            this.MouseDown += UserControl_MouseDown;
        }

        public DeleteImageButton(bool bEnableEvents)
        {
            // Stored before InitIcon runs, because InitIcon reads it to decide whether to bind
            // IsEnabled.
            m_bEnableEvents = bEnableEvents;
            InitializeComponent();
            InitIcon();

            if (m_bEnableEvents)
            {
                this.MouseDown += UserControl_MouseDown;
            }
        }

        public classes.MainCommands MainCommand
        {
            get
            {
                return m_MainCommand;
            }

            set
            {
                m_MainCommand = value;
                InitIcon();
            }
        }

        /// <summary>
        /// Needs InitializeComponent to have run, since it writes to the icon and hovericon
        /// elements. For the command openfile, the paths become /Resources/menu_openfile.png and
        /// /Resources/menu_openfile_hover.png.
        /// </summary>
        private void InitIcon()
        {
            if (m_MainCommand != 0)
            {
                string sPath = "/Resources/menu_" + m_MainCommand.ToString() + ".png";
                icon.Source = new BitmapImage(new Uri(sPath, UriKind.Relative));

                sPath = "/Resources/menu_" + m_MainCommand.ToString() + "_hover.png";
                hovericon.Source = new BitmapImage(new Uri(sPath, UriKind.Relative));

                if (!DesignerProperties.GetIsInDesignMode(this) && m_bEnableEvents)
                {
                    this.SetBinding(IsEnabledProperty, MainWindow.Instance.getBindingFromCommand(m_MainCommand));
                }
            }
            else
            {
                icon.Source = null;
            }

            // Set on both branches, so the tooltip is refreshed even when the command goes back to
            // 0.
            this.ToolTip = classes.Globals.GetCommandTranslation(m_MainCommand);
        }

        private void UserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DeleteImageButton button = sender as DeleteImageButton;
            if (button == null)
            {
                return;
            }

            // The item comes from the inherited DataContext, so a click on a button without a
            // PreviewItem does nothing.
            PreviewItem item = button.DataContext as PreviewItem;
            if (item == null)
            {
                return;
            }

            MainWindow.Instance.HandleRemoveFile(item.uri);
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!IsEnabled)
            {
                return;
            }

            BeginStoryboard((System.Windows.Media.Animation.Storyboard)Resources["MouseEnterStoryboard"]);
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            // Runs even when disabled, so the leave animation still plays if the button was
            // disabled while the pointer was over it.
            BeginStoryboard((System.Windows.Media.Animation.Storyboard)Resources["MouseLeaveStoryboard"]);
        }

        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsEnabled)
            {
                this.Opacity = 1;
            }
            else
            {
                this.Opacity = 0.5;
            }
        }
    }
}
