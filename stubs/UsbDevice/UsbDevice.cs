/*
 * Stand-in for the USB device access that the keyboards and dongles need; they can't be had
 * here. A device counts as attached while its VID:PID, in hex, is listed in the environment
 * variable BRITETIX_DEVICES (for example "1532:0A01,1532:0A02"), read at each call.
 */
using System;

namespace BriteTix
{
    public class UsbDevice
    {
        public bool IsExist(uint vid, uint pid, string serial, int index)
        {
            foreach (string device in (Environment.GetEnvironmentVariable("BRITETIX_DEVICES") ?? "").Split(','))
            {
                string[] ids = device.Trim().Split(':');
                if (ids.Length == 2 && Convert.ToUInt32(ids[0], 16) == vid && Convert.ToUInt32(ids[1], 16) == pid)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Asks the dongle to pair with the keyboard; an attached dongle answers that it did.
        /// </summary>
        public bool Pair(uint vid, uint pid)
        {
            return IsExist(vid, pid, null, 1);
        }
    }
}
