/*
 * Checks the pairing return codes against the devices that the stub reports as attached through
 * BRITETIX_DEVICES.
 */
using System;
using BriteTix;
using Xunit;

public class PairingTests
{
    /// <summary>
    /// The dongle is checked first, so a keyboard alone gives -1 and a dongle alone gives -2.
    /// </summary>
    [Theory]
    [InlineData("1532:0A02", -1)]
    [InlineData("1532:0A01", -2)]
    [InlineData("1532:0A01,1532:0A02", 1)]
    public void WiredPairFollowsTheAttachedDevices(string devices, int result)
    {
        // The stub reads this variable at each call, so the new value takes effect at once.
        Environment.SetEnvironmentVariable("BRITETIX_DEVICES", devices);
        Assert.Equal(result, Common.WiredPair(Common.blackwidowv3prodonglevidpid, Common.blackwidowv3prokbvidpid));
    }

    [Theory]
    [InlineData("1532:0A05", 1)]
    [InlineData("", -1)]
    public void WirelessPairFollowsTheAttachedDongle(string devices, int result)
    {
        Environment.SetEnvironmentVariable("BRITETIX_DEVICES", devices);
        Assert.Equal(result, Common.WirelessPair(Common.protypedonglevidpid));
    }
}
