/*
 * Yes/no dialog that, on Yes, deletes the active melody's file and, on either answer, returns to
 * the load menu's main view.
 */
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
			// Buttons are looked up by name, so the window layout must define YesButton and
			// NoButton for the handlers to attach.
			var buttonYes = (Button)ThisWindow.GetChildByName("YesButton");
			buttonYes.TapEvent += YesBtnTapEvent;
			var buttonNo = (Button)ThisWindow.GetChildByName("NoButton");
			buttonNo.TapEvent += NoBtnTapEvent;
		}
		private void YesBtnTapEvent(object sender) {
			// The path is the one that the melody was saved under.
			File.Delete(_conditions.GetActiveFilePath());
			_gui.LoadMenuWindow.SetToMain();
		}
		private void NoBtnTapEvent(object sender) {
			_gui.LoadMenuWindow.SetToMain();
		}
	}
}
