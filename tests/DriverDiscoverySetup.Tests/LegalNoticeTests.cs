/*
 * Splits LegalNotice.FullLegalText on Environment.NewLine and checks one line of each layout kind:
 * the title with a 52-dash rule, a heading between a blank line and a 40-dash rule, a bullet, a
 * note and the footer.
 */
using System;
using DriverDiscovery;
using Xunit;

namespace DriverDiscoverySetup.Tests;

public class LegalNoticeTests
{
    [Fact]
    public void FullLegalText_FormatsEachKindOfBlock()
    {
        var lines = LegalNotice.FullLegalText.Split(Environment.NewLine);

        Assert.Equal(LegalNotice.Title, lines[0]);
        Assert.Equal(new string('-', 52), lines[1]);
        // A missing heading gives -1, which makes the next index throw.
        var heading = Array.IndexOf(lines, "RESTRICTIONS");
        Assert.Equal(string.Empty, lines[heading - 1]);
        Assert.Equal(new string('-', 40), lines[heading + 1]);
        Assert.Contains("  • Remove or alter any proprietary notices or labels.", lines);
        Assert.Contains("    See https://evdalin.example/legal for the full attribution list.", lines);
        Assert.Equal("    https://evdalin.example  |  support@evdalin.example", lines[^1]);
    }
}
