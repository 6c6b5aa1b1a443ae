/*
 * Walks the user through pairing a keyboard with its dongle for the product in ProductName, using
 * either a wired flow that waits for both devices or a wireless flow of pages. Window_Loaded picks
 * the VID/PID pairs and step pictures by product, probes what is already attached, and registers
 * the pairs with a DeviceListener. That listener was started on the window handle in
 * OnSourceInitialized and receives every message through WndProc. Device events update two flags,
 * updateui turns the flags and stepnum into visuals and the pair button state, and pressing pair
 * runs the pair call on a BackgroundWorker whose completion opens PairResultWindow.
 */
using SharpVectors.Converters;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace BriteTix
{
    /// <summary>
    /// DevPairing.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class DevPairingWindow : Window
    {
        private const int WM_DEVICECHANGE = 0x0219;
        /// <summary>
        /// Started in OnSourceInitialized once the window has a handle, given the pairs to watch in
        /// Window_Loaded, and raises RaiseDeviceEvent from the messages WndProc passes to it.
        /// </summary>
        private DeviceListener listener = new DeviceListener();
        /// <summary>
        /// Read only in the wireless flow: 0 while the user is on the first page of steps, and 1
        /// after pressing Next.
        /// </summary>
        private int stepnum;
        /// <summary>
        /// Set per product in Window_Loaded; the protype branch sets only the dongle pair, so
        /// kbvidpid keeps its default value for that product.
        /// </summary>
        private Common.VidPid donglevidpid;
        private Common.VidPid kbvidpid;
        /// <summary>
        /// Attachment state of each device, first probed in Window_Loaded and then updated by
        /// Listener_RaiseDeviceEvent; kbconn is probed only for wired products and read only by
        /// updateui's wired branch.
        /// </summary>
        private bool dongleconn;
        private bool kbconn;
        /// <summary>
        /// These keep the blocking pair calls off the UI thread; handlers are attached in
        /// Window_Loaded, and the completion handlers run back on the UI thread that started the
        /// workers.
        /// </summary>
        private System.ComponentModel.BackgroundWorker wiredpairing = new System.ComponentModel.BackgroundWorker();
        private System.ComponentModel.BackgroundWorker wirelesspairing = new System.ComponentModel.BackgroundWorker();
        /// <summary>
        /// Delays before the pair button is enabled: 1 second after the dongle appears on the
        /// wireless first page, and 5 seconds after moving to the wireless second page. Each timer
        /// stops itself on its first tick.
        /// </summary>
        private DispatcherTimer step1completetimer = new DispatcherTimer();
        private DispatcherTimer step2completetimer = new DispatcherTimer();

        public string ProductName { get; set; }

        public bool WirelessDev { get; set; }
        public DevPairingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// OnSourceInitialized is the first point where the window has an HwndSource, so the hook
        /// and listener start here. Without an HwndSource no device events arrive, and only
        /// Window_Loaded's one-time probe sets the flags.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            var source = PresentationSource.FromVisual(this) as HwndSource;

            if (source != null)
            {
                source.AddHook(WndProc);
                listener.Start(source.Handle);
            }
        }
        /// <summary>
        /// Compares the event's VID/PID with the two registered pairs and records the new state. An
        /// event for any other pair leaves both flags unchanged, but updateui still runs.
        /// </summary>
        private void Listener_RaiseDeviceEvent(object sender, DeviceListenerEvent e)
        {
            if (donglevidpid == e.GetVidPid())
            {
                if (e.IsConnected())
                {
                    dongleconn = true;
                }
                else
                {
                    dongleconn = false;
                }
            }
            else if (kbvidpid == e.GetVidPid())
            {
                if (e.IsConnected())
                {
                    kbconn = true;
                }
                else
                {
                    kbconn = false;
                }
            }

            updateui();

        }
        /// <summary>
        /// Passes each message to the listener, which picks out device changes; handled stays false
        /// so WPF still processes every message normally.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            listener.Process(msg, wParam, lParam);
            handled = false;
            return IntPtr.Zero;
        }

        /// <summary>
        /// Lets the user drag the window by pressing the left button on any area that does not
        /// handle the press itself.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            DragMove();
        }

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

        /// <summary>
        /// The new MainWindow is shown before this one closes, so an open window remains under
        /// WPF's default shutdown-on-last-window mode.
        /// </summary>
        private void backbtn_Click(object sender, RoutedEventArgs e)
        {
            MainWindow mw = new MainWindow();
            mw.Show();
            this.Close();
        }

        /// <summary>
        /// In the wireless flow the button first reads Next. A click at stepnum 0 moves to page 1
        /// and relabels the button Pair, so the next click falls through to the pairing branch. The
        /// check compares the button text with the localized resource, so both must come from the
        /// same culture.
        /// </summary>
        private void pairbtn_Click(object sender, RoutedEventArgs e)
        {
            if ((WirelessDev == true) && (pairbtn.Content.ToString() == Res.StrResource.next))
            {
                if (stepnum == 0)
                {
                    // Only protype has a third step page, which replaces the first page with its
                    // pairing instructions.
                    if (ProductName == Res.StrResource.protype)
                    {
                        panelStep.Visibility = Visibility.Hidden;
                        panelStep3.Visibility = Visibility.Visible;

                        step3image.IsSVG = false;
                        step3image.Imagesource = new BitmapImage(new Uri("Wireless/protypepairing.png", UriKind.Relative));
                        step3message.Text = Res.StrResource.protypepairingstep;
                        Step3panel.Opacity = 1;
                    }

                    stepnum = 1;
                    pairbtn.Content = Res.StrResource.pair;
                }
                // With stepnum now 1, this disables the button and starts the 5-second timer, so
                // Pair cannot be pressed at once.
                updateui();
            }
            else
            {

                // Both buttons stay disabled until RunWorkerCompleted re-enables them. The IsBusy
                // checks matter because RunWorkerAsync throws while its worker is still running.
                pairbtn.IsEnabled = false;
                backbtn.IsEnabled = false;
                if (WirelessDev == true)
                {
                    if (wirelesspairing.IsBusy != true)
                    {
                        wirelesspairing.RunWorkerAsync();
                    }
                }
                else
                {
                    if (wiredpairing.IsBusy != true)
                    {
                        wiredpairing.RunWorkerAsync();
                    }
                }
            }

        }

        /// <summary>
        /// Turns dongleconn, kbconn and stepnum into step visuals and the pair button state. A
        /// panel at 0.35 opacity with its image marked complete shows a finished step.
        /// </summary>
        private void updateui()
        {
            if (WirelessDev == true)
            {
                // On the first wireless page the dongle is shown as step 2. Once it is attached,
                // the button is enabled only after the 1-second timer ticks. A disconnect before
                // then stops the timer and keeps the button off.
                if (stepnum == 0)
                {
                    if (dongleconn == true)
                    {
                        Step2panel.Opacity = 0.35;
                        step2image.StepComplete = true;
                        Step1panel.Opacity = 1;

                        step1completetimer.Start();
                    }
                    else
                    {
                        Step1panel.Opacity = 1;
                        Step2panel.Opacity = 1;

                        step2image.StepComplete = false;
                        step1completetimer.Stop();
                        pairbtn.IsEnabled = false;
                    }
                }
                else if (stepnum == 1)
                {
                    // Entering page 1 disables the button, and Step2completetimer_Tick re-enables
                    // it 5 seconds later. A device event on this page re-runs this branch and
                    // starts the timer again.
                    pairbtn.IsEnabled = false;
                    step2completetimer.Start();
                }
            }
            else
            {
                // In the wired flow each device marks its own step, and pairing is allowed only
                // while both are attached. For example, dongle on and keyboard off dims step 1 but
                // leaves the button disabled.
                if (dongleconn == true)
                {
                    Step1panel.Opacity = 0.35;
                    step1image.StepComplete = true;
                }
                else
                {
                    Step1panel.Opacity = 1;
                    step1image.StepComplete = false;
                }

                if (kbconn == true)
                {
                    Step2panel.Opacity = 0.35;
                    step2image.StepComplete = true;
                }
                else
                {
                    Step2panel.Opacity = 1;
                    step2image.StepComplete = false;
                }

                if ((dongleconn == true) && (kbconn == true))
                {
                    pairbtn.IsEnabled = true;
                }
                else
                {
                    pairbtn.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// This must run before any device event or click uses the VID/PID fields. It picks those
        /// pairs and the step artwork per product, then wires the timers, listener and workers and
        /// draws the starting state. A ProductName matching no branch leaves both pairs at their
        /// defaults.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            if (ProductName == Res.StrResource.blackwidowv3pro)
            {
                step2image.IsSVG = false;
                step2image.Imagesource = new BitmapImage(new Uri("Wired/connblackwidowv3pro.png", UriKind.Relative));
                donglevidpid = Common.blackwidowv3prodonglevidpid;
                kbvidpid = Common.blackwidowv3prokbvidpid;
            }
            else if (ProductName == Res.StrResource.huntsmanmini)
            {
                step2image.IsSVG = false;
                step2image.Imagesource = new BitmapImage(new Uri("Wired/connhuntsmanmini.png", UriKind.Relative));
                donglevidpid = Common.huntsmanminidonglevidpid;
                kbvidpid = Common.huntsmanminikbvidpid;
            }
            else if (ProductName == Res.StrResource.protype)
            {
                donglevidpid = Common.protypedonglevidpid;
            }
            else if (ProductName == Res.StrResource.protypeultra)
            {
                step2image.IsSVG = false;
                step2image.Imagesource = new BitmapImage(new Uri("Wired/connprotypeultra.png", UriKind.Relative));
                donglevidpid = Common.protypeultradonglevidpid;
                kbvidpid = Common.protypeultrakbvidpid;
            }
            else if (ProductName == Res.StrResource.bwv4minihs)
            {
                step2image.IsSVG = false;
                step2image.Imagesource = new BitmapImage(new Uri("Wired/BWV4MiniHs_step2.png", UriKind.Relative));
                donglevidpid = Common.blackwidowv4minihsdonglevidpid;
                kbvidpid = Common.blackwidowv4minihskbvidpid;
            }
            else if (ProductName == Res.StrResource.blackwidowv4pro75)
            {
                // The blackwidowv4pro75 branch is the only one that also replaces step 1's picture
                // and both step texts.
                step1image.IsSVG = false;
                step2image.IsSVG = false;
                step1image.Imagesource = new BitmapImage(new Uri("Wired/bwv4pro75conndongle.png", UriKind.Relative));
                step2image.Imagesource = new BitmapImage(new Uri("Wired/BlackwidowV4Pro75_Step2.png", UriKind.Relative));
                donglevidpid = Common.blackwidowv4pro75donglevidpid;
                kbvidpid = Common.blackwidowv4pro75kbvidpid;
                step1message.Text = Res.StrResource.conndongle;
                step2message.Text = Res.StrResource.connkeyboard + " " + Res.StrResource.switchmodetowired;
            }

            // GetVID and GetPID return hex text that is parsed in base 16, e.g. "00FF" becomes
            // 255. This probe sets the starting flags, and later listener events update them.
            if (Common.device.IsExist(Convert.ToUInt32(donglevidpid.GetVID(), 16), Convert.ToUInt32(donglevidpid.GetPID(), 16), null, 1) == true)
            {
                dongleconn = true;
            }
            else
            {
                dongleconn = false;
            }

            if (WirelessDev == false)
            {
                if (Common.device.IsExist(Convert.ToUInt32(kbvidpid.GetVID(), 16), Convert.ToUInt32(kbvidpid.GetPID(), 16), null, 1) == true)
                {
                    kbconn = true;
                }
                else
                {
                    kbconn = false;
                }
            }

            // Wireless products start with the button labelled Next, which pairbtn_Click checks
            // for. For protype, step 1 becomes switching the device off and step 2 becomes
            // connecting the dongle.
            if (WirelessDev == true)
            {
                pairbtn.Content = Res.StrResource.next;

                if (ProductName == Res.StrResource.protype)
                {
                    step1image.IsSVG = false;
                    step1image.Imagesource = new BitmapImage(new Uri("Wireless/protypepushoff.png", UriKind.Relative));
                    step1message.Text = Res.StrResource.switchoffmode;

                    
                    
                    step2image.IsSVG = true;
                    step2image.SVGSource = new Uri("Wired/conndongle.svg", UriKind.Relative);
                    step2message.Text = Res.StrResource.conndongle;
                }
                
            }

            // Tick handlers are attached here, so this setup must run only once; a second run
            // would call each handler twice per tick.
            step1completetimer.Interval = new TimeSpan(0, 0, 1);
            step1completetimer.Tick += Step1completetimer_Tick;

            step2completetimer.Interval = new TimeSpan(0, 0, 5);
            step2completetimer.Tick += Step2completetimer_Tick;


            // Only the dongle is registered in the wireless flow, so only dongle events are
            // expected there.
            listener.AddDevice(donglevidpid);


            if (WirelessDev == false)
            {
                listener.AddDevice(kbvidpid);
            }




            listener.RaiseDeviceEvent += Listener_RaiseDeviceEvent;


            // Title here is a named element whose Content shows the product name, not the window's
            // string Title property.
            Title.Content = ProductName;

            wiredpairing.DoWork += Wiredpairing_DoWork;
            wiredpairing.RunWorkerCompleted += Wiredpairing_RunWorkerCompleted;

            wirelesspairing.DoWork += Wirelesspairing_DoWork;
            wirelesspairing.RunWorkerCompleted += Wirelesspairing_RunWorkerCompleted;

            // Draws the state from the probed flags. In the wireless flow with the dongle already
            // attached, this starts the 1-second timer.
            updateui();

        }

        /// <summary>
        /// The worker's result is converted to an int. A value above 0 shows a success window, and
        /// 0 or -1 shows a failure window; each is shown before this window closes. Any other value
        /// leaves this window open, and the last lines re-enable both buttons for another try.
        /// </summary>
        private void Wirelesspairing_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            int result = Convert.ToInt32(e.Result);

            if (result > 0)
            {
                PairResultWindow pairresult = new PairResultWindow()
                {
                    PairResult = true,
                    ProductName = ProductName
                };

                pairresult.Show();

                this.Close();
            }
            else if (result == 0)
            {

                PairResultWindow pairresult = new PairResultWindow()
                {
                    PairResult = false,
                    ProductName = ProductName
                };

                pairresult.Show();

                this.Close();
            }
            else if (result == -1)
            {
                PairResultWindow pairresult = new PairResultWindow()
                {
                    PairResult = false,
                    ProductName = ProductName
                };
                pairresult.Show();
                this.Close();
            }

            pairbtn.IsEnabled = true;
            backbtn.IsEnabled = true;
        }

        /// <summary>
        /// Runs on a worker thread, so it only reads donglevidpid and hands the pair call's return
        /// value back through e.Result.
        /// </summary>
        private void Wirelesspairing_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            e.Result = Common.WirelessPair(donglevidpid);
        }


        /// <summary>
        /// Stopping on the first tick makes each delay one-shot until updateui starts the timer
        /// again.
        /// </summary>
        private void Step2completetimer_Tick(object sender, EventArgs e)
        {
            pairbtn.IsEnabled = true;

            step2completetimer.Stop();
        }

        private void Step1completetimer_Tick(object sender, EventArgs e)
        {
            pairbtn.IsEnabled = true;

            step1completetimer.Stop();
        }

        /// <summary>
        /// Uses the same mapping as the wireless handler, with -2 also shown as a failure. A value
        /// below -2 keeps this window open with its buttons re-enabled.
        /// </summary>
        private void Wiredpairing_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            int result = Convert.ToInt32(e.Result);

            if (result > 0)
            {
                PairResultWindow pairresult = new PairResultWindow()
                {
                    PairResult = true,
                    ProductName = ProductName
                };
                pairresult.Show();

                this.Close();
            }
            else if (result == 0)
            {
                PairResultWindow pairresult = new PairResultWindow()
                {
                    PairResult = false,
                    ProductName = ProductName
                };
                pairresult.Show();
                this.Close();
            }
            else if (result == -1)
            {
                PairResultWindow pairresult = new PairResultWindow()
                {
                    PairResult = false,
                    ProductName = ProductName
                };
                pairresult.Show();
                this.Close();
            }
            else if (result == -2)
            {
                PairResultWindow pairresult = new PairResultWindow()
                {
                    PairResult = false,
                    ProductName = ProductName
                };
                pairresult.Show();
                this.Close();
            }

            pairbtn.IsEnabled = true;
            backbtn.IsEnabled = true;
        }

        /// <summary>
        /// The wired pair call takes both pairs, and updateui enables the button for it only once
        /// both devices are attached.
        /// </summary>
        private void Wiredpairing_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            e.Result = Common.WiredPair(donglevidpid, kbvidpid);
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
