namespace Melody_Glider.MelodyContent {
    /// <summary>
    /// Note class /w pitch / duration
    /// </summary>
	public class Note {
		private Pitch _pitch; //note's sound
		//note's length 1 - 1 note, 1/2 - half note, etc.
		private double _duration;

		private readonly bool _ligature; //connect this note to next one bond like violin play
		private readonly bool _dotted; //extend this note 1.5 times
		private readonly bool _staccato; //note will be played quickly and interrupted

		public Note(Pitch pitch, double duration, bool ligature, bool dotted, bool staccato) {
			_pitch = pitch;
			_duration = duration;
			_ligature = ligature;
			_dotted = dotted;
			_staccato = staccato;
		}

		public Pitch GetPitch() {
			return _pitch;
		}
		public void SetPitch(Pitch pitch) {
			_pitch = pitch;
		}

		public double GetDuration() {
			return _duration;
		}
		public void SetDuration(double duration) {
			_duration = duration;
		}

		/// <summary>
		/// Sharp, flat and rest status are read from exact Symbol values.
		/// </summary>
		public bool IsSharp() {
			return (_pitch.Symbol == Pitch.Cs || _pitch.Symbol == Pitch.Fs ||
			        _pitch.Symbol == Pitch.Gs);
		}

		public bool IsFlat() {
			return (_pitch.Symbol == Pitch.Eb || _pitch.Symbol == Pitch.Bb);
		}

		public bool IsRest() {
			// A Symbol of zero marks a rest.
			return _pitch.Symbol == Pitch.R;
		}

		public bool IsLigature() {
			return _ligature;
		}

		public bool IsDotted() {
			return _dotted;
		}

		public bool IsStaccato() {
			return _staccato;
		}
	}
}
