using System.IO;
using Microsoft.SPOT.IO;
using Melody_Glider.MelodyContent;

namespace Melody_Glider {
	public class SystemState {
		public MediaEventArgs Drive;
		public bool IsFileSaved;
		public bool NewBpm;
		public bool NewName;
		public bool NewBaseOctave;
		public bool ReplaceMenu;
		public bool BaseOctaveMenu;
		public string ActiveFileName;
		public int SelectedNote;
		public Melody MelodyBuffer;
		public Note Clipboard;
        public void SetForNewFile() {
			// A new file starts with a default name, 120 bpm and octave 4, and the New flags tell
			// the input windows to offer fresh values.
			ActiveFileName = "filename";
			MelodyBuffer = new Melody(120, 4);
			NewBpm = true;
			NewBaseOctave = true;
			NewName = true;
			// An untouched new file counts as saved until something is edited.
			IsFileSaved = true;
		}
		/// <summary>
		/// The active melody's file: the file in the drive root named <ActiveFileName>.tsm in any
		/// letter case, as on the drive's FAT file system, or <drive root>/<ActiveFileName>.tsm if none.
		/// </summary>
		public string GetActiveFilePath() {
			string path = Drive.Volume.RootDirectory + Path.DirectorySeparatorChar + ActiveFileName + ".tsm";
			string lowerPath = path.ToLower();
			string[] files = Directory.GetFiles(Drive.Volume.RootDirectory);
			for (int i = 0; i < files.Length; ++i)
				if (files[i].ToLower() == lowerPath)
					return files[i];
			return path;
		}
		public void SetForLoadedFile() {
			NewBpm = false;
			NewName = false;
			NewBaseOctave = false;
			IsFileSaved = true;
		}
	}
}
