/*
 * Lists the .tsm files in the drive's root directory in a one-column grid sorted by name, and lets
 * the user play, edit or delete the one tapped. Tapping a row stores its name, without the
 * four-character extension, in the shared state as the active file. Play, Edit and Delete all act
 * on that name, so they are disabled whenever the window is prepared and whenever an empty row is
 * tapped, and enabled only by tapping a filled row. Play and Edit read the file as UTF-8 text and
 * parse it into a Melody, Delete opens the confirmation box, and Cancel returns to the main menu.
 */
using System;
using System.IO;
using System.Text;
using Melody_Glider.MelodyContent;
using GHIElectronics.NETMF.Glide;
using GHIElectronics.NETMF.Glide.UI;
using Microsoft.SPOT;
using NetMf.CommonExtensions;
using Image = GHIElectronics.NETMF.Glide.UI.Image;

namespace Melody_Glider.GUIContent
{
    internal class LoadMenuWindow : WindowFrame
    {
        private readonly GUI _gui;
        private readonly SystemState _conditions;
        private int _selectedRowIndex;

        public LoadMenuWindow(GUI gui, SystemState state)
        {
            _gui = gui;
            _conditions = state;
        }

        /// <summary>
        /// The column and the tap handler are added only here; rows are filled separately by
        /// RefreshGrid from PrepareToMain.
        /// </summary>
        protected override void SophisticatedInit()
        {
            InitFileGrid();
        }

        private void InitFileGrid()
        {
            DataGrid fileGrid = (DataGrid)ThisWindow.GetChildByName("FileGrid");
            fileGrid.AddColumn(new DataGridColumn("File name", 300));

            fileGrid.TapCellEvent += FileGridTapCellEvent;
            fileGrid.Sort(0);
        }

        private void FileGridTapCellEvent(object sender, TapCellEventArgs args)
        {
            DataGrid fileGrid = (DataGrid)ThisWindow.GetChildByName("FileGrid");
            // A tap on a row index with no data clears the selection and disables the buttons, so
            // nothing can be played, edited or deleted without a filled row chosen.
            if (fileGrid.GetRowData(args.RowIndex) == null)
            {
                fileGrid.SelectedIndex = -1;
                DisableFunctions();
            }
            else
            {
                _selectedRowIndex = args.RowIndex;
                _conditions.ActiveFileName = ((object[])fileGrid.GetRowData(_selectedRowIndex))[0].ToString();
                EnableFunctions();
                // Drops the last four characters, the extension: "song.tsm" becomes "song".
                _conditions.ActiveFileName = _conditions.ActiveFileName.Substring(0,
                    _conditions.ActiveFileName.Length - 4);
                fileGrid.Invalidate();
            }
        }

        protected override void InitButtons()
        {
            Button playBtn = (Button)ThisWindow.GetChildByName("PlayButton");
            playBtn.TapEvent += PlayBtnTapEvent;

            Button editBtn = (Button)ThisWindow.GetChildByName("EditButton");
            editBtn.TapEvent += EditBtnTapEvent;

            Button delBtn = (Button)ThisWindow.GetChildByName("DelButton");
            delBtn.TapEvent += DelBtnTapEvent;

            Button cancelBtn = (Button)ThisWindow.GetChildByName("CancelButton");
            cancelBtn.TapEvent += CancelBtnTapEvent;
        }

        protected override void PrepareToMain()
        {
            DisableFunctions();
            RefreshGrid();
        }

        private void EnableFunctions()
        {
            _gui.EnableButton("PlayButton", ThisWindow);
            _gui.EnableButton("EditButton", ThisWindow);
            _gui.EnableButton("DelButton", ThisWindow);
        }

        private void DisableFunctions()
        {
            _gui.DisableButton("PlayButton", ThisWindow);
            _gui.DisableButton("EditButton", ThisWindow);
            _gui.DisableButton("DelButton", ThisWindow);
        }

        private void RefreshGrid()
        {
            DataGrid fileGrid = (DataGrid)ThisWindow.GetChildByName("FileGrid");
            fileGrid.Clear();

            string[] fileArray = Directory.GetFiles(_conditions.Drive.Volume.RootDirectory);
            for (int i = 0; i < fileArray.Length; ++i)
            {
                string temp = fileArray[i];
                // Only files whose last four characters are ".tsm", in any letter case, are
                // listed.
                if (temp.Substring(temp.Length - 4, 4).ToLower() != ".tsm")
                    continue;
                // Removes the root path and its separator, so "<root>/song.tsm" is shown as
                // "song.tsm".
                string[] args = {StringExtensions.Replace(temp, _conditions.Drive.Volume.RootDirectory + Path.DirectorySeparatorChar, "")};
                DataGridItem item = new DataGridItem(args);
                fileGrid.AddItem(item);
            }

            // The grid is ordered by name and repainted once, after every row has been added.
            fileGrid.Sort(0);
            fileGrid.Invalidate();
        }

        private void PlayBtnTapEvent(object sender)
        {
            // Reads and parses the file again on every tap; nothing from an earlier read is kept.
            ReadSelectedFile().PlayMelody();
        }

        private void EditBtnTapEvent(object sender)
        {
            // The loaded melody opens with its name, bpm and base octave, the cursor before its
            // first note.
            _conditions.MelodyBuffer = ReadSelectedFile();
            _conditions.SetForLoadedFile();
            _conditions.SelectedNote = -1;
            _gui.Cursor.Position = -1;
            _gui.EditorWindow.SetToMain();
        }

        private Melody ReadSelectedFile()
        {
            byte[] bytes = File.ReadAllBytes(_conditions.GetActiveFilePath());
            return new Melody().Parse(new string(Encoding.UTF8.GetChars(bytes)));
        }

        private void DelBtnTapEvent(object sender)
        {
            _gui.DeleteQuestionBox.SetToMain();
        }

        private void CancelBtnTapEvent(object sender)
        {
            DataGrid fileGrid = (DataGrid)ThisWindow.GetChildByName("FileGrid");
            _gui.MainMenuWindow.SetToMain();
            // Scrolling back to the top leaves the list at its first row for the next opening.
            fileGrid.ScrollTo(0);
        }
    }
}
