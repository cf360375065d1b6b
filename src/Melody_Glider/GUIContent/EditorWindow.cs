using System.Collections;
using System.IO;
using System.Text;
using GHIElectronics.NETMF.Glide.UI;
using Melody_Glider.MelodyContent;
using Microsoft.SPOT;
using Microsoft.SPOT.Presentation.Media;

namespace Melody_Glider.GUIContent
{
	/// <summary>
	/// Editor window class.
	/// </summary>
	class EditorWindow : WindowFrame
	{
		/// <summary>
		/// Maximal index of melody field in pixels.
		/// </summary>
		public const int MelodyFieldBound = 279;

		/// <summary>
		/// Width in pixels reserved for the cursor after a note when checking whether a note fits
		/// in the field.
		/// </summary>
		public const int CursorWidth = 5;

		private readonly GUI _gui;
		private readonly SystemState _conditions; // system components condition container
		private StaffDrawer _staffDrawer;
		public int DrawingStartIndex;
		public int XPos;
		public int DisplayedNoteCounter;
		private readonly Hashtable _noteImageResources;

		/// <summary>
		/// Creates instance of editor window.
		/// Constructor copies all needed imagies from warehouse.
		/// </summary>
		/// <param name="gui"></param>
		/// <param name="state"></param>
		public EditorWindow(GUI gui, SystemState state)
		{
			Hashtable images = new Hashtable();
			images.Add("fullNoteTh", Resources.GetBitmap(Resources.BitmapResources.fullNoteTh));
			images.Add("fullNoteTh_1", Resources.GetBitmap(Resources.BitmapResources.fullNoteTh_1));
			images.Add("halfNoteTh", Resources.GetBitmap(Resources.BitmapResources.halfNoteTh));
			images.Add("halfNoteTh_1", Resources.GetBitmap(Resources.BitmapResources.halfNoteTh_1));
			images.Add("quarterNoteTh", Resources.GetBitmap(Resources.BitmapResources.quarterNoteTh));
			images.Add("quarterNoteTh_1", Resources.GetBitmap(Resources.BitmapResources.quarterNoteTh_1));
			images.Add("eighthNoteTh", Resources.GetBitmap(Resources.BitmapResources.eighthNoteTh));
			images.Add("eighthNoteTh_1", Resources.GetBitmap(Resources.BitmapResources.eighthNoteTh_1));
			images.Add("sixteenthNoteTh", Resources.GetBitmap(Resources.BitmapResources.sixteenthNoteTh));
			images.Add("sixteenthNoteTh_1", Resources.GetBitmap(Resources.BitmapResources.sixteenthNoteTh_1));

			images.Add("fullRestTh", Resources.GetBitmap(Resources.BitmapResources.fullRestTh));
			images.Add("fullRestTh_1", Resources.GetBitmap(Resources.BitmapResources.fullRestTh_1));
			images.Add("halfRestTh", Resources.GetBitmap(Resources.BitmapResources.halfRestTh));
			images.Add("halfRestTh_1", Resources.GetBitmap(Resources.BitmapResources.halfRestTh_1));
			images.Add("quarterRestTh", Resources.GetBitmap(Resources.BitmapResources.quarterRestTh));
			images.Add("quarterRestTh_1", Resources.GetBitmap(Resources.BitmapResources.quarterRestTh_1));
			images.Add("eighthRestTh", Resources.GetBitmap(Resources.BitmapResources.eighthRestTh));
			images.Add("eighthRestTh_1", Resources.GetBitmap(Resources.BitmapResources.eighthRestTh_1));
			images.Add("sixteenthRestTh", Resources.GetBitmap(Resources.BitmapResources.sixteenthRestTh));
			images.Add("sixteenthRestTh_1", Resources.GetBitmap(Resources.BitmapResources.sixteenthRestTh_1));

			images.Add("sharpTh", Resources.GetBitmap(Resources.BitmapResources.sharpTh));
			images.Add("sharpTh_1", Resources.GetBitmap(Resources.BitmapResources.sharpTh_1));
			images.Add("flatTh", Resources.GetBitmap(Resources.BitmapResources.flatTh));
			images.Add("flatTh_1", Resources.GetBitmap(Resources.BitmapResources.flatTh_1));
			images.Add("dotTh", Resources.GetBitmap(Resources.BitmapResources.dotTh));
			images.Add("dotTh_1", Resources.GetBitmap(Resources.BitmapResources.dotTh_1));
			// Staccato reuses the dot bitmaps under its own keys, so the select and deselect code
			// can look up images by kind.
			images.Add("staccatoTh", Resources.GetBitmap(Resources.BitmapResources.dotTh));
			images.Add("staccatoTh_1", Resources.GetBitmap(Resources.BitmapResources.dotTh_1));

			_noteImageResources = images;
			_gui = gui;
			_conditions = state;
		}

		/// <summary>
		/// Creates instance of StaffDrawer.
		/// </summary>
		protected override void SophisticatedInit()
		{
			// The window starts with no note selected.
			_conditions.SelectedNote = -1;
			_staffDrawer = new StaffDrawer(this, ThisWindow, _conditions, _gui);
		}

		/// <summary>
		/// Assigns methods to button events.
		/// </summary>
		protected override void InitButtons()
		{
			Button but = (Button) ThisWindow.GetChildByName("SaveButton");
			but.TapEvent += SaveBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("ClrButton");
			but.TapEvent += ClrBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("QuitButton");
			but.TapEvent += QuitBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("AddButton");
			but.TapEvent += AddBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("DelButton");
			but.TapEvent += DelBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("ReplaceButton");
			but.TapEvent += ReplBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("PlayButton");
			but.TapEvent += PlayBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("PlayNoteButton");
			but.TapEvent += PlayNoteBtnTapEvent;

			var textBox = (TextBox) ThisWindow.GetChildByName("NameBox");
			textBox.TapEvent += NameBoxTapEvent;

			textBox = (TextBox) ThisWindow.GetChildByName("BaseOctaveBox");
			textBox.TapEvent += BaseOctaveBoxTapEvent;

			textBox = (TextBox) ThisWindow.GetChildByName("BpmBox");
			textBox.TapEvent += BpmBoxTapEvent;

			but = (Button) ThisWindow.GetChildByName("ScrollLeft");
			but.TapEvent += LeftBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("ScrollRight");
			but.TapEvent += RightBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("ToStart");
			but.TapEvent += ToStartBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("ToEnd");
			but.TapEvent += ToEndBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("OctaveUp");
			but.TapEvent += OctaveUpBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("OctaveDown");
			but.TapEvent += OctaveDownBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("CloneButton");
			but.TapEvent += CloneBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("CopyButton");
			but.TapEvent += CopyBtnTapEvent;

			but = (Button) ThisWindow.GetChildByName("PasteButton");
			but.TapEvent += PasteBtnTapEvent;
		}

		/// <summary>
		/// Redraws the editor window.
		/// </summary>
		protected override void PrepareToMain()
		{
			_staffDrawer.ClearMelodyField();
			XPos = 43;

			_staffDrawer.DrawMelodyField();

			Refresh();  // updates info about bpm and etc.

			UpdateScrollBtns(); // enables/disables scrolling btns

			// The cursor range runs from DrawingStartIndex - 1 to the last displayed index,
			// because a cursor sits after each note and -1 marks the slot before the first note.
			if (_gui.Cursor.Position != -2 && _gui.Cursor.Position >= DrawingStartIndex - 1 && _gui.Cursor.Position < DrawingStartIndex + DisplayedNoteCounter)  // if selected cursor is in the displayed range
			{
				SelectCursor(_gui.Cursor.Position); // selecting it
			}

			// Only a note inside the visible window has an image to highlight. Others are left as
			// they are.
			if (_conditions.SelectedNote != -1 && _conditions.SelectedNote >= DrawingStartIndex && _conditions.SelectedNote < DrawingStartIndex + DisplayedNoteCounter) // if there is a selected note
			{
				SelectNote(_conditions.SelectedNote); // selecting it
			}
		}

		/// <summary>
		/// Updates info about bpm, base octave and melody name.
		/// </summary>
		private void Refresh()
		{
			var textBox = (TextBox) ThisWindow.GetChildByName("BpmBox");

			if (_conditions.NewBpm)
			{
				textBox.Text = "bpm";
			}
			else
			{
				textBox.Text = _conditions.MelodyBuffer.GetBpm().ToString();
			}
			textBox.Invalidate();

			textBox = (TextBox) ThisWindow.GetChildByName("BaseOctaveBox");

			if (_conditions.NewBaseOctave)  
			{
				textBox.Text = "base octave";
			}
			else
			{
				textBox.Text = _conditions.MelodyBuffer.GetBaseOctave().ToString();
			}
			textBox.Invalidate();

			textBox = (TextBox) ThisWindow.GetChildByName("NameBox");
			textBox.Text = _conditions.ActiveFileName;
			textBox.Invalidate();

			Update();   // updates buttons availability
		}

		/// <summary>
		/// Updates buttons availability.
		/// </summary>
		private void UpdateScrollBtns()
		{
			// Scrolling right stops when the last note is displayed, that is when the start index
			// plus the displayed count equals the melody length.
			if (DrawingStartIndex == _conditions.MelodyBuffer.GetMelody().Count - DisplayedNoteCounter)
			{
				_gui.DisableButton("ScrollRight", ThisWindow);
				_gui.DisableButton("ToEnd", ThisWindow);
			}
			else
			{
				_gui.EnableButton("ScrollRight", ThisWindow);
				_gui.EnableButton("ToEnd", ThisWindow);
			}

			if (DrawingStartIndex == 0)
			{
				_gui.DisableButton("ScrollLeft", ThisWindow);
				_gui.DisableButton("ToStart", ThisWindow);
			}
			else
			{
				_gui.EnableButton("ScrollLeft", ThisWindow);
				_gui.EnableButton("ToStart", ThisWindow);
			}
		}

		/// <summary>
		/// Updates Buttons availability.
		/// </summary>
		private void Update()
		{
			if (_conditions.IsFileSaved) _gui.DisableButton("SaveButton", ThisWindow);			
			else _gui.EnableButton("SaveButton", ThisWindow);

			// The checks run in order, each overriding the one before it. The cursor block comes
			// after the note block and wins if both were set, and an empty melody switches off
			// almost everything at the end.
			if (_conditions.SelectedNote != -1)
			{
				_gui.EnableButton("CopyButton", ThisWindow);
				_gui.EnableButton("CloneButton", ThisWindow);
				_gui.EnableButton("ReplaceButton", ThisWindow);
				_gui.EnableButton("PlayNoteButton", ThisWindow);
				_gui.EnableButton("DelButton", ThisWindow);

				var tempNote = (Note) _conditions.MelodyBuffer.GetMelody()[_conditions.SelectedNote];

				// OctaveUp is allowed unless the note is already at OctaveShift 1 on one of the
				// two symbols that would wrap to the next octave. A symbol of 0 (a rest) never
				// allows it.
				if ((tempNote.GetPitch().OctaveShift != 1 || tempNote.GetPitch().Symbol != Pitch.B && tempNote.GetPitch().Symbol != Pitch.Bb) && tempNote.GetPitch().Symbol != Pitch.R)
					_gui.EnableButton("OctaveUp", ThisWindow);
				else _gui.DisableButton("OctaveUp", ThisWindow);

				// This mirrors the OctaveUp test. At OctaveShift -1, the two symbols that wrap to
				// a lower octave block the step down. Rests (symbol 0) are always blocked.
				if ((tempNote.GetPitch().OctaveShift != -1 || tempNote.GetPitch().Symbol != Pitch.C && tempNote.GetPitch().Symbol != Pitch.Cs) && tempNote.GetPitch().Symbol != Pitch.R)
					_gui.EnableButton("OctaveDown", ThisWindow);
				else _gui.DisableButton("OctaveDown", ThisWindow);

				_gui.DisableButton("AddButton", ThisWindow);
				_gui.DisableButton("PasteButton", ThisWindow);
			}
			// Position -2 means no cursor is selected. Any other value means an insert point,
			// where add and paste apply and note-only actions do not.
			if (_gui.Cursor.Position != -2)
			{
				_gui.DisableButton("CopyButton", ThisWindow);
				_gui.DisableButton("CloneButton", ThisWindow);
				_gui.DisableButton("ReplaceButton", ThisWindow);
				_gui.DisableButton("PlayNoteButton", ThisWindow);

				_gui.EnableButton("AddButton", ThisWindow);
				_gui.EnableButton("DelButton", ThisWindow);

				_gui.DisableButton("OctaveUp", ThisWindow);
				_gui.DisableButton("OctaveDown", ThisWindow);

				if (_conditions.Clipboard != null) _gui.EnableButton("PasteButton", ThisWindow);
				else _gui.DisableButton("PasteButton", ThisWindow);
			}
			// Cursor -1 is the slot before the first note. No note lies before it, so delete is
			// not offered there.
			if (_gui.Cursor.Position == -1)
			{
				_gui.DisableButton("DelButton", ThisWindow);
			}
			if (_conditions.MelodyBuffer.GetMelody().Count == 0)
			{
				DisableFunctions();
			}
			else
			{
				_gui.EnableButton("PlayButton", ThisWindow);
				_gui.EnableButton("ClrButton", ThisWindow);
			}
		}

		/// <summary>
		/// Disables function buttons in case of empty melody.
		/// </summary>
		private void DisableFunctions()
		{
			_gui.DisableButton("PlayButton", ThisWindow);
			_gui.DisableButton("ReplaceButton", ThisWindow);
			_gui.DisableButton("DelButton", ThisWindow);
			_gui.DisableButton("ClrButton", ThisWindow);
			_gui.DisableButton("SaveButton", ThisWindow);
			_gui.DisableButton("CloneButton", ThisWindow);
			_gui.DisableButton("CopyButton", ThisWindow);
			_gui.DisableButton("OctaveUp", ThisWindow);
			_gui.DisableButton("OctaveDown", ThisWindow);
			// Paste stays available on an empty melody only while the clipboard holds a note.
			if (_conditions.Clipboard == null) _gui.DisableButton("PasteButton", ThisWindow);
		}

		/// <summary>
		/// Plays selected note.
		/// </summary>
		/// <param name="sender"></param>
		private void PlayNoteBtnTapEvent(object sender)
		{
			_conditions.MelodyBuffer.PlayNote(_conditions.SelectedNote);
		}

		/// <summary>
		/// Pastes note from clipboard in side of cursor position.
		/// </summary>
		/// <param name="sender"></param>
		private void PasteBtnTapEvent(object sender)
		{
			// Cursor position k means "after note k", so the clipboard note goes in at k + 1.
			// Position -1 inserts at index 0.
			_conditions.MelodyBuffer.InsertNote(_conditions.Clipboard, _gui.Cursor.Position + 1);
			_conditions.IsFileSaved = false;

			// When the cursor sits on the last displayed slot and the pasted note would not fit
			// before MelodyFieldBound, the view shifts one note right so the new note stays
			// visible. Example: XPos 260, width 20, cursor 5 gives 285 > 279, so the view scrolls.
			if (_gui.Cursor.Position - DrawingStartIndex == DisplayedNoteCounter - 1 && XPos + NoteWidth(_conditions.Clipboard) + CursorWidth > MelodyFieldBound) DrawingStartIndex++;
			_staffDrawer.ClearMelodyField();
			XPos = 43;
			_staffDrawer.DrawMelodyField();
			UpdateScrollBtns();
			ThisWindow.Invalidate();

			// The pasted note becomes the selection and the cursor is cleared to -2, so at most
			// one of cursor and note is selected at a time.
			_conditions.SelectedNote = _gui.Cursor.Position + 1;
			// The cursor must be deselected while Position still holds its index, because
			// DeselectCursor finds the image by that number.
			DeselectCursor(_gui.Cursor.Position);
			_gui.Cursor.Position = -2;
			SelectNote(_conditions.SelectedNote);

			Update();
		}

		/// <summary>
		/// Copies selected note.
		/// </summary>
		/// <param name="sender"></param>
		private void CopyBtnTapEvent(object sender)
		{
			_conditions.Clipboard = _conditions.MelodyBuffer.GetNote(_conditions.SelectedNote);
		}

		/// <summary>
		/// Clones selected note.
		/// </summary>
		/// <param name="sender"></param>
		private void CloneBtnTapEvent(object sender)
		{
			_conditions.MelodyBuffer.CloneNote(_conditions.SelectedNote);
			// This is the same fit test as in paste, measured against the width of the note being
			// cloned. The clone lands right after the original.
			if (_conditions.SelectedNote - DrawingStartIndex == DisplayedNoteCounter - 1 && XPos + NoteWidth((Note) _conditions.MelodyBuffer.GetMelody()[_conditions.SelectedNote]) + CursorWidth > MelodyFieldBound) DrawingStartIndex++;
			_staffDrawer.ClearMelodyField();
			XPos = 43;
			_staffDrawer.DrawMelodyField();
			UpdateScrollBtns();
			_conditions.IsFileSaved = false;
			ThisWindow.Invalidate();

			// The clone sits at SelectedNote + 1 and takes over the selection. The old note's
			// image is replaced by the redraw, so it needs no deselect.
			_conditions.SelectedNote = _conditions.SelectedNote + 1;
			SelectNote(_conditions.SelectedNote);
		}

		/// <summary>
		/// Scrolls melody field right to ending note.
		/// </summary>
		/// <param name="sender"></param>
		private void ToEndBtnTapEvent(object sender)
		{
			// The scroll amount brings the start to Count - DisplayedNoteCounter.
			// DisplayedNoteCounter here is the value from the previous draw.
			RespawnMelodyFieldWithContent(true, _conditions.MelodyBuffer.GetMelody().Count - DisplayedNoteCounter - DrawingStartIndex);

			// The cursor goes after the last displayed note, and takes the selection from a note.
			_gui.Cursor.Position = DisplayedNoteCounter + DrawingStartIndex - 1;
			_conditions.SelectedNote = -1;
			SelectCursor(_gui.Cursor.Position);
			Update();
		}

		/// <summary>
		/// Scrolls melody field left to starting note.
		/// </summary>
		/// <param name="sender"></param>
		private void ToStartBtnTapEvent(object sender)
		{
			RespawnMelodyFieldWithContent(false, DrawingStartIndex);

			_gui.Cursor.Position = -1;
			_conditions.SelectedNote = -1;
			SelectCursor(_gui.Cursor.Position);
			Update();
		}

		/// <summary>
		/// Scrolls melody field right.
		/// </summary>
		/// <param name="sender"></param>
		private void RightBtnTapEvent(object sender)
		{
			RespawnMelodyFieldWithContent(true, 1);

			// Both conditions are strict, so the note at DrawingStartIndex and the cursor at
			// DrawingStartIndex - 1 are not re-highlighted after scrolling.
			if (_conditions.SelectedNote != -1 && _conditions.SelectedNote > DrawingStartIndex && _conditions.SelectedNote < DrawingStartIndex + DisplayedNoteCounter)
			{
				SelectNote(_conditions.SelectedNote);
			}
			if (_gui.Cursor.Position != -2 && _gui.Cursor.Position > DrawingStartIndex - 1 && _gui.Cursor.Position < DrawingStartIndex - 1 + DisplayedNoteCounter)
			{
				SelectCursor(_gui.Cursor.Position);
			}
		}

		/// <summary>
		/// Scrolls melody field left.
		/// </summary>
		/// <param name="sender"></param>
		private void LeftBtnTapEvent(object sender)
		{
			RespawnMelodyFieldWithContent(false, 1);

			if (_conditions.SelectedNote != -1 && _conditions.SelectedNote > DrawingStartIndex && _conditions.SelectedNote < DrawingStartIndex + DisplayedNoteCounter)
			{
				SelectNote(_conditions.SelectedNote);
			}
			if (_gui.Cursor.Position != -2 && _gui.Cursor.Position > DrawingStartIndex - 1 && _gui.Cursor.Position < DrawingStartIndex - 1 + DisplayedNoteCounter)
			{
				SelectCursor(_gui.Cursor.Position);
			}
		}

		/// <summary>
		/// Shifts pitch of selected note one step down, moving to the lower octave when needed.
		/// </summary>
		/// <param name="sender"></param>
		private void OctaveDownBtnTapEvent(object sender)
		{
			var tempNote = (Note) _conditions.MelodyBuffer.GetMelody()[_conditions.SelectedNote];
			int shift; 
			double symbol;

			// These two symbols are the bottom of the scale. Stepping down from either wraps to
			// "B" one octave lower.
			if (tempNote.GetPitch().Symbol == Pitch.C || tempNote.GetPitch().Symbol == Pitch.Cs)
			{
				shift = tempNote.GetPitch().OctaveShift - 1;
				symbol = (double) Pitch.Symbols["B"];
			}
			else 
			{
				shift = tempNote.GetPitch().OctaveShift;
				// PitchIndex maps both ways, symbol to position and position to name. The name is
				// then turned back into a symbol through Symbols. Example: position p becomes p -
				// 1.
				symbol = (double) Pitch.Symbols[Pitch.PitchIndex[(int)Pitch.PitchIndex[tempNote.GetPitch().Symbol] - 1]];
			}

			// A new note takes the old one's place, so a clone or a pasted copy of it keeps its
			// pitch.
			tempNote = new Note(new Pitch(symbol, shift), tempNote.GetDuration(), tempNote.IsLigature(), tempNote.IsDotted(), tempNote.IsStaccato());
			_conditions.MelodyBuffer.ReplaceNote(tempNote, _conditions.SelectedNote);

			_staffDrawer.ClearMelodyField();
			XPos = 43;
			_staffDrawer.DrawMelodyField();
			_conditions.IsFileSaved = false;
			ThisWindow.Invalidate();

			SelectNote(_conditions.SelectedNote);
			Update();
		}

		/// <summary>
		/// Shifts pitch of selected note one step up, moving to the higher octave when needed.
		/// </summary>
		/// <param name="sender"></param>
		private void OctaveUpBtnTapEvent(object sender)
		{
			var tempNote = (Note) _conditions.MelodyBuffer.GetMelody()[_conditions.SelectedNote];
			int shift; double symbol;

			// These two symbols are the top of the scale. Stepping up from either wraps to "C" one
			// octave higher.
			if (tempNote.GetPitch().Symbol == Pitch.B || tempNote.GetPitch().Symbol == Pitch.Bb)
			{
				shift = tempNote.GetPitch().OctaveShift + 1;
				symbol = (double) Pitch.Symbols["C"];
			}
			else
			{
				shift = tempNote.GetPitch().OctaveShift;
				// Same two-way lookup as in OctaveDown, one position up.
				symbol = (double) Pitch.Symbols[Pitch.PitchIndex[(int)Pitch.PitchIndex[tempNote.GetPitch().Symbol] + 1]];
			}

			tempNote = new Note(new Pitch(symbol, shift), tempNote.GetDuration(), tempNote.IsLigature(), tempNote.IsDotted(), tempNote.IsStaccato());
			_conditions.MelodyBuffer.ReplaceNote(tempNote, _conditions.SelectedNote);

			_staffDrawer.ClearMelodyField();
			XPos = 43;
			_staffDrawer.DrawMelodyField();
			_conditions.IsFileSaved = false;
			ThisWindow.Invalidate();

			SelectNote(_conditions.SelectedNote);
			Update();
		}

		/// <summary>
		/// Redraws notes because of clicking on scrolling btns.
		/// </summary>
		/// <param name="scrollingDirection">true if right</param>
		/// <param name="amount">how many notes to scroll</param>
		private void RespawnMelodyFieldWithContent(bool scrollingDirection, int amount)
		{
			// The field is cleared before DrawingStartIndex changes, so the images being removed
			// are the ones for the old window.
			_staffDrawer.ClearMelodyField();
			if (scrollingDirection) DrawingStartIndex += amount;
			else DrawingStartIndex -= amount;
			// Drawing restarts from x = 43 each time. DrawMelodyField advances XPos and sets
			// DisplayedNoteCounter for the fit tests above.
			XPos = 43;
			_staffDrawer.DrawMelodyField();
			ThisWindow.Invalidate();
			UpdateScrollBtns();
		}

		/// <summary>
		/// Selects note.
		/// </summary>
		/// <param name="idx">note idx</param>
		private void SelectNote(int idx)
		{
			var tempImage = (Image) ThisWindow.GetChildByName("Note" + idx);
			if (tempImage == null) return; // out of view: it is highlighted when it is drawn
			var tempNote = (Note) _conditions.MelodyBuffer.GetMelody()[idx];

			string tempStr = (string) Duration.Durations[tempNote.GetDuration()];

			if (tempNote.IsRest())
			{
				tempStr += "RestTh";
			}
			else
			{
				tempStr += "NoteTh";
			}

			// Selected images use the "_1" variant of the same key. The key is the duration name
			// plus "NoteTh" or "RestTh".
			tempImage.Bitmap = (Bitmap) _noteImageResources[tempStr + "_1"];

			// The top-left pixel is taken as the background color and made transparent, so the
			// corner pixel of every image must be background.
			Color colorToRemove = tempImage.Bitmap.GetPixel(0, 0);
			tempImage.Bitmap.MakeTransparent(colorToRemove);

	        SelectAdditionals(idx);

			tempImage.Invalidate();
		}

		/// <summary>
		/// Selects additionals.
		/// </summary>
		/// <param name="idx">note idx</param>
		private void SelectAdditionals(int idx)
		{
			var tempNote = (Note) _conditions.MelodyBuffer.GetMelody()[idx];

			if (tempNote.IsFlat())
			{
				var tempImage = (Image) ThisWindow.GetChildByName("Flat" + idx);
				tempImage.Bitmap = (Bitmap) _noteImageResources["flatTh_1"];

				Color colorToRemove = tempImage.Bitmap.GetPixel(0, 0);
				tempImage.Bitmap.MakeTransparent(colorToRemove);

				tempImage.Invalidate();
			}
			if (tempNote.IsSharp())
			{
				var tempImage = (Image) ThisWindow.GetChildByName("Sharp" + idx);
				tempImage.Bitmap = (Bitmap) _noteImageResources["sharpTh_1"];

				Color colorToRemove = tempImage.Bitmap.GetPixel(0, 0);
				tempImage.Bitmap.MakeTransparent(colorToRemove);

				tempImage.Invalidate();
			}
			if (tempNote.IsDotted())
			{
				var tempImage = (Image) ThisWindow.GetChildByName("Dot" + idx);
				tempImage.Bitmap = (Bitmap) _noteImageResources["dotTh_1"];

				Color colorToRemove = tempImage.Bitmap.GetPixel(0, 0);
				tempImage.Bitmap.MakeTransparent(colorToRemove);

				tempImage.Invalidate();
			}
			if (tempNote.IsStaccato())
			{
				var tempImage = (Image) ThisWindow.GetChildByName("Staccato" + idx);
				tempImage.Bitmap = (Bitmap) _noteImageResources["staccatoTh_1"];

				Color colorToRemove = tempImage.Bitmap.GetPixel(0, 0);
				tempImage.Bitmap.MakeTransparent(colorToRemove);

				tempImage.Invalidate();
			}
		}

		/// <summary>
		/// Deselects selected note.
		/// </summary>
		/// <param name="idx">note idx</param>
		public void DeselectNote(int idx)
		{
			var tempImage = (Image) ThisWindow.GetChildByName("Note" + idx);
			// A note out of view, or a cleared field, has no image to deselect.
			if (tempImage == null) return;
			var tempNote = (Note) _conditions.MelodyBuffer.GetMelody()[idx];

			string tempStr = (string) Duration.Durations[tempNote.GetDuration()];

			if (tempNote.IsRest())
			{
				tempStr += "RestTh";
			}
			else
			{
				tempStr += "NoteTh";
			}

			tempImage.Bitmap = (Bitmap) _noteImageResources[tempStr];

			Color colorToRemove = tempImage.Bitmap.GetPixel(0, 0);
			tempImage.Bitmap.MakeTransparent(colorToRemove);

			DeselectAdditionals(idx);

			tempImage.Invalidate();
		}

		/// <summary>
		/// Deselects additionals.
		/// </summary>
		/// <param name="idx">note idx</param>
		private void DeselectAdditionals(int idx)
		{
			var tempNote = (Note) _conditions.MelodyBuffer.GetMelody()[idx];

			if (tempNote.IsFlat())
			{
				var tempImage = (Image) ThisWindow.GetChildByName("Flat" + idx);
				tempImage.Bitmap = (Bitmap) _noteImageResources["flatTh"];

				Color colorToRemove = tempImage.Bitmap.GetPixel(0, 0);
				tempImage.Bitmap.MakeTransparent(colorToRemove);

				tempImage.Invalidate();
			}
			if (tempNote.IsSharp())
			{
				var tempImage = (Image) ThisWindow.GetChildByName("Sharp" + idx);
				tempImage.Bitmap = (Bitmap) _noteImageResources["sharpTh"];

				Color colorToRemove = tempImage.Bitmap.GetPixel(0, 0);
				tempImage.Bitmap.MakeTransparent(colorToRemove);

				tempImage.Invalidate();
			}
			if (tempNote.IsDotted())
			{
				var tempImage = (Image) ThisWindow.GetChildByName("Dot" + idx);
				tempImage.Bitmap = (Bitmap) _noteImageResources["dotTh"];
										
				Color colorToRemove = tempImage.Bitmap.GetPixel(0,0);
				tempImage.Bitmap.MakeTransparent(colorToRemove);

				tempImage.Invalidate();
			}
			if (tempNote.IsStaccato())
			{
				var tempImage = (Image) ThisWindow.GetChildByName("Staccato" + idx);
				tempImage.Bitmap = (Bitmap) _noteImageResources["staccatoTh"];

				Color colorToRemove = tempImage.Bitmap.GetPixel(0, 0);
				tempImage.Bitmap.MakeTransparent(colorToRemove);

				tempImage.Invalidate();
			}
		}

		/// <summary>
		/// Processes tapping on note or cursor.
		/// Types effect to specific event. ex.: tap on note causes selecting it.
		/// </summary>
		/// <param name="sender">tap note or cursor</param>
		public void ElementImgTapEvent(object sender)
		{
			// Names are checked by prefix. "Dot" is tested before the 4-character prefixes, and
			// each Substring(0, n) assumes the name has at least n characters.
			var temp = (Image) sender;

			if (temp.Name.Substring(0, 3) == "Dot")
			{
				// A second tap on the note that is already selected does nothing.
				if (_conditions.SelectedNote == int.Parse(temp.Name.Substring(3))) return;  // if this note already selesected

				if (_conditions.SelectedNote != -1 && _conditions.SelectedNote >= DrawingStartIndex && _conditions.SelectedNote < DrawingStartIndex + DisplayedNoteCounter) // if there is another selected note
				{
					DeselectNote(_conditions.SelectedNote);     // deselect it
				}

				if (_gui.Cursor.Position != -2 && _gui.Cursor.Position >= DrawingStartIndex - 1 && _gui.Cursor.Position < DrawingStartIndex + DisplayedNoteCounter) // if there is a selected cursor
				{
					DeselectCursor(_gui.Cursor.Position); // deslect it
				}
				_gui.Cursor.Position = -2; // set indicator to 'cursor not selected', also when it is scrolled out of view

				_conditions.SelectedNote = int.Parse(temp.Name.Substring(3));   // set current selected note to selected

				SelectNote(_conditions.SelectedNote);   // select tapped note

				Update(); // updating buttons
			}

			else if (temp.Name.Substring(0, 4) == "Flat")
			{
				if (_conditions.SelectedNote == int.Parse(temp.Name.Substring(4))) return;  // if this note already selesected

				if (_conditions.SelectedNote != -1 && _conditions.SelectedNote >= DrawingStartIndex && _conditions.SelectedNote < DrawingStartIndex + DisplayedNoteCounter) // if there is another selected note
				{
					DeselectNote(_conditions.SelectedNote);     // deselect it
				}

				if (_gui.Cursor.Position != -2 && _gui.Cursor.Position >= DrawingStartIndex - 1 && _gui.Cursor.Position < DrawingStartIndex + DisplayedNoteCounter) // if there is a selected cursor
				{
					DeselectCursor(_gui.Cursor.Position); // deslect it
				}
				_gui.Cursor.Position = -2; // set indicator to 'cursor not selected', also when it is scrolled out of view

				_conditions.SelectedNote = int.Parse(temp.Name.Substring(4));   // set current selected note to selected

				SelectNote(_conditions.SelectedNote);   // select tapped note

				Update(); // updating buttons
			}

			else if (temp.Name.Substring(0, 4) == "Note")
			{
				if (_conditions.SelectedNote == int.Parse(temp.Name.Substring(4))) return;  // if this note already selesected

				if (_conditions.SelectedNote != -1 && _conditions.SelectedNote >= DrawingStartIndex && _conditions.SelectedNote < DrawingStartIndex + DisplayedNoteCounter) // if there is another selected note
				{
					DeselectNote(_conditions.SelectedNote);     // deselect it
				}

				if (_gui.Cursor.Position != -2 && _gui.Cursor.Position >= DrawingStartIndex - 1 && _gui.Cursor.Position < DrawingStartIndex + DisplayedNoteCounter) // if there is a selected cursor
				{
					DeselectCursor(_gui.Cursor.Position); // deslect it
				}
				_gui.Cursor.Position = -2; // set indicator to 'cursor not selected', also when it is scrolled out of view

				_conditions.SelectedNote = int.Parse(temp.Name.Substring(4));   // set current selected note to selected

				SelectNote(_conditions.SelectedNote);   // select tapped note

				Update(); // updating buttons
			}

			else if (temp.Name.Substring(0, 5) == "Sharp")
			{
				if (_conditions.SelectedNote == int.Parse(temp.Name.Substring(5))) return;  // if this note already selesected

				if (_conditions.SelectedNote != -1 && _conditions.SelectedNote >= DrawingStartIndex && _conditions.SelectedNote < DrawingStartIndex + DisplayedNoteCounter) // if there is another selected note
				{
					DeselectNote(_conditions.SelectedNote);     // deselect it
				}

				if (_gui.Cursor.Position != -2 && _gui.Cursor.Position >= DrawingStartIndex - 1 && _gui.Cursor.Position < DrawingStartIndex + DisplayedNoteCounter) // if there is a selected cursor
				{
					DeselectCursor(_gui.Cursor.Position); // deslect it
				}
				_gui.Cursor.Position = -2; // set indicator to 'cursor not selected', also when it is scrolled out of view

				_conditions.SelectedNote = int.Parse(temp.Name.Substring(5));   // set current selected note to selected

				SelectNote(_conditions.SelectedNote);   // select tapped note

				Update(); // updating buttons
			}
			else if (temp.Name.Substring(0, 6) == "Cursor")
			{
				// Tapping the cursor that is already selected does nothing. Otherwise any selected
				// note is cleared to -1, so only the cursor stays selected.
				if (_gui.Cursor.Position == int.Parse(temp.Name.Substring(6))) return;  // if this cursor position already selected

				if (_gui.Cursor.Position != -2 && _gui.Cursor.Position >= DrawingStartIndex - 1 && _gui.Cursor.Position < DrawingStartIndex + DisplayedNoteCounter) // if there is a selected cursor
				{
					DeselectCursor(_gui.Cursor.Position); // deslect it
				}

				if (_conditions.SelectedNote != -1 && _conditions.SelectedNote >= DrawingStartIndex && _conditions.SelectedNote < DrawingStartIndex + DisplayedNoteCounter) // if there is another selected note
				{
					DeselectNote(_conditions.SelectedNote);     // deselect it
				}
				_conditions.SelectedNote = -1; // set indicator to 'note not selected', also when it is scrolled out of view

				_gui.Cursor.Position = int.Parse(temp.Name.Substring(6));   // set curret position to selected one

				SelectCursor(_gui.Cursor.Position); // select cursor
				Update(); // updating buttons
			}

			else if (temp.Name.Substring(0, 8) == "Staccato")
			{
				if (_conditions.SelectedNote == int.Parse(temp.Name.Substring(8))) return;  // if this note already selesected

				if (_conditions.SelectedNote != -1 && _conditions.SelectedNote >= DrawingStartIndex && _conditions.SelectedNote < DrawingStartIndex + DisplayedNoteCounter) // if there is another selected note
				{
					DeselectNote(_conditions.SelectedNote);     // deselect it
				}

				if (_gui.Cursor.Position != -2 && _gui.Cursor.Position >= DrawingStartIndex - 1 && _gui.Cursor.Position < DrawingStartIndex + DisplayedNoteCounter) // if there is a selected cursor
				{
					DeselectCursor(_gui.Cursor.Position); // deslect it
				}
				_gui.Cursor.Position = -2; // set indicator to 'cursor not selected', also when it is scrolled out of view

				_conditions.SelectedNote = int.Parse(temp.Name.Substring(8));   // set current selected note to selected

				SelectNote(_conditions.SelectedNote);   // select tapped note

				Update(); // updating buttons
			}
		}

		/// <summary>
		/// Saves melody.
		/// </summary>
		/// <param name="sender"></param>
		private void SaveBtnTapEvent(object sender)
		{
			Save();
			Update();
		}

		/// <summary>
		/// Writes the melody to its file on the drive, replacing an older one of that name.
		/// </summary>
		internal void Save()
		{
			string text = _conditions.MelodyBuffer.ToString(_conditions.MelodyBuffer);
			File.WriteAllBytes(_conditions.GetActiveFilePath(), Encoding.UTF8.GetBytes(text));
			_conditions.IsFileSaved = true;
		}

		/// <summary>
		/// Casues removing all notes from melody.
		/// </summary>
		/// <param name="sender"></param>
		private void ClrBtnTapEvent(object sender)
		{
			_conditions.MelodyBuffer.ClearMelody();
			_staffDrawer.ClearMelodyField();
			// The empty melody has no selected note and starts at the field's left edge.
			_conditions.SelectedNote = -1;
			DrawingStartIndex = 0;
			XPos = 43;
			_staffDrawer.DrawMelodyField();
			UpdateScrollBtns();

			_conditions.IsFileSaved = false;
			_gui.Cursor.Position = -1;
			Update();
			ThisWindow.Invalidate();
			SelectCursor(_gui.Cursor.Position);
		}

		/// <summary>
		/// Quits editor window.
		/// </summary>
		/// <param name="sender"></param>
		private void QuitBtnTapEvent(object sender)
		{
			// Unsaved work goes to the confirmation box. Only a saved melody resets the editor
			// state and returns to the main menu. The field is cleared while DrawingStartIndex still
			// names the notes in view; the editor draws it again when it comes back.
			_staffDrawer.ClearMelodyField();
			if (!_conditions.IsFileSaved)
			{
				XPos = 43;
				_gui.CancelQuestionBox.SetToMain();
			}
			else
			{
				_gui.MainMenuWindow.SetToMain();
				_conditions.MelodyBuffer = null; // releases resources
				_conditions.Clipboard = null; // releases resources
				DrawingStartIndex = 0;
				// The cursor is deselected before its Position is reset, because the image is
				// looked up by the old index.
				if (_gui.Cursor.Position != -2) DeselectCursor(_gui.Cursor.Position);
				_conditions.SelectedNote = -1;
				_gui.Cursor.Position = -1;
				XPos = 43;
			}
            
        }

		/// <summary>
		/// Go to note window (not replace mode).
		/// </summary>
		/// <param name="sender"></param>
		private void AddBtnTapEvent(object sender)
		{
			_conditions.ReplaceMenu = false;
			_gui.NoteInputWindow.SetToMain();
		}
		
		/// <summary>
		/// Casues removing of selected note (cursor matters first).
		/// </summary>
		/// <param name="sender"></param>
		private void DelBtnTapEvent(object sender)
		{
			// Cursor k removes note k, the note just before the insert point. With both cursor and
			// note unset, nothing is removed.
			if (_gui.Cursor.Position != -2)
				_conditions.MelodyBuffer.RemoveNote(_gui.Cursor.Position);

			if (_conditions.SelectedNote != -1)
				_conditions.MelodyBuffer.RemoveNote(_conditions.SelectedNote);

			_conditions.IsFileSaved = false;

			_staffDrawer.ClearMelodyField();
			// The first cursor in view removes the note left of the field: the field moves one note
			// left, so the cursor stays in view.
			if (_gui.Cursor.Position != -2 && _gui.Cursor.Position < DrawingStartIndex) DrawingStartIndex--;
			XPos = 43;
			_staffDrawer.DrawMelodyField();
			UpdateScrollBtns();

			ThisWindow.Invalidate();

			if (_gui.Cursor.Position == -1)
				SelectCursor(_gui.Cursor.Position);

			// After deleting before the cursor, the cursor moves back one slot so it stays in
			// front of the same following note.
			if (_gui.Cursor.Position > -1)
			{
				_gui.Cursor.Position -= 1;   // move cursor to the previous note
				SelectCursor(_gui.Cursor.Position);
			}

			// When note 0 is removed, the selection becomes -1 and the cursor moves to the start
			// slot.
			if (_conditions.SelectedNote == 0)
			{
				_conditions.SelectedNote -= 1; // move selected note to the previous note
				_gui.Cursor.Position = -1;
				SelectCursor(_gui.Cursor.Position);

			}

			// A later note selection moves to the previous note, which now holds the position
			// before the deleted one.
			if (_conditions.SelectedNote > 0)
			{
				_conditions.SelectedNote -= 1; // move selected note to the previous note
				SelectNote(_conditions.SelectedNote);
			}

			Update();
		}

		/// <summary>
		/// Causes replace mode of note window.
		/// </summary>
		/// <param name="sender"></param>
		private void ReplBtnTapEvent(object sender)
		{
			_conditions.ReplaceMenu = true;
			_gui.NoteInputWindow.SetToMain();
		}

		/// <summary>
		/// Causes selection between numerical input menu modes ('replace octave' and 'replace bpm').
		/// </summary>
		/// <param name="sender"></param>
		private void BaseOctaveBoxTapEvent(object sender)
		{
			_conditions.BaseOctaveMenu = true;
			_gui.NumericalInputWindow.SetToMain();
		}

		/// <summary>
		/// Plays melody.
		/// </summary>
		/// <param name="sender"></param>
		private void PlayBtnTapEvent(object sender)
		{
			_conditions.MelodyBuffer.PlayMelody();
		}

		/// <summary>
		/// Casues to go input name window.
		/// </summary>
		/// <param name="sender"></param>
		private void NameBoxTapEvent(object sender)
		{
			_gui.NameInputWindow.SetToMain(); 
		}

		/// <summary>
		/// Casues selection between mode of numerical input menu ('replace bpm').
		/// </summary>
		/// <param name="sender"></param>
		private void BpmBoxTapEvent(object sender)
		{
			_conditions.BaseOctaveMenu = false;
			_gui.NumericalInputWindow.SetToMain();
		}

		/// <summary>
		/// Gets width of selected note.
		/// </summary>
		/// <param name="tempNote"></param>
		/// <returns></returns>
		public int NoteWidth(Note tempNote)
		{
			return _staffDrawer.NoteWidth(tempNote);
		}

		/// <summary>
		/// Selects cursor.
		/// </summary>
		/// <param name="idx">cursor idx</param>
		private void SelectCursor(int idx)
		{
			var cursor = (Image) ThisWindow.GetChildByName("Cursor" + idx);
			if (cursor == null) return; // out of view: it is highlighted when it is drawn
			// The selected cursor uses alpha 64 and a deselected one uses alpha 4.
			cursor.Alpha = 64;
			cursor.Invalidate();
		}

        /// <summary>
        /// Deselects selected cursor.
        /// </summary>
        /// <param name="idx">cursor idx</param>
		internal void DeselectCursor(int idx)
		{
			var cursor = (Image) ThisWindow.GetChildByName("Cursor" + idx);
			if (cursor == null) return; // out of view, or the field is cleared

			// The cursor is taken out and the window rendered without it before it is added back
			// faint. A plain alpha change would blend over the old highlight instead of erasing
			// it.
			ThisWindow.RemoveChild(cursor);
			ThisWindow.Render();
			cursor.Alpha = 4;
			ThisWindow.AddChild(cursor);

			cursor.Invalidate();
		}
	}
}
