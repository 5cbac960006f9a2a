/*
 * A list entry for one effects folder, with buttons to open the folder and to delete the entry.
 * The control creates an EffectsFolderItemData object and makes it its own DataContext, so
 * bindings in the control resolve against its Path and delete-button visibility. Delete requests
 * are raised as a routed command carrying that object.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ash_Lang2.Interop;
using System.Windows.Shapes;

namespace Photooptimizer.Controls
{
    /// <summary>
    /// Interaktionslogik für EffectsFolderItem.xaml
    /// </summary>
    public partial class EffectsFolderItem : UserControl
    {
        /// <summary>
        /// Created once in the constructor; callers set the folder through its Path.
        /// </summary>
        public EffectsFolderItemData Data
        {
            get;
            private set;
        }

        public EffectsFolderItem()
        {
            InitializeComponent();
            openButton.Content = Lang._("Photooptimizer.EffectFolder.Open", "Open");
            deleteButton.Content = Lang._("Photooptimizer.EffectFolder.Delete", "Delete");
            Data = new EffectsFolderItemData();
            this.DataContext = Data;
            // Overrides the Hidden default of the data class, so this control shows its delete
            // button unless a caller hides it.
            Data.DeleteButtonVisibility = Visibility.Visible;
        }

        /// <summary>
        /// The list that holds the item removes it: it handles ApplicationCommands.Delete with the
        /// item's data.
        /// </summary>
        private void OnDeleteFolderButtonClick(object sender, EventArgs e)
        {
            // deleteButton is the command target, so the routed command starts there and bubbles
            // up the element tree to a handler in the list.
            ApplicationCommands.Delete.Execute(Data, deleteButton);
        }

        private void OnOpenFolderButtonClick(object sender, EventArgs e)
        {
            // Hands the path to the shell, which opens a folder path in the system file browser.
            System.Diagnostics.Process.Start(Data.Path);
        }

        /// <summary>
        /// Change-notifying holder for the values the item binds to.
        /// </summary>
        public class EffectsFolderItemData : INotifyPropertyChanged
        {
            private string m_sPath;
            private Visibility m_DeleteButtonVisibility = Visibility.Hidden;

            public event PropertyChangedEventHandler PropertyChanged;

            public string Path
            {
                get
                {
                    return m_sPath;
                }

                // Notifies on every assignment, even when the value is unchanged.
                set
                {
                    m_sPath = value;
                    firePropertyChanged("Path");
                }
            }

            public Visibility DeleteButtonVisibility
            {
                get
                {
                    return m_DeleteButtonVisibility;
                }

                set
                {
                    m_DeleteButtonVisibility = value;
                    firePropertyChanged("DeleteButtonVisibility");
                }
            }

            private void firePropertyChanged(string sName)
            {
                // The null-conditional call skips raising the event when nobody is subscribed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(sName));
            }
        }
    }
}
