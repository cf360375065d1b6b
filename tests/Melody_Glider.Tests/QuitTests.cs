/*
 * Checks leaving the editor by running the program and reading what the "screen" commands printed.
 * A melody with no changes goes straight to the main menu. After changes, a question box appears:
 * Cancel keeps the editor as it was, and DontSave drops the melody so that a new one opens with an
 * empty staff.
 */
using Xunit;
using static Melody_Glider.Tests.MusicBox;

namespace Melody_Glider.Tests;

/// <summary>Job 13: leaving the editor.</summary>
public class QuitTests
{
    [Fact]
    public void SavedMelodyQuitsStraightToTheMainMenu()
    {
        string output = Run(NewMelody(), "tap QuitButton", "screen");

        Assert.Contains("screen MainMenu", output);
        Assert.DoesNotContain("window CancelQuestionBox", output);
    }

    [Fact]
    public void UnsavedMelodyAsksCancelReturnsAndDontSaveDiscards()
    {
        // Ten notes are more than the staff shows at once, and they leave the melody unsaved. The
        // Note5 line shows that Cancel kept the editor's staff unchanged.
        string output = Run(NewMelody(), TenQuarterNotes(), "tap Note5", "tap QuitButton", "screen",
            "tap CancelButton", "screen", "tap QuitButton", "tap DontSaveButton", "screen", "tap NewButton", "screen");

        string[] screens = Screens(output);
        Assert.StartsWith("CancelQuestionBox", screens[0]);
        Assert.StartsWith("Editor", screens[1]);
        Assert.Contains("Note5 at 106,107 alpha 255 bitmap quarterNoteTh_1", screens[1]);
        Assert.StartsWith("MainMenu", screens[2]);
        // No note of the dropped melody, scrolled or not, stays on the new one's staff.
        Assert.DoesNotContain("Image Note", screens[3]);
        Assert.Contains("Cursor-1 at 43,88 alpha 64", screens[3]);
    }
}
