/*
 * Home window that labels each keyboard tile with its product name and opens the pairing window
 * for the tile that is clicked, closing itself. Pressing anywhere drags the window, and the close
 * label shuts it.
 */
using DevClickCtrl;
using System.Windows;
using System.Windows.Input;

namespace BriteTix
{
    /// <summary>
    /// Home screen: a tile for each keyboard
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            // Setting ProductName goes through SetValue, so each tile's change callback also
            // updates its label.
            blackwidowv3pro.ProductName = Res.StrResource.blackwidowv3pro;
            huntsmanmini.ProductName = Res.StrResource.huntsmanmini;
            protype.ProductName = Res.StrResource.protype;
            protypeultra.ProductName = Res.StrResource.protypeultra;
            bwv4minihs.ProductName = Res.StrResource.bwv4minihs;
            blackwidowv4pro75.ProductName = Res.StrResource.blackwidowv4pro75;
        }

        /// <summary>
        /// Precondition: sender is a UserControl1 tile, because the cast result is used without a
        /// null check.
        /// </summary>
        private void Dev_Click(object sender, RoutedEventArgs e)
        {
            // The property's own value, not the upper-cased name that the tile's getter gives.
            string productname = (string)(sender as UserControl1).GetValue(UserControl1.ProductNameProperty);

            DevPairingWindow devpairingwindow = new DevPairingWindow();
            devpairingwindow.ProductName = productname;
            // Only the protype tile opens pairing in wireless mode; every other product name gives
            // false.
            devpairingwindow.WirelessDev = productname == Res.StrResource.protype;
            // The pairing window is shown before this one closes, so a window stays open
            // throughout.
            devpairingwindow.Show();
            this.Close();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            // A tile's Click closes this window during the same press.
            if (IsVisible)
                DragMove();
        }

        /// <summary>
        /// The label handlers below give a hand cursor while the label is hovered, and a click on
        /// the label closes the window.
        /// </summary>
        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void Label_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
    }
}
