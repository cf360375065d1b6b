using System.Collections;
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
            _notesArray.Insert(idx + 1, _notesArray[idx]);
        }

        public void ReplaceNote(Note note, int idx)
        {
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
            // Duration is in quarter-note beats. At 120 bpm a quarter note (1.0) lasts 1.0 / 2 *
            // 1000 = 500 ms.
            double duration = note.GetDuration() / (_bpm / 60D) * 1000;

            // Staccato sounds half the value; a later dotted flag overrides this value, since both
            // assign rather than combine.
            if (note.IsStaccato())
                duration = note.GetDuration() / 2 / (_bpm / 60D) * 1000;

            // Dotted lengthens by half: a quarter at 120 bpm gives 750 ms.
            if (note.IsDotted())
                duration = note.GetDuration() * 1.5 / (_bpm / 60D) * 1000;

            // Symbol is the base frequency of the lowest octave; each octave step doubles it.
            // 27.50 with octave 4 gives 440 Hz.
            double pitch = note.GetPitch().Symbol;

            // A negative total leaves the pitch at its base value because the loop body never
            // runs.
            for (int i = 0; i < _baseOctave + note.GetPitch().OctaveShift; i++)
                pitch *= 2;

            Utility.Piezo((uint)pitch, (uint)duration);

            // Ligated notes skip the trailing gap so they run straight into the next note.
            if (note.IsLigature())
                return;

            // The silent half of a staccato note is played as pitch 0 for the remaining half
            // duration.
            if (note.IsStaccato())
                PlayNote(new Note(new Pitch(0, 0), note.GetDuration() / 2, false, false, false));

            // A gap of one fifth of the note length separates consecutive notes.
            Thread.Sleep((int)(duration / 5));
        }

        public Melody Parse(string melody)
        {
            return null;
        }

        public string ToString(Melody melody)
        {
            return null;
        }
    }
}
