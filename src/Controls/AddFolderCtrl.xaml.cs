using System.Windows.Controls;
using Ash_Lang2.Interop;

namespace Photooptimizer.Controls
{
    /// <summary>
    /// A clickable "Add folder" line; its user handles the mouse-button events.
    /// </summary>
    public partial class AddFolderCtrl : UserControl
    {
        public AddFolderCtrl()
        {
            InitializeComponent();
            addFolderTextBlock.Text = Lang._("Photooptimizer.EffectFolder.AddFolder", "Add folder");
        }
    }
}
