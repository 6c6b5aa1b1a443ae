/*
 * Feeds DeviceListener hand-built notices in unmanaged memory and checks which ones raise an event
 * for the one watched device, the protype dongle 1532:0A05.
 */
using System;
using System.Runtime.InteropServices;
using BriteTix;
using Xunit;

public class DeviceListenerTests
{
    private const int WM_DEVICECHANGE = 0x0219;

    // Processes a DEV_BROADCAST_DEVICEINTERFACE notice laid out as Windows lays it out.
    private static DeviceListenerEvent Notice(int msg, int wParam, string path)
    {
        DeviceListener listener = new DeviceListener();
        listener.AddDevice(Common.protypedonglevidpid);
        // Stays null unless the listener raises an event, which is how the second test checks that
        // nothing was raised.
        DeviceListenerEvent raised = null;
        listener.RaiseDeviceEvent += (sender, e) => raised = e;

        // UTF-16 with a terminating null, because PtrToStringUni reads up to the first null.
        byte[] name = System.Text.Encoding.Unicode.GetBytes(path + "\0");
        // 28 header bytes followed by the path, the same offset at which Process reads dbcc_name.
        IntPtr notice = Marshal.AllocHGlobal(28 + name.Length);
        try
        {
            Marshal.WriteInt32(notice, 0, 28 + name.Length);
            // 5 is the device-interface type that Process checks at offset 4.
            Marshal.WriteInt32(notice, 4, 5);
            Marshal.WriteInt32(notice, 8, 0);
            Marshal.Copy(new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED").ToByteArray(), 0, notice + 12, 16);
            Marshal.Copy(name, 0, notice + 28, name.Length);
            listener.Process(msg, new IntPtr(wParam), notice);
        }
        finally
        {
            // Freed only after Process returns, because Process reads the path from this memory.
            Marshal.FreeHGlobal(notice);
        }
        return raised;
    }

    [Theory]
    [InlineData(0x8000, true)]
    [InlineData(0x8004, false)]
    public void WatchedDeviceRaisesItsVidPidAndState(int wParam, bool connected)
    {
        DeviceListenerEvent e = Notice(WM_DEVICECHANGE, wParam, @"\\?\USB#VID_1532&PID_0A05#6&2c1d3e&0&1#{a5dcbf10-6530-11d2-901f-00c04fb951ed}");

        // Same rather than Equal: the event carries the registered instance itself.
        Assert.Same(Common.protypedonglevidpid, e.GetVidPid());
        Assert.Equal(connected, e.IsConnected());
    }

    /// <summary>
    /// Each row breaks one check: an unwatched PID 0A06, a wParam that is neither arrival nor
    /// removal, and a message that is not WM_DEVICECHANGE.
    /// </summary>
    [Theory]
    [InlineData(WM_DEVICECHANGE, 0x8000, @"\\?\USB#VID_1532&PID_0A06#6&2c1d3e&0&1#{a5dcbf10-6530-11d2-901f-00c04fb951ed}")]
    [InlineData(WM_DEVICECHANGE, 0x0007, @"\\?\USB#VID_1532&PID_0A05#6&2c1d3e&0&1#{a5dcbf10-6530-11d2-901f-00c04fb951ed}")]
    [InlineData(0x0201, 0x8000, @"\\?\USB#VID_1532&PID_0A05#6&2c1d3e&0&1#{a5dcbf10-6530-11d2-901f-00c04fb951ed}")]
    public void OtherDevicesAndMessagesRaiseNothing(int msg, int wParam, string path)
    {
        Assert.Null(Notice(msg, wParam, path));
    }
}
