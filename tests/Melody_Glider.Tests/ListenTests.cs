/*
 * Checks the buzzer through the "piezo F Hz D ms" lines the program prints. The first test drives
 * the whole program, and the others call Melody directly. The numbers trace how tempo, base
 * octave, octave shift, duration and the three note flags set each tone.
 */
using System.Diagnostics;
using Melody_Glider.MelodyContent;
using Xunit;
using static Melody_Glider.Tests.MusicBox;

namespace Melody_Glider.Tests;

/// <summary>Job 9: the melody and the selected note on the buzzer, and how a note sounds.</summary>
public class ListenTests
{
    [Fact]
    public void PlayPlaysTheMelodyAndPlayNoteTheSelectedNote()
    {
        string output = Run(NewMelody(), Add("quarterNote", 7), Add("eighthNote", 16), "tap PlayButton",
            "tap Note0", "tap PlayNoteButton");

        // The 4000 Hz, 100 ms line comes before the melody's tones. The last line repeats the
        // first note, which is the one Note0 selects.
        Assert.Equal(new[] { "piezo 4000 Hz 100 ms", "piezo 261 Hz 500 ms", "piezo 659 Hz 250 ms", "piezo 261 Hz 500 ms" },
            Tones(output));
    }

    [Fact]
    public void ToneFollowsBpmBaseOctaveShiftDottedStaccatoAndRest()
    {
        // At 240 bpm a quarter note lasts 250 ms. With base octave 3, a C with shift 0 sounds at
        // 130 Hz, shift 1 doubles it to 261 Hz, and shift -1 halves it to 65 Hz.
        var melody = new Melody(240, 3);
        melody.AddNote(new Note(new Pitch(Pitch.C, 0), Duration.Quarter, false, false, false));
        melody.AddNote(new Note(new Pitch(Pitch.C, 1), Duration.Quarter, false, false, false));
        // The fourth flag makes a 125 ms eighth note last 187 ms, which is 1.5 times as long.
        melody.AddNote(new Note(new Pitch(Pitch.E, 0), Duration.Eighth, false, true, false));
        // The fifth flag sounds only half of the 250 ms and fills the rest with a 0 Hz tone.
        melody.AddNote(new Note(new Pitch(Pitch.C, -1), Duration.Quarter, false, false, true));
        melody.AddNote(new Note(new Pitch(Pitch.A, 0), Duration.Half, true, false, false));
        melody.AddNote(new Note(new Pitch(Pitch.R, 0), Duration.Quarter, false, false, false));
        var printed = new StringWriter();
        TextWriter console = Console.Out;
        // PlayMelody prints its tones to Console, so the output is captured here. The finally
        // block puts the old writer back even if playing throws.
        Console.SetOut(printed);
        try
        {
            melody.PlayMelody();
        }
        finally
        {
            Console.SetOut(console);
        }

        Assert.Equal(new[] { "piezo 130 Hz 250 ms", "piezo 261 Hz 250 ms", "piezo 164 Hz 187 ms", "piezo 65 Hz 125 ms",
            "piezo 0 Hz 125 ms", "piezo 220 Hz 500 ms", "piezo 0 Hz 250 ms" }, Tones(printed.ToString()));
    }

    [Fact]
    public void LigatureLeavesNoGapAfterTheNote()
    {
        // At 60 bpm a quarter note lasts 1000 ms. A ligated note ends close to that, while a
        // separate note adds at least 200 ms more.
        var melody = new Melody(60, 4);
        var clock = Stopwatch.StartNew();
        melody.PlayNote(new Note(new Pitch(Pitch.A, 0), Duration.Quarter, true, false, false));
        long ligated = clock.ElapsedMilliseconds;
        clock.Restart();
        melody.PlayNote(new Note(new Pitch(Pitch.A, 0), Duration.Quarter, false, false, false));
        long separated = clock.ElapsedMilliseconds;

        Assert.InRange(ligated, 1000, 1150);
        Assert.InRange(separated, 1200, 1500);
    }
}
