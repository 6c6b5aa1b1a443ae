/*
 * Shows the outcome of a pairing run for the product in ProductName, with a product picture and
 * success or failure text chosen in Window_Loaded. The caller must set PairResult and ProductName
 * before Show, because Window_Loaded reads them. On failure the close button becomes Retry and
 * reopens DevPairingWindow for the same product; on success it only closes this window.
 */
using SharpVectors.Converters;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace BriteTix
{
    /// <summary>
    /// PairResult.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PairResultWindow : Window
    {
        public bool PairResult { get; set; }

        public string ProductName { get; set; }

        public PairResultWindow()
        {
            InitializeComponent();

        }

        private void Label_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Label_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }
        /// <summary>
        /// huntsmanmini and bwv4minihs share one picture. A product matching no branch keeps
        /// devpic's existing source.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Title.Content = ProductName;

            if (ProductName == Res.StrResource.blackwidowv3pro)
            {
                devpic.Source = new BitmapImage(new Uri("Home/blackwidowv3pro.png", UriKind.Relative));
            }
            else if (ProductName == Res.StrResource.huntsmanmini || ProductName == Res.StrResource.bwv4minihs)
            {
                devpic.Source = new BitmapImage(new Uri("Home/BWV4MiniHs.png", UriKind.Relative));
            }
            else if (ProductName == Res.StrResource.protype)
            {
                devpic.Source = new BitmapImage(new Uri("Home/protype.png", UriKind.Relative));
            }
            else if (ProductName == Res.StrResource.protypeultra)
            {
                devpic.Source = new BitmapImage(new Uri("Home/protypeultra.png", UriKind.Relative));
            }
            else if (ProductName == Res.StrResource.blackwidowv4pro75)
            {
                devpic.Source = new BitmapImage(new Uri("Home/BlackwidowV4Pro75.png", UriKind.Relative));
            }
            if (PairResult)
            {
                pairingresult.Content = Res.StrResource.pairsuccess;
                message.Content = Res.StrResource.messageafterupdate;

            }
            else
            {
                // On failure the close button is relabelled with the uppercased Retry text, which
                // matches the retry path in Closebtn_Click.
                pairingresult.Content = Res.StrResource.pairfail;
                message.Content = Res.StrResource.strretry;
                Closebtn.Content = Res.StrResource.Retry.ToUpper();
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            DragMove();
        }

        /// <summary>
        /// MainWindow is shown before this window closes, so the application keeps an open window.
        /// </summary>
        private void backbtn_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mw = new MainWindow();
            mw.Show();
            this.Close();
        }

        /// <summary>
        /// On failure this rebuilds the pairing window. The five listed products use the wired
        /// flow, and any other product, such as protype, gets the wireless flow.
        /// </summary>
        private void Closebtn_Click(object sender, RoutedEventArgs e)
        {
            if (PairResult == true)
            {
                this.Close();
            }
            else
            {
                DevPairingWindow devpairingwindow = new DevPairingWindow();
                devpairingwindow.ProductName = ProductName;
                if (ProductName == Res.StrResource.blackwidowv3pro || ProductName == Res.StrResource.huntsmanmini ||
                    ProductName == Res.StrResource.protypeultra || ProductName == Res.StrResource.bwv4minihs || ProductName == Res.StrResource.blackwidowv4pro75)
                {
                    devpairingwindow.WirelessDev = false;
                }
                else
                {
                    devpairingwindow.WirelessDev = true;
                }
                devpairingwindow.Show();
                this.Close();
            }
        }

        private void backbtn_MouseEnter(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Hand;
        }

        private void backbtn_MouseLeave(object sender, MouseEventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }
    }
}
