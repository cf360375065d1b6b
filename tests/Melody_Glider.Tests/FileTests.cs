/*
 * Checks melody files on the drive: saving from the editor and from the quit question box, and the
 * load menu's listing, selection, playback, editing and deletion. It also checks that file names
 * keep their letter case and that the text format parses and writes back. A file holds the bpm and
 * base octave on its first line, then one line per note with pitch, octave shift, duration and an
 * optional mark, and R for a rest.
 */
using Melody_Glider.MelodyContent;
using Xunit;
using static Melody_Glider.Tests.MusicBox;

namespace Melody_Glider.Tests;

/// <summary>Jobs 12 to 14: melody files on the drive.</summary>
public class FileTests
{
    [Fact]
    public void SaveWritesTheMelodyUnderItsNameAndIsEnabledOnlyForChanges()
    {
        string drive = NewDrive();
        string output = Run(NewMelody(drive), "screen", Add("quarterNote", 7, "sharp"), Add("eighthRest", 7, "dotted"),
            "tap NameBox", "tap Button_aA", "tap Button_bB", "tap OKButton", "tap BpmBox", "tap Button_9", "tap OKButton",
            "screen", "tap SaveButton", "screen");

        string[] screens = Screens(output);
        Assert.Contains("SaveButton at 5,36 \"Save\" disabled", screens[0]);
        Assert.Contains("SaveButton at 5,36 \"Save\" enabled", screens[1]);
        Assert.Contains("SaveButton at 5,36 \"Save\" disabled", screens[2]);
        // The name ab comes from the letter keys, the bpm 9 from the numeric keys, and the base
        // octave stays 4; position 7 is written as C with shift 0.
        Assert.Equal("9 4\nC# 0 quarter\nR 0 eighth dotted\n", File.ReadAllText(Path.Combine(drive, "ab.tsm")));
    }

    [Fact]
    public void QuestionBoxSaveWritesTheFileThenOpensTheMainMenu()
    {
        string drive = NewDrive();
        File.WriteAllText(Path.Combine(drive, "filename.tsm"), "60 3\nD 0 full\nE 0 full\n");
        string output = Run(NewMelody(drive), Add("halfNote", 14, "staccato"), "tap QuitButton", "tap SaveButton", "screen");

        Assert.StartsWith("MainMenu", Screens(output).Last());
        // The existing filename.tsm, named after the NameBox placeholder, is overwritten; with the
        // bpm never set, the file gets 120 and base octave 4.
        Assert.Equal("120 4\nC 1 half staccato\n", File.ReadAllText(Path.Combine(drive, "filename.tsm")));
    }

    [Fact]
    public void LoadMenuListsSelectsPlaysEditsAndDeletesMelodyFiles()
    {
        string drive = NewDrive();
        File.WriteAllText(Path.Combine(drive, "song.tsm"), "600 4\nA 0 quarter\nH -1 eighth\n");
        File.WriteAllText(Path.Combine(drive, "older.tsm"), "120 5\nE 0 full\n");
        File.WriteAllText(Path.Combine(drive, "notes.txt"), "not a melody");
        string output = Run("usb insert " + drive, "tap LoadButton", "screen", "tap FileGrid 1", "screen",
            "tap FileGrid 2", "screen", "tap FileGrid 1", "tap PlayButton", "tap EditButton", "screen", "tap QuitButton",
            "tap LoadButton", "tap FileGrid 0", "tap DelButton", "tap NoButton", "tap FileGrid 0", "tap DelButton",
            "tap YesButton", "screen", "tap CancelButton");

        string[] screens = Screens(output);
        // Only .tsm files are listed, older before song, and Play is disabled while no row is
        // selected.
        Assert.Contains("row 0: older.tsm\n    row 1: song.tsm\n  Button PlayButton at 10,200 \"Play\" disabled", screens[0]);
        Assert.Contains("row 1 (selected): song.tsm", screens[1]);
        Assert.Contains("Button EditButton at 86,200 \"Edit\" enabled", screens[1]);
        // Row 2 is past the two rows, so the grid stub keeps row 1 selected but still raises the
        // tap; Edit must then be disabled.
        Assert.Contains("Button EditButton at 86,200 \"Edit\" disabled", screens[2]);
        // After the insert beep, at 600 bpm a quarter lasts 60000 / 600 = 100 ms and an eighth 50
        // ms. A in octave 4 sounds at 440 Hz, and H one octave lower at 246 Hz, cut to whole
        // hertz.
        Assert.Equal(new[] { "piezo 4000 Hz 100 ms", "piezo 440 Hz 100 ms", "piezo 246 Hz 50 ms" }, Tones(output));
        Assert.Contains("NameBox at 5,5 \"song\"", screens[3]);
        Assert.Contains("BpmBox at 160,5 \"600\"", screens[3]);
        Assert.Contains("BaseOctaveBox at 235,5 \"4\"", screens[3]);
        Assert.Contains("SaveButton at 5,36 \"Save\" disabled", screens[3]);
        // A loaded melody opens unchanged, with Save disabled and Cursor-1 at alpha 64.
        Assert.Contains("Image Cursor-1 at 43,88 alpha 64", screens[3]);
        Assert.Contains("Image Note1 at 77,131 alpha 255 bitmap eighthNoteTh", screens[3]);
        Assert.Contains("row 0: song.tsm\n  Button", screens[4]);
        // NoButton kept older.tsm on the first try; YesButton then deleted it and left the text
        // file alone.
        Assert.Equal(new[] { "notes.txt", "song.tsm" }, Directory.GetFiles(drive).Select(Path.GetFileName).Order());
        Assert.EndsWith("window MainMenu\n", output);
    }

    [Fact]
    public void ListedFileIsPlayedEditedSavedAndDeletedInItsOwnLetterCase()
    {
        string drive = NewDrive();
        File.WriteAllText(Path.Combine(drive, "SONG.TSM"), "120 4\nC 0 quarter\n");
        File.WriteAllText(Path.Combine(drive, "Older.Tsm"), "120 5\nE 0 full\n");
        string output = Run("usb insert " + drive, "tap LoadButton", "tap FileGrid 1", "tap PlayButton",
            "tap EditButton", "screen", Add("halfNote", 14), "tap SaveButton", "tap QuitButton",
            "tap LoadButton", "tap FileGrid 0", "tap DelButton", "tap YesButton", "tap CancelButton");

        // At 120 bpm the quarter C of octave 4 lasts 500 ms at 261 Hz.
        Assert.Equal(new[] { "piezo 4000 Hz 100 ms", "piezo 261 Hz 500 ms" }, Tones(output));
        Assert.Contains("NameBox at 5,5 \"SONG\"", Screens(output)[0]);
        Assert.Equal(new[] { "SONG.TSM" }, Directory.GetFiles(drive).Select(Path.GetFileName));
        // The editor opens with Cursor-1 at the start, so the added half note comes first, and the
        // file keeps its upper-case name.
        Assert.Equal("120 4\nC 1 half\nC 0 quarter\n", File.ReadAllText(Path.Combine(drive, "SONG.TSM")));
    }

    [Fact]
    public void HandWrittenFileParsesToItsNotesAndBack()
    {
        const string text = "90 3\nC -1 full\nC# 0 half ligature\nD 1 quarter dotted\nEb 0 eighth staccato\n" +
                            "F# 0 sixteenth\nG# 0 quarter\nH 0 quarter\nHb 1 half dotted\nR 0 eighth ligature\n";
        Melody melody = new Melody().Parse(text);

        Assert.Equal(90, melody.GetBpm());
        Assert.Equal(3, melody.GetBaseOctave());
        Note bFlat = melody.GetNote(7);
        Assert.Equal(Pitch.Bb, bFlat.GetPitch().Symbol);
        Assert.Equal(1, bFlat.GetPitch().OctaveShift);
        Assert.Equal(Duration.Half, bFlat.GetDuration());
        Assert.True(bFlat.IsDotted() && !bFlat.IsLigature() && !bFlat.IsStaccato());
        // GetNote counts from 0 over the note lines: 1 is C# half ligature, 3 is Eb staccato, 7 is
        // Hb and 8 is the rest.
        Assert.True(melody.GetNote(3).IsStaccato() && melody.GetNote(1).IsLigature() && melody.GetNote(8).IsRest());
        // Written back, H becomes B, so only the H lines differ from the input.
        Assert.Equal(text.Replace("H 0", "B 0").Replace("Hb 1", "Bb 1"), melody.ToString(melody));
    }
}
