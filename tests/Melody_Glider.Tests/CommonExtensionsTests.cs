/*
 * Checks the helper library: StringUtility.Format with its placeholders, brace escapes and
 * rejection of bad formats, StringExtensions.Replace, and ArrayList ranges.
 */
using System.Collections;
using NetMf.CommonExtensions;
using Xunit;

namespace Melody_Glider.Tests;

/// <summary>Job 15: the helper library.</summary>
public class CommonExtensionsTests
{
    [Fact]
    public void FormatFillsPlaceholdersAndUnescapesBraces()
    {
        Assert.Equal("a5b{c}", StringUtility.Format("a{0}b{{c}}", 5));
        Assert.Equal("{x} ff 2", StringUtility.Format("{{x}} {0:x} {1}", 255, 2));
    }

    [Theory]
    [InlineData("{a}")]
    [InlineData("a}b")]
    [InlineData("{0")]
    public void FormatRejectsABadFormat(string format)
    {
        // Named in full because System's FormatException is also in scope.
        Assert.Throws<NetMf.CommonExtensions.FormatException>(() => StringUtility.Format(format, 1));
    }

    [Fact]
    public void ReplaceAndArrayListRanges()
    {
        Assert.Equal("bXb", StringExtensions.Replace("aXa", "a", "b"));
        var list = new ArrayList();
        list.AddRange(new[] { 1, 2, 3, 4 });
        // Removing two items from index 1 drops 2 and 3, leaving 1 and 4.
        list.RemoveRange(1, 2);
        Assert.Equal(new object[] { 1, 4 }, list.ToArray());
    }
}
