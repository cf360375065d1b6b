/*
 * Drives the program through MusicBox.Run with lines in the board console's syntax and checks the
 * text it prints. The cases are the windows loaded at start, a formatted or unformatted drive
 * going in, the drive pulled out or ejected, and a new melody. Screen lines follow Board's print
 * format: type, name, "at X,Y", quoted text, then enabled or disabled.
 */
using Xunit;

namespace Melody_Glider.Tests;

/// <summary>Jobs 1 to 5: start, drive in and out, eject, new melody.</summary>
public class DriveTests
{
    [Fact]
    public void StartLoadsEveryWindowAndAsksForADriveAfterTheSplash()
    {
        string output = MusicBox.Run("screen", "wait 1800", "screen");

        foreach (string window in new[] { "SplashWindow", "MainMenuWindow", "EditorWindow", "LoadMenuWindow",
                     "NameInputWindow", "NumericalInputWindow", "NoteInputWindow", "DeleteQuestionBox", "CancelQuestionBox" })
            Assert.Contains(window + " loaded in ", output);
        Assert.Contains("window Splash", output);
        int asked = output.IndexOf("statusLabel at 10,200 \"Please insert USB flash drive\"");
        // The request for a drive must come after the Starting text, so the splash changes its
        // status during the 1800 ms wait; a missing request line gives -1 and fails.
        Assert.True(asked > output.IndexOf("statusLabel at 10,200 \"Starting\""), output);
    }

    [Fact]
    public void FormattedDriveBeepsOnceAndOpensTheMainMenu()
    {
        string output = MusicBox.Run("usb insert " + MusicBox.NewDrive(), "screen");

        Assert.Equal(new[] { "piezo 4000 Hz 100 ms" }, MusicBox.Tones(output));
        Assert.Contains("screen MainMenu", output);
    }

    [Fact]
    public void UnformattedDriveBeepsFourTimesAndTheSplashStays()
    {
        // The volume stub reports no file system for this folder because it does not exist, and
        // IsFormatted only checks that the folder exists.
        string output = MusicBox.Run("usb insert " + Path.Combine(MusicBox.NewDrive(), "none"), "screen");

        Assert.Equal(Enumerable.Repeat("piezo 4000 Hz 50 ms", 4), MusicBox.Tones(output));
        Assert.Contains("screen Splash", output);
        Assert.DoesNotContain("window MainMenu", output);
    }

    [Fact]
    public void PullingTheDriveOutAsksForItAgain()
    {
        // usb remove unmounts the mounted storage, then raises the disconnect event.
        string output = MusicBox.Run("usb insert " + MusicBox.NewDrive(), "usb remove", "screen");

        Assert.Contains("screen Splash", output);
        Assert.Contains("\"Please insert USB flash drive\"", output);
    }

    [Fact]
    public void EjectUnmountsAndSaysTheDriveCanGo()
    {
        string output = MusicBox.Run("usb insert " + MusicBox.NewDrive(), "tap EjectButton", "screen");

        Assert.Contains("screen Splash", output);
        Assert.Contains("\"You can eject USB drive safely\"", output);
        Assert.Equal(2, MusicBox.Tones(output).Length);
        // Unmounting ejects the drive, which brings the splash back.
        Assert.Equal(2, output.Split('\n').Count(line => line.Trim() == "window Splash"));
    }

    [Fact]
    public void NewOpensAnEmptyEditorWithPlaceholders()
    {
        string output = MusicBox.Run("usb insert " + MusicBox.NewDrive(), "tap NewButton", "screen");

        Assert.Contains("screen Editor", output);
        Assert.Contains("NameBox at 5,5 \"filename\"", output);
        Assert.Contains("BpmBox at 160,5 \"bpm\"", output);
        Assert.Contains("BaseOctaveBox at 235,5 \"base octave\"", output);
        // An empty melody shows one cursor, Cursor-1, at the staff's left edge; the editor tests
        // find the first cursor in view at this same 43,88.
        Assert.Contains("Image Cursor-1 at 43,88 alpha 64 bitmap cursor", output);
        Assert.DoesNotContain("Image Note", output);
    }
}
