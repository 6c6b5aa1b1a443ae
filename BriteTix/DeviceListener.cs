/*
 * Turns Windows device-change notices into events for a chosen list of USB devices. A caller adds
 * each VidPid to watch, then calls Start once with a window handle to register for USB
 * device-interface notices, and then passes every message that window receives to Process. Process
 * keeps only arrivals and completed removals. It takes the VID and PID from the device path and
 * raises RaiseDeviceEvent with the matching registered VidPid and whether the device arrived.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace BriteTix
{
    /// <summary>
    /// A watched device that arrived or was removed
    /// </summary>
    public class DeviceListenerEvent : EventArgs
    {
        /// <summary>
        /// The registered instance that matched, not a new one built from the path, so handlers can
        /// compare it by reference.
        /// </summary>
        private Common.VidPid vidpid;
        /// <summary>
        /// True for an arrival, false for a completed removal.
        /// </summary>
        private bool connected;

        public DeviceListenerEvent(Common.VidPid vidpid, bool connected)
        {
            this.vidpid = vidpid;
            this.connected = connected;
        }

        public Common.VidPid GetVidPid()
        {
            return vidpid;
        }

        public bool IsConnected()
        {
            return connected;
        }
    }

    /// <summary>
    /// Watches USB devices through the window's WM_DEVICECHANGE messages
    /// </summary>
    public class DeviceListener
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        private static readonly Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        /// <summary>
        /// Mirrors the native layout: three ints and the GUID take 28 bytes, so dbcc_name starts at
        /// offset 28, and its single char marks where a longer null-terminated path begins.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public char dbcc_name;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, ref DEV_BROADCAST_DEVICEINTERFACE NotificationFilter, int Flags);

        /// <summary>
        /// Searched in the order added; a VidPid added twice raises two events for one notice.
        /// </summary>
        private List<Common.VidPid> devices = new List<Common.VidPid>();

        public event EventHandler<DeviceListenerEvent> RaiseDeviceEvent;

        public void AddDevice(Common.VidPid vidpid)
        {
            devices.Add(vidpid);
        }

        public void Start(IntPtr hwnd)
        {
            DEV_BROADCAST_DEVICEINTERFACE filter = new DEV_BROADCAST_DEVICEINTERFACE();
            // The size has to be set before registering, and it is the marshalled size of this
            // struct, including the one-char name slot.
            filter.dbcc_size = Marshal.SizeOf(filter);
            filter.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
            filter.dbcc_classguid = GUID_DEVINTERFACE_USB_DEVICE;
            // After this the window receives WM_DEVICECHANGE for USB device interfaces, which its
            // message handling must pass to Process.
            RegisterDeviceNotification(hwnd, ref filter, DEVICE_NOTIFY_WINDOW_HANDLE);
        }

        public void Process(int msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg != WM_DEVICECHANGE)
                return;
            int notice = wParam.ToInt32();
            // Offset 4 is dbcc_devicetype; other notice types carry a different structure, so
            // reading a name from them at offset 28 would not give a device path.
            if ((notice != DBT_DEVICEARRIVAL && notice != DBT_DEVICEREMOVECOMPLETE) || Marshal.ReadInt32(lParam, 4) != DBT_DEVTYP_DEVICEINTERFACE)
                return;

            // The device path, such as \\?\USB#VID_1532&PID_0A01#..., follows the class GUID.
            string name = Marshal.PtrToStringUni(lParam + (int)Marshal.OffsetOf(typeof(DEV_BROADCAST_DEVICEINTERFACE), "dbcc_name"));
            // For example, a path containing VID_1532&PID_0A05 gives groups "1532" and "0A05"; a
            // path without both IDs is ignored.
            Match ids = Regex.Match(name, "VID_([0-9A-F]{4})&PID_([0-9A-F]{4})", RegexOptions.IgnoreCase);
            if (!ids.Success)
                return;

            foreach (Common.VidPid vidpid in devices)
            {
                // Case is ignored both here and in the regex, so a lower-case path with
                // vid_1532&pid_0a05 still matches the stored "1532" and "0A05".
                if (string.Equals(vidpid.GetVID(), ids.Groups[1].Value, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(vidpid.GetPID(), ids.Groups[2].Value, StringComparison.OrdinalIgnoreCase))
                {
                    // Handlers run synchronously on the thread that called Process; with none
                    // attached, nothing happens.
                    RaiseDeviceEvent?.Invoke(this, new DeviceListenerEvent(vidpid, notice == DBT_DEVICEARRIVAL));
                }
            }
        }
    }
}
