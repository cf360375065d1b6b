/*
 * Holds one instance of each application window and dialog plus the editing cursor, all sharing
 * the same SystemState. It passes itself to each window so that windows can reach one another, for
 * example to switch screens or toggle controls. The constructor only creates the objects.
 * InitializeGUI then gives each window its layout from a string resource, in a fixed order and
 * timed one by one, before starting Glide touch input and showing the splash window. The enable
 * and disable helpers look a control up by name in a given window and switch its enabled state
 * with a repaint.
 */
using System;
using GHIElectronics.NETMF.Glide;
using GHIElectronics.NETMF.Glide.Display;
using GHIElectronics.NETMF.Glide.UI;
using Microsoft.SPOT;

namespace Melody_Glider.GUIContent
{
    internal class GUI
    {
        internal readonly SplashWindow SplashWindow;
        internal readonly MainMenuWindow MainMenuWindow;
        internal readonly EditorWindow EditorWindow;
        internal readonly LoadMenuWindow LoadMenuWindow;
        internal readonly NameInputWindow NameInputWindow;
        internal readonly NumericalInputWindow NumericalInputWindow;
        internal readonly NoteInputWindow NoteInputWindow;
        internal readonly DeleteQuestionBox DeleteQuestionBox;
        internal readonly CancelQuestionBox CancelQuestionBox;
        public readonly Cursor Cursor;

        /// <summary>
        /// Every window except the splash receives this GUI and the shared state; creating them
        /// loads no layout yet.
        /// </summary>
        public GUI(SystemState state)
        {
            SplashWindow = new SplashWindow();
            MainMenuWindow = new MainMenuWindow(this, state);
            EditorWindow = new EditorWindow(this, state);
            LoadMenuWindow = new LoadMenuWindow(this, state);
            NameInputWindow = new NameInputWindow(this, state);
            NumericalInputWindow = new NumericalInputWindow(this, state);
            NoteInputWindow = new NoteInputWindow(this, state);
            DeleteQuestionBox = new DeleteQuestionBox(this, state);
            CancelQuestionBox = new CancelQuestionBox(this, state);
            // -1 is the same position the load menu sets when it opens a melody, before the first
            // note.
            Cursor = new Cursor(-1, state);
        }

        /// <summary>
        /// Each step reads the clock, loads one window from its resource string, and prints the
        /// elapsed ticks divided by TimeSpan.TicksPerMillisecond; a tick is 100 ns, so 25,000 ticks
        /// print as 2 ms, with integer division dropping the remainder.
        /// </summary>
        public void InitializeGUI()
        {
            long totalInLoadingTicks, tempLoadingTicks;
            tempLoadingTicks = totalInLoadingTicks = DateTime.Now.Ticks;
            SplashWindow.Initialize(Resources.GetString(Resources.StringResources.Splash));
            tempLoadingTicks = DateTime.Now.Ticks - tempLoadingTicks;
            // The first measurement replaces the start stamp stored here, so the total is only the
            // sum of the per-window times, not wall time including the Debug.Print calls.
            totalInLoadingTicks = tempLoadingTicks;
            Debug.Print("SplashWindow loaded in " + tempLoadingTicks / TimeSpan.TicksPerMillisecond + "ms");

            tempLoadingTicks = DateTime.Now.Ticks;
            MainMenuWindow.Initialize(Resources.GetString(Resources.StringResources.MainMenu));
            tempLoadingTicks = DateTime.Now.Ticks - tempLoadingTicks;
            totalInLoadingTicks += tempLoadingTicks;
            Debug.Print("MainMenuWindow loaded in " + tempLoadingTicks / TimeSpan.TicksPerMillisecond + "ms");

            tempLoadingTicks = DateTime.Now.Ticks;
            EditorWindow.Initialize(Resources.GetString(Resources.StringResources.Editor));
            tempLoadingTicks = DateTime.Now.Ticks - tempLoadingTicks;
            totalInLoadingTicks += tempLoadingTicks;
            Debug.Print("EditorWindow loaded in " + tempLoadingTicks / TimeSpan.TicksPerMillisecond + "ms");

            tempLoadingTicks = DateTime.Now.Ticks;
            LoadMenuWindow.Initialize(Resources.GetString(Resources.StringResources.LoadMenu));
            tempLoadingTicks = DateTime.Now.Ticks - tempLoadingTicks;
            totalInLoadingTicks += tempLoadingTicks;
            Debug.Print("LoadMenuWindow loaded in " + tempLoadingTicks / TimeSpan.TicksPerMillisecond + "ms");

            tempLoadingTicks = DateTime.Now.Ticks;
            NameInputWindow.Initialize(Resources.GetString(Resources.StringResources.NameInput));
            tempLoadingTicks = DateTime.Now.Ticks - tempLoadingTicks;
            totalInLoadingTicks += tempLoadingTicks;
            Debug.Print("NameInputWindow loaded in " + tempLoadingTicks / TimeSpan.TicksPerMillisecond + "ms");

            tempLoadingTicks = DateTime.Now.Ticks;
            NumericalInputWindow.Initialize(Resources.GetString(Resources.StringResources.NumericalInput));
            tempLoadingTicks = DateTime.Now.Ticks - tempLoadingTicks;
            totalInLoadingTicks += tempLoadingTicks;
            Debug.Print("NumericalInputWindow loaded in " + tempLoadingTicks / TimeSpan.TicksPerMillisecond + "ms");

            tempLoadingTicks = DateTime.Now.Ticks;
            NoteInputWindow.Initialize(Resources.GetString(Resources.StringResources.NoteInput));
            tempLoadingTicks = DateTime.Now.Ticks - tempLoadingTicks;
            totalInLoadingTicks += tempLoadingTicks;
            Debug.Print("NoteInputWindow loaded in " + tempLoadingTicks / TimeSpan.TicksPerMillisecond + "ms");

            tempLoadingTicks = DateTime.Now.Ticks;
            DeleteQuestionBox.Initialize(Resources.GetString(Resources.StringResources.DeleteQuestionBox));
            tempLoadingTicks = DateTime.Now.Ticks - tempLoadingTicks;
            totalInLoadingTicks += tempLoadingTicks;
            Debug.Print("DeleteQuestionBox loaded in " + tempLoadingTicks / TimeSpan.TicksPerMillisecond + "ms");

            tempLoadingTicks = DateTime.Now.Ticks;
            CancelQuestionBox.Initialize(Resources.GetString(Resources.StringResources.CancelQuestionBox));
            tempLoadingTicks = DateTime.Now.Ticks - tempLoadingTicks;
            totalInLoadingTicks += tempLoadingTicks;
            Debug.Print("CancelQuestionBox loaded in " + tempLoadingTicks / TimeSpan.TicksPerMillisecond + "ms");

            // The summed ticks are converted once, so this total can exceed the sum of the
            // truncated per-window figures by a few milliseconds.
            Debug.Print("GUI loaded in " + totalInLoadingTicks / TimeSpan.TicksPerMillisecond + "ms");

            // Touch input starts only after every layout has been loaded, and the splash window is
            // the first one shown.
            GlideTouch.Initialize();
            SplashWindow.SetToMain();
        }

        public void DispMsg(string entry)
        {
            SplashWindow.DispMsg(entry);
        }

        /// <summary>
        /// The named child must exist in that window and be a Button, or the cast throws; the same
        /// holds for images below.
        /// </summary>
        public void EnableButton(string buttonName, Window window)
        {
            Button button = (Button)window.GetChildByName(buttonName);
            Toggle(button, window, true);
        }

        public void DisableButton(string buttonName, Window window)
        {
            Button button = (Button)window.GetChildByName(buttonName);
            Toggle(button, window, false);
        }

        public void EnableImage(string imageName, Window window)
        {
            Image image = (Image)window.GetChildByName(imageName);
            Toggle(image, window, true);
        }

        public void DisableImage(string imageName, Window window)
        {
            Image image = (Image)window.GetChildByName(imageName);
            Toggle(image, window, false);
        }

        /// <summary>
        /// Painting over the control's rectangle before Invalidate clears what was drawn there, so
        /// the redraw in the new enabled state is not laid over the old one.
        /// </summary>
        private void Toggle(DisplayObject btn, Window window, bool enabled)
        {
            btn.Enabled = enabled;
            window.FillRect(btn.Rect);
            btn.Invalidate();
        }
    }
}
