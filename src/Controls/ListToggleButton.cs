/*
 * Toggle button that carries three icons, for its normal, hover and checked looks, as dependency
 * properties so a style or template can bind to them. It shows a hand cursor. Its toggle logic is
 * overridden to do nothing, so a click raises Click without changing IsChecked.
 */
using System.Windows.Media;
using System.Windows;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace Photooptimizer.Controls
{
    public class ListToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        /// <summary>
        /// All three icons default to null.
        /// </summary>
        public static readonly DependencyProperty NormalIconProperty = DependencyProperty.Register("NormalIcon", typeof(ImageSource), typeof(ListToggleButton), new PropertyMetadata(null));

        public static readonly DependencyProperty HoverIconProperty = DependencyProperty.Register("HoverIcon", typeof(ImageSource), typeof(ListToggleButton), new PropertyMetadata(null));

        public static readonly DependencyProperty CheckedIconProperty = DependencyProperty.Register("CheckedIcon", typeof(ImageSource), typeof(ListToggleButton), new PropertyMetadata(null));

        public ListToggleButton()
        {
            Cursor = Cursors.Hand;
        }

        /// <summary>
        /// The base implementation flips IsChecked. With this empty override, IsChecked changes
        /// only when code or a binding sets it, so the owner decides which button in a list is
        /// checked.
        /// </summary>
        protected override void OnToggle()
        {
        }

        /// <summary>
        /// Description and Category are read by the designer's property grid.
        /// </summary>
        [Description("Gets or sets the normal icon of the button."), Category("Layout")]
        public ImageSource NormalIcon
        {
            get { return (ImageSource)GetValue(NormalIconProperty); }
            set { SetValue(NormalIconProperty, value); }
        }

        [Description("Gets or sets the hover icon of the button."), Category("Layout")]
        public ImageSource HoverIcon
        {
            get { return (ImageSource)GetValue(HoverIconProperty); }
            set { SetValue(HoverIconProperty, value); }
        }

        [Description("Gets or sets the checked icon of the button."), Category("Layout")]
        public ImageSource CheckedIcon
        {
            get { return (ImageSource)GetValue(CheckedIconProperty); }
            set { SetValue(CheckedIconProperty, value); }
        }
    }
}
