/*
 * Wires the three buttons of the question shown on leaving the editor. Save and Don't Save both
 * end in BackToMainMenu, which clears the editor's highlighted cursor and note, resets the shared
 * SystemState and the GUI cursor, then shows the main menu. Cancel reopens the editor with nothing
 * changed. InitButtons finds the buttons by name, so the window must contain children named
 * SaveButton, DontSaveButton and CancelButton.
 */
using GHIElectronics.NETMF.Glide;
using GHIElectronics.NETMF.Glide.Display;
using GHIElectronics.NETMF.Glide.UI;

namespace Melody_Glider.GUIContent
{
    /// <summary>
    /// Asked when leaving the editor; Save writes the melody to its file first, Don't Save drops
    /// it, and both return to the main menu.
    /// </summary>
    internal class CancelQuestionBox : WindowFrame
    {
        private readonly GUI _gui;
        private readonly SystemState _conditions;

        public CancelQuestionBox(GUI gui, SystemState state)
        {
            _gui = gui;
            _conditions = state;
        }

        protected override void InitButtons()
        {
            var saveButton = (Button)ThisWindow.GetChildByName("SaveButton");
            saveButton.TapEvent += SaveBtnTapEvent;

            var dontSave = (Button)ThisWindow.GetChildByName("DontSaveButton");
            dontSave.TapEvent += DontSaveBtnTapEvent;

            var cancel = (Button)ThisWindow.GetChildByName("CancelButton");
            cancel.TapEvent += CancelBtnTapEvent;
        }

        private void SaveBtnTapEvent(object sender)
        {
            // Save runs before BackToMainMenu, because BackToMainMenu sets MelodyBuffer to null.
            _gui.EditorWindow.Save();
            BackToMainMenu();
        }

        private void DontSaveBtnTapEvent(object sender)
        {
            BackToMainMenu();
        }

        private void BackToMainMenu()
        {
            // The deselect calls need the old positions, so they run before the fields are reset
            // below. A cursor position of -2 or a selected note of -1 skips its call.
            if (_gui.Cursor.Position != -2)
                _gui.EditorWindow.DeselectCursor(_gui.Cursor.Position);

            if (_conditions.SelectedNote != -1)
                _gui.EditorWindow.DeselectNote(_conditions.SelectedNote);

            _gui.EditorWindow.DrawingStartIndex = 0;
            _conditions.SelectedNote = -1;
            _gui.Cursor.Position = -1;
            _conditions.MelodyBuffer = null;
            _conditions.Clipboard = null;
            _gui.MainMenuWindow.SetToMain();
        }

        private void CancelBtnTapEvent(object sender)
        {
            _gui.EditorWindow.SetToMain();
        }
    }
}
