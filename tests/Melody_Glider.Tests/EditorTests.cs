/*
 * Edits melodies in the editor and note windows through console taps and checks the dumped
 * screens. The cases cover adding, replacing, cloning, copying, deleting, clearing, scrolling,
 * sharps and flats, and marks that exclude each other. Add, NewMelody and TenQuarterNotes are
 * passed to Run along with the commands, and Screens and Shown read its output back. Notes are the
 * images NoteN, 29 px apart from x 48, and CursorN stands just before Note(N+1), so Cursor-1 comes
 * first.
 */
using Xunit;
using static Melody_Glider.Tests.MusicBox;

namespace Melody_Glider.Tests;

/// <summary>Jobs 6 to 8: the note window, selecting and editing, scrolling.</summary>
public class EditorTests
{
    [Fact]
    public void NotesAreAddedAfterTheCursorReplacedAndCancelKeepsTheMelody()
    {
        string output = Run(NewMelody(),
            Add("quarterNote", 7, "sharp"), Add("eighthNote", 13, "flat", "dotted"), Add("halfRest", 7, "ligature"),
            "tap Note0", "tap ReplaceButton", "tap sixteenthNote", "tap Note16", "tap OKButton",
            "tap AddButton", "tap fullNote", "tap Note3", "tap CancelButton",
            "tap Cursor-1", Add("quarterNote", 8), "screen");

        // Cursor-1 was tapped before the last Add, so that quarter note at position 8 became Note0
        // and the rest moved right. The replaced note is now Note1, a sixteenth at position 16
        // with no sharp. Note heights follow y = 127 - 4 × (position - 7): 8 gives 123, 16 gives
        // 91 and 13 gives 103. The half rest shows at 103 although it was added at 7.
        Assert.Contains("Image Note0 at 48,123 alpha 255 bitmap quarterNoteTh", Shown(output, "Note0"));
        Assert.Contains("at 77,91 alpha 255 bitmap sixteenthNoteTh ", Shown(output, "Note1"));
        Assert.Null(Shown(output, "Sharp1"));
        Assert.Contains("bitmap flatTh ", Shown(output, "Flat2"));
        Assert.Contains(",103 alpha 255 bitmap eighthNoteTh ", Shown(output, "Note2"));
        Assert.Contains("bitmap dotTh ", Shown(output, "Dot2"));
        Assert.Contains(",103 alpha 255 bitmap halfRestTh ", Shown(output, "Note3"));
        // The full note chosen and then cancelled must not leave a fifth note.
        Assert.Null(Shown(output, "Note4"));
        // After adding at Cursor-1, the cursor following the new note, Cursor0, is the one at
        // alpha 64.
        Assert.Contains("alpha 64", Shown(output, "Cursor0"));
    }

    [Fact]
    public void SelectedNotesAreClonedCopiedShiftedAndDeleted()
    {
        string output = Run(NewMelody(), Add("quarterNote", 7), Add("quarterNote", 8), Add("quarterNote", 9),
            "tap Note1", "tap CloneButton", "tap OctaveUp",
            "tap Note0", "tap CopyButton", "tap Cursor3", "tap PasteButton", "tap OctaveUp", "tap DelButton", "screen",
            "tap ClrButton", "screen");

        string[] screens = Screens(output);
        Assert.Contains("Note0 at 48,127 ", screens[0]);
        Assert.Contains("Note1 at 77,123 ", screens[0]);
        Assert.Contains("Note2 at 106,119 ", screens[0]);
        Assert.Contains("Note3 at 135,119 alpha 255 bitmap quarterNoteTh_1", screens[0]);
        Assert.DoesNotContain("Note4", screens[0]);
        // ClrButton empties the melody, after which the button itself is disabled.
        Assert.DoesNotContain("Image Note", screens[1]);
        Assert.Contains("alpha 64", Shown(output, "Cursor-1"));
        Assert.EndsWith("disabled", Shown(output, "ClrButton"));
    }

    [Fact]
    public void LongMelodiesScrollAndTheProgressBarShowsHowFarTheViewReaches()
    {
        string output = Run(NewMelody(), TenQuarterNotes(), "screen", "tap ToStart", "screen", "tap ScrollRight", "screen",
            "tap ToEnd", "screen", "tap ClrButton", "screen");

        string[] screens = Screens(output);
        // Seven notes fit in view. With ten notes the view ends at the last one, so Note3 comes
        // first, Cursor2 stands at the left edge, the bar reads 10 of 10 and ScrollRight is
        // disabled. ToStart shows notes 0 to 6 (7 of 10), and one ScrollRight shows notes 1 to 7
        // (8 of 10).
        Assert.Contains("value 10 of 10", screens[0]);
        Assert.Contains("Image Cursor2 at 43,88", screens[0]);
        Assert.Contains("ScrollRight at 283,110 \">\" disabled", screens[0]);
        Assert.Contains("ScrollLeft at 2,110 \"<\" enabled", screens[0]);
        Assert.Contains("value 7 of 10", screens[1]);
        Assert.Contains("Image Note0 at 48,", screens[1]);
        Assert.Contains("ToStart at 2,75 \"|<\" disabled", screens[1]);
        Assert.Contains("value 8 of 10", screens[2]);
        Assert.Contains("Image Note1 at 48,", screens[2]);
        Assert.Contains("value 10 of 10", screens[3]);
        // ToEnd brings back the view that reaches 10, with Cursor9, after the last note, at alpha
        // 64.
        Assert.Matches(@"Image Cursor9 at \d+,\d+ alpha 64 ", screens[3]);
        // Clearing a scrolled melody starts the empty staff at its left edge.
        Assert.Contains("ScrollLeft at 2,110 \"<\" disabled", screens[4]);
        Assert.Contains("alpha 64", Shown(output, "Cursor-1"));
    }

    [Fact]
    public void DeletingAtTheFirstCursorInViewMovesTheViewLeft()
    {
        string output = Run(NewMelody(), TenQuarterNotes(), "tap ToStart", "tap ScrollRight", "tap Cursor0", "tap DelButton", "screen");

        // Deleting at Cursor0 while the view shows 1 to 7 leaves nine notes with Cursor-1 at alpha
        // 64, so the view has to move back to the start and reads 7 of 9.
        Assert.Contains("alpha 64", Shown(output, "Cursor-1"));
        Assert.Contains("Note0 at 48,123", Shown(output, "Note0"));
        Assert.Contains("value 7 of 9", Shown(output, "ProgressBar"));
    }

    [Fact]
    public void TappingANoteOutOfViewOfTheCursorTakesTheSelectionFromIt()
    {
        // Two ScrollLefts from the end show notes 1 to 7, which leaves the cursor after Note9 out
        // of view.
        string output = Run(NewMelody(), TenQuarterNotes(), "tap ScrollLeft", "tap ScrollLeft", "tap Note2", "tap DelButton", "screen");

        // Only the tapped note goes, not also the one before the cursor left out of view.
        Assert.Contains("value 8 of 9", Shown(output, "ProgressBar"));
        Assert.Contains("ReplaceButton at 55,205 \"Replace\" enabled", Screens(output).Last());
    }

    [Fact]
    public void ASelectedNoteScrolledOutOfViewIsDeletedAndTheSelectionFollows()
    {
        string output = Run(NewMelody(), TenQuarterNotes(), "tap Note5", "tap ToStart", "tap ScrollRight", "tap Note1",
            "tap ScrollRight", "tap ScrollRight", "tap DelButton", "tap ToStart", "screen");

        // Note1 is tapped while notes 1 to 7 are in view and deleted while 3 to 9 are; one note
        // goes, and back at the start the bar reads 7 of 9.
        Assert.Contains("value 7 of 9", Shown(output, "ProgressBar"));
        Assert.Contains("alpha 64", Shown(output, "Cursor-1"));
    }

    [Fact]
    public void SharpsAndFlatsStepToTheNaturalNextToTheirLine()
    {
        string output = Run(NewMelody(), Add("quarterNote", 7, "sharp"), Add("quarterNote", 9, "flat"),
            Add("quarterNote", 10, "sharp"), Add("quarterNote", 11, "sharp"), Add("quarterNote", 13, "flat"),
            "tap Note0", "tap OctaveUp", "tap Note1", "tap OctaveDown", "tap Note2", "tap OctaveUp",
            "tap Note3", "tap OctaveDown", "tap Note4", "tap OctaveDown", "tap Note4", "screen");

        Assert.Contains(",123 ", Shown(output, "Note0"));
        Assert.Contains(",123 ", Shown(output, "Note1"));
        Assert.Contains(",111 ", Shown(output, "Note2"));
        Assert.Contains(",115 ", Shown(output, "Note3"));
        Assert.Contains(",107 ", Shown(output, "Note4"));
        Assert.DoesNotContain("Sharp", Screens(output).Last());
        Assert.DoesNotContain("Flat", Screens(output).Last());
    }

    [Fact]
    public void TheNoteWindowOffersSharpOrFlatWhereTheLetterHasOne()
    {
        // In the note window, Note7 to Note13 are staff positions; each one is tapped and the
        // screen dumped, giving seven screens.
        var taps = Enumerable.Range(7, 7).SelectMany(position => new[] { "tap Note" + position, "screen" }).ToArray();
        string output = Run(NewMelody(), "tap AddButton", taps);

        string[] offered = Screens(output).Select(screen =>
            (screen.Contains("Image sharp at 10,200 alpha 255 bitmap sharp enabled") ? "#" : "") +
            (screen.Contains("Image flat at 46,200 alpha 255 bitmap flat enabled") ? "b" : "")).ToArray();
        // Position 7 is C (the file tests save it as C 0, and 14 as C 1), so positions 7 to 13 run
        // C to H. The expected pattern is C sharp, D none, E flat, F sharp, G sharp, A none and H
        // flat.
        Assert.Equal(new[] { "#", "", "b", "#", "#", "", "b" }, offered);
    }

    [Fact]
    public void StaccatoExcludesDottedAndLigatureBothWays()
    {
        string output = Run(NewMelody(), "tap AddButton", "tap staccato", "screen", "tap OKButton",
            "tap AddButton", "screen", "tap dotted", "screen", "tap CancelButton",
            "tap Note0", "tap ReplaceButton", "screen");

        string[] screens = Screens(output);
        // In screens[0] staccato has been chosen; screens[1] is a fresh note window with both
        // marks enabled again; in screens[2] dotted has been chosen.
        Assert.Contains("Image dotted at 82,200 alpha 255 bitmap dotted disabled", screens[0]);
        Assert.Contains("Image ligature at 154,200 alpha 255 bitmap ligature disabled", screens[0]);
        Assert.Contains("Image dotted at 82,200 alpha 255 bitmap dotted enabled", screens[1]);
        Assert.Contains("Image ligature at 154,200 alpha 255 bitmap ligature enabled", screens[1]);
        Assert.Contains("Image staccato at 118,200 alpha 255 bitmap staccato disabled", screens[2]);
        // Replacing Note0, which was added with staccato, opens the note window with its marks:
        // staccato is shown by its _1 bitmap and dotted is disabled.
        Assert.Contains("Image staccato at 118,200 alpha 255 bitmap staccato_1 enabled", screens[3]);
        Assert.Contains("Image dotted at 82,200 alpha 255 bitmap dotted disabled", screens[3]);
    }
}
