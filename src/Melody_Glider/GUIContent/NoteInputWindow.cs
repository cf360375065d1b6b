/*
 * Lets the user build one note or rest, then either insert it after the editor's cursor or replace
 * the selected note in the melody buffer. After the layout is loaded, SophisticatedInit sets the
 * default selection and draws the staff with its 21 tappable pitch positions. InitButtons then
 * loads the toggle bitmaps and wires the tap handlers. Each SetToMain runs PrepareToMain, which
 * copies the selected note's data in when replacing, then Update, which enables only the controls
 * valid for the current note or rest and pitch. OK writes the result to the buffer, returns to the
 * editor and resets the selection.
 */
using System.Collections;
using GHIElectronics.NETMF.Glide;
using GHIElectronics.NETMF.Glide.UI;
using Melody_Glider.MelodyContent;
using Microsoft.SPOT.Presentation.Media;

namespace Melody_Glider.GUIContent
{
// klasa za GUI dela programa v katerem se obrestuje vstavljanje in spreminjanje ter odstranjevanje not
    internal class NoteInputWindow : WindowFrame
    {
        /// <summary>
        /// Gives access to the editor window and cursor, and enables or disables images in this
        /// window.
        /// </summary>
        private readonly GUI _gui;
        /// <summary>
        /// Shared state: ReplaceMenu chooses replace or insert, SelectedNote is the note to
        /// replace, MelodyBuffer receives the result, and IsFileSaved is cleared on OK.
        /// </summary>
        private readonly SystemState _conditions;
        /// <summary>
        /// Rebuilt from the current flags on every OK tap.
        /// </summary>
        private Note _tempNote;
        /// <summary>
        /// True while the highlighted duration image name ends in "Note", false for "Rest"; decides
        /// whether OK builds a pitch or a rest.
        /// </summary>
        private bool _isNote;
        private bool _sharp;
        private bool _flat;
        private bool _staccato;
        private bool _dotted;
        private bool _ligature;
        /// <summary>
        /// These two record whether Update barred each accidental for the current pitch, so the
        /// sharp and flat tap handlers never re-enable one the pitch does not allow.
        /// </summary>
        private bool _flatDisabled;
        private bool _sharpDisabled;
        
        /// <summary>
        /// Lets Update loop over the 21 pitch images only when their enabled state actually has to
        /// change.
        /// </summary>
        private bool _pitchEnabled;
        
        /// <summary>
        /// Name of the highlighted duration image, e.g. "quarterRest".
        /// </summary>
        private string _selectedImage;
        /// <summary>
        /// One of "Note0" to "Note20"; the number after the four-letter prefix is the pitch index
        /// used throughout.
        /// </summary>
        private string _selectedPitch;
        /// <summary>
        /// Duration name without its "Note"/"Rest" suffix, e.g. "quarter", used as the key into
        /// Duration.Durations.
        /// </summary>
        private string _selectedNoteDuration;
        /// <summary>
        /// Indexed by pitch index mod 7, so Note16 gives 16 % 7 = 2, "E".
        /// </summary>
        private static readonly string[] NoteSymbols = {"C", "D", "E", "F", "G", "A", "B"};
        /// <summary>
        /// Names of the ten duration images in the layout; each is also a key in _imageResources.
        /// </summary>
        private readonly string[] _noteNames =
        {
            "fullNote", "halfNote", "quarterNote", "eighthNote", "sixteenthNote", "fullRest", "halfRest", "quarterRest",
            "eighthRest", "sixteenthRest"
        };
        /// <summary>
        /// Every toggleable image needs a plain key and a "_1" key for its selected look, because
        /// ToggleImage builds the selected key by appending "_1".
        /// </summary>
        private readonly Hashtable _imageResources = new Hashtable
        {
            //host of images which can be toggled or simply serve as information to user
            {"fullNote",Resources.BitmapResources.fullNote},
            {"fullNote_1",Resources.BitmapResources.fullNote_1},
            {"halfNote",Resources.BitmapResources.halfNote},
            {"halfNote_1",Resources.BitmapResources.halfNote_1},
            {"quarterNote",Resources.BitmapResources.quarterNote},
            {"quarterNote_1",Resources.BitmapResources.quarterNote_1},
            {"eighthNote",Resources.BitmapResources.eighthNote},
            {"eighthNote_1",Resources.BitmapResources.eighthNote_1},
            {"sixteenthNote",Resources.BitmapResources.sixteenthNote},
            {"sixteenthNote_1",Resources.BitmapResources.sixteenthNote_1},
            {"fullRest",Resources.BitmapResources.fullRest},
            {"fullRest_1",Resources.BitmapResources.fullRest_1},
            {"halfRest",Resources.BitmapResources.halfRest},
            {"halfRest_1",Resources.BitmapResources.halfRest_1},
            {"quarterRest",Resources.BitmapResources.quarterRest},
            {"quarterRest_1",Resources.BitmapResources.quarterRest_1},
            {"eighthRest",Resources.BitmapResources.eighthRest},
            {"eighthRest_1",Resources.BitmapResources.eighthRest_1},
            {"sixteenthRest",Resources.BitmapResources.sixteenthRest},
            {"sixteenthRest_1",Resources.BitmapResources.sixteenthRest_1},
            {"sharp",Resources.BitmapResources.sharp},
            {"sharp_1",Resources.BitmapResources.sharp_1},
            {"flat",Resources.BitmapResources.flat},
            {"flat_1",Resources.BitmapResources.flat_1},
            {"dotted",Resources.BitmapResources.dotted},
            {"dotted_1",Resources.BitmapResources.dotted_1},
            {"staccato",Resources.BitmapResources.staccato},
            {"staccato_1",Resources.BitmapResources.staccato_1},
            {"ligature",Resources.BitmapResources.ligature},
            {"ligature_1",Resources.BitmapResources.ligature_1}
        };
        /// <summary>
        /// Keys are doubles compared by exact value, so a looked-up Symbol must be one of these
        /// pitches or the cast in LoadSelectedNoteData fails on null.
        /// </summary>
        private readonly Hashtable _pitches = new Hashtable
        {//frequencies of the twelve notes in the lowest octave, mapped to staff positions
            {Pitch.C, 7},
            {Pitch.Cs, 7},
            {Pitch.D, 8},
            {Pitch.Eb, 9},
            {Pitch.E, 9},
            {Pitch.F, 10},
            {Pitch.Fs, 10},
            {Pitch.G, 11},
            {Pitch.Gs, 11},
            {Pitch.A, 12},
            {Pitch.Bb, 13},
            {Pitch.B, 13}
        };
      
        /// <summary>
        /// Only stores references; the window does not exist until Initialize loads the layout.
        /// </summary>
        public NoteInputWindow(GUI gui,SystemState state)
        {
            _gui = gui;
            _conditions = state;
        }

        /// <summary>
        /// Default is a whole note at Note7, whose index 7 gives C with octave shift 0, with no
        /// marks or accidentals.
        /// </summary>
        protected override void SophisticatedInit()
        {
            _selectedImage = "fullNote";
            _selectedNoteDuration = "full";
            _selectedPitch = "Note7";
            _isNote = true;
            _sharp = false;
            _flat = false;
            _staccato = false;
            _dotted = false;
            _ligature = false;
            _pitchEnabled = true;
            _sharpDisabled = false;
            _flatDisabled = false;
            Draw();
        }

        /// <summary>
        /// Children are added in order: staff background, then lines, then pitch images, so each
        /// later one is drawn over the earlier ones.
        /// </summary>
        private void Draw()
        {
            //draws used layout elements
            var staff = GetCanvas();
            staff.Name = "Staff";
            ThisWindow.AddChild(staff);

            // The staff area spans x 40 to 280. The scroll checks in OkBtnTapEvent use the editor's
            // MelodyFieldBound, 279, as their right limit.
            staff.DrawRectangle(Colors.Black, 1, 40, 90, 241, 89, 0, 0, Colors.White, 40, 90, Colors.White, 241, 89, 224);
            DrawLines();
            
            DrawPitches();
        }
        /// <summary>
        /// Each call makes a new full-screen 320x240 canvas at the origin.
        /// </summary>
        private Canvas GetCanvas()
        {
            return new Canvas
                                {
                                    Parent = ThisWindow,
                                    X = 0,
                                    Y = 0,
                                    Width = 320,
                                    Height = 240
                                };
        }
       
        private void DrawLines()
        {
            var lines = GetCanvas();
            lines.Name = "Lines";
            ThisWindow.AddChild(lines);

            // Line y is 90 + 8*(i+1), so i=0 gives 98 and i=9 gives 170; only i 1 to 5 (y 106 to
            // 138) are drawn black.
            for (int i = 0; i < 10; i++)
            {
                if (i>=1 && i<=5)//the ones in use
                lines.DrawLine(Colors.Black, 1, 41, 90 + 8 * (i + 1), 279, 90 + 8 * (i + 1));
                
                else//those outside play range
                lines.DrawLine(Colors.LightGray, 1, 41, 90 + 8 * (i + 1), 279, 90 + 8 * (i + 1));
            }
        }
        private void DrawPitches()
        {//selectable pitch positions on the staff
            // Three octaves of seven letters: index i takes letter i % 7, column x = 24*(i%7) + 81
            // and y = 171 - 4*i, rising 4 px per step, half the 8 px line spacing. Note16 lands at
            // x 129, y 107. The 255 argument is the image alpha that the enable and disable
            // methods change.
            for (int i = 0; i < 21; i++)
            {
                var pitch = new Image("Note" + i, 255, 24*(i%7) + 81, 171-4*i, 28, 16)
                                {
                                    Bitmap = Resources.GetBitmap(Resources.BitmapResources.note)
                                };
                // The colour at pixel (1,1) becomes transparent; TogglePitch uses the same pixel
                // so swapped bitmaps keep their look.
                Color col = pitch.Bitmap.GetPixel(1, 1);
                pitch.Bitmap.MakeTransparent(col);
                
                ThisWindow.AddChild(pitch);
            }
        }

        /// <summary>
        /// Runs from SetToMain before this window becomes main. Loading must come before Update so
        /// accidentals are checked against the loaded pitch, and the toggles come last so the
        /// loaded selection is highlighted.
        /// </summary>
        protected override void PrepareToMain()
        {
            if (_conditions.ReplaceMenu)
                LoadSelectedNoteData();
            Update();
            TogglePitch(_selectedPitch, true);
            ToggleImage(_selectedImage, true);
        }

        /// <summary>
        /// Copies the note at SelectedNote into the flags, highlighting each mark found. The flags
        /// are set directly, and Update afterwards clears whatever the pitch does not allow. This
        /// relies on Reset having cleared the previous selection.
        /// </summary>
        private void LoadSelectedNoteData()
        {
            Note selected = _conditions.MelodyBuffer.GetNote(_conditions.SelectedNote);
            
            if (selected.IsFlat())
            {
                _flat = true;
                ToggleImage("flat", true);
            }
            if (selected.IsSharp())
            {
                _sharp = true;
                ToggleImage("sharp", true);
            }
            if (selected.IsLigature())
            {
                _ligature = true;
                ToggleImage("ligature", true);
            }
            if (selected.IsDotted())
            {
                _dotted = true;
                ToggleImage("dotted", true);
            }
            if (selected.IsStaccato())
            {
                _staccato = true;
                ToggleImage("staccato", true);
            }
            // A rest keeps the default Note7, since Update disables pitch selection for rests.
            if (selected.IsRest())
            {
                _isNote = false;
                _selectedPitch = "Note7";
                // Duration.Durations maps the duration value to its name here, e.g. "quarter" plus
                // "Rest" gives "quarterRest", one of _noteNames.
                _selectedImage = (string)Duration.Durations[selected.GetDuration()] + "Rest";
            }
            else
            {
                _isNote = true;
                // Symbol E with OctaveShift 1 gives 9 + 7 = 16, "Note16". Accidentals share their
                // natural's index, e.g. Cs maps to 7 like C, and the sharp flag carries the
                // difference.
                _selectedPitch = "Note" + ((int)_pitches[selected.GetPitch().Symbol] + 7*(selected.GetPitch().OctaveShift));
                _selectedImage = (string)Duration.Durations[selected.GetDuration()] + "Note";
            }
            
            // Kept as a name so OK can turn it back into a duration value.
            _selectedNoteDuration = (string)Duration.Durations[selected.GetDuration()];
        }

        /// <summary>
        /// Recomputes which controls may be tapped for the current selection, clearing any chosen
        /// mark that becomes invalid.
        /// </summary>
        private void Update()
        {
            if (_isNote) 
            {           
                if (!_pitchEnabled) 
                    EnablePitchSelection();
                // Staccato excludes dotted and ligature, so each side is offered only while the
                // other is off; a replaced note brings its marks in with it.
                if (!_staccato) 
                     _gui.EnableImage("dotted",ThisWindow);
                else _gui.DisableImage("dotted",ThisWindow);
                if (!_staccato) 
                     _gui.EnableImage("ligature",ThisWindow);
                else _gui.DisableImage("ligature",ThisWindow);
                if (!(_dotted || _ligature))
                     _gui.EnableImage("staccato",ThisWindow);
                else _gui.DisableImage("staccato",ThisWindow);

                // The switch is on the letter index. C, F and G (0, 3, 4) allow only sharp; E and
                // B (2, 6) only flat; D and A (1, 5) neither. This matches the five accidentals in
                // _pitches. Moving from Note7 with sharp to Note8 (D) hits case 1 and drops the
                // sharp.
                switch (int.Parse(_selectedPitch.Substring(4)) % 7)
                {

                    case 0:
                        _gui.EnableImage("sharp",ThisWindow);
                        _sharpDisabled = false;

                        _gui.DisableImage("flat",ThisWindow);
                        _flatDisabled = true;
                        if (_flat)
                        { ToggleImage("flat", false);
                          _flat = false;
                        }
                        break;

                    case 1:
                        _gui.DisableImage("sharp",ThisWindow);
                        _sharpDisabled = true;
                        if (_sharp)
                        {ToggleImage("sharp", false);
                         _sharp = false;
                        }

                        _gui.DisableImage("flat",ThisWindow);
                        _flatDisabled = true;
                        if (_flat)
                        {
                            ToggleImage("flat", false);
                            _flat = false;
                        }

                        break;

                    case 2:
                        _gui.EnableImage("flat",ThisWindow);
                        _flatDisabled = false;
                        _gui.DisableImage("sharp",ThisWindow);
                        _sharpDisabled = true;
                        if (_sharp)
                        {
                            ToggleImage("sharp", false);
                           _sharp = false;
                        }
                      
                        break;

                    case 3:
                        _gui.EnableImage("sharp",ThisWindow);
                        _sharpDisabled = false;
                        _gui.DisableImage("flat",ThisWindow);
                        _flatDisabled = true;
                        if (_flat)
                        {
                            ToggleImage("flat", false);
                           _flat = false;
                        }
                        break;

                    case 4:
                        _gui.EnableImage("sharp",ThisWindow);
                        _sharpDisabled = false;
                        _gui.DisableImage("flat",ThisWindow);
                        _flatDisabled = true;
                        if (_flat)
                        {
                            ToggleImage("flat", false);
                           _flat = false;
                        }
                        break;

                    case 5:
                        _gui.DisableImage("sharp",ThisWindow);
                        _sharpDisabled = true;
                        if (_sharp)
                        {
                            ToggleImage("sharp", false);
                            _sharp = false;
                        }

                        _gui.DisableImage("flat",ThisWindow);
                        _flatDisabled = true;
                        if (_flat)
                        {
                            ToggleImage("flat", false);
                           _flat = false;
                        }
                        
                        break;

                    case 6:
                        _gui.EnableImage("flat",ThisWindow);
                        _flatDisabled = false;
                        _gui.DisableImage("sharp",ThisWindow);
                        _sharpDisabled = true;
                        if (_sharp)
                        {
                            ToggleImage("sharp", false);
                            _sharp = false;
                        }
                        
                        break;
                }
            }
            else
            {
                // Rests have no pitch or accidentals: pitch images are dimmed, staccato and both
                // accidentals are cleared and disabled, and dotted and ligature stay available.
                if (_pitchEnabled) 
                    DisablePitchSelection();
                _gui.EnableImage("dotted",ThisWindow);
                _gui.EnableImage("ligature",ThisWindow);
                if (_staccato)
                {
                    ToggleImage("staccato", false);
                    _staccato = false;
                }
                _gui.DisableImage("staccato",ThisWindow);

                if (_flat)
                {
                    ToggleImage("flat",false);
                    _flat = false;
                    _flatDisabled = true;
                }
                _gui.DisableImage("flat",ThisWindow);

                if (_sharp)
                {
                    ToggleImage("sharp",false);
                    _sharp = false;
                    _sharpDisabled = true;
                }
                _gui.DisableImage("sharp",ThisWindow);
            }
        }

        /// <summary>
        /// Disabled pitch images are dimmed to alpha 64. The window is invalidated only when it is
        /// main; from PrepareToMain it is not yet main, so the changes are only stored on the
        /// images.
        /// </summary>
        private void DisablePitchSelection()
        {
            for (int i = 0; i < 21; i++)
            {
                var pitchImg = (Image)ThisWindow.GetChildByName("Note" + i);
                pitchImg.Enabled = false;
                pitchImg.Alpha = 64;
            }
            _pitchEnabled = false;
            if (Glide.MainWindow == ThisWindow)
                ThisWindow.Invalidate();
        }

        private void EnablePitchSelection()
        {
            for (int i = 0; i < 21; i++)
            {
                var pitchImg = (Image)ThisWindow.GetChildByName("Note" + i);
                pitchImg.Enabled = true;
                pitchImg.Alpha = 255;
            }
            _pitchEnabled = true;
            if (Glide.MainWindow == ThisWindow)
                ThisWindow.Invalidate();
        }
        
        /// <summary>
        /// Runs once after SophisticatedInit. Every name looked up must exist in the layout, or the
        /// following member access fails on null.
        /// </summary>
        protected override void InitButtons()
        {
            Color color;//transparent color placeholder
            for (int i = 0; i < _noteNames.Length; i++)
            {
                var durImg = (Image)ThisWindow.GetChildByName(_noteNames[i]);
                // Starts each duration image on its unselected bitmap; its corner pixel colour
                // becomes transparent.
                durImg.Bitmap = Resources.GetBitmap((Resources.BitmapResources)_imageResources[_noteNames[i]]);
                color = durImg.Bitmap.GetPixel(0, 0);
                durImg.Bitmap.MakeTransparent(color);
                durImg.TapEvent+=NoteTapEvent;
            }
            var sharpImg = (Image)ThisWindow.GetChildByName("sharp");
            sharpImg.Bitmap = Resources.GetBitmap(Resources.BitmapResources.sharp);
            color = sharpImg.Bitmap.GetPixel(0, 0);
            sharpImg.Bitmap.MakeTransparent(color);
            sharpImg.TapEvent += SharpImgTapEvent;

            var flatImg = (Image)ThisWindow.GetChildByName("flat");
            flatImg.Bitmap = Resources.GetBitmap(Resources.BitmapResources.flat);
            color = flatImg.Bitmap.GetPixel(0, 0);
            flatImg.Bitmap.MakeTransparent(color);
            flatImg.TapEvent += FlatImgTapEvent;

            var dotImg = (Image)ThisWindow.GetChildByName("dotted");
            dotImg.Bitmap = Resources.GetBitmap(Resources.BitmapResources.dotted);
            color = dotImg.Bitmap.GetPixel(0, 0);
            dotImg.Bitmap.MakeTransparent(color);
            dotImg.TapEvent += DottedImgTapEvent;

            var staccatoImg = (Image)ThisWindow.GetChildByName("staccato");
            staccatoImg.Bitmap = Resources.GetBitmap(Resources.BitmapResources.staccato);
            color = staccatoImg.Bitmap.GetPixel(0, 0);
            staccatoImg.Bitmap.MakeTransparent(color);
            staccatoImg.TapEvent += StaccatoImgTapEvent;

            var ligatureImg = (Image)ThisWindow.GetChildByName("ligature");
            ligatureImg.Bitmap = Resources.GetBitmap(Resources.BitmapResources.ligature);
            color = ligatureImg.Bitmap.GetPixel(0, 0);
            ligatureImg.Bitmap.MakeTransparent(color);
            ligatureImg.TapEvent += LigatureImgTapEvent;


            var okButton = (Button)ThisWindow.GetChildByName("OKButton");//confirm selection
            okButton.TapEvent += OkBtnTapEvent;

            var cancelButton = (Button)ThisWindow.GetChildByName("CancelButton");//Cancel selection
            cancelButton.TapEvent += CancelBtnTapEvent;

            // All 21 pitch images share one handler, which tells them apart by the sender's Name.
            for (int i = 0; i < 21; i++)//input for notes
            {
                var selectableNotes = (Image)ThisWindow.GetChildByName("Note" + i);
                selectableNotes.TapEvent += PitchTapEvent;
            }
               
        }

        /// <summary>
        /// The last four characters decide note or rest, and the rest of the name is the duration,
        /// e.g. "eighthRest" gives "eighth" and a rest. Tapping the highlighted image again changes
        /// nothing, and the old highlight is cleared before the name is replaced.
        /// </summary>
        private void NoteTapEvent(object sender)
        {
            var selected = (Image)sender;
            _isNote = selected.Name.Substring(selected.Name.Length - 4) == "Note";//determine if note or rest
            if (_selectedImage == selected.Name) return; //we dont wont redundant toggling

            ToggleImage(_selectedImage,false);

            _selectedImage = selected.Name;
            _selectedNoteDuration = selected.Name.Substring(0, selected.Name.Length - 4);

            ToggleImage(_selectedImage, true);
            Update();
        }
        /// <summary>
        /// Same pattern as NoteTapEvent; Update then revalidates the accidentals for the new
        /// letter.
        /// </summary>
        private void PitchTapEvent(object sender)
        {
            var selected = (Image) sender;

            if (_selectedPitch == selected.Name) return;

            TogglePitch(_selectedPitch, false);
            _selectedPitch = selected.Name;
            TogglePitch(_selectedPitch, true);

            Update();
        }

        /// <summary>
        /// Ligature excludes staccato. Staccato is disabled or re-enabled only for a note with no
        /// dot, because a dot already keeps it disabled and Update keeps it disabled for rests.
        /// </summary>
        private void LigatureImgTapEvent(object sender)
        {
            _ligature = !_ligature;
            if (_ligature)
            {
                if (_staccato) { ToggleImage("staccato", false); _staccato = false; }                
                ToggleImage("ligature", true);
                if (!_dotted && _isNote) _gui.DisableImage("staccato",ThisWindow);
            }
            else
            {
                ToggleImage("ligature", false);
                if (!_dotted && _isNote) _gui.EnableImage("staccato", ThisWindow);
            }
        }

        /// <summary>
        /// Only tappable for notes. Turning it on clears and disables both ligature and dotted;
        /// turning it off makes both available again.
        /// </summary>
        private void StaccatoImgTapEvent(object sender)
        {
            _staccato = !_staccato;
            if (_staccato)
            {
                if (_ligature) { ToggleImage("ligature", false); _ligature = false; }
                _gui.DisableImage("ligature", ThisWindow);
                if (_dotted) { ToggleImage("dotted", false); _dotted = false; }                
                _gui.DisableImage("dotted", ThisWindow);
                ToggleImage("staccato",true);
               
            }
            else
            {
                _gui.EnableImage("ligature", ThisWindow);
                _gui.EnableImage("dotted", ThisWindow);
                ToggleImage("staccato",false);
            }
        }

        /// <summary>
        /// Mirrors LigatureImgTapEvent with the roles of dotted and ligature swapped.
        /// </summary>
        private void DottedImgTapEvent(object sender)
        {
            _dotted = !_dotted;
            if (_dotted)
            {
                if (_staccato) { ToggleImage("staccato", false); _staccato = false; }
                ToggleImage("dotted",true);
                if (!_ligature && _isNote) _gui.DisableImage("staccato", ThisWindow);

            }
            else
            {
                ToggleImage("dotted",false);
                if (!_ligature && _isNote) _gui.EnableImage("staccato", ThisWindow);
            }
        }

        private void FlatImgTapEvent(object sender)
        {
            _flat = !_flat;
            if (_flat)
            {
                // Sharp and flat exclude each other. Clearing flat below re-enables sharp only if
                // the current pitch allows it.
                _gui.DisableImage("sharp", ThisWindow);
                ToggleImage("flat",true);
            }
            else
            {
                if (!_sharpDisabled) _gui.EnableImage("sharp", ThisWindow);
                ToggleImage("flat",false);
            }
        }

        /// <summary>
        /// Mirrors FlatImgTapEvent; _flatDisabled keeps flat off for pitches where Update barred
        /// it.
        /// </summary>
        private void SharpImgTapEvent(object sender)
        {
            _sharp = !_sharp;
            if (_sharp)
            {
                _gui.DisableImage("flat", ThisWindow);
                ToggleImage("sharp",true);
            }
            else
            {
                if (!_flatDisabled) _gui.EnableImage("flat", ThisWindow);
                ToggleImage("sharp",false);
            }
        }
        /// <summary>
        /// Leaves the melody buffer untouched.
        /// </summary>
        private void CancelBtnTapEvent(object sender)
        {         
            _gui.EditorWindow.SetToMain();
            Reset();
        }

        /// <summary>
        /// Each highlight is cleared before its name is overwritten, or the old image would stay
        /// selected. _pitchEnabled and the two disabled flags are left alone, because the next
        /// PrepareToMain's Update recomputes them.
        /// </summary>
        private void Reset()
        {
            ToggleImage(_selectedImage, false);
            _selectedImage = "fullNote";
            _selectedNoteDuration = "full";
            TogglePitch(_selectedPitch, false);
            _selectedPitch = "Note7";
            _isNote = true;
            if (_sharp)
            {
                ToggleImage("sharp", false);
                _sharp = false;
            }
            if (_flat)
            {
                ToggleImage("flat", false);
                _flat = false;
            }
            if(_staccato)
            {
                ToggleImage("staccato", false);
                _staccato = false;
            }
            if (_dotted)
            {
                ToggleImage("dotted", false);
                _dotted = false;
            }
            if (_ligature)
            {
                ToggleImage("ligature", false);
                _ligature = false;
            }
        }
        private void OkBtnTapEvent(object sender)
        {
            // Duration comes from the name through Duration.Durations, e.g. "quarter" is looked up
            // and cast to double.
            _tempNote = new Note(null, 0, _ligature, _dotted, _staccato);
            _tempNote.SetDuration((double)Duration.Durations[_selectedNoteDuration]);

            if (_isNote)
            {
                // Index 0-6 gives octave shift -1, 7-13 gives 0, and 14-20 gives 1; Note16 gives
                // shift 1 with letter E.
                int octaveShift = 0;
                if (int.Parse(_selectedPitch.Substring(4)) < 7) octaveShift = -1;
                if (int.Parse(_selectedPitch.Substring(4)) >= 7 && int.Parse(_selectedPitch.Substring(4)) < 14)
                    octaveShift = 0;
                if (int.Parse(_selectedPitch.Substring(4)) >= 14) octaveShift = 1;
                // The Pitch.Symbols key is the letter plus "#" or "b", e.g. "F#" or "Bb".
                string modifier = "";
                if (_sharp) modifier = "#";
                if (_flat) modifier = "b";
                _tempNote.SetPitch(new Pitch((double) Pitch.Symbols[NoteSymbols[int.Parse(_selectedPitch.Substring(4)) %7] + modifier],octaveShift));
            }
            else
            {
                // Rests use the "R" symbol at octave shift 0.
                _tempNote.SetPitch(new Pitch((double) Pitch.Symbols["R"],0));
            }

            if (_conditions.ReplaceMenu)
            {
                // After writing the note, the view scrolls by one note when the edited note is the
                // last one drawn (index minus DrawingStartIndex equals DisplayedNoteCounter - 1)
                // and XPos plus the new note's width plus the cursor width passes
                // MelodyFieldBound.
                _conditions.MelodyBuffer.ReplaceNote(_tempNote, _conditions.SelectedNote); 
                
                //ensuring smooth window adjusting
                if(_conditions.SelectedNote-_gui.EditorWindow.DrawingStartIndex == _gui.EditorWindow.DisplayedNoteCounter-1
                    && _gui.EditorWindow.XPos + _gui.EditorWindow.NoteWidth(_tempNote) + EditorWindow.CursorWidth > EditorWindow.MelodyFieldBound)
                _gui.EditorWindow.DrawingStartIndex += 1; //this one moves the window
            }
            else 
            {
                // Inserts after the cursor at Position + 1; a cursor at -1 on an empty melody
                // inserts at 0.
                if (_gui.Cursor.Position == -1 && _conditions.MelodyBuffer.GetMelody().Count == 0)
                    _conditions.MelodyBuffer.InsertNote(_tempNote, 0);
                else 
                _conditions.MelodyBuffer.InsertNote(_tempNote, _gui.Cursor.Position + 1);
                //ensuring smooth window adjusting
                if (_gui.Cursor.Position - _gui.EditorWindow.DrawingStartIndex == _gui.EditorWindow.DisplayedNoteCounter - 1
                    && _gui.EditorWindow.XPos + _gui.EditorWindow.NoteWidth(_tempNote) + EditorWindow.CursorWidth > EditorWindow.MelodyFieldBound)
                    _gui.EditorWindow.DrawingStartIndex += 1; //this one makes the editor window adjustment           
                // The cursor advances only after the scroll check, which uses its position from
                // before the insert.
                _gui.Cursor.AdvanceCursor();          
            }
            // Any confirmed insert or replace marks the melody unsaved.
            _conditions.IsFileSaved = false;
            // The editor becomes main before Reset, so Reset's toggles run while this window is
            // not the main one.
            _gui.EditorWindow.SetToMain();
            Reset();          
        }
      
        /// <summary>
        /// Swaps between the base bitmap and its "_1" selected variant. FillRect repaints the
        /// image's rectangle first, because the new bitmap has transparent parts.
        /// </summary>
        private void ToggleImage(string imageName,bool select)
        {
            var image = (Image)ThisWindow.GetChildByName(imageName);
            image.Bitmap = Resources.GetBitmap(select?(Resources.BitmapResources)_imageResources[imageName+"_1"]
                :(Resources.BitmapResources)_imageResources[imageName]);
            ThisWindow.FillRect(image.Rect);
            Color color = image.Bitmap.GetPixel(0, 0);
            image.Bitmap.MakeTransparent(color);
            image.Invalidate();
        }
       
        /// <summary>
        /// Unlike ToggleImage there is no FillRect; both pitch bitmaps take transparency from pixel
        /// (1,1), as in DrawPitches.
        /// </summary>
        private void TogglePitch(string imageName,bool select)
        {
            var image = (Image)ThisWindow.GetChildByName(imageName);
            image.Bitmap = Resources.GetBitmap(select? Resources.BitmapResources.note_1: Resources.BitmapResources.note);           
            Color color = image.Bitmap.GetPixel(1, 1);
            image.Bitmap.MakeTransparent(color);
            image.Invalidate();
        }
   }
}
