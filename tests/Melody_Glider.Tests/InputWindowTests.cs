/*
 * Checks the name keyboard and the number window by running the program, typing taps and reading
 * back what each "screen" command printed. Each test opens a new melody and taps a box in the
 * editor to open a window. Screens then splits the output so that screens[i] is the i-th printout.
 * NameBox shows at 10,5 inside the keyboard and at 5,5 in the editor, which tells which screen is
 * showing.
 */
using Xunit;
using static Melody_Glider.Tests.MusicBox;

namespace Melody_Glider.Tests;

/// <summary>Jobs 10 and 11: the name keyboard and the numbers for tempo and base octave.</summary>
public class InputWindowTests
{
    [Fact]
    public void NameIsTypedWithShiftSpaceBackspaceAndClearAndCancelKeepsIt()
    {
        // Clear after "qW " empties the name, so the name comes only from the keys that follow.
        // Backspace drops the "1~" key, which leaves "A b". Cancel after Clear, and later after
        // "c", leaves the confirmed name as it was.
        string output = Run(NewMelody(), "tap NameBox", "screen",
            "tap Button_qQ", "tap Button_Shift", "tap Button_wW", "tap Button_Space", "tap Button_Clear", "screen",
            "tap Button_aA", "tap Button_Space", "tap Button_Shift", "tap Button_bB", "tap Button_1~", "tap Button_Backspace",
            "tap OKButton", "screen", "tap NameBox", "tap Button_Clear", "tap CancelButton", "tap NameBox", "screen",
            "tap Button_cC", "tap CancelButton", "screen");

        string[] screens = Screens(output);
        // A new melody starts with an empty name, and OK stays disabled while the name is empty.
        Assert.Contains("NameBox at 10,5 \"\"", screens[0]);
        Assert.Contains("OKButton at 60,210 \"OK\" disabled", screens[0]);
        Assert.Contains("OKButton at 60,210 \"OK\" disabled", screens[1]);
        Assert.Contains("NameBox at 5,5 \"A b\"", screens[2]);
        Assert.Contains("NameBox at 10,5 \"A b\"", screens[3]);
        Assert.Contains("OKButton at 60,210 \"OK\" enabled", screens[3]);
        Assert.Contains("NameBox at 5,5 \"A b\"", screens[4]);
    }

    [Fact]
    public void NameStopsAtSixteenCharacters()
    {
        // There are seventeen "z" taps and then a Space, but only sixteen "z" are kept, so both
        // the seventeenth letter and the space are dropped at the limit.
        var keys = Enumerable.Repeat("tap Button_zZ", 17).ToArray();
        string output = Run(NewMelody(), "tap NameBox", keys, "tap Button_Space", "tap OKButton", "screen");

        Assert.Contains("NameBox at 5,5 \"" + new string('z', 16) + "\"", Shown(output, "NameBox"));
    }

    [Fact]
    public void ShiftStartsOffAndSaysSoEachTimeTheKeyboardOpens()
    {
        // Shift is turned on and the window is cancelled. On reopening, "e" comes out lowercase
        // and the key reads "SHIFT" again.
        string output = Run(NewMelody(), "tap NameBox", "tap Button_Shift", "tap CancelButton",
            "tap NameBox", "tap Button_eE", "screen");

        Assert.Contains("\"SHIFT\"", Shown(output, "Button_Shift"));
        Assert.Contains("\"e\"", Shown(output, "NameBox"));
    }

    [Fact]
    public void TempoAndBaseOctaveAreTypedClearedAndConfirmed()
    {
        // The taps "1 2 0 5" give "120", so the fourth digit is ignored. Cancelling the last tempo
        // entry of "3" leaves the confirmed 90.
        string output = Run(NewMelody(), "tap BpmBox", "tap CancelButton", "tap BaseOctaveBox", "screen", "tap CancelButton",
            "tap BpmBox", "screen",
            "tap Button_1", "tap Button_2", "tap Button_0", "tap Button_5", "screen",
            "tap Button_Backspace", "tap Button_Clear", "screen", "tap Button_9", "tap Button_0", "tap OKButton",
            "tap BaseOctaveBox", "screen", "tap Button_6", "tap OKButton",
            "tap BpmBox", "tap Button_3", "tap CancelButton", "screen");

        string[] screens = Screens(output);
        // The base octave box opens with a value already in it, so OK starts enabled.
        Assert.Contains("OKButton at 60,202 \"OK\" enabled", screens[0]);
        // The tempo box opens at "0", and OK is disabled while the value is 0.
        Assert.Contains("ValueBox at 60,5 \"0\"", screens[1]);
        Assert.Contains("OKButton at 60,202 \"OK\" disabled", screens[1]);
        Assert.Contains("ValueBox at 60,5 \"120\"", screens[2]);
        Assert.Contains("OKButton at 60,202 \"OK\" enabled", screens[2]);
        Assert.Contains("ValueBox at 60,5 \"0\"", screens[3]);
        Assert.Contains("OKButton at 60,202 \"OK\" disabled", screens[3]);
        // In the base octave window, 9 and 0 are disabled. Tapping 6 then replaces the 4 instead
        // of adding a second digit.
        Assert.Contains("ValueBox at 60,5 \"4\"", screens[4]);
        Assert.Contains("Button_9 at 200,120 \"9\" disabled", screens[4]);
        Assert.Contains("Button_0 at 130,160 \"0\" disabled", screens[4]);
        Assert.Contains("OKButton at 60,202 \"OK\" enabled", screens[4]);
        Assert.Contains("BpmBox at 160,5 \"90\"", screens[5]);
        Assert.Contains("BaseOctaveBox at 235,5 \"6\"", screens[5]);
    }
}
