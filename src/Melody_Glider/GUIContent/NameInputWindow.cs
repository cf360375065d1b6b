/*
 * Provides an on-screen keyboard for entering a melody name of up to 16 characters, which stays in
 * a working copy until OK is tapped. When the window opens, the copy starts empty if the shared
 * state asks for a new name, and otherwise starts from the active file name. Each key edits the
 * copy, and Update then redraws the text box and enables OK only while the copy is non-empty. OK
 * writes the copy back as the active file name, clears the new-name flag and marks the file
 * unsaved before returning to the editor; Cancel returns without changing the state.
 */
using GHIElectronics.NETMF.Glide;
using GHIElectronics.NETMF.Glide.UI;

namespace Melody_Glider.GUIContent
{
    internal class NameInputWindow : WindowFrame
    {
        private readonly GUI _gui;
        private readonly SystemState _conditions;
        private bool _shift;
        private string _tempFileName;

        /// <summary>
        /// Each character key's name is "Button_" followed by its unshifted and shifted character,
        /// so the tapped button's own name supplies the text it types.
        /// </summary>
        private readonly string[] _buttonNames =
        {
            "Button_1~", "Button_2!", "Button_3(", "Button_4)", "Button_5[", "Button_6]", "Button_7+", "Button_8-", "Button_9=", "Button_0_",
            "Button_qQ", "Button_wW", "Button_eE", "Button_rR", "Button_tT", "Button_yY", "Button_uU", "Button_iI", "Button_oO", "Button_pP",
            "Button_aA", "Button_sS", "Button_dD", "Button_fF", "Button_gG", "Button_hH", "Button_jJ", "Button_kK", "Button_lL",
            "Button_zZ", "Button_xX", "Button_cC", "Button_vV", "Button_bB", "Button_nN", "Button_mM", "Button_.,"
        };

        public NameInputWindow(GUI gui, SystemState state)
        {
            _gui = gui;
            _conditions = state;
        }

        /// <summary>
        /// Called after every edit; the two checks exclude each other, so OK ends enabled exactly
        /// when the name has at least one character.
        /// </summary>
        private void Update()
        {
            TextBox nameBox = (TextBox)ThisWindow.GetChildByName("NameBox");
            nameBox.Text = _tempFileName;
            nameBox.Invalidate();
            if (_tempFileName.Length != 0)
                _gui.EnableButton("OKButton", ThisWindow);
            if (_tempFileName.Length == 0)
                _gui.DisableButton("OKButton", ThisWindow);
        }

        protected override void InitButtons()
        {
            for (int i = 0; i < _buttonNames.Length; ++i)
            {
                Button keyButton = (Button)ThisWindow.GetChildByName(_buttonNames[i]);
                keyButton.TapEvent += BtnTapEvent;
            }

            Button shiftButton = (Button)ThisWindow.GetChildByName("Button_Shift");
            shiftButton.TapEvent += BtnShiftTapEvent;

            Button clearButton = (Button)ThisWindow.GetChildByName("Button_Clear");
            clearButton.TapEvent += BtnClearTapEvent;

            Button spaceButton = (Button)ThisWindow.GetChildByName("Button_Space");
            spaceButton.TapEvent += BtnSpaceTapEvent;

            Button backspaceButton = (Button)ThisWindow.GetChildByName("Button_Backspace");
            backspaceButton.TapEvent += BtnBkspTapEvent;

            Button okButton = (Button)ThisWindow.GetChildByName("OKButton");
            okButton.TapEvent += BtnOkTapEvent;

            Button cancelButton = (Button)ThisWindow.GetChildByName("CancelButton");
            cancelButton.TapEvent += BtnCancelTapEvent;
        }

        private void BtnTapEvent(object sender)
        {
            Button btn = (Button)sender;
            // Skips the seven characters of "Button_": "Button_qQ" gives "qQ" and types q, or Q
            // with shift on; "Button_.," types '.' or ','.
            string keys = btn.Name.Substring(7);
            // 16 characters is the cap, shared with the space key; a tap at the cap is ignored.
            if (_tempFileName.Length == 16)
                return;
            if (_shift)
                _tempFileName += keys[1];
            else
                _tempFileName += keys[0];
            Update();
        }

        private void BtnOkTapEvent(object sender)
        {
            _conditions.ActiveFileName = _tempFileName;
            _conditions.NewName = false;
            _conditions.IsFileSaved = false;
            _gui.EditorWindow.SetToMain();
        }

        private void BtnCancelTapEvent(object sender)
        {
            _gui.EditorWindow.SetToMain();
        }

        private void BtnBkspTapEvent(object sender)
        {
            if (_tempFileName.Length == 0)
                return;
            // Drops only the last character; an empty name is left as it is.
            _tempFileName = _tempFileName.Substring(0, _tempFileName.Length - 1);
            Update();
        }

        private void BtnSpaceTapEvent(object sender)
        {
            if (_tempFileName.Length == 16)
                return;
            _tempFileName += " ";
            Update();
        }

        private void BtnClearTapEvent(object sender)
        {
            if (_tempFileName.Length == 0)
                return;
            _tempFileName = "";
            Update();
        }

        /// <summary>
        /// Shift is a toggle, not one-shot: it stays on for every key until tapped again, and the
        /// label reads "SHIFT" while off and "shift" while on.
        /// </summary>
        private void BtnShiftTapEvent(object sender)
        {
            Button shiftBtn = (Button)ThisWindow.GetChildByName("Button_Shift");
            if (_shift)
            {
                shiftBtn.Text = "SHIFT";
                shiftBtn.Invalidate();
                _shift = false;
            }
            else
            {
                shiftBtn.Text = "shift";
                shiftBtn.Invalidate();
                _shift = true;
            }
        }

        /// <summary>
        /// The working copy is set here, so this must run before any key handler, since each one
        /// reads its length.
        /// </summary>
        protected override void PrepareToMain()
        {
            TextBox nameBox = (TextBox)ThisWindow.GetChildByName("NameBox");
            if (_conditions.NewName)
            {
                nameBox.Text = "";
                _tempFileName = "";
            }
            else
            {
                nameBox.Text = _conditions.ActiveFileName;
                _tempFileName = _conditions.ActiveFileName;
            }

            nameBox.Invalidate();
            if (_tempFileName.Length == 0)
                _gui.DisableButton("OKButton", ThisWindow);
            else
                _gui.EnableButton("OKButton", ThisWindow);
            // Each opening starts with shift off, and its label says so.
            _shift = false;
            ((Button)ThisWindow.GetChildByName("Button_Shift")).Text = "SHIFT";
        }
    }
}
