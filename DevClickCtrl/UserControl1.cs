/*
 * A WPF tile that shows a device picture and an upper-cased product name, and turns pointer or
 * keyboard input into one bubbling routed Click event. A left mouse press and the Return key both
 * go through RaiseClickEvent, so the host screen handles them the same way. Hover and focus swap
 * the background SVG to the focused file, and leaving either one puts back the normal file. The
 * displayed name and image are kept in private fields, which the change callbacks and the image
 * setter write straight into the named XAML elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

namespace DevClickCtrl
{
    /// <summary>
    /// UserControl1.xaml 的互動邏輯
    /// </summary>
    public partial class UserControl1 : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Because the strategy is Bubble, handlers on the tile's ancestors also receive Click
        /// unless an earlier handler marks it handled.
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UserControl1));
        /// <summary>
        /// The default is an empty string, and the callback runs only when the value changes
        /// through the property system, such as from XAML or a binding.
        /// </summary>
        public static readonly DependencyProperty ProductNameProperty =
            DependencyProperty.Register("ProductName", typeof(string), typeof(UserControl1),
            new PropertyMetadata("", OnProductNameChanged));
        public static readonly DependencyProperty DevImageSourceProperty =
            DependencyProperty.Register("DevImageSource", typeof(ImageSource), typeof(UserControl1),
            new PropertyMetadata(null, OnDevImageSourceChanged));

        /// <summary>
        /// Adding and removing go through the routed-event store, so handlers attached in XAML and
        /// handlers attached in code share one list.
        /// </summary>
        public event RoutedEventHandler Click
        {
            add { this.AddHandler(ClickEvent, value); }
            remove { this.RemoveHandler(ClickEvent, value); }
        }

        private void RaiseClickEvent()
        {
            // RaiseEvent sets this control as the event's source.
            RaiseEvent(new RoutedEventArgs(UserControl1.ClickEvent));
        }

        private void OnClick()
        {
            RaiseClickEvent();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check means nothing is raised when no listener is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// This name is shown until a ProductName value arrives, and the constructor displays it as
        /// "VIPER ULTIMATE".
        /// </summary>
        private string devproductname = "VIPER ULTIMATE";
        private System.Windows.Media.ImageSource devimagesource;

        public UserControl1()
        {
            InitializeComponent();
            // This line must follow InitializeComponent, because devname does not exist until that
            // call creates it.
            devname.Content = devproductname.ToUpper();
        }
        /// <summary>
        /// PropertyMetadata needs a static callback, so the sender is cast back to the tile,
        /// listeners are notified, and then the label is updated.
        /// </summary>
        private static void OnProductNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UserControl1)?.OnPropertyChanged("ProductName");
            (d as UserControl1)?.OnProductNameChanged(e);
        }
        private static void OnDevImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as UserControl1)?.OnPropertyChanged("DevImageSource");
            (d as UserControl1)?.OnDevImageSourceChanged(e);
        }
        private void OnProductNameChanged(DependencyPropertyChangedEventArgs e)
        {
            // For example, "Viper Mini" is stored and shown as "VIPER MINI".
            devproductname = e.NewValue.ToString().ToUpper();
            devname.Content = e.NewValue.ToString().ToUpper();

        }
        private void OnDevImageSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            devimage.Source = (System.Windows.Media.ImageSource)e.NewValue;
        }
        public string ProductName

        {
            get { return devproductname; }
            set { SetValue(ProductNameProperty, value); }
        }

        /// <summary>
        /// The setter pushes the value directly into the Image element, so assigning null clears
        /// the picture.
        /// </summary>
        public ImageSource DevImageSource
        {
            get { return this.devimagesource; }
            set
            {
                this.devimagesource = value;
                this.devimage.Source = devimagesource;
            }
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
        }
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Click fires when the button is pressed, before base handling, rather than when it is
            // released.
            OnClick();
            base.OnMouseLeftButtonDown(e);
        }
        /// <summary>
        /// These handlers are wired in XAML and change only the cursor, while the background swap
        /// is done by the overrides below.
        /// </summary>
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as UserControl1).Cursor = System.Windows.Input.Cursors.Hand;
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as UserControl1).Cursor = System.Windows.Input.Cursors.Arrow;
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyDown reaches this control only while it or a child has keyboard focus.
            if (e.Key == Key.Return)
            {
                RaiseClickEvent();
            }
        }

        /// <summary>
        /// Called before the System.Windows.UIElement.GotFocus event occurs.
        /// </summary>
        /// <param name="e">System.Windows.RoutedEventArgs</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            // The relative URI is resolved against the application's resources and points to the
            // same file that hover uses.
            svg_backSvg.Source = new System.Uri("/Home/DevBackgroundFocused.svg", UriKind.Relative);
            base.OnGotFocus(e);
        }
        /// <summary>
        /// Called before the System.Windows.UIElement.LostFocus event occurs.
        /// </summary>
        /// <param name="e">System.Windows.RoutedEventArgs</param>
        protected override void OnLostFocus(RoutedEventArgs e)
        {
            // Losing focus restores the normal background even if the mouse is still over the
            // tile.
            svg_backSvg.Source = new System.Uri("/Home/DevBackground.svg", UriKind.Relative);
            base.OnLostFocus(e);
        }
        /// <summary>
        /// Is called when the mouse enters control
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            svg_backSvg.Source = new System.Uri("/Home/DevBackgroundFocused.svg", UriKind.Relative);
            base.OnMouseEnter(e);
        }

        /// <summary>
        /// Is called when the mouse leaves control
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // Leaving with the mouse restores the normal background even if the tile still has
            // focus.
            svg_backSvg.Source = new System.Uri("/Home/DevBackground.svg", UriKind.Relative);
            base.OnMouseLeave(e);
        }
    }
}
