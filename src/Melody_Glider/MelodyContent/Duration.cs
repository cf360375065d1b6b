/*
 * Defines note lengths in beats, with a quarter as 1. The single table Durations maps lower-case
 * names to lengths, lengths to names, and the integers 0 to 4 to lengths from Full down to
 * Sixteenth.
 */
using System.Collections;

namespace Melody_Glider.MelodyContent
{
    public static class Duration
    {
        public const double Full = 4.0;
        public const double Half = 2.0;
        public const double Quarter = 1.0;
        public const double Eighth = 0.5;
        public const double Sixteenth = 0.25;
        public static readonly Hashtable Durations;

        static Duration()
        {
            var durations = new Hashtable();

            durations.Add("full", Full);
            durations.Add("half", Half);
            durations.Add("quarter", Quarter);
            durations.Add("eighth", Eighth);
            durations.Add("sixteenth", Sixteenth);
            durations.Add(Full, "full");
            durations.Add(Half, "half");
            durations.Add(Quarter, "quarter");
            durations.Add(Eighth, "eighth");
            durations.Add(Sixteenth, "sixteenth");
            // Integer and double keys stay separate because boxed values of different types are
            // not equal: Durations[1] gives Half, while Durations[1.0] gives "quarter".
            durations.Add(0, Full);
            durations.Add(1, Half);
            durations.Add(2, Quarter);
            durations.Add(3, Eighth);
            durations.Add(4, Sixteenth);

            Durations = durations;
        }
    }
}
