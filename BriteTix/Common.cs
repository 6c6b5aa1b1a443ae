using System;

namespace BriteTix
{
    /// <summary>
    /// Product IDs, the USB device access and the pairing of a dongle with its keyboard
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// USB vendor and product ID, each as hex text
        /// </summary>
        public class VidPid
        {
            private string vid;
            private string pid;

            public VidPid(string vid, string pid)
            {
                this.vid = vid;
                this.pid = pid;
            }

            public string GetVID()
            {
                return vid;
            }

            public string GetPID()
            {
                return pid;
            }
        }

        public static UsbDevice device = new UsbDevice();

        public static readonly VidPid blackwidowv3prodonglevidpid = new VidPid("1532", "0A01");
        public static readonly VidPid blackwidowv3prokbvidpid = new VidPid("1532", "0A02");
        public static readonly VidPid huntsmanminidonglevidpid = new VidPid("1532", "0A03");
        public static readonly VidPid huntsmanminikbvidpid = new VidPid("1532", "0A04");
        public static readonly VidPid protypedonglevidpid = new VidPid("1532", "0A05");
        public static readonly VidPid protypeultradonglevidpid = new VidPid("1532", "0A06");
        public static readonly VidPid protypeultrakbvidpid = new VidPid("1532", "0A07");
        public static readonly VidPid blackwidowv4minihsdonglevidpid = new VidPid("1532", "0A08");
        public static readonly VidPid blackwidowv4minihskbvidpid = new VidPid("1532", "0A09");
        public static readonly VidPid blackwidowv4pro75donglevidpid = new VidPid("1532", "0A0A");
        public static readonly VidPid blackwidowv4pro75kbvidpid = new VidPid("1532", "0A0B");

        /// <summary>
        /// Pairs the dongle with the keyboard attached by cable
        /// </summary>
        /// <returns>1 paired, 0 not paired, -1 no dongle, -2 no keyboard</returns>
        public static int WiredPair(VidPid dongle, VidPid keyboard)
        {
            if (!IsExist(dongle))
                return -1;
            if (!IsExist(keyboard))
                return -2;
            return Pair(dongle);
        }

        /// <summary>
        /// Pairs the dongle with the keyboard in pairing mode
        /// </summary>
        /// <returns>1 paired, 0 not paired, -1 no dongle</returns>
        public static int WirelessPair(VidPid dongle)
        {
            if (!IsExist(dongle))
                return -1;
            return Pair(dongle);
        }

        private static bool IsExist(VidPid vidpid)
        {
            return device.IsExist(Convert.ToUInt32(vidpid.GetVID(), 16), Convert.ToUInt32(vidpid.GetPID(), 16), null, 1);
        }

        private static int Pair(VidPid dongle)
        {
            return device.Pair(Convert.ToUInt32(dongle.GetVID(), 16), Convert.ToUInt32(dongle.GetPID(), 16)) ? 1 : 0;
        }
    }
}
