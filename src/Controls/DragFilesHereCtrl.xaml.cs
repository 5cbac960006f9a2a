/*
 * Start-screen panel that offers adding files, adding folders and opening a sample folder,
 * forwarding each request to the single MainWindow instance. Its labels are filled from the
 * language table at construction. Once Init has bound IsEnabled to the main window's start-screen
 * binding, the enabled state decides whether the panel is shown or collapsed.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ash_Lang2.Interop;

namespace Photooptimizer.Controls
{
    /// <summary>
    /// Interaktionslogik für DragFilesHereCtrl.xaml
    /// </summary>
    public partial class DragFilesHereCtrl : UserControl
    {
        public DragFilesHereCtrl()
        {
            InitializeComponent();
            // Each text is looked up by its key, with the English text passed as the second
            // argument.
            DescriptionTextBlock.Text = Lang._("Photooptimizer.StartScreen.Description", "Drag image files or folders here, or add them with the buttons below.");
            AddFileButton.Content = Lang._("Photooptimizer.StartScreen.AddFile", "Add file");
            AddFolderButton.Content = Lang._("Photooptimizer.StartScreen.AddFolder", "Add folder");
            OpenSampleFolderLabel.Content = Lang._("Photooptimizer.StartScreen.OpenSampleFolder", "Open sample folder");
        }

        public void Init()
        {
            InitializeComponent();

            // The designer has no MainWindow instance to bind to.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.SetBinding(IsEnabledProperty, MainWindow.Instance.GetStartScreenVisibilityBinding());
            }
        }

        private void UserControl_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Collapsed rather than Hidden, so a disabled panel takes no layout space.
            this.Visibility = this.IsEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        private void AddFileButton_Click(object sender, EventArgs e)
        {
            MainWindow.Instance.HandleMainCommands(classes.MainCommands.openfile, false);
        }

        private void AddFolderButton_Click(object sender, EventArgs e)
        {
            MainWindow.Instance.HandleMainCommands(classes.MainCommands.openfolder, false);
        }

        private void OpenSampleFolder_MouseUp(object sender, MouseButtonEventArgs e)
        {
            MainWindow.Instance.OpenSampleFolder();
        }

        /// <summary>
        /// Sends the same command as AddFileButton_Click.
        /// </summary>
        private void Button_AddImage_Click(object sender, EventArgs e)
        {
            MainWindow.Instance.HandleMainCommands(classes.MainCommands.openfile, false);
        }
    }
}
