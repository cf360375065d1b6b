/*
 * Draws the melody in SystemState.MelodyBuffer onto the editor window as a staff of images,
 * starting at EditorWindow.DrawingStartIndex and stopping at the first note that would pass
 * EditorWindow.MelodyFieldBound. DrawMelodyField adds a canvas named Field holding the staff, then
 * lays out cursors and notes left to right, and this class only ever increases the shared
 * EditorWindow.XPos. Each element is a named window child (Note5, Sharp5, Cursor4 and so on).
 * ClearMelodyField rebuilds those names from DrawingStartIndex, DisplayedNoteCounter and _cursors,
 * so it must run before DrawingStartIndex changes or the next draw replaces _cursors.
 */
using System.Collections;
using GHIElectronics.NETMF.Glide;
using GHIElectronics.NETMF.Glide.Display;
using GHIElectronics.NETMF.Glide.UI;
using Microsoft.SPOT;
using Microsoft.SPOT.Presentation.Media;
using Melody_Glider.MelodyContent;

namespace Melody_Glider.GUIContent
{
    internal class StaffDrawer
    {
        private const int MelodyFieldY0 = 71;
        private const int CursorHeight = 88;
        private const int StaffY0 = 87;

        private readonly GUI _gui;
        private readonly EditorWindow _editorWindow;
        private readonly Window _relatedWindow;
        private readonly SystemState _conditions;
        private readonly ArrayList _cursors;

        private readonly Hashtable _durations;
        private readonly Hashtable _pitchLinesY;
        private readonly Hashtable _octaves;


        public StaffDrawer(EditorWindow editorWindow, Window editorcontent, SystemState conditions, GUI gui)
        {
            // Initialize Cursors
            _cursors = new ArrayList();

            var durations = new Hashtable();
            durations.Add(Duration.Full, Resources.GetBitmap(Resources.BitmapResources.fullNoteTh));
            durations.Add(Duration.Half, Resources.GetBitmap(Resources.BitmapResources.halfNoteTh));
            durations.Add(Duration.Quarter, Resources.GetBitmap(Resources.BitmapResources.quarterNoteTh));
            durations.Add(Duration.Eighth, Resources.GetBitmap(Resources.BitmapResources.eighthNoteTh));
            durations.Add(Duration.Sixteenth, Resources.GetBitmap(Resources.BitmapResources.sixteenthNoteTh));
            // A rest key is the duration turned into text with "Rest" appended. Because it is a
            // string, it never collides with the double keys above, and DrawNote and NoteWidth
            // build the same key.
            durations.Add(Duration.Full + "Rest", Resources.GetBitmap(Resources.BitmapResources.fullRestTh));
            durations.Add(Duration.Half + "Rest", Resources.GetBitmap(Resources.BitmapResources.halfRestTh));
            durations.Add(Duration.Quarter + "Rest", Resources.GetBitmap(Resources.BitmapResources.quarterRestTh));
            durations.Add(Duration.Eighth + "Rest", Resources.GetBitmap(Resources.BitmapResources.eighthRestTh));
            durations.Add(Duration.Sixteenth + "Rest", Resources.GetBitmap(Resources.BitmapResources.sixteenthRestTh));
            _durations = durations;


            // Maps each base pitch Symbol to a Y position on the staff; sharpened pitches share
            // the line of their natural. The rest pitch R is drawn at Y 103.
            var pitchLinesY = new Hashtable();
            // Neighbouring naturals are 4 px apart, half the 8 px spacing of the staff lines, so
            // they alternate between line and space. Eb and Bb take the lines of E and B.
            pitchLinesY.Add(Pitch.C, 127);
            pitchLinesY.Add(Pitch.Cs, 127);
            pitchLinesY.Add(Pitch.D, 123);
            pitchLinesY.Add(Pitch.Eb, 119);
            pitchLinesY.Add(Pitch.E, 119);
            pitchLinesY.Add(Pitch.F, 115);
            pitchLinesY.Add(Pitch.Fs, 115);
            pitchLinesY.Add(Pitch.G, 111);
            pitchLinesY.Add(Pitch.Gs, 111);
            pitchLinesY.Add(Pitch.A, 107);
            pitchLinesY.Add(Pitch.Bb, 103);
            pitchLinesY.Add(Pitch.B, 103);
            pitchLinesY.Add(Pitch.R, 103);
            _pitchLinesY = pitchLinesY;


            var octaves = new Hashtable();
            // Y offset per octave shift, with up being negative Y: 28 px is seven 4 px steps.
            // Example: D shifted +1 is drawn at 123 - 28 = 95. Only shifts -1, 0 and 1 have
            // entries; any other shift reads null and the int cast throws.
            octaves.Add(-1, 28);
            octaves.Add(0, 0);
            octaves.Add(1, -28);
            _octaves = octaves;

            _editorWindow = editorWindow;
            _conditions = conditions;
            _relatedWindow = editorcontent;
            _gui = gui;
        }

        // Clears melody field.
        public void ClearMelodyField()
        {
            // Clear staff
            _relatedWindow.RemoveChild(_relatedWindow.GetChildByName("Field"));

            // At this point _cursors still holds the names from the previous draw;
            // DrawMelodyFromBuffer empties it only when the next draw starts.
            foreach (var name in _cursors)
            {
                _relatedWindow.RemoveChild(_relatedWindow.GetChildByName((string)name));
            }

            // Rebuilds the indices of the last draw: with DrawingStartIndex 5 and 3 notes shown, i
            // runs from 4 to 7. Accessory names are tried for every index, whether or not that
            // note had one.
            for (var i = _editorWindow.DrawingStartIndex - 1; i < _editorWindow.DisplayedNoteCounter + _editorWindow.DrawingStartIndex; i++)
            {
                _relatedWindow.RemoveChild(_relatedWindow.GetChildByName("Note" + i));
                _relatedWindow.RemoveChild(_relatedWindow.GetChildByName("Sharp" + i));
                _relatedWindow.RemoveChild(_relatedWindow.GetChildByName("Flat" + i));
                _relatedWindow.RemoveChild(_relatedWindow.GetChildByName("Dot" + i));
                _relatedWindow.RemoveChild(_relatedWindow.GetChildByName("Staccato" + i));
            }

            // Reset so the next DrawNote calls count from zero; DrawMelodyField then reads this
            // count for the progress bar.
            _editorWindow.DisplayedNoteCounter = 0;
        }

        // Draws melody field.
        public void DrawMelodyField()
        {
            // Melody representation of melody
            var bgEditor = GetCanvas();
            _relatedWindow.AddChild(bgEditor);

            // Bordered box at x 40, y 71, 241 by 117 px with square corners, filled white at
            // opacity 224 of 255.
            bgEditor.DrawRectangle(Colors.Black, 1, 40, MelodyFieldY0, 241, 117, 0, 0, Colors.White, 40, MelodyFieldY0, Colors.White, 241, 117, 224);

            // Draw Staff
            for (var i = 0; i < 10; i++)
            {
                if (i >= 1 && i <= 5)
                    bgEditor.DrawLine(Colors.Black, 1, 41, StaffY0 + 8 * (i + 1), EditorWindow.MelodyFieldBound, StaffY0 + 8 * (i + 1));
                else
                    bgEditor.DrawLine(Colors.LightGray, 1, 41, StaffY0 + 8 * (i + 1), EditorWindow.MelodyFieldBound, StaffY0 + 8 * (i + 1));
            }

            bgEditor.Render();

            DrawMelodyFromBuffer(_editorWindow.DrawingStartIndex);
            var progressBar = (ProgressBar)_relatedWindow.GetChildByName("ProgressBar");

            if (_conditions.MelodyBuffer.GetMelody().Count == 0)
            {
                // An empty melody gets maximum 1 and value 0 instead of a maximum of 0.
                progressBar.MaxValue = 1;
                progressBar.Value = 0;
            }
            else
            {
                progressBar.MaxValue = _conditions.MelodyBuffer.GetMelody().Count;
                // Shows how far the drawn notes reach: start index 5 with 8 notes shown in a
                // 20-note melody gives 13 of 20.
                progressBar.Value = _editorWindow.DisplayedNoteCounter + _editorWindow.DrawingStartIndex;
            }

            progressBar.Invalidate();
        }

        private Canvas GetCanvas()
        {
            const int width = 320;
            const int height = 240;

            return new Canvas { Parent = _relatedWindow, X = 0, Y = 0, Width = width, Height = height, Name = "Field" };
        }

        private void DrawMelodyFromBuffer(int startIdx)
        {
            // Remove previous Cursors
            if (_cursors.Count != 0)
                _cursors.Clear();

            // Add beginning cursor: the slot after the note before the first one drawn
            DrawCursor(startIdx - 1);

            // Each note is followed by a cursor named with that note's index, so cursors mark the
            // gaps. Start 0 draws Cursor-1, Note0, Cursor0, Note1, Cursor1 and so on.
            for (var i = startIdx; i < _conditions.MelodyBuffer.GetMelody().Count; i++)
            {
                // A note that does not fit ends the pass, but tap handlers are still attached
                // before returning, so the cursors drawn so far can be tapped.
                if (!DrawNote(((Note)_conditions.MelodyBuffer.GetMelody()[i]), i))
                {
                    InitCursorEvents();
                    return;
                }

                DrawCursor(i);
            }

            InitCursorEvents();
        }

        private bool DrawNote(Note note, int idx)
        {
            // CursorWidth reserves room for the cursor drawn after this note.
            if (_gui.EditorWindow.XPos + NoteWidth(note) + EditorWindow.CursorWidth > EditorWindow.MelodyFieldBound)
                return false;

            // Accidentals are drawn first and advance XPos, so the note image lands to their
            // right. All parts use the pitch line's Y plus the octave offset.
            if (note.IsSharp())
                DrawSharp((int)_pitchLinesY[note.GetPitch().Symbol] + (int)_octaves[note.GetPitch().OctaveShift], idx);

            if (note.IsFlat())
                DrawFlat((int)_pitchLinesY[note.GetPitch().Symbol] + (int)_octaves[note.GetPitch().OctaveShift], idx);

            // Staccato does not advance XPos, so its dot sits at the same X as the note image
            // drawn next.
            if (note.IsStaccato())
                DrawStaccato((int)_pitchLinesY[note.GetPitch().Symbol] + (int)_octaves[note.GetPitch().OctaveShift], idx);

            Bitmap image;

            if (note.IsRest())
                image = (Bitmap)_durations[note.GetDuration() + "Rest"];
            else
                image = (Bitmap)_durations[note.GetDuration()];


            var noteImage = new Image("Note" + idx, 0xff, _gui.EditorWindow.XPos, (int)_pitchLinesY[note.GetPitch().Symbol] + (int)_octaves[note.GetPitch().OctaveShift], image.Width, image.Height);
            noteImage.Bitmap = image;
            noteImage.TapEvent += _gui.EditorWindow.ElementImgTapEvent;

            // The top-left pixel is taken as the background colour and made transparent across the
            // bitmap.
            var resetColor = noteImage.Bitmap.GetPixel(0, 0);
            noteImage.Bitmap.MakeTransparent(resetColor);

            _gui.EditorWindow.XPos += image.Width;

            _relatedWindow.AddChild(noteImage);
            _editorWindow.DisplayedNoteCounter++;

            // Drawn after XPos has moved past the note, so the dot sits to its right.
            if (note.IsDotted())
                DrawDot((int)_pitchLinesY[note.GetPitch().Symbol] + (int)_octaves[note.GetPitch().OctaveShift], idx);

            return true;
        }

        /// <summary>
        /// Predicts the horizontal room DrawNote will take: bitmap width plus 9 for a flat, 13 for
        /// a sharp and 6 for a dot, with nothing for staccato. A dotted sharp whose bitmap is 12 px
        /// wide gives 12 + 13 + 6 = 31.
        /// </summary>
        public int NoteWidth(Note analyzedOne)
        {
            var result = 0;

            Bitmap symbol;

            if (analyzedOne.IsRest())
                symbol = (Bitmap)_durations[analyzedOne.GetDuration() + "Rest"];
            else
                symbol = (Bitmap)_durations[analyzedOne.GetDuration()];

            result += symbol.Width;

            if (analyzedOne.IsFlat())
            {
                result += 9;
            }

            if (analyzedOne.IsSharp())
            {
                result += 13;
            }

            if (analyzedOne.IsDotted())
            {
                result += 6;
            }

            return result;
        }


        private void DrawCursor(int idx)
        {
            // Cursors get alpha 4 against 255 for notes. CursorHeight is both the top Y and the
            // height, so each cursor spans y 88 to 176.
            var cursor = new Image("Cursor" + idx, 0x04, _gui.EditorWindow.XPos, CursorHeight, EditorWindow.CursorWidth, CursorHeight);
            cursor.Bitmap = Resources.GetBitmap(Resources.BitmapResources.cursor);
            _relatedWindow.AddChild(cursor);
            _cursors.Add("Cursor" + idx);

            _editorWindow.XPos += EditorWindow.CursorWidth;
        }

        private void InitCursorEvents()
        {
            // Handlers are attached by name lookup once every cursor of the pass exists.
            foreach (var t in _cursors)
            {
                var cursor = (Image)_relatedWindow.GetChildByName(t.ToString());
                cursor.TapEvent += _gui.EditorWindow.ElementImgTapEvent;
            }
        }

        private void DrawDot(int noteY, int idx)
        {
            var image = Resources.GetBitmap(Resources.BitmapResources.dotTh);

            // Placed 2 px right of XPos and 16 px below the note's top; XPos then moves by the
            // dot's width plus that 2 px gap.
            var dotImage = new Image("Dot" + idx, 0xff, _gui.EditorWindow.XPos + 2, noteY + 16, image.Width, image.Height);
            dotImage.Bitmap = image;

            var resetColor = dotImage.Bitmap.GetPixel(0, 0);
            dotImage.Bitmap.MakeTransparent(resetColor);

            dotImage.TapEvent += _gui.EditorWindow.ElementImgTapEvent;

            _relatedWindow.AddChild(dotImage);

            _gui.EditorWindow.XPos += image.Width + 2;
        }

        private void DrawStaccato(int noteY, int idx)
        {
            var image = Resources.GetBitmap(Resources.BitmapResources.dotTh);

            var dotImage = new Image("Staccato" + idx, 0xff, _gui.EditorWindow.XPos + 4, noteY + 23, image.Width, image.Height);
            dotImage.Bitmap = image;

            var resetColor = dotImage.Bitmap.GetPixel(0, 0);
            dotImage.Bitmap.MakeTransparent(resetColor);

            dotImage.TapEvent += _gui.EditorWindow.ElementImgTapEvent;

            _relatedWindow.AddChild(dotImage);
        }

        private void DrawSharp(int noteY, int idx)
        {
            var image = Resources.GetBitmap(Resources.BitmapResources.sharpTh);

            var sharpImage = new Image("Sharp" + idx, 0xff, _gui.EditorWindow.XPos, noteY + 9, image.Width, image.Height);
            sharpImage.Bitmap = image;

            var resetColor = sharpImage.Bitmap.GetPixel(0, 0);
            sharpImage.Bitmap.MakeTransparent(resetColor);

            sharpImage.TapEvent += _gui.EditorWindow.ElementImgTapEvent;

            _relatedWindow.AddChild(sharpImage);

            _gui.EditorWindow.XPos += image.Width;
        }

        private void DrawFlat(int noteY, int idx)
        {
            var image = Resources.GetBitmap(Resources.BitmapResources.flatTh);

            var flatImage = new Image("Flat" + idx, 0xff, _gui.EditorWindow.XPos, noteY + 5, image.Width, image.Height);
            flatImage.Bitmap = image;

            var resetColor = flatImage.Bitmap.GetPixel(0, 0);
            flatImage.Bitmap.MakeTransparent(resetColor);

            flatImage.TapEvent += _gui.EditorWindow.ElementImgTapEvent;

            _relatedWindow.AddChild(flatImage);

            _gui.EditorWindow.XPos += image.Width;
        }
    }
}
