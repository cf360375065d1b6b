/*
 * Describes a note as a base frequency constant plus an octave shift, with lookup tables from note
 * text to those constants and between constants and staff positions.
 */
using System.Collections;

namespace Melody_Glider.MelodyContent
{
    public class Pitch
    {
        public static readonly Hashtable Symbols;
        public static readonly Hashtable PitchIndex;

        static Pitch()
        {
            // Maps note text to a frequency; "H" and "Hb" map to the same values as "B" and "Bb",
            // and "R" maps to 0.0.
            Symbols = new Hashtable
            {
                {"C", C},
                {"C#", Cs},
                {"D", D},
                {"Eb", Eb},
                {"E", E},
                {"F", F},
                {"F#", Fs},
                {"G", G},
                {"G#", Gs},
                {"A", A},
                {"Bb", Bb},
                {"B", B},
                {"Hb", Bb},
                {"H", B},
                {"R", R}
            };
            // Two-way index over the staff positions: ints 0–6 give the natural letter, and a
            // frequency gives back the position of its letter's line, where sharps and flats are
            // drawn too (C# on C, Eb on E). R has no entry.
            PitchIndex = new Hashtable
            {
                {0, "C"},
                {1, "D"},
                {2, "E"},
                {3, "F"},
                {4, "G"},
                {5, "A"},
                {6, "B"},
                {C, 0},
                {D, 1},
                {E, 2},
                {F, 3},
                {G, 4},
                {A, 5},
                {B, 6},
                {Cs, 0},
                {Eb, 2},
                {Fs, 3},
                {Gs, 4},
                {Bb, 6}
            };
        }

        /// <summary>
        /// Each constant is the note's frequency in the lowest octave, in hertz, and serves both as
        /// a value and as a hashtable key.
        /// </summary>
        public const double R = 0.0;
        public const double C = 16.35;
        public const double Cs = 17.32;
        public const double D = 18.35;
        public const double Eb = 19.45;
        public const double E = 20.60;
        public const double F = 21.83;
        public const double Fs = 23.12;
        public const double G = 24.50;
        public const double Gs = 25.96;
        public const double A = 27.50;
        public const double Bb = 29.14;
        public const double B = 30.87;

        /// <summary>
        /// Holds one of the constants above, not a computed frequency; the octave is kept
        /// separately in OctaveShift.
        /// </summary>
        public readonly double Symbol;
        public readonly int OctaveShift;

        public Pitch(double symbol, int octaveShift)
        {
            Symbol = symbol;
            OctaveShift = octaveShift;
        }
    }
}
