/*
 * Holds an ordered list of Note objects with a tempo and base octave, plays them on the piezo, and
 * converts between melodies and the text form. GetMelody returns the live list, so callers such as
 * StaffDrawer see edits at once. Parse and ToString neither read nor change this instance: Parse
 * returns a new Melody, and ToString formats its argument.
 */
using System.Collections;
using System.Text;
using Microsoft.SPOT.Hardware;
using System.Threading;

namespace Melody_Glider.MelodyContent
{
    public class Melody
    {
        private int _bpm;
        private int _baseOctave;
        private readonly ArrayList _notesArray;

        public Melody()
        {
            _notesArray = new ArrayList();
            _bpm = 0;
        }

        public Melody(int bpm, int baseOctave)
        {
            _bpm = bpm;
            _baseOctave = baseOctave;
            _notesArray = new ArrayList();
        }

        public int GetBpm()
        {
            return _bpm;
        }

        public void SetBpm(int bpm)
        {
            _bpm = bpm;
        }

        public int GetBaseOctave()
        {
            return _baseOctave;
        }

        public void SetBaseOctave(int baseOctave)
        {
            _baseOctave = baseOctave;
        }

        public Note GetNote(int idx)
        {
            return (Note) _notesArray[idx];
        }

        public ArrayList GetMelody()
        {
            return _notesArray;
        }

        public void AddNote(Note note)
        {
            _notesArray.Add(note);
        }

        public void InsertNote(Note note, int idx)
        {
            _notesArray.Insert(idx, note);
        }

        public void CloneNote(int idx)
        {
            Note note = (Note) _notesArray[idx];
            // The copy goes right after the original and later notes shift by one: cloning index 2
            // of five notes gives six notes, with the copy at 3.
            _notesArray.Insert(idx + 1, new Note(note.GetPitch(), note.GetDuration(), note.IsLigature(), note.IsDotted(), note.IsStaccato()));
        }

        public void ReplaceNote(Note note, int idx)
        {
            // Removing first still works for the last index: with 3 notes and idx 2, the list
            // shrinks to 2 and Insert at 2 appends.
            _notesArray.RemoveAt(idx);
            _notesArray.Insert(idx, note);
        }

        public void RemoveNote(int idx)
        {
            _notesArray.RemoveAt(idx);
        }

        public void ClearMelody()
        {
            _notesArray.Clear();
        }

        public void PlayMelody()
        {
            foreach (Note note in _notesArray)
            {
                PlayNote(note);
            }
        }

        public void PlayNote(int idx)
        {
            PlayNote((Note)_notesArray[idx]);
        }

        public void PlayNote(Note note)
        {
            // Beats become milliseconds at bpm/60 beats per second: a quarter at 120 bpm gives 1 /
            // 2 * 1000 = 500 ms. Staccato halves this to 250. Dotted is checked last, so a dotted
            // staccato quarter plays 750.
            double duration = note.GetDuration() / (_bpm / 60D) * 1000;

            if (note.IsStaccato())
                duration = note.GetDuration() / 2 / (_bpm / 60D) * 1000;

            if (note.IsDotted())
                duration = note.GetDuration() * 1.5 / (_bpm / 60D) * 1000;

            double pitch = note.GetPitch().Symbol;

            // Each octave doubles the symbol's value: base octave 4 with shift -1 multiplies it by
            // 8. A total of zero or less leaves it unchanged.
            for (int i = 0; i < _baseOctave + note.GetPitch().OctaveShift; i++)
                pitch *= 2;

            Utility.Piezo((uint)pitch, (uint)duration);

            // A ligature note returns before the rest and the pause, so the next note follows with
            // no gap.
            if (note.IsLigature())
                return;

            // A Pitch.R note of half the length follows the shortened staccato tone, and that
            // recursive call adds its own pause.
            if (note.IsStaccato())
                PlayNote(new Note(new Pitch(Pitch.R, 0), note.GetDuration() / 2, false, false, false));

            // The gap is a fifth of the played length, e.g. 100 ms after a 500 ms note.
            Thread.Sleep((int)(duration / 5));
        }

        /// <summary>
        /// Reads a .tsm text: the bpm and the base octave on the first line, then one note a line:
        /// its name as Pitch.Symbols spells it, its octave shift, its duration as Duration.Durations
        /// names it, then any of the marks ligature, dotted and staccato, e.g. "Bb -1 eighth dotted".
        /// </summary>
        public Melody Parse(string melody)
        {
            // Trim strips a trailing '\r' from each line. Fields must be separated by single
            // spaces, because Split(' ') turns repeated spaces into empty fields.
            string[] lines = melody.Split('\n');
            string[] header = lines[0].Trim().Split(' ');
            Melody result = new Melody(int.Parse(header[0]), int.Parse(header[1]));
            for (int i = 1; i < lines.Length; i++)
            {
                string[] words = lines[i].Trim().Split(' ');
                // Blank lines are skipped, including the empty one after a final newline.
                if (words[0].Length == 0)
                    continue;
                bool ligature = false, dotted = false, staccato = false;
                // Marks may come in any order and unknown words are ignored. An unknown pitch name
                // or duration reads null from its table, and the cast throws.
                for (int j = 3; j < words.Length; j++)
                {
                    if (words[j] == "ligature") ligature = true;
                    if (words[j] == "dotted") dotted = true;
                    if (words[j] == "staccato") staccato = true;
                }
                Pitch pitch = new Pitch((double)Pitch.Symbols[words[0]], int.Parse(words[1]));
                result.AddNote(new Note(pitch, (double)Duration.Durations[words[2]], ligature, dotted, staccato));
            }
            return result;
        }

        /// <summary>
        /// Writes the melody as Parse reads it; B and Bb are spelled so, not as H and Hb.
        /// </summary>
        public string ToString(Melody melody)
        {
            StringBuilder text = new StringBuilder();
            // Every line, the last included, ends in '\n', which Parse then skips as a blank line.
            text.Append(melody.GetBpm() + " " + melody.GetBaseOctave() + "\n");
            foreach (Note note in melody.GetMelody())
            {
                foreach (DictionaryEntry symbol in Pitch.Symbols)
                {
                    if ((double)symbol.Value == note.GetPitch().Symbol && ((string)symbol.Key)[0] != 'H')
                        text.Append((string)symbol.Key);
                }
                text.Append(" " + note.GetPitch().OctaveShift + " " + (string)Duration.Durations[note.GetDuration()]);
                if (note.IsLigature()) text.Append(" ligature");
                if (note.IsDotted()) text.Append(" dotted");
                if (note.IsStaccato()) text.Append(" staccato");
                text.Append("\n");
            }
            return text.ToString();
        }
    }
}
