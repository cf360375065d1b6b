/*
 * Handles the main menu's buttons. New prepares SystemState for an empty melody and opens the
 * editor, Load opens the load menu, and Eject unmounts the file system before telling the user the
 * drive can be removed.
 */
using GHIElectronics.NETMF.Glide;
using GHIElectronics.NETMF.Glide.Display;
using GHIElectronics.NETMF.Glide.UI;
using Microsoft.SPOT;
using Melody_Glider.MelodyContent;

namespace Melody_Glider.GUIContent
{
    internal class MainMenuWindow : WindowFrame
    {
        private readonly GUI _gui;
        private readonly SystemState _conditions;

        public MainMenuWindow(GUI gui, SystemState state)
        {
            _gui = gui;
            _conditions = state;
        }

        protected override void InitButtons()
        {
            var newButton = (Button)ThisWindow.GetChildByName("NewButton");
            newButton.TapEvent += NewBtnTapEvent;

            var loadButton = (Button)ThisWindow.GetChildByName("LoadButton");
            loadButton.TapEvent += LoadBtnTapEvent;


            var ejectButton = (Button)ThisWindow.GetChildByName("EjectButton");
            ejectButton.TapEvent += EjectBtnTapEvent;
        }


        private void EjectBtnTapEvent(object sender)
        {
            // Unmounting comes first, so the message and beep follow only after UnmountFileSystem
            // returns.
            Core.UnmountFileSystem();
            _gui.DispMsg("You can eject USB drive safely");
            Core.Beep(1, 100, 0, 4000);
        }

        private void LoadBtnTapEvent(object sender)
        {
            _gui.LoadMenuWindow.SetToMain();
        }

        private void NewBtnTapEvent(object sender)
        {
            // Position -1 is the same value BackToMainMenu leaves, so a new file starts with the
            // cursor as it is after leaving the editor.
            _gui.Cursor.Position = -1;
            _conditions.SetForNewFile();
            _gui.EditorWindow.SetToMain();
        }

    }
}
