/*
 * Edits one integer in a shared keypad window that serves either the base octave or the BPM,
 * chosen by BaseOctaveMenu. PrepareToMain loads the starting value and sets which keys are usable.
 * Digit, clear and backspace taps change only _tempValue. OK writes it to MelodyBuffer and marks
 * the file unsaved, while Cancel returns without writing.
 */
using GHIElectronics.NETMF.Glide;
using GHIElectronics.NETMF.Glide.UI;

namespace Melody_Glider.GUIContent {
	class NumericalInputWindow : WindowFrame {
		private readonly GUI _gui;
		private readonly SystemState _conditions;
		/// <summary>
		/// True from each PrepareToMain until the first digit tap in BPM mode.
		/// </summary>
		private bool _firstChange;
		private int _tempValue;
		public NumericalInputWindow(GUI gui, SystemState state) {
			_gui = gui;
			_conditions = state;
		}
		protected override void InitButtons() {
			for (int i = 0; i <= 9; i++) {
				var buttonNumber = (Button)ThisWindow.GetChildByName("Button_" + i);
				buttonNumber.TapEvent += NumBtnTapEvent;
			}
			var buttonOk = (Button)ThisWindow.GetChildByName("OKButton");
			buttonOk.TapEvent += OkBtnTapEvent;
			var buttonCancel = (Button)ThisWindow.GetChildByName("CancelButton");
			buttonCancel.TapEvent += CancelBtnTapEvent;
			var buttonClr = (Button)ThisWindow.GetChildByName("Button_Clear");
			buttonClr.TapEvent += ClrBtnTapEvent;
			var buttonBksp = (Button)ThisWindow.GetChildByName("Button_Backspace");
			buttonBksp.TapEvent += BkspBtnTapEvent;
		}
		private void NumBtnTapEvent(object sender) {
			var button = (Button)sender;
			// The digit follows the seven-character "Button_" prefix, so "Button_5" gives 5.
			var value = int.Parse(button.Name.Substring(7));
			if (_conditions.BaseOctaveMenu) {
				// In octave mode each tap replaces the value, so it stays a single digit.
				_tempValue = value;
			} else {
				// The first digit after opening replaces a zero value but is appended to a loaded
				// value, so a loaded 12 followed by 5 becomes 125. A first 0 clears a loaded value.
				if (_firstChange) {
					if (value == 0) {
						_tempValue = value;
					} else {
						if (_tempValue.ToString().Length == 3) return;
						// A BPM keeps at most three digits: 99 then 5 gives 995, and any further
						// digit is ignored.
						if (_tempValue * 10 + value >= 1000) return;
						_tempValue = _tempValue * 10 + value;
					}
					_firstChange = false;
				} else {
					if (_tempValue.ToString().Length == 3) return;
					if (_tempValue * 10 + value >= 1000) return;
					_tempValue = _tempValue * 10 + value;
				}
			}
			Update();
		}
		private void OkBtnTapEvent(object sender) {
			if (_conditions.BaseOctaveMenu) {
				_conditions.MelodyBuffer.SetBaseOctave(_tempValue);
				_conditions.NewBaseOctave = false;
			} else {
				// Clearing the New flag makes the next opening show the stored value instead of
				// the default.
				_conditions.MelodyBuffer.SetBpm(_tempValue);
				_conditions.NewBpm = false;
			}
			_conditions.IsFileSaved = false;
			_gui.EditorWindow.SetToMain();
		}
		private void CancelBtnTapEvent(object sender) {
			_gui.EditorWindow.SetToMain();
		}
		private void ClrBtnTapEvent(object sender) {
			if (_tempValue.ToString().Length == 0) return;
			_tempValue = 0;
			Update();
		}
		private void BkspBtnTapEvent(object sender) {
			if (_tempValue.ToString().Length == 0) return;
			// Integer division drops the last digit, so 125 becomes 12, and 5 becomes 0, which
			// disables OK.
			_tempValue = _tempValue / 10;
			Update();
		}
		private void Update() {
			var textBox = (TextBox)ThisWindow.GetChildByName("ValueBox");
			textBox.Text = _tempValue.ToString();
			textBox.Invalidate();
			// OK is allowed only for a nonzero value.
			if (_tempValue != 0) _gui.EnableButton("OKButton", ThisWindow);
			if (_tempValue == 0) _gui.DisableButton("OKButton", ThisWindow);
		}
		protected override void PrepareToMain() {
			var textBoxNum = (TextBox)ThisWindow.GetChildByName("ValueBox");
			// In octave mode, Clear, Backspace, 0 and 9 are disabled, so taps can only pick an
			// octave from 1 to 8.
			if (_conditions.BaseOctaveMenu) {
				if (_conditions.NewBaseOctave) {
					textBoxNum.Text = "4";
					_tempValue = 4;
				} else {
					textBoxNum.Text = _conditions.MelodyBuffer.GetBaseOctave().ToString();
					_tempValue = _conditions.MelodyBuffer.GetBaseOctave();
				}
				textBoxNum.Invalidate();
				DisableButtons();
			} else {
				if (_conditions.NewBpm) {
					textBoxNum.Text = "0";
					_tempValue = 0;
				} else {
					textBoxNum.Text = _conditions.MelodyBuffer.GetBpm().ToString();
					_tempValue = _conditions.MelodyBuffer.GetBpm();
				}
				textBoxNum.Invalidate();
				if (_tempValue == 0) _gui.DisableButton("OKButton", ThisWindow);
				// The window is shared, so BPM mode re-enables the keys that octave mode disabled.
				EnableButtons();
			}
			// Covers both modes, since octave mode never disables OK itself.
			if (_tempValue != 0) _gui.EnableButton("OKButton", ThisWindow);
			_firstChange = true;
		}
		private void EnableButtons() {
			_gui.EnableButton("Button_Clear", ThisWindow);
			_gui.EnableButton("Button_Backspace", ThisWindow);
			_gui.EnableButton("Button_0", ThisWindow);
			_gui.EnableButton("Button_9", ThisWindow);
		}
		private void DisableButtons() {
			_gui.DisableButton("Button_Clear", ThisWindow);
			_gui.DisableButton("Button_Backspace", ThisWindow);
			_gui.DisableButton("Button_0", ThisWindow);
			_gui.DisableButton("Button_9", ThisWindow);
		}
	}
}
