/*
 * Holds an edit position that AdvanceCursor moves one past the selected note, or else past itself,
 * reading SelectedNote from the shared SystemState.
 */
namespace Melody_Glider.GUIContent {
	public class Cursor {
		private readonly SystemState _conditions;
		public int Position;
		public Cursor(int position, SystemState conditions) {
			Position = position;
			_conditions = conditions;
		}
		public void AdvanceCursor() {
			int step = 0;
			if (Position != -2) step = Position;
			// A selected note overrides Position; with Position -2 and no selection the cursor
			// becomes 1.
			if (_conditions.SelectedNote != -1) step = _conditions.SelectedNote;
			Position = ++step;
		}
		public void SetCursorAfterNote() {
			Position = _conditions.SelectedNote;
			_conditions.SelectedNote = -1;
		}
	}
}
