using GHIElectronics.NETMF.Glide;
using GHIElectronics.NETMF.Glide.UI;
using System.IO;

namespace Melody_Glider.GUIContent {
	class DeleteQuestionBox : WindowFrame {
		private readonly GUI _gui;
		private readonly SystemState _conditions;
		public DeleteQuestionBox(GUI gui, SystemState state) {
			_gui = gui;
			_conditions = state;
		}
		protected override void InitButtons() {
			var buttonYes = (Button)ThisWindow.GetChildByName("YesButton");
			buttonYes.TapEvent += YesBtnTapEvent;
			var buttonNo = (Button)ThisWindow.GetChildByName("NoButton");
			buttonNo.TapEvent += NoBtnTapEvent;
		}
		private void YesBtnTapEvent(object sender) {
			// The path is built from the drive root, the active file name and the ".tsm"
			// extension, so it must match the name the melody was saved under.
			string path = _conditions.Drive.Volume.RootDirectory + Path.DirectorySeparatorChar + _conditions.ActiveFileName + ".tsm";
			File.Delete(path);
			// Both answers return to the menu, and only Yes deletes the file.
			_gui.LoadMenuWindow.SetToMain();
		}
		private void NoBtnTapEvent(object sender) {
			_gui.LoadMenuWindow.SetToMain();
		}
	}
}
